/*
 * Score bar with three star thresholds. InitBar stores the thresholds and places the first two
 * stars along the bar in proportion to the third. SetProgress fills the bar with score divided by
 * the third threshold, capped at 1, and lights stars whenever the rank reached changes.
 */
using UnityEngine;

public class StarBar : MonoBehaviour {

	
	private tk2dUIProgressBar Bar;
	private int CurrRank;
	private float Score1,Score2,Score3;
	public RankStar Rank1,Rank2,Rank3;
	/// <summary>
	/// Star y is Bottom + fraction * Distance along the bar.
	/// </summary>
	private float Distance = 16.5f;
	private float Bottom = -8.2f;
	
	void Awake()
	{
		Bar = GetComponent<tk2dUIProgressBar> ();
		CurrRank = 0;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void InitBar(int score1,int score2,int score3)
	{
		Score1 = score1;
		Score2 = score2;
		Score3 = score3;
		float p1 = score1 / Score3;
		float p2 = score2 / Score3;
		// For example, thresholds 1000, 2000 and 4000 put star 1 at -8.2 + 0.25 * 16.5 ≈ -4.08.
		Rank1.gameObject.transform.localPosition = new Vector3(0,Bottom + p1 * Distance);
		Rank2.gameObject.transform.localPosition = new Vector3(0,Bottom + p2 * Distance);
	}
	
	public void SetProgress(int score)
	{
		float p = score / Score3;
		int rank = 0;
		// Later checks override earlier ones, so rank is the highest threshold reached.
		if(score >= Score1) rank = 1;
		if(score >= Score2) rank = 2;
		if(score >= Score3) rank = 3;
		
		if(CurrRank != rank)
		{
			SetRank(rank);
		}
		
		if(p > 1) p = 1.0f;
		Bar.Value = p;
	}
	/// <summary>
	/// Stars are only switched on, and RankStar ignores repeats, so a lower rank never turns a star
	/// off.
	/// </summary>
	private void SetRank(int Rank)
	{
		if(Rank > 0) Rank1.SetStarOn();
		if(Rank > 1) Rank2.SetStarOn();
		if(Rank > 2) Rank3.SetStarOn();
		CurrRank = Rank;
	}
}
