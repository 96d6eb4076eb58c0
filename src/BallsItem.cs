/*
 * One guide row: sets a sprite name and a caption, and can switch on its separator line, which
 * BallsGuidePage does only for the final row.
 */
using UnityEngine;

public class BallsItem : MonoBehaviour 
{	 
	public UISprite Img;
    public UILabel Content;
    public UISprite Line;
	// Use this for initialization
	void Start () 
	{
	 
	}
	
	// Update is called once per frame
	void Update () 
	{
	 
	}

	public void InitItem(string img, string content)
    {
        Img.spriteName = img;
        Content.text = content;
    }

    public void ShowLine()
    {
        Line.gameObject.SetActive(true);
    }
}
