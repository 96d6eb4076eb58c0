/*
 * Implements a launched bomb that clears the balls around the cell where it lands. Explode takes
 * the bomb's grid cell and gathers the surrounding balls through GetBigNeighbor, plus the ball in
 * that cell. It shows a scaled blast with sound, then handles each ball by its component. Wood,
 * coin and treasure balls use their own destroy, trap balls apply their punishment, and a key
 * common ball marks the stage won. Other balls are shot down with a running count. If anything was
 * destroyed, the streak grows, the group moves up, falls are checked and score is added; the bomb
 * destroys itself last in every case.
 */
using UnityEngine;
using System.Collections.Generic;

// 3*3 bomb
public class BombBall : MoveBall
{
	private AudioControl audios;
	
	/// <summary>
	/// Counts balls shot down during Explode. Each one receives the next value as its effect index,
	/// and the total is passed to AddScore.
	/// </summary>
	private int ShotNum;

	// Use this for initialization
	void Start()
	{
		type = LauchBallType.FlyBomb;
		audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	public override void collision()
	{
		
	}
	
	public override void shootDestory()
	{
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// gameState is passed by ref so that hitting a key ball can report SUCCESS back to the caller.
	/// </summary>
	public void Explode(BallGroupManager ballGroupManager, ParticleControl particle, ref GameState gameState)
    {
        _ballGroupManager = ballGroupManager;
        VectorCoor CurrentGridPos = GetGridPos(gameObject.transform.position);
		bool destroyed = false;
        List<FixedBall> list = GetBigNeighbor(CurrentGridPos);
        // The ball at the bomb's own cell is added as well. If that cell is empty, the null entry
        // is skipped by the loop.
        list.Add(ballGroupManager.ballGroup[CurrentGridPos.x, CurrentGridPos.y]);
        GameObject newprt = Instantiate(particle.Pt_FlyBomb, gameObject.transform.position,
            Quaternion.identity) as GameObject;
        // The blast particle is scaled on all axes by half the decoded BombCircle value.
        newprt.transform.localScale = Code.EasyDecodeToFloat(Constants.BombCircle) / 2 * Vector3.one;
        Destroy(newprt, 0.4f);
        audios.flyBombBomb.Play();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    continue;
                }
                if (list[i].GetComponent<WoodXBall>() != null)
                {
                    list[i].GetComponent<WoodXBall>().shootDestory(_ballGroupManager.ballGroup);
                    destroyed = true;
                }
                else if (list[i].GetComponent<CoinBall>() != null)
                {
                    list[i].GetComponent<CoinBall>().shootDestory(_ballGroupManager.ballGroup);
                    destroyed = true;
                }
                else if (list[i].GetComponent<TrapBall>() != null)
                {
                    list[i].GetComponent<TrapBall>().DoPunishment(_ballGroupManager.ballGroup);
                    destroyed = true;
                }
                else if (list[i].GetComponent<TreasureBall>() != null)
                {
                    list[i].GetComponent<TreasureBall>().shootDestory(_ballGroupManager.ballGroup);
                    destroyed = true;
                }
                else
                {
                    CommonBall cm = list[i].GetComponent<CommonBall>();
                    if (cm != null)
                    {
                        if (cm.type == BallColor.KEY)
                        {
                            // A key ball is removed without effect, is not counted in ShotNum and
                            // does not set destroyed, but it marks the stage won.
                            list[i].shootDestory(_ballGroupManager.ballGroup, false);
                            gameState = GameState.SUCCESS;
                        }
                        else
                        {
                            if (list [i] != null)
                            	{
                            		ShotNum++;
		                            list[i].shootDestory(_ballGroupManager.ballGroup, true, ShotNum);
		                            destroyed = true;
                            	}
                            
                        }
                    }
                    else
                    {
                        // A fixed ball that is neither a CommonBall nor one of the special types
                        // above is still removed and counted, but without the particle and score
                        // popup.
                        ShotNum++;
                        list[i].shootDestory(_ballGroupManager.ballGroup, false, ShotNum);
                        destroyed = true;
                    }
                }
            }
            if (destroyed)
            {
                GameLogic.instance.MaxHits++;
                // MoveUp and CheckFall run only when something was destroyed, and AddScore then
                // reads the streak that was just raised.
                _ballGroupManager.MoveUp();
                GameLogic.instance.CheckFall();
                ScoreManager.instance.AddScore(ShotNum, GameLogic.instance.MaxHits, 1);
            }
        }
        shootDestory();
    }
	
	public List<FixedBall> GetBigNeighbor(VectorCoor GridPos)
	{
		// The neighbour radius is the decoded Constants.BombCircle value, handed to
		// GameLogic.GetSurroundLapBall.
		int p = Code.EasyDecode(Constants.BombCircle);
		return GameLogic.GetSurroundLapBall(GridPos,p);
	}
}
