/*
 * Implements a launched ball that clears every grid ball from a target row down through the
 * group's last level row. The target row is the grid row of a point a decoded distance above the
 * ball. DoLightning collects the non-null balls in that range, flags success if any is a key ball,
 * and updates the hit streak. It then passes the sorted list with itself to
 * GameLogic.DestroyBallsByLine, or destroys itself when nothing was found. PlayEffect draws one
 * horizontal bolt per row from the target row to the bottom-most ball row.
 */
using UnityEngine;
using System.Collections.Generic;

// 闪电泡
public class LightningBall : MoveBall
{
	private AudioControl audios;
	
    // Use this for initialization
	void Awake()
    {
		audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
    }
	
    // Update is called once per frame
    void Update()
    {

    }
	
    public void DoLightning(ref GameState gameState, ParticleControl particle)
    {
        // The offset is 5 world units per decoded LightRow value. PlayEffect recomputes the same
        // point, so the two must agree.
        Vector3 tarPosition = transform.position + new Vector3(0, 5 * Code.EasyDecode(Constants.LightRow), 0);
		Destroy(Instantiate(particle.Pt_Fat_Lightnning, gameObject.transform.position,
			Quaternion.identity), 0.9f);
        int tarPosRow = GetGridPos(tarPosition).y;
        List<FixedBall> ballsInLine = new List<FixedBall>();
        // Rows grow downward, so the scan runs from the target row through levelYLength-1,
        // covering every column of each row.
        for (int row = tarPosRow; row < _ballGroupManager.levelYLength; row++)
        {
            for (int col = 0; col < Constants.BALLGROUPWIDTH; col++)
            {
                FixedBall fb = _ballGroupManager.ballGroup[col, row];
                if (fb == null)
                {
                    continue;
                }
                if (fb.GetComponent<CommonBall>() != null
                    && fb.GetComponent<CommonBall>().type == BallColor.KEY)
                {
                    gameState = GameState.SUCCESS;
                }

                ballsInLine.Add(fb);
            }
        }
        // A sweep that finds any ball adds one to the streak, and an empty sweep resets it to 0.
        GameLogic.instance.MaxHits = ballsInLine.Count > 0 ? GameLogic.instance.MaxHits + 1 : 0;
        if (ballsInLine.Count > 0)
        {
            FixedBallComparer comparator = new FixedBallComparer(false);
            ballsInLine.Sort(comparator);
            // In this branch the ball is not destroyed here; it is handed to DestroyBallsByLine
            // along with the list.
            StartCoroutine(GameLogic.instance.DestroyBallsByLine(ballsInLine, gameObject));
        }
        else
        {
            shootDestory();
        }
        PlayEffect();
        audios.lighting.Play();
    }

    public override void shootDestory()
    {
        Destroy(gameObject);
    }

    private void PlayEffect()
    {
        Vector3 tarPosition = transform.position + new Vector3(0, 5 * Code.EasyDecode(Constants.LightRow), 0);

        int tarPosRow = GetGridPos(tarPosition).y;
        int levelButtom = 0;
        _ballGroupManager.ballGroup.GetBottomBall(out levelButtom);
        // The bolt count is the number of rows from the target row to the bottom row, inclusive.
        // For example, rows 3 to 7 give 5 bolts, and a result of 0 is raised to 1.
        int lightningNum = levelButtom - tarPosRow + 1;
        if (lightningNum == 0)
        {
            lightningNum++;
        }
        LightningBallEffect lightningFxPrefab = Resources.Load<LightningBallEffect>(Constants.lightningFxPrefabName);
        for (int i = 0; i < lightningNum; i++)
        {
            // Each bolt spans past both borders and sits 5 units lower than the one before it.
            Vector3 tarPos = new Vector3(Constants.BORDERX + 3.5f, tarPosition.y - 5 * i);
            Vector3 tarPos2 = tarPos;
            tarPos2.x = -tarPos2.x;
            if (lightningFxPrefab != null)
            {
                LightningBallEffect lightningBallEffect = Instantiate(lightningFxPrefab) as LightningBallEffect;
                lightningBallEffect.SetPosition(tarPos2, tarPos, _ballGroupManager.ballGroupTran);
            }
        }
    }
}
