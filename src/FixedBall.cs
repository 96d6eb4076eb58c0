/*
 * Base for balls held in the grid owned by BallGroupManager. fixPosition uses fixVectorCoor to
 * turn the cell a moving ball hit into a usable cell, registers the ball there, and reparents and
 * scales it. It then moves posObj to that cell's world spot and animates an overshoot and settle,
 * with a coroutine forcing the exact spot after 0.4 s. shootDestory clears the grid slot,
 * optionally plays a particle and score popup, and destroys the object after a delay; fallDestory
 * drops and fades the ball before calling it. Awake caches the particle and audio controls from
 * the tk2dCamera object, which the destroy path uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FixedBall : MonoBehaviour, IBall
{
    #region Facets
    protected ParticleControl particle;
    protected AudioControl audios;
    #endregion

    #region Fileds
    /// <summary>
    /// Grid cell, with x as the column and y as the row, matching the ballGroup indexer and the
    /// Ball_row_column object name.
    /// </summary>
    public VectorCoor position;
    public BallGroupManager _ballGroup;
	public int Score = 0;
	public bool linked;
	public bool Checked;
    #endregion

	public int score;
    public virtual void collision()
    {

    }

    public virtual void shootDestory()
    {
        Destroy(gameObject);
    }

    public void fixPosition(BallGroupManager ballGroup)
    {

    }

    public void fixPosition(BallGroupManager ballGroup, VectorCoor gridPos, Vector3 moveDir)
    {
        // A row beyond levelYLength is rejected. A row exactly at levelYLength grows the level by
        // one row so the ball fits.
        if (gridPos.y > ballGroup.levelYLength)
        {
            Debug.LogWarning("--Obberex-- FixedBall::fixPosition----VecotorCoor > LevelYLength.");
            return;
        }
        else if (gridPos.y == ballGroup.levelYLength)
        {
            ballGroup.levelYLength += 1;
        }
        VectorCoor fixedPos = fixVectorCoor(ballGroup, gridPos, moveDir);
        gameObject.name = "Ball_" + fixedPos.y + "_" + fixedPos.x;
        ballGroup.ballGroup[fixedPos.x, fixedPos.y] = this;
        position = fixedPos;
        ballGroup.posGrid = fixedPos;

        transform.parent = ballGroup.ballGroupTran;
        transform.localRotation = Quaternion.identity;
        transform.localScale *= Constants.scaleFactor;

        ballGroup.posObj.transform.parent = ballGroup.ballGroupTran;
        // World position of a cell: odd rows shift right by half a ball, and each row steps down
        // by ballOffsetY. For example, cell (2,1) sits at startX + 2.5 * ballOffsetX and startY -
        // ballOffsetY.
        ballGroup.posObj.transform.position = new Vector3(
            ballGroup.startTransform.position.x + ballGroup.ballOffsetX * fixedPos.x
            + 0.5f * ballGroup.ballOffsetX * (fixedPos.y % 2),
            ballGroup.startTransform.position.y - ballGroup.ballOffsetY * fixedPos.y, 0f);

        // The overshoot point lies 10% of a ball width further along the travel direction. The
        // ball eases there in 0.15 s, then back to the cell during the next 0.15 s.
        Vector3 setUpVector = moveDir.normalized * ballGroup.ballOffsetX * 0.1f;
        Vector3 curGridPos = ballGroup.posObj.transform.localPosition + setUpVector;
        Vector3 tarGridPos = ballGroup.posObj.transform.localPosition;
        StartCoroutine(CorrectPostion(tarGridPos));
        iTween.MoveTo(gameObject, iTween.Hash("position", curGridPos,
                                              "islocal", true,
                                              "easetype", "easeOutCirc",
                                              "time", 0.15f));
        iTween.MoveTo(gameObject, iTween.Hash("position", tarGridPos,
                                              "islocal", true,
                                              "easetype", "easeOutCirc",
                                              "time", 0.15f,
                                              "delay", 0.15f));
    }

    /// <summary>
    /// Runs 0.1 s after both 0.15 s tweens should have ended. It stops any tween still running and
    /// snaps the ball to the exact cell.
    /// </summary>
    IEnumerator CorrectPostion(Vector3 tarPos)
    {
        yield return new WaitForSeconds(0.4f);
        iTween.Stop(gameObject);
        transform.localPosition = tarPos;
    }

    public VectorCoor fixVectorCoor(BallGroupManager ballGroup, VectorCoor gridPos, Vector3 moveDir)
    {
        VectorCoor fixedPos = gridPos;
        if (gridPos.x < 0 || gridPos.y < 0)
        {
            Debug.LogWarning("------------------------ x||y < 0");
        }
        // If the hit cell is taken, the ball moves one step. Travel within 45 degrees of straight
        // up puts it in the next row, with the column adjusted for row parity and horizontal
        // direction. Otherwise it shifts one column against its horizontal motion.
        if (ballGroup.ballGroup[fixedPos.x, fixedPos.y] != null)
        {
            float dotMultRet = Vector2.Angle(moveDir, Vector2.up);
            int rowIndex = fixedPos.y % 2;
            bool downSide = dotMultRet <= 45;
            fixedPos.y += downSide ? 1 : 0;
            if (downSide)
            {
                // On an even row moving right, x drops by 1. On an odd row moving left, x rises by
                // 1. The other two cases keep x unchanged.
                fixedPos.x += rowIndex - (moveDir.x >= 0 ? 1 : 0);
            }
            else
            {
                fixedPos.x -= (int)Mathf.Sign(moveDir.x);
            }
            // If that cell is also taken, the fallback is the next row below the adjusted one,
            // with x one step against the motion from the original column.
            if (ballGroup.ballGroup[fixedPos.x, fixedPos.y] != null)
            {
                Debug.LogWarning("--Obberex-- FixedBall::fixPosition----Ball [" + fixedPos.x
                                 + ", " + fixedPos.y + "] already exists.");
                fixedPos.y += 1;
                fixedPos.x = gridPos.x - (int)Mathf.Sign(moveDir.x);
            }
        }
        // For example, at the default width of 9, a column of -1 becomes 0 and a column of 9
        // becomes 8.
        if (fixedPos.x < 0)
        {
            fixedPos.x = 0;
        }
        if (fixedPos.x > Constants.BALLGROUPWIDTH - 1)
        {
            fixedPos.x = Constants.BALLGROUPWIDTH - 1;
        }
        return fixedPos;
    }

    public virtual List<FixedBall> fetchNeigbors(int height)
    {
        return BallManager.GetInstance().FetchNeigbors(this.position, height);
    }

    /// <summary>
    /// Both overloads go through the BallManager singleton; this one uses the grid's current
    /// levelYLength as the height.
    /// </summary>
    public List<FixedBall> fetchNeigbors()
    {
        return BallManager.GetInstance().FetchNeigbors(this.position, _ballGroup.levelYLength);
    }

    public List<VectorCoor> fetchEmptyList()
    {
        return BallManager.GetInstance().FetchEmptyList(this.position, _ballGroup.levelYLength);
    }

    public virtual bool accrossAble(MoveBall ball)
    {
        // Only a WindBall may pass through a base fixed ball. CommonBall replaces this rule.
        if (ball is WindBall) return true;
        return false;
    }

    public void shootDestory(BallManager ballGroup, bool withEffect, int index = 0, float time = 0, int doubleFactor = 1)
    {
        // Unity's overloaded equality makes this true once the object is destroyed, so a repeat
        // call on a destroyed ball returns early.
        if (this == null) return;
        if (withEffect)
        {
            GameObject prt = particle.particleByType(this);
            // MagicBall and DoubleBall objects get no particle, but they still get the score
            // popup.
            if (prt != null
                && gameObject.GetComponent<MagicBall>() == null 
                && gameObject.GetComponent<DoubleBall>() == null)
            {
                GameObject newprt = Instantiate(prt, transform.position + new Vector3(0, 0, -0.1f),
                                                Quaternion.identity) as GameObject;
                newprt.transform.parent = GameLogic.instance.ballGroupManager.ballGroupTran;
                Destroy(newprt, 0.23f);
            }
            GameWidget.ShowScore(this, index, doubleFactor, 0);
        }
        // Moving balls are not stored in the grid, so only fixed balls clear their slot.
        if (gameObject.GetComponent<MoveBall>() == null)
        {
            ballGroup[position.x, position.y] = null;
        }
        
        audios.destroy_3to8.Play();
        // time delays the actual destroy. fallDestory passes 0.3 s so part of the drop animation
        // can play first.
        Destroy(gameObject, time);
    }

    public void fallDestory(BallManager ballGroup, int index)
    {
        Vector3 originalPos = transform.localPosition;
        // The ball drops 10 local units over 0.5 s while fading out over 0.8 s.
        Vector3 tarDropPos = originalPos - new Vector3(0f, 10f, 0f);
		
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", tarDropPos,
            "islocal", true,
            "easetype", "easeInOutQuint",
            "time", 0.5f));
        iTween.FadeTo(gameObject, iTween.Hash(
            "alpha", 0,
            "delay", 0,
            "easetype", "linear",
            "time", 0.8f));
        shootDestory(ballGroup, true, index, 0.3f);
    }

    void Awake()
    {
        particle = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
