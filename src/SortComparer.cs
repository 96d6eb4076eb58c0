/*
 * Holds four comparers for sorting game objects by one coordinate: y for BallGameObject, x for
 * VectorCoor, and position.y for FixedBall and CommonBall. Each comparer creates a
 * CaseInsensitiveComparer, which for non-string values falls back to the values' own comparison.
 * The asc flag from the constructor picks ascending order; otherwise the arguments are swapped to
 * sort in descending order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallGameObjectComparer : IComparer<BallGameObject>
{

    /// <summary>
    /// Fixed at construction, so sorting the other way needs a new comparer instance.
    /// </summary>
    private bool asc;

    public BallGameObjectComparer(bool asc)
    {
        this.asc = asc;
    }

    #region IComparer<BallGameObject> Members

    public int Compare(BallGameObject x, BallGameObject y)
    {
        if (asc)
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(x.y, y.y);
        }
        else
        {
            // Swapping x and y reverses the sign: for y values 2 and 5, this returns a positive
            // result, so 5 sorts first.
            return new System.Collections.CaseInsensitiveComparer().Compare(y.y, x.y);
        }
    }

    #endregion
}

public class VectorCoorComparer : IComparer<VectorCoor>
{
    private bool asc;

    public VectorCoorComparer(bool asc)
    {
        this.asc = asc;
    }

    #region IComparer<VectorCoor> Members

    public int Compare(VectorCoor x, VectorCoor y)
    {
        if (asc)
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(x.x, y.x);
        }
        else
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(y.x, x.x);
        }
    }

    #endregion
}

public class FixedBallComparer : IComparer<FixedBall>
{

    private bool asc;

    public FixedBallComparer(bool asc)
    {
        this.asc = asc;
    }

    #region IComparer<FixedBall> Members

    public int Compare(FixedBall x, FixedBall y)
    {
        if (asc)
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(x.position.y, y.position.y);
        }
        else
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(y.position.y, x.position.y);
        }
    }

    #endregion
}

public class CommonBallComparer : IComparer<CommonBall>
{
    private bool asc;

    public CommonBallComparer(bool asc)
    {
        this.asc = asc;
    }

    #region IComparer<CommonBall> Members

    public int Compare(CommonBall x, CommonBall y)
    {
        if (asc)
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(x.position.y, y.position.y);
        }
        else
        {
            return new System.Collections.CaseInsensitiveComparer().Compare(y.position.y, x.position.y);
        }
    }

    #endregion
}
