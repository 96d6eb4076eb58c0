/*
 * Defines the coloured ball that sits in the grid. It carries its colour, fall and scan flags, and
 * a short nudge animation. It also sets the rule that only empty and key balls let a moving ball
 * pass through.
 */
using UnityEngine;
using System.Collections.Generic;

// 实心小球
public class CommonBall : FixedBall
{
    public BallColor type;
    public bool fallable = false;
    public bool scaned = false;
    public BallGroupManager ballGroupManager;
	public List<BallColor> matchTypes = null;

    // Use this for initialization
    protected void Start()
    {
		matchTypes = new List<BallColor>();
        ballGroupManager = GameObject.Find("tk2dCamera").GetComponent<BallGroupManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void collision()
    {

    }

    public void shake(ShakeParm parm)
    {
        // The circle is split evenly by the number of LocationBallDirection names, and dire picks
        // the angle. For example, with six names each step is 60 degrees, so dire 1 moves the ball
        // factor units at 60 degrees.
        float eachAngle = Mathf.PI * 2 / System.Enum.GetNames(typeof(LocationBallDirection)).Length;

        Vector3 offsetPos = transform.localPosition + new Vector3(
            parm.factor * Mathf.Cos(eachAngle * (int)parm.dire),
            parm.factor * Mathf.Sin(eachAngle * (int)parm.dire),
            0.01f);

        // This is a 0.2 s tween out to the offset, followed by a 0.2 s tween back. The return
        // target is read from localPosition now, before the first tween moves the ball, so the
        // ball comes back to its resting spot.
        iTween.MoveTo(gameObject, iTween.Hash("position", offsetPos,
                                              "islocal", true,
                                              "easetype", "easeOutCirc",
                                              "time", 0.2f,
                                              "delay", parm.delay));
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition,
                                              "islocal", true,
                                              "delay", parm.delay + 0.2f,
                                              "easetype", "linear",
                                              "time", 0.2f));
    }

    public override bool accrossAble(MoveBall ball)
    {
        // This replaces the base rule, so a WindBall can no longer pass through a common ball of
        // an ordinary colour.
        if (type == BallColor.Empty || type == BallColor.KEY)
        {
            return true;
        }
        return false;
    }

    public bool checkMatchColor(BallColor type)
    {
        if (this.type == type) { return true; }
        return false;
    }
}
