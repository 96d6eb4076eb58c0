/*
 * Tool ball that fills the neighboring empty grid cells with common balls of its color and then
 * replaces itself. DoSplit gets the empty cells from fetchEmptyList, then creates, registers and
 * animates a ball for each. It then puts a same-colored ball in its own cell and destroys itself.
 * GridToRealPos converts grid coordinates to board positions for these moves.
 */
using UnityEngine;
using System.Collections.Generic;
public class SplitBall : ToolBall
{
    /// <summary>
    /// 消除后的小球颜色
    /// </summary>
    public BallColor color;



    public override void collision()
    {
    }

    public void fixPosition()
    {

    }

    public Vector3 GridToRealPos(VectorCoor pos, bool isLocal)
    {
        int x_grid = pos.x;
        int y_grid = pos.y;

        Vector3 v = isLocal ? _ballGroup.startTransform.localPosition : _ballGroup.startTransform.position;
        // Rows are staggered, with odd rows shifted half a spacing right. With ballOffsetX 10 and
        // ballOffsetY 8, cell (2, 3) lands at start + (25, −24), and z is always 0.
        Vector3 realPos = new Vector3(v.x + _ballGroup.ballOffsetX * x_grid + 0.5f * _ballGroup.ballOffsetX * (y_grid % 2),
                                     v.y - _ballGroup.ballOffsetY * y_grid, 0);

        return realPos;

    }

    public override void shootDestory()
    {
        Destroy(gameObject);
    }

    public void DoSplit()
    {
        List<VectorCoor> lstEmptyList = fetchEmptyList();

        // A null list, or a missing prefab for the color, ends the split with nothing changed.
        if (lstEmptyList == null)
            return;

        GameObject prefab = _ballGroup.ResourceLoader.GetCommonBallPrefabByType(color);
        if (prefab == null)
        {
            return;
        }

        foreach (VectorCoor v in lstEmptyList)
        {
            Vector3 endPos = GridToRealPos(v, true);

            // New balls start halfway between this ball and their cell, slightly offset in z.
            Vector3 middlePos = (transform.localPosition + endPos) / 2 + new Vector3(0, 0, 0.01f);
            Vector3 targetPos = transform.localPosition + new Vector3(0, 0, 0.01f);
            GameObject go = Instantiate(prefab) as GameObject;
            CommonBall newBall = go.GetComponent<CommonBall>();
            newBall.transform.parent = _ballGroup.ballGroupTran;
            newBall.transform.localPosition = middlePos;
            newBall.transform.localScale = new Vector3(Constants.scaleFactor, Constants.scaleFactor, 1);
            // Each ball is registered in the grid before animating, so its cell counts as filled
            // at once.
            _ballGroup.ballGroup[v.x, v.y] = newBall;
            newBall.position = v;
            newBall.gameObject.name = "Ball_" + v.y.ToString() + "_" + v.x.ToString();



            // The animation has two stages. For 0.15 s the ball moves toward this ball's position
            // while shrinking to 0.5. After a 0.15 s delay it moves linearly to its cell and
            // scales back to the scale set above.
            iTween.MoveTo(newBall.gameObject, iTween.Hash("position", targetPos, "islocal", true
                                                        , "easetype", "easeOutCirc", "time", 0.15f));
            iTween.ScaleTo(newBall.gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.5f)
                                                        , "easetype", "easeOutCirc", "time", 0.15f));

            iTween.MoveTo(newBall.gameObject, iTween.Hash("position", endPos, "islocal", true, "delay", 0.15f
                                                        , "easetype", "linear", "time", 0.15f));
            iTween.ScaleTo(newBall.gameObject, iTween.Hash("scale", newBall.transform.localScale, "delay", 0.15f
                                                        , "easetype", "easeOutCirc", "time", 0.15f));
        }

        // Whatever else holds this cell is destroyed before the same-colored replacement is
        // stored.
        if (_ballGroup.ballGroup[position.x, position.y] != null && _ballGroup.ballGroup[position.x, position.y] != this)
        {
            Destroy(_ballGroup.ballGroup[position.x, position.y].gameObject);
        }

        GameObject eventGO = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;

        CommonBall eventBall = eventGO.GetComponent<CommonBall>();
        eventBall.transform.parent = _ballGroup.ballGroupTran;
        eventBall.position = position;
        eventBall.transform.localScale = new Vector3(Constants.scaleFactor, Constants.scaleFactor, 1);
        eventBall.gameObject.name = "Ball_" + position.y.ToString() + "_" + position.x.ToString();
        _ballGroup.ballGroup[position.x, position.y] = eventBall;

        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
