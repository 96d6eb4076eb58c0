/*
 * Keeps the board of fixed balls as a process-wide singleton: one list ties grid cells (x, y) to
 * their GameObjects, and a second list keeps only the coordinates of cells that have been filled.
 * All writes go through AddBubble or the indexer setter, and these keep both lists in step. The
 * neighbour queries walk the same hex layout, in which even rows reach their diagonal neighbours
 * at x-1 and odd rows reach them at x+1, but each returns something different: coordinate records,
 * FixedBall components or empty cells. GetBottomBall also prunes entries whose GameObject has been
 * destroyed, and the row queries build on the row it reports.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class BallManager
{
    /// <summary>
    /// Created lazily by GetInstance; there is no other way to get an instance, because the
    /// constructor is private.
    /// </summary>
    private static BallManager self;
    public GameObject Game;

    /// <summary>
    /// Both lists are static fields but are only created here, so they exist once GetInstance has
    /// been called for the first time.
    /// </summary>
    private BallManager() {
        mBubbles = new List<BallGameObject>();
        mBackUp = new List<BallGameObject>();
        
    }
	
    /// <summary>
    /// Cells that hold a ball, each with its GameObject in self; entries whose object was destroyed
    /// stay here until GetBottomBall removes them.
    /// </summary>
    private static List<BallGameObject> mBubbles = null;
    /// <summary>
    /// Coordinate-only records for the filled cells, with no GameObject attached; CheckNeigbors
    /// reads from this list.
    /// </summary>
    public static List<BallGameObject> mBackUp;
	
    /// <summary>
    /// Empties both lists but does not destroy any GameObject they referenced.
    /// </summary>
    public void Init() {
        mBubbles.Clear();
		mBackUp.Clear();
    }

    public static BallManager GetInstance() {
        if (self == null)
        {
            self = new BallManager();
        }
        return self;
    }

    /// <summary>
    /// Does not check whether the cell already has an entry, so a second call for the same cell
    /// adds a duplicate that the indexer will never find, because Find returns the first match; the
    /// indexer setter reuses an existing entry instead.
    /// </summary>
    public void AddBubble(FixedBall target, int xIndex, int yIndex) {

        if (target == null)
        { 
            return;
        }


        BallGameObject bubble = new BallGameObject(xIndex, yIndex);
        bubble.self = target.gameObject;
        
        target.position.x = xIndex;
        target.position.y = yIndex;
        mBubbles.Add(bubble);
        SetBackup(xIndex, yIndex);
    }

    /// <summary>
    /// Grid access by cell. The getter returns null when the cell has no entry or when its
    /// GameObject is null, and under Unity's equality a destroyed GameObject also counts as null.
    /// </summary>
    public FixedBall this[int x, int y]
    {
        get
        {
            BallGameObject bubble = mBubbles.Find(p => p.x == x && p.y == y);
            if (bubble != null && bubble.self != null)
            {
                return bubble.self.GetComponent<FixedBall>();
            }
            else
            {
                return null;

            }
        }
        // An existing entry is either removed together with its backup record, if value is null,
        // or pointed at the new ball, whose position is rewritten to (x, y); a cell with no entry
        // goes through AddBubble.
        set
        {
            // Negative coordinates are ignored without any error.
            if (x < 0 || y < 0) return;
            BallGameObject bubble = mBubbles.Find(p => p.x == x && p.y == y);
            if (bubble != null)
            {
                if (value == null)
                {
                    mBubbles.Remove(bubble);
                    var ball = GetBackup(x, y);
                    mBackUp.Remove(ball);
                }
                else
                {
                    bubble.self = value.gameObject;
                    //修改坐标
                    value.position.x = x;
                    value.position.y = y;
                    SetBackup(x, y);
                }
               
            }
            else
            {

                // Assigning null to a cell that has no entry does nothing, because AddBubble
                // returns early on a null target.
                AddBubble(value, x, y);
            }
        }
    }

    /// <summary>
    /// Idempotent: a cell that already has a coordinate record is not added a second time.
    /// </summary>
    public void SetBackup(int xIndex, int yIndex)
    {
        BallGameObject target = mBackUp.Find(p => p.x == xIndex && p.y == yIndex);
        if (target == null)
        {
            BallGameObject back = new BallGameObject(xIndex, yIndex);
            mBackUp.Add(back);
        }

    }

    /// <summary>
    /// Returns the first record for the cell, or null when the cell was never filled or has been
    /// cleared through the indexer.
    /// </summary>
    public BallGameObject GetBackup(int gridX, int gridY)
    {
        BallGameObject back = mBackUp.Find(p => p.x == gridX && p.y == gridY);
        if (back != null)
        {
            return back;
        }
        return null;
    }

    /// <summary>
    /// Returns the backup records of the occupied cells around GridPos plus GridPos itself. Each
    /// lookup of an empty cell gives null, and these nulls are filtered out at the end.
    /// </summary>
    public List<BallGameObject> CheckNeigbors(VectorCoor GridPos, int levelYLength)
    {
        int xIndex = GridPos.x;
        int yIndex = GridPos.y;
        List<BallGameObject> neigbor = new List<BallGameObject>();
        // If the row lies outside 0..levelYLength, only the centre cell is looked up further down.
        if (yIndex >= 0 && yIndex <= levelYLength)
        {
            // 偶数行
            if (yIndex % 2 == 0)
            {
                // Even row, for example (3,2): the candidates are (2,2), (2,1), (2,3), (4,2),
                // (3,1) and (3,3). Columns are clipped to 0..BALLGROUPWIDTH-1, row y-1 needs y >
                // 0, and row y+1 needs y < levelYLength-1.
                if (xIndex > 0)
                {
                    neigbor.Add(GetBackup(xIndex-1, yIndex));
                    if (yIndex > 0)
                    {
                        neigbor.Add(GetBackup(xIndex-1, yIndex-1));
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        neigbor.Add(GetBackup(xIndex-1, yIndex+1));
                    }
                }
                if (xIndex < Constants.BALLGROUPWIDTH-1)
                {
                    neigbor.Add(GetBackup(xIndex+1, yIndex));
                }
                if (yIndex > 0)
                {
                    neigbor.Add(GetBackup(xIndex, yIndex-1));
                }
                if (yIndex < levelYLength - 1)
                {
                    neigbor.Add(GetBackup(xIndex, yIndex+1));
                }
            }
            else
            {
                // Odd row, for example (3,1): the diagonals move to the right, giving (4,1),
                // (4,0), (4,2), (2,1), (3,0) and (3,2), with the same edge checks.
                if (xIndex < Constants.BALLGROUPWIDTH-1)
                {
                    neigbor.Add(GetBackup(xIndex+1, yIndex));
                    if (yIndex > 0)
                    {
                        neigbor.Add(GetBackup(xIndex+1, yIndex-1));
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        neigbor.Add(GetBackup(xIndex+1, yIndex+1));
                    }
                }
                if (xIndex > 0)
                {
                    neigbor.Add(GetBackup(xIndex - 1, yIndex));
                }
                if (yIndex > 0)
                {
                    neigbor.Add(GetBackup(xIndex, yIndex - 1));
                }
                if (yIndex < levelYLength - 1)
                {
                    neigbor.Add(GetBackup(xIndex, yIndex + 1));
                }
            }
        }
        // The centre is appended whatever the range check decided, so an occupied GridPos is
        // always part of the result.
        neigbor.Add(GetBackup(xIndex, yIndex));
        return neigbor.FindAll(p => p != null);

    }

    /// <summary>
    /// Uses the same hex walk as CheckNeigbors, but through the indexer, so it yields FixedBall
    /// components and leaves out the centre cell.
    /// </summary>
    public List<FixedBall> FetchNeigbors(VectorCoor GridPos, int levelYLength)
    {
        int xIndex = GridPos.x;
        int yIndex = GridPos.y;
        List<FixedBall> neigbor = new List<FixedBall>();
        if (yIndex >= 0 && yIndex <= levelYLength)
        {
            // 偶数行
            if (yIndex % 2 == 0)
            {
                if (xIndex > 0)
                {
                    neigbor.Add(this[xIndex-1, yIndex]);
                    if (yIndex > 0)
                    {
                        neigbor.Add(this[xIndex - 1, yIndex - 1]);
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        neigbor.Add(this[xIndex - 1, yIndex + 1]);
                    }
                }
                if (xIndex < Constants.BALLGROUPWIDTH-1)
                {
                    neigbor.Add(this[xIndex + 1, yIndex]);
                }
                if (yIndex > 0)
                {
                    neigbor.Add(this[xIndex, yIndex - 1]);
                }
                if (yIndex < levelYLength - 1)
                {
                    neigbor.Add(this[xIndex, yIndex + 1]);
                }
            }
   // 奇数行
            else
            {
                if (xIndex < Constants.BALLGROUPWIDTH-1)
                {
                    neigbor.Add(this[xIndex+1, yIndex]);
                    if (yIndex > 0)
                    {
                        neigbor.Add(this[xIndex+1, yIndex-1]);
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        neigbor.Add(this[xIndex+1, yIndex+1]);
                    }
                }
                if (xIndex > 0)
                {
                    neigbor.Add(this[xIndex - 1, yIndex]);
                }
                if (yIndex > 0)
                {
                    neigbor.Add(this[xIndex, yIndex - 1]);
                }
                if (yIndex < levelYLength - 1)
                {
                    neigbor.Add(this[xIndex, yIndex + 1]);
                }
            }
        }

        List<FixedBall> neig =new  List<FixedBall>();
        int i = 0;
       
          neig = neigbor.FindAll(p => p != null);
          i = neig.Count;
        
        // Returns null rather than an empty list when no neighbour is occupied, so callers must
        // check for null.
        if (i > 0)
        {
            return neig;
        }
        return null;
    }



    /// <summary>
    /// Adds (x, y) to the list only when the indexer reports no ball there.
    /// </summary>
    void AddEmpty(List<VectorCoor> neighbor,int x, int y)
    {
        if (this[x, y] == null)
        {
            VectorCoor vc= new VectorCoor();
            vc.x = x;
            vc.y = y;
            neighbor.Add(vc);
        }
    }

    //返回空位置列表
    public List<VectorCoor> FetchEmptyList(VectorCoor GridPos, int levelYLength)
    {
        // Collects the empty cells that sit next to GridPos. The row check here stops at
        // levelYLength-1, so for a GridPos on row levelYLength the result is an empty list.
        int xIndex = GridPos.x;
        int yIndex = GridPos.y;
        List<VectorCoor> neighbor = new List<VectorCoor>();
        if (yIndex >= 0 && yIndex <= levelYLength - 1)
        {
            // 偶数行
            if (yIndex % 2 == 0)
            {
                if (xIndex > 0)
                {
                    AddEmpty(neighbor, xIndex - 1, yIndex);
                    if (yIndex > 0)
                    {
                        AddEmpty(neighbor, xIndex - 1, yIndex - 1);
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        AddEmpty(neighbor, xIndex - 1, yIndex + 1);
                    }
                }
                if (xIndex < Constants.BALLGROUPWIDTH - 1)
                {
                    AddEmpty(neighbor, xIndex + 1, yIndex);
                }
                if (yIndex > 0)
                {
                    AddEmpty(neighbor, xIndex, yIndex - 1);
                }
                if (yIndex < levelYLength - 1)
                {
                    AddEmpty(neighbor, xIndex, yIndex + 1);
                }
            }
            else
            {
                if (xIndex < Constants.BALLGROUPWIDTH - 1)
                {
                    AddEmpty(neighbor, xIndex + 1, yIndex);
                    if (yIndex > 0)
                    {
                        AddEmpty(neighbor, xIndex + 1, yIndex - 1);
                    }
                    if (yIndex < levelYLength - 1)
                    {
                        AddEmpty(neighbor, xIndex + 1, yIndex + 1);
                    }
                }
                if (xIndex > 0)
                {
                    AddEmpty(neighbor, xIndex - 1, yIndex);
                }
                if (yIndex > 0)
                {
                    AddEmpty(neighbor, xIndex, yIndex - 1);
                }
                if (yIndex < levelYLength - 1)
                {
                    AddEmpty(neighbor, xIndex, yIndex + 1);
                }
            }
        }
        return neighbor;
    }


    /// <summary>
    /// Every candidate goes into roundMember, and only the unoccupied ones also go into neighbor.
    /// Both lists are appended to, never cleared.
    /// </summary>
    void AddCoor(List<VectorCoor> neighbor,List<VectorCoor> roundMember, int x, int y)
    {
        VectorCoor vc = new VectorCoor();
        vc.x = x;
        vc.y = y;
        if (this[x, y] == null)
        {
            neighbor.Add(vc);
        }
        roundMember.Add(vc);
    }

    /// <summary>
    /// 取得周围 六个空位置（没有小球的位置，不包括平顶）
    /// </summary>
    /// <param name="GridPos"></param>
    /// <param name="neighbor"></param>
    public void FetchNeigCoor(VectorCoor GridPos, List<VectorCoor> neighbor, List<VectorCoor> roundMember)
    {
        int xIndex = GridPos.x;
        int yIndex = GridPos.y;
        // Unlike the other walks there is no lower row limit: row y+1 is always offered, so both
        // lists can include cells below the current bottom row.
        if (yIndex >= 0)
        {
            // 偶数行
            if (yIndex % 2 == 0)
            {
                if (xIndex > 0)
                {
                    AddCoor(neighbor, roundMember, xIndex - 1, yIndex);
                    if (yIndex > 0)
                    {
                        AddCoor(neighbor, roundMember, xIndex - 1, yIndex - 1);
                    }
                    AddCoor(neighbor, roundMember, xIndex - 1, yIndex + 1);
                }
                if (xIndex < Constants.BALLGROUPWIDTH - 1)
                {
                    AddCoor(neighbor, roundMember, xIndex + 1, yIndex);
                }
                if (yIndex > 0)
                {
                    AddCoor(neighbor, roundMember, xIndex, yIndex - 1);
                }
                AddCoor(neighbor, roundMember, xIndex, yIndex + 1);
            }
            // 奇数行
            else
            {
                if (xIndex < Constants.BALLGROUPWIDTH - 1)
                {
                    AddCoor(neighbor, roundMember, xIndex + 1, yIndex);
                    if (yIndex > 0)
                    {
                        AddCoor(neighbor, roundMember, xIndex + 1, yIndex - 1);
                    }
                    AddCoor(neighbor, roundMember, xIndex + 1, yIndex + 1);
                }
                if (xIndex > 0)
                {
                    AddCoor(neighbor, roundMember, xIndex - 1, yIndex);
                }
                if (yIndex > 0)
                {
                    AddCoor(neighbor, roundMember, xIndex, yIndex - 1);
                }
                AddCoor(neighbor, roundMember, xIndex, yIndex + 1);
            }
        }
    }

    /// <summary>
    /// All entries on row `row` or any higher index, in list order.
    /// </summary>
    public List<BallGameObject> GetLinkList(int row)
    {
        return mBubbles.FindAll(p => p.y >= row);
    }

    /// <summary>
    /// The first entry found on the row; its GameObject may already be destroyed.
    /// </summary>
    public GameObject GetBallByRow(int row)
    {
        BallGameObject ball = mBubbles.Find(p => p.y == row);
        if (ball != null)
        {
            return ball.self;
        }
        return null;
    }

    /// <summary>
    /// Every GameObject on the row, including null or destroyed ones, since nothing is filtered.
    /// </summary>
    public List<GameObject> GetBallsByRow(int row)
    {
        List<GameObject> balls = new List<GameObject>();
        List<BallGameObject> bgoballs = mBubbles.FindAll(p => p.y == row);
        for (int i = 0; i < bgoballs.Count; i++)
		{
            balls.Add(bgoballs[i].self);	
		}
        return balls;
    }

    public List<GameObject> GetScreenBubbles(int row)
    {
        List<BallGameObject> bubbles = GetLinkList(row);

        var balls = new List<GameObject>();
        for (int i = 0; i < bubbles.Count; i++)
        {
            balls.Add(bubbles[i].self);
        }
        return balls;
    }

    /// <summary>
    /// Copies every stored GameObject, without any filtering.
    /// </summary>
    public List<GameObject> GetAllBallsGameObject()
    {
        List<GameObject> balls = new List<GameObject>();
        foreach (BallGameObject ball in mBubbles)
        {
            balls.Add(ball.self);
        }
        return balls;
    }
    /// <summary>
    /// 找到zui zui xia 和 zui zui you的小球 
    /// </summary>
    /// <param name="GridY"></param>
    /// <returns></returns>
    public GameObject GetBottomBall(out int GridY)
    {
        // Reports a reference ball through its grid row in GridY and returns its GameObject. The
        // preferred ball is the first FixedBall flagged linked once the balls are sorted with
        // FixedBallComparer(false); if no ball is linked, the fallback is the first entry after
        // sorting the list itself.
        int x;
        //第一行没有小球
        if (mBubbles.Count == 0)
        {
            GridY = 0;
            return null;
        }


        // Builds a FixedBall list from every stored GameObject and sorts it; the order comes from
        // FixedBallComparer and is not defined here.
        List<FixedBall> Fixedballs = GameLogic.instance.ListToTarget<FixedBall>(this.GetAllBallsGameObject());
        FixedBallComparer fiComparer=new FixedBallComparer(false);
        Fixedballs.Sort(fiComparer);
        FixedBall target = null;
        for (int i = 0; i < Fixedballs.Count; i++)
        {
            if (Fixedballs[i].linked) { target = Fixedballs[i]; break; }
        }
        
        int y = 0;
         if(target==null)
         {
             BallGameObjectComparer bgoComparer = new BallGameObjectComparer(false);
             // This sorts the shared mBubbles list in place, so later Find calls see the new
             // order.
             mBubbles.Sort(bgoComparer);
             BallGameObject ball = mBubbles.Count > 0 ? mBubbles[0] : null;
             x = ball.x;
             y = ball.y;
         }else
         {
             x = target.position.x;
             y = target.position.y;
         }

        // GridY is set before the prune below, so it can name a row whose ball is about to be
        // dropped.
        GridY = y;
        BallGameObject _target = mBubbles.Find(p => p.y == y && p.x == x && p.self != null);
        // Removes every entry whose GameObject is null or destroyed, together with its backup
        // record. This is the only place where such entries are cleaned up.
        List<BallGameObject> nullBgo = mBubbles.FindAll(p => p.self == null);
        foreach (var ball in nullBgo)
        {
            mBubbles.Remove(ball);
            mBackUp.Remove(mBackUp.Find(g=>g.x==ball.x && g.y==ball.y));
        }

        if (_target != null)
        {
            return _target.self;
        }
        return null;
        
    }

    /// <summary>
    /// 取得 页面上最底下的五行小球
    /// </summary>
    /// <returns></returns>
    public List<FixedBall> GetLastFifLineBalls()
    {
        var gridY = 0;
        GetBottomBall(out gridY);
        // GetLinesBalls(gridY, 5) keeps rows gridY-4..gridY, so a gridY of 12 gives rows 8 to 12.
        return GetLinesBalls(gridY, 5);
    }

    public List<FixedBall> GetNextFifLineBalls()
    { 
        var gridY = 0;
        GetBottomBall(out gridY);
        // Starts five rows further up: with gridY 12 it covers rows 3 to 7.
        return GetLinesBalls(gridY-5,5);
    }
    /// <summary>
    ///  从某一行开始向下获取多行的小球
    /// </summary>
    /// <param name="begin">开始行</param>
    /// <param name="num">行的数量</param>
    /// <returns></returns>
    public List<FixedBall> GetLinesBalls(int begin,int num)
    {
        // Keeps rows in the half-open range (begin-num, begin], and only entries that still hold a
        // GameObject.
        var list = mBubbles.FindAll(p => p.y > begin - num && p.y <= begin && p.self!=null);
        List<FixedBall> balls = new List<FixedBall>();
        foreach (var item in list)
        {

            balls.Add(this[item.x,item.y]);
        }
        return balls;
      
    }

    /// <summary>
    /// Collects the balls in the coordinate sets that GameLogic returns for the arguments 3, 2 and
    /// 1 around GridPos.
    /// </summary>
    public List<FixedBall> GetBigNeighbor(VectorCoor GridPos)
    {
        var bigG = GameLogic.GetXLapCoordinateByCenterBall(GridPos, 3);
        var midG = GameLogic.GetXLapCoordinateByCenterBall(GridPos, 2);
        var smallG = GameLogic.GetXLapCoordinateByCenterBall(GridPos, 1);

        // The order is small, mid, small again, then big. The repeated small set and any overlap
        // are absorbed by the Contains check, so the result lists each ball once, in the order it
        // was first met.
        var arrG = smallG.Concat(midG.Concat(smallG).Concat(bigG)).ToArray();
        List<FixedBall> balls = new List<FixedBall>();
        for (int i = 0; i < arrG.Length; i++)
        {
            int x= arrG[i].x;
            int y=arrG[i].y;
            var ball = this[x, y];
            if (ball != null && !balls.Contains(ball))
            { 
                balls.Add(ball);
            }
        }
        return balls;
    }

   
	#region gm tools

  
    /// <summary>
    /// Counts the entries, including any whose GameObject has been destroyed but not yet pruned.
    /// </summary>
    public int GetAllBubbleCount()
    {
        return mBubbles.Count;
    }
    #endregion
}
