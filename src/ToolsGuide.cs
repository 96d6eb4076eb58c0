/*
 * In-game tutorial overlay built on GuidePage. It keeps lists of launch-ball and fixed-ball hints
 * copied from the two arrays. GetGuideBall registers fixed balls by type, CheckBallsType handles
 * launch balls, and CheckGuidePos shows the first registered fixed ball that has dropped below y =
 * 32. Showing a hint turns on the mask and pointer over the target and removes the hint from its
 * list. TriggerAction chains the welcome step into the change-ball step.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolsGuide : GuidePage
{
	public GameObject LauchPos;//发射球发起点
	public GameObject changePos;//更换炮弹的位置
	public GameObject ChangeIcon; //更换指示箭头
	public GameObject Mask;
	public GameObject Area; //指引区域
	public GameObject GuideTools; //指引的对象
	public GameObject Top; //用于判断指引固定球是否在时间内
	public LaunchBallManager Luanch; //炮弹类型管理
	public List<LauchBallGuide> LauchBalls; //所有发射球的指引内容
	public List<FixBallGuide> FixBalls;  //所以固定球的指引内容
	public float LineHeight;  //距离顶部高度用于判断是否进入指引范围
	public bool ChangeGuide; //是否显示换炮弹的指导
	/// <summary>
	/// Set by ShowChangeBallGuide and cleared once TriggerAction swaps the ball, so each guide
	/// swaps at most once.
	/// </summary>
	private bool ChangeBall; //是否替换炮弹
	public bool IsGuide;

    /// <summary>
    /// Hint text for each launch-ball type; InitLauchBalls copies these into LauchBalls on first
    /// use.
    /// </summary>
    private LauchBallGuide[] GuideLauchBalls = new LauchBallGuide[]{
            new LauchBallGuide(LauchBallType.Beam, "光束泡泡：可消除屏幕内与该球击中的目标球相同颜色的泡泡"),
            new LauchBallGuide(LauchBallType.ColorBall, "可消除任何2个以上的普通泡泡" ),
            new LauchBallGuide(LauchBallType.Double, "双倍泡泡：拥有彩色泡泡的能力，并且消除的球可获得双倍分数"),
            new LauchBallGuide(LauchBallType.FlyBomb, "炸弹泡泡：可以炸掉2圈泡泡"),
            new LauchBallGuide(LauchBallType.Freeze, "冰冻泡泡：冻结球的移动"),
            new LauchBallGuide(LauchBallType.Lightning, "闪电泡泡：消除闪电以下的所有泡泡"),
            new LauchBallGuide(LauchBallType.Magic, "魔术泡泡：拥有彩色泡泡的能力，并且可以击碎障碍物"),
            new LauchBallGuide(LauchBallType.WindFire, "弓箭泡泡，可消除发射路径上的一切泡泡")
        };
    /// <summary>
    /// Fixed-ball hints keyed by an int type code. Type 255 appears twice, so two such balls can
    /// each be bound.
    /// </summary>
    private FixBallGuide[] GuideFixBalls = new FixBallGuide[]{
		    new FixBallGuide(200, "海胆泡泡:障碍物，只能用魔术泡泡消除"),
		    new FixBallGuide(201, "海葵泡泡:障碍物，只能用魔术泡泡消除" ),
		    new FixBallGuide(202, "木桶泡泡:障碍物，只能用魔术泡泡消除"),
		    new FixBallGuide(9,"金币泡泡：击中后可获得金币"),
            new FixBallGuide(50,"下降泡泡：击中后全体泡泡下移"),
            new FixBallGuide(401,"钻石：击中后可获得大量金币"),
            new FixBallGuide(303,"小鱼泡泡：击中后可获得大量分数"),
		    new FixBallGuide(304,"小鱼泡泡：击中后可获得大量分数"),
		    new FixBallGuide(255,"水母泡泡：用任意泡泡击中，即可过关。"),
		    new FixBallGuide(27,"染色泡泡：可以将周围的泡泡染成与其相同的颜色，变成普通泡泡"),
		    new FixBallGuide(30,"分裂泡泡：被击中后可分裂成同种颜色的普通泡泡，把周围空白位置填满"),
            new FixBallGuide(255, "水母泡泡：用任意泡泡击中，即可过关。")
        }; 
    

	void Start () {
	}
	
	/// <summary>
	/// Builds FixBalls if needed, then binds the ball to the first unbound hint of that type. If no
	/// such hint exists, the ball is ignored.
	/// </summary>
	public void GetGuideBall(int type, GameObject ball)
	{
		if(FixBalls == null)
		{
		  InitFixBalls();
		}
		FixBallGuide fb = FixBalls.Find(p=> !p.HadSet && p.Type == type);
		if(fb != null)
		{
		  fb.SetBall(ball);
		}
	}
	
	/// <summary>
	/// Scans hints in list order and shows at most one per call: the first bound ball whose world y
	/// is below 32.
	/// </summary>
	public void CheckGuidePos()
	{
		float height = Top.transform.position.y - LineHeight;
		for(int i=0;i<FixBalls.Count;i++)
		{
			FixBallGuide ball = FixBalls[i];
			if(ball.HadSet && ball.Ball != null)
			{
				if(ball.Ball.transform.position.y < 32)  //32固定位置
				{
					ShowFixBallGuide(ball);
					break;
				}
			}
		}
	}
	
	public void InitLauchBalls()
	{
        LauchBalls = new List<LauchBallGuide>();
        for (int i=0;i<GuideLauchBalls.Length;i++ )
        {
            LauchBalls.Add(GuideLauchBalls[i]);
        }
    }

    public void InitFixBalls()
    {
        FixBalls = new List<FixBallGuide>();
        for (int i = 0; i < GuideFixBalls.Length; i++)
        {
            FixBalls.Add(GuideFixBalls[i]);
        }
    }
	
	void Update () {
	
	}
	
	public void ShowFixBallGuide(FixBallGuide ball)
	{
	    Vector3 postion = ball.Ball.transform.position;
		IsGuide = true;
		gameObject.SetActive (true);
		GuideTools.SetActive (true);
		Mask.SetActive (true);
		SetContent(ball.Content);
		SetPointPos(postion);
		// Removing the hint makes later CheckGuidePos calls skip it.
		FixBalls.Remove(ball);
	}
	
	public void ShowLauchBallGuide(LauchBallGuide ballGuide)
	{
	    // The launch point is found by object name on each call, replacing the inspector value.
	    LauchPos = GameObject.Find ("Path Point 5");
		IsGuide = true;		
		gameObject.SetActive (true);
		GuideTools.SetActive (true);
		Mask.SetActive (true);
		SetContent(ballGuide.Content);	
		SetPointPos(LauchPos.transform.position);
		LauchBalls.Remove(ballGuide);
	}
	
	public void SetPointPos(Vector3 pos)
	{
		gameObject.SetActive (true);
		// IsAnimate makes the pointer's 2-unit ping-pong bob start only once.
		if(!IsAnimate)
		{
		iTween.MoveBy(Pointer,iTween.Hash ("y",2f,"time",1f,"looptype","pingPong","easetype","linear"));
		IsAnimate = true;
		}
		if(MaskMaterial != null)
		{
		// The mask shader centre is ten times the target's coordinates, and MaskBlack is then
		// switched off and on again.
		MaskMaterial.SetFloat ("_CenterX",pos.x * 10);
		MaskMaterial.SetFloat ("_CenterY",pos.y * 10);
		MaskBlack.SetActive(false);
		MaskBlack.SetActive(true);
		}
		BgCollider.SetActive (false);
		Pointer.SetActive (true);
		// The pointer sits 6 units above the target and the area on it.
		Pointer.transform.localPosition = pos + new Vector3(0,6,0);
		Area.transform.localPosition = pos;
	}
	
	public void CheckBallsType(MoveBall ball)
	{
	    if(LauchBalls == null)
		{
		   InitLauchBalls();
		}
		// Matches on ball type among hints not marked HadGuide; the hint shown is then removed
		// from the list.
		LauchBallGuide ballGuide = LauchBalls.Find(p=>(p.type == ball.type && !p.HadGuide));
		if(ballGuide != null)
		{
		   ShowLauchBallGuide(ballGuide);
		}
	}
	
	public void WelCome()
	{
		SetContent("欢迎来到二萌泡泡的世界，接下来，我将带你认识这个新世界");
		GuideTools.SetActive (true);
		IsGuide = true;
		gameObject.SetActive (true);
		Mask.SetActive (true);
		ShowBgCollider();
	}
	
	public void ShowChangeBallGuide()
	{
		changePos = GameObject.Find ("Sprite Ball Bottom");
		SetContent("点击可以更换备选泡泡与发射泡泡");
		SetPointPos(changePos.transform.position);
		ChangeIcon.SetActive (true);
		ChangeGuide = true;
		ChangeBall = true;
	}
	
	public void TriggerAction()
	{
		// The first call, while ChangeGuide is false, shows the change-ball hint. Later calls hide
		// the overlay, and only the first of them swaps the launch ball.
		if(ChangeGuide)
		{
			gameObject.SetActive (false);
			Mask.SetActive (false);
			ChangeIcon.SetActive (false);
			GuideTools.SetActive (false);
			IsGuide = false;
			if(ChangeBall)
			{
			 Luanch.ChangeLaunchBall();
			 ChangeBall = false;
			}
		}
		else
		{
		ShowChangeBallGuide();
		}
	}
	
	/// <summary>
	/// Hint for one launch-ball type.
	/// </summary>
	public class LauchBallGuide
	{
		public LauchBallType type;
		public bool HadGuide;
		public string Content;
		
		public LauchBallGuide(LauchBallType tp,string content)
		{
			HadGuide = false;
			type = tp;
			Content = content;
		}
	}
	
	/// <summary>
	/// Hint for one fixed-ball type code, plus the ball it is bound to once registered.
	/// </summary>
	public class FixBallGuide
	{
		public int Type;
		public GameObject Ball;
		public string Content;
		public bool HadSet;
		
		public FixBallGuide(int type,string content)
		{
			Type = type;
			Content = content;
			HadSet = false;
			Ball = null;
		}
		
		public void SetBall(GameObject ball)
		{
			Ball = ball;
			HadSet = true;
		}
	}
	
	
}
