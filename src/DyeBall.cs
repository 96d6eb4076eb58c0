/*
 * Implements a tool ball that recolours its surroundings. DoDye fetches the neighbours of its own
 * grid cell. Each one that is not a key, empty or already-dyed common ball, and not one of the
 * listed special types, is replaced by a new instance of the dye colour's prefab in the same cell,
 * with the same name pattern and scale. The dye ball then fills its own cell with a ball of that
 * colour, destroys itself and shakes the group from the impact. If there are no neighbours or no
 * prefab for the colour, nothing changes and the dye ball stays.
 */
using UnityEngine;
using System.Collections.Generic;

// 染色球
public class DyeBall : ToolBall {
	public BallColor color;

    public void fixPosition()
    {
        
    }

    public override void collision()
    {

    }

    public override void shootDestory()
    {
		Destroy(gameObject);
    }

    public void DoDye(FixedBall moveBall, Vector3 moveDirectionVector)
    {
        List<FixedBall> neighbors = fetchNeigbors();
        if (neighbors == null)
        {
            return;
        }
        // One prefab is looked up for the dye colour and reused for every replacement and for the
        // dye ball's own cell.
        GameObject commonBall = _ballGroup.ResourceLoader.GetCommonBallPrefabByType(color);
        if (commonBall == null)
        {
            return;
        }
        foreach (FixedBall fixedBall in neighbors)
        {
            if (fixedBall == null)
            {
                continue;
            }
			#region 变化
			CommonBall cmBall = fixedBall as CommonBall;
            // Common balls already of the dye colour, and key or empty balls, are left unchanged.
            if (cmBall != null && (cmBall.type == BallColor.KEY || cmBall.type == BallColor.Empty || cmBall.type == color))
            {
                continue;	
            }
            else
            {
                // Fixed balls that are not CommonBall and not one of the types checked below are
                // still replaced.
                TreasureBall tBall = fixedBall as TreasureBall;
                if (tBall != null)
                {
                    continue;
                }
                else
                {
                    CoinBall coinBall = fixedBall as CoinBall;
                    if (coinBall != null)
                    {
                        continue;
                    }
                    WoodXBall woodBall = fixedBall as WoodXBall;
                    if (woodBall != null)
                    {
                        continue;
                    }
					SplitBall spBall = fixedBall as SplitBall;
					if(spBall != null) {
						continue;
					}
                    TrapBall trapBall = fixedBall as TrapBall;
                    if (trapBall != null)
                    {
                        continue;
                    }

                    AnimalBall amBall = fixedBall as AnimalBall;

                    if (amBall != null)
                    {
                        continue;
                    }

                    // The grid slot and coordinates are moved to the new ball before the old one
                    // is destroyed, so the array refers to the new ball from here on.
                    GameObject dyedBallObj = Instantiate(commonBall, fixedBall.transform.position, Quaternion.identity) as GameObject;
                    CommonBall dyedBall = dyedBallObj.GetComponent<CommonBall>();
                    dyedBall.transform.parent = _ballGroup.ballGroupTran;
                    dyedBall.transform.localScale = new Vector3(Constants.scaleFactor, Constants.scaleFactor, 1f);
                    _ballGroup.ballGroup[fixedBall.position.x, fixedBall.position.y] = dyedBall;
                    dyedBall.position = fixedBall.position;
                    dyedBall.name = "Ball_" + fixedBall.position.y + "_" + fixedBall.position.x;
                    Destroy(fixedBall.gameObject);
                    // If this is the cell where the last ball landed, the new ball is tweened over
                    // 0.2 s to posObj's local position, the spot fixPosition set for that cell.
                    if (fixedBall.position == _ballGroup.posGrid)
                    {
                        iTween.MoveTo(dyedBall.gameObject, iTween.Hash("position", _ballGroup.posObj.transform.localPosition,
                                                                       "islocal", true,
                                                                       "easetype", "easeOutCirc",
                                                                       "time", 0.2f));
                    }
                }
            }
			#endregion
		}

        // Any other ball already registered in the dye ball's cell is destroyed before the cell is
        // overwritten.
        if (_ballGroup.ballGroup[position.x, position.y] != null
            && _ballGroup.ballGroup[position.x, position.y] != this)
        {
            Destroy(_ballGroup.ballGroup[position.x, position.y].gameObject);
        }


        GameObject curBallObj = Instantiate(commonBall, transform.position, Quaternion.identity) as GameObject;
        CommonBall curBall = curBallObj.GetComponent<CommonBall>();
        curBall.transform.parent = _ballGroup.ballGroupTran;
        curBall.position = position;
        curBall.transform.localScale = new Vector3(Constants.scaleFactor, Constants.scaleFactor, 1f);

        curBall.name = "Ball_" + position.y + "_" + position.x;
        _ballGroup.ballGroup[position.x, position.y] = curBall;

        Destroy(gameObject);
        // The shake runs last, driven by the moving ball and its direction of travel.
        GameLogic.ShakeBall(moveBall, moveDirectionVector);
    }

	// Update is called once per frame
    void Update()
    {

    }
}
