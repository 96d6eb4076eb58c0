/*
 * Runs the core rules of a bubble-shooter grid from one MonoBehaviour reached through the static
 * instance: matching a shot ball's colour cluster, finding balls cut off from the anchored top
 * row, and removing them row by row with coroutines. Geometry helpers turn a centre cell into
 * rings of hexagonal-offset neighbours (odd rows sit half a cell to the right), with a matching
 * clock-direction table used for shaking and direction lookup. A hit flows through
 * CheckSameColorBall, CheckColor, DestroyByLine, ResetShot, CheckFall and FallBallByLine. CanShot
 * is a counter that each of these coroutines raises while it runs, so shooting stays blocked until
 * every one has finished. Other static helpers grey, auto-destroy or rock-bomb rows of balls with
 * staggered delays and return the time at which the last row starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Backing field for the singleton; the static helpers below reach the grid, the manager and
    /// coroutines through it, so they fail until Awake has run.
    /// </summary>
    private static GameLogic _instance = null;

    /// <summary>
    /// The grid owner; every static helper reads ballGroup, levelYLength and the layout offsets
    /// through it.
    /// </summary>
    public BallGroupManager ballGroupManager;
    protected ParticleControl _particle;
    protected GameWidget widget;
    /// <summary>
    /// 最大击中个数
    /// </summary>
    public int MaxHits = 0;
    /// <summary>
    /// 连击数
    /// </summary>
    public int streak = 0;

    /// <summary>
    /// Cells chosen by GetEmptyPos; the list is replaced, not cleared, on each call.
    /// </summary>
    public List<VectorCoor> productBall = new List<VectorCoor>();

    /// <summary>
    /// Shader assigned to every renderer under a ball by RecursionGrey.
    /// </summary>
    public Shader greyShader;

    private ParticleControl particle;
    private AudioControl audios;

    public GameManager manager;

    /// <summary>
    /// Count of outstanding holds on shooting. Each CanShot = false adds one and each CanShot =
    /// true removes one, with a floor of zero.
    /// </summary>
    private int mCanShotCounter = 0;
    /// <summary>
    /// Only the first GameLogic that wakes is stored here; later instances never replace it.
    /// </summary>
    public static GameLogic instance
    {
        get
        {
            return _instance;
        }
    }

    //是否能射击
    public bool CanShot 
    {
        // Shooting is allowed only once every hold has been released.
        get { return mCanShotCounter <= 0; }
        // Extra releases are absorbed by the clamp. For example, false, true, true leaves the
        // counter at 0 rather than -1, so a later single false still blocks shooting.
        set 
        {
            if (value)
            {
                mCanShotCounter--;
            }
            else
            {
                mCanShotCounter++;
            }

            mCanShotCounter = Mathf.Clamp(mCanShotCounter, 0, mCanShotCounter);
        } 
    }

    /// <summary>
    /// Looks up scene objects by name. GameObject.Find returns null when a name is absent, and the
    /// following GetComponent call then throws.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;
        
         // _particle and particle both come from the same camera component; DoRockBomb uses the
         // first and DoDestroy the second.
         _particle = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        widget = GameObject.Find("Game UI Control").GetComponent<GameWidget>();
        this.audios = GameObject.Find("tk2dCamera").GetComponent<AudioControl>();
        this.particle = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
        this.manager = GameObject.Find("Game Manager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Depth-first walk over neighbours, sharing one visited list across the recursion. It recurses
    /// into every unvisited neighbour whatever its type, and each call appends its own ball at the
    /// end. The result therefore holds every reachable ball, plus an extra entry for each neighbour
    /// whose type equals the ball it was reached from.
    /// </summary>
    public static List<FixedBall> matchBalls(CommonBall ball, int height, List<FixedBall> visited = null)
    {
        List<FixedBall> matched = new List<FixedBall>();
        if (visited == null)
            visited = new List<FixedBall>();
        visited.Add(ball);
        // The typed foreach casts each FixedBall neighbour to CommonBall, so a neighbour of any
        // other subtype throws InvalidCastException; null entries pass the cast and are skipped
        // below.
        foreach (CommonBall neighbor in ball.fetchNeigbors(height))
        {
            if (neighbor == null || visited.Contains(neighbor))
                continue;
            if (neighbor.type == ball.type)
            {
                matched.Add(neighbor);
            }
            matched.AddRange(matchBalls(neighbor, height, visited));
        }
        matched.Add(ball);
        return matched;
    }

    /// <summary>
    /// 抖动以ball为中心邻近三圈的球
    /// </summary>
    /// <param name="centerBall"></param>
    /// <param name="moveDirectionVector"></param>
    public static void ShakeBall(FixedBall centerBall, Vector3 moveDirectionVector)
    {
        // Ring sizes are 6, 12 and 18, giving 36 cells. Ring k starts at offset 0, 6 or 18 in
        // posArr and fetDireArr.
        int lap = 3;
        int sum = 36;
        VectorCoor[] posArr = new VectorCoor[sum];
        LocationBallDirection[] fetDireArr = new LocationBallDirection[sum];

        // Index r holds the delay and strength for ring r+1, so outer rings shake later and more
        // weakly.
        float[] delay = { 0.05f, 0.15f, 0.25f };
        float[] factor = { 0.8f, 0.5f, 0.3f };

        int index = 0;
        for (int i = 0; i < lap; i++)
        {
            VectorCoor[] poss = GetXLapCoordinateByCenterBall(centerBall.position, i + 1);
            LocationBallDirection[] direction = GetXLapDirectionByCenterBall(i + 1);
            poss.CopyTo(posArr, index);
            direction.CopyTo(fetDireArr, index);
            index += poss.Length;
        }

        int beginIndex = 0;
        BitArray nextShakeList = new BitArray(sum);
        int lastIndex = 0;
        // Shaking spreads outward. A cell in ring i moves only if it is occupied and a cell next
        // to it in ring i-1 shook, so an empty or non-CommonBall cell stops the wave behind it.
        for (int i = 1; i <= lap; i++)
        {
            for (int j = 0; j < i * 6; j++)
            {
                if (!IsExist(posArr[beginIndex + j])) continue;
                if (i > 1)
                {
                    // x is the side of the hexagon (0 to 5) and y is the step along that side.
                    // Each side of ring i-1 has i-1 cells starting at index x*(i-1).
                    int x = j / i;
                    int y = j % i;
                    // A corner cell touches only the corner of the previous ring on the same side.
                    if (y == 0)
                    {
                        if (!nextShakeList[lastIndex + x * (i - 1)])
                            continue;
                    }
                    else
                    {
                        // An edge cell touches two previous-ring cells: step y and step y-1 on
                        // that side, wrapping around the ring. For example, with i=2 and j=3 we
                        // get x=1 and y=1, so ring-1 indices 2 and 1 are checked, which are the
                        // two cells above the centre.
                        if (!nextShakeList[lastIndex + (x * (i - 1) + y) % ((i - 1) * 6)] && !nextShakeList[lastIndex + x * (i - 1) + y - 1])
                            continue;
                    }
                }
                else
                {
                    // Unit vectors in the same order as the ring-1 coordinates: 3 o'clock first,
                    // then counter-clockwise in 60-degree steps.
                    Vector3[] normalVec = new Vector3[]{
                        new Vector3(1,0),
                        new Vector3(0.5f,0.866f),
                        new Vector3(-0.5f,0.866f),
                        new Vector3(-1,0),
                        new Vector3(-0.5f,-0.866f),
                        new Vector3(0.5f,-0.866f)
                    };

                    float val = Vector3.Dot(moveDirectionVector.normalized, normalVec[j]);
                    // A dot product of at least 0.5 keeps only neighbours within 60 degrees of the
                    // move direction. A zero move vector normalises to zero, so nothing in ring 1
                    // shakes, and therefore nothing further out shakes either.
                    if (val < 0.5f) continue;
                }

                FixedBall ball = instance.ballGroupManager.ballGroup[posArr[beginIndex + j].x, posArr[beginIndex + j].y];

                if (ball != null)
                {

                    CommonBall commBall = ball as CommonBall;
                    if (commBall != null)
                    {
                        ShakeParm parm = new ShakeParm() { dire = fetDireArr[beginIndex + j], delay = delay[i - 1], factor = factor[i - 1] };
                        commBall.shake(parm);
                        // Marks this cell by its global index so the next ring can test adjacency
                        // against it.
                        nextShakeList[beginIndex + j] = true;
                    }
                }
            }
            // lastIndex is where the ring just processed starts in the flat arrays; the next ring
            // checks against it.
            lastIndex = beginIndex;
            beginIndex += i * 6;
        }
    }

    /// <summary>
    /// True only when the coordinate lies inside the grid (0 &lt;= x &lt; BALLGROUPWIDTH, 0 &lt;= y
    /// &lt; levelYLength) and that cell holds a ball. The bounds test keeps ring coordinates that
    /// fall off the grid from indexing it.
    /// </summary>
    public static bool IsExist(VectorCoor pos)
    {
        bool isExist = false;
        if (pos.y >= 0 && pos.y < instance.ballGroupManager.levelYLength && pos.x >= 0 && pos.x < Constants.BALLGROUPWIDTH)
        {
            isExist = instance.ballGroupManager.ballGroup[pos.x, pos.y] != null;
        }
        return isExist;
    }

    /// <summary>
    /// Returns the clock direction of targetBall as seen from centerBall when it lies in rings 1 to
    /// 3. Otherwise it returns None, which includes targetBall sitting on the centre cell itself.
    /// </summary>
    public static LocationBallDirection QueryBallLBD(FixedBall targetBall, FixedBall centerBall)
    {
        LocationBallDirection res = LocationBallDirection.None;
        // A cell more than 3 columns or rows away can't be in the three rings, so the table isn't
        // built for it.
        if (Mathf.Abs(targetBall.position.x - centerBall.position.x) > 3 || Mathf.Abs(targetBall.position.y - centerBall.position.y) > 3)
        {
            return res;
        }

        int lap = 3;
        int sum = 36;
        VectorCoor[] posArr = new VectorCoor[sum];
        LocationBallDirection[] fetDireArr = new LocationBallDirection[sum];
        int index = 0;
        for (int i = 0; i < lap; i++)
        {
            VectorCoor[] poss = GetXLapCoordinateByCenterBall(centerBall.position, i + 1);
            LocationBallDirection[] direction = GetXLapDirectionByCenterBall(i + 1);
            poss.CopyTo(posArr, index);
            direction.CopyTo(fetDireArr, index);
            index += poss.Length;
        }

        // Linear search over the 36 ring cells; the direction array is parallel, so the matching
        // index gives the direction.
        for (int i = 0; i < sum; i++)
        {
            if (targetBall.position == posArr[i])
            {
                res = fetDireArr[i];
                break;
            }
        }

        return res;
    }

    //获取以中心BALL布局的坐标
    public static VectorCoor[] GetXLapCoordinateByCenterBall(VectorCoor GridPos, int lap)
    {

        // Only rings 1 to 3 are tabulated; any other lap returns null. Ring k has 6k cells.
        if (lap <= 0 || lap > 3) return null;
        VectorCoor[] RtVectorCoor = new VectorCoor[lap * 6];
        int x = GridPos.x;
        int y = GridPos.y;

        //y是基数行   y%2 = 1
        //y是偶数行  y%2 = 0
        switch (lap)
        {
            case 1:
                RtVectorCoor[0].x = x + 1; RtVectorCoor[0].y = y;
                RtVectorCoor[1].x = x + (y % 2); RtVectorCoor[1].y = y - 1;
                RtVectorCoor[2].x = x - 1 + (y % 2); RtVectorCoor[2].y = y - 1;
                RtVectorCoor[3].x = x - 1; RtVectorCoor[3].y = y;
                RtVectorCoor[4].x = x - 1 + (y % 2); RtVectorCoor[4].y = y + 1;
                RtVectorCoor[5].x = x + (y % 2); RtVectorCoor[5].y = y + 1;
                break;
            // Rows two away share the centre's parity, so those cells need no y % 2 term.
            case 2:
                RtVectorCoor[0].x = x + 2; RtVectorCoor[0].y = y;
                RtVectorCoor[1].x = x + 1 + (y % 2); RtVectorCoor[1].y = y - 1;
                RtVectorCoor[2].x = x + 1; RtVectorCoor[2].y = y - 2;
                RtVectorCoor[3].x = x; RtVectorCoor[3].y = y - 2;
                RtVectorCoor[4].x = x - 1; RtVectorCoor[4].y = y - 2;
                RtVectorCoor[5].x = x - 2 + (y % 2); RtVectorCoor[5].y = y - 1;
                RtVectorCoor[6].x = x - 2; RtVectorCoor[6].y = y;
                RtVectorCoor[7].x = x - 2 + (y % 2); RtVectorCoor[7].y = y + 1;
                RtVectorCoor[8].x = x - 1; RtVectorCoor[8].y = y + 2;
                RtVectorCoor[9].x = x; RtVectorCoor[9].y = y + 2;
                RtVectorCoor[10].x = x + 1; RtVectorCoor[10].y = y + 2;
                RtVectorCoor[11].x = x + 1 + (y % 2); RtVectorCoor[11].y = y + 1;
                break;
            case 3:
                RtVectorCoor[0].x = x + 3; RtVectorCoor[0].y = y;
                RtVectorCoor[1].x = x + 2 + (y % 2); RtVectorCoor[1].y = y - 1;
                RtVectorCoor[2].x = x + 2; RtVectorCoor[2].y = y - 2;
                RtVectorCoor[3].x = x + 1 + (y % 2); RtVectorCoor[3].y = y - 3;
                RtVectorCoor[4].x = x + (y % 2); RtVectorCoor[4].y = y - 3;
                RtVectorCoor[5].x = x - 1 + (y % 2); RtVectorCoor[5].y = y - 3;
                RtVectorCoor[6].x = x - 2 + (y % 2); RtVectorCoor[6].y = y - 3;
                RtVectorCoor[7].x = x - 2; RtVectorCoor[7].y = y - 2;
                RtVectorCoor[8].x = x - 3 + (y % 2); RtVectorCoor[8].y = y - 1;
                RtVectorCoor[9].x = x - 3; RtVectorCoor[9].y = y;
                RtVectorCoor[10].x = x - 3 + (y % 2); RtVectorCoor[10].y = y + 1;
                RtVectorCoor[11].x = x - 2; RtVectorCoor[11].y = y + 2;
                RtVectorCoor[12].x = x - 2 + (y % 2); RtVectorCoor[12].y = y + 3;
                RtVectorCoor[13].x = x - 1 + (y % 2); RtVectorCoor[13].y = y + 3;
                RtVectorCoor[14].x = x + (y % 2); RtVectorCoor[14].y = y + 3;
                RtVectorCoor[15].x = x + 1 + (y % 2); RtVectorCoor[15].y = y + 3;
                RtVectorCoor[16].x = x + 2; RtVectorCoor[16].y = y + 2;
                RtVectorCoor[17].x = x + 2 + (y % 2); RtVectorCoor[17].y = y + 1;

                break;
            default: break;
        }
        // Cells can fall outside the grid; callers filter them with IsExist.
        return RtVectorCoor;
    }

    /// <summary>
    /// Seeds the expansion with an empty list at LapCoors[0] and the centre alone at RoundCoors[0],
    /// then adds one round per lap. The result therefore has lap+1 lists, and index 0 is always
    /// empty.
    /// </summary>
    public static List<List<VectorCoor>> GetSurroundLapCoors(VectorCoor GridPos, int lap)
    {
        List<List<VectorCoor>> LapCoors = new List<List<VectorCoor>>();
        List<List<VectorCoor>> RoundCoors = new List<List<VectorCoor>>();

        List<VectorCoor> item1 = new List<VectorCoor>();
        List<VectorCoor> item2 = new List<VectorCoor>();
        item2.Add(GridPos);
        LapCoors.Add(item1);
        RoundCoors.Add(item2);

        int initLap = lap;
        for (; lap > 0; lap--)
        {
            // Rounds are numbered from 1 upward, because GetLapCoors reads the frontier from
            // RoundCoors[lap-1].
            GetLapCoors(LapCoors, RoundCoors, initLap - lap + 1, true);
        }
        return LapCoors;
    }

    /// <summary>
    /// Same expansion as GetSurroundLapCoors but unsorted. It gathers balls from the RoundCoors
    /// frontiers, which include the centre cell, and skips empty cells.
    /// </summary>
    public static List<FixedBall> GetSurroundLapBall(VectorCoor GridPos, int lap)
    {
        List<List<VectorCoor>> LapCoors = new List<List<VectorCoor>>();
        List<List<VectorCoor>> RoundCoors = new List<List<VectorCoor>>();

        List<VectorCoor> item1 = new List<VectorCoor>();
        List<VectorCoor> item2 = new List<VectorCoor>();
        item2.Add(GridPos);
        LapCoors.Add(item1);
        RoundCoors.Add(item2);

        int initLap = lap;
        for (; lap > 0; lap--)
        {
            GetLapCoors(LapCoors, RoundCoors, initLap - lap + 1, false);
        }

        List<FixedBall> RtBalls = new List<FixedBall>();

        foreach (List<VectorCoor> item in RoundCoors)
        {
            foreach (VectorCoor v in item)
            {
                FixedBall ball = instance.ballGroupManager.ballGroup[v.x, v.y];
                if (ball != null)
                {
                    RtBalls.Add(ball);
                }
            }
        }
        return RtBalls;
    }

    //取的相邻lap的ball坐标
    public static void GetLapCoors(List<List<VectorCoor>> LapCoors, List<List<VectorCoor>> RoundCoors, int lap, bool needSort)
    {
        List<VectorCoor> tempRound = RoundCoors[lap - 1];
        List<VectorCoor> NewRound = new List<VectorCoor>();
        List<VectorCoor> appended = new List<VectorCoor>();
        foreach (VectorCoor Vor in tempRound)
        {
            List<VectorCoor> TempR = new List<VectorCoor>();
            List<VectorCoor> TempL = new List<VectorCoor>();
            instance.ballGroupManager.ballGroup.FetchNeigCoor(Vor, TempR, TempL);
            foreach (VectorCoor vc in TempR)
            {
                bool isContain = false;
                foreach (List<VectorCoor> list in LapCoors)
                {
                    if (list.Contains(vc))
                    {
                        isContain = true;
                        break;
                    }
                }
                if (!isContain && !appended.Contains(vc) && !IsMoveBallHere(vc))
                {
                    appended.Add(vc);
                }
            }

            foreach (VectorCoor vc in TempL)
            {
                bool isContain = false;
                foreach (List<VectorCoor> list in RoundCoors)
                {
                    if (list.Contains(vc))
                    {
                        isContain = true;
                        break;
                    }
                }
                if (!isContain && !NewRound.Contains(vc))
                {
                    NewRound.Add(vc);
                }
            }
        }

        // Sorting is optional because GetSurroundLapBall only collects balls and doesn't need the
        // order.
        VectorCoorComparer compare = new VectorCoorComparer(true);
        if (needSort)
        {
            NewRound.Sort(compare);
        }

        // The new frontier must be added before the next call, which reads RoundCoors[lap].
        RoundCoors.Add(NewRound);

        if (needSort)
        {
            appended.Sort(compare);
        }

        LapCoors.Add(appended);
    }

    /// <summary>
    /// Converts the grid cell to a world position (odd rows shifted half a column right, rows going
    /// down as y grows). It reports whether the moving ball's centre is closer than ballOffsetX *
    /// scaleFactor to that position.
    /// </summary>
    public static bool IsMoveBallHere(VectorCoor v)
    {
        Vector3 pos = new Vector3(instance.ballGroupManager.startTransform.position.x + v.x * instance.ballGroupManager.ballOffsetX + (v.y % 2) * 0.5f * instance.ballGroupManager.ballOffsetX
            , instance.ballGroupManager.startTransform.position.y - v.y * instance.ballGroupManager.ballOffsetY
            , instance.ballGroupManager.startTransform.position.z);

        // Unity's bool conversion is false when moveBall is null or destroyed, so no moving ball
        // means false.
        if (instance.manager.moveBall)
        {
            float dis = Vector3.Distance(pos, instance.manager.moveBall.transform.position);
            if (dis < instance.ballGroupManager.ballOffsetX * Constants.scaleFactor)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Chooses up to numb cells to fill, taking whole rings outward from cell (4,0) until a ring
    /// has more cells than still needed; from that ring it picks the remainder at random and stops.
    /// For example, with numb 4 and ring sizes 0, 3, 5, the 3 cells are taken, numb drops to 1,
    /// then 1 of the 5 is picked. If the rings run out first, fewer than numb cells are chosen.
    /// </summary>
    public void GetEmptyPos(int numb = 4, int lap = 5)
    {
        productBall = new List<VectorCoor>();

        List<List<VectorCoor>> lapBalls = new List<List<VectorCoor>>();
        VectorCoor v;
        v = new VectorCoor();
        v.x = 4; v.y = 0;

        lapBalls = GetSurroundLapCoors(v, lap - 1);
        for (int i = 0; i < lapBalls.Count; i++)
        {
            if (lapBalls[i].Count > numb)
            {
                // Once numb reaches 0 through an exact fit, the next non-empty ring picks nothing
                // here and the method returns.
                AddProductBallInRandom(productBall, ref numb, lapBalls[i]);
                return;
            }
            AddProductBallAll(productBall, ref numb, lapBalls[i]);
        }
    }

    private void AddProductBallAll(List<VectorCoor> productBall, ref int numb, List<VectorCoor> lapBall)
    {
        // An empty ring adds nothing and leaves numb unchanged.
        if (lapBall.Count > 0)
            foreach (VectorCoor v in lapBall)
            {
                productBall.Add(v);
            }
        else
            return;
        numb = numb - lapBall.Count;
    }

    private void AddProductBallInRandom(List<VectorCoor> productBall, ref int numb, List<VectorCoor> lapBall)
    {
        int[] randomIndex = new int[numb];
        randomIndex = getRandomIndexInGroup(numb, lapBall.Count);
        for (int i = 0; i < numb; i++)
        {
            productBall.Add(lapBall[randomIndex[i]]);
        }
        // Leaves numb negative, but the caller returns immediately after this call.
        numb = numb - lapBall.Count;
    }

    /// <summary>
    /// Selection sampling: it walks the candidates from last to first and takes each with
    /// probability remaining/left. With getNumb &lt;= totalNumb this yields distinct indices,
    /// stored from the back so RtVal ends in ascending order. For example, picking 2 of 5 gives
    /// candidate index 4 a 2/5 chance; if it is taken, index 3 then has a 1/4 chance.
    /// </summary>
    private int[] getRandomIndexInGroup(int getNumb, int totalNumb)
    {
        int[] RtVal = new int[getNumb];
        //find all the nums
        int[] group = new int[totalNumb];
        for (int i = 0; i < totalNumb; i++)
        {
            group[i] = i;
        }
        //begin getting
        for (int i = group.Length; i > 0; i--)
        {
            float target = (getNumb + 0f) / i;
            // When remaining equals the candidates left, the probability reaches 1 and every
            // remaining candidate is taken. When remaining is 0, nothing more is taken.
            if (UnityEngine.Random.value < target)
            {
                getNumb--;
                RtVal[getNumb] = group[i - 1];
                if (getNumb < 0)
                    break;
            }
        }
        return RtVal;
    }

    /// <summary>
    /// Direction labels parallel to GetXLapCoordinateByCenterBall's cell order. The six main clock
    /// directions begin each side, followed by labels for the cells between corners. Out-of-range
    /// laps return null.
    /// </summary>
    public static LocationBallDirection[] GetXLapDirectionByCenterBall(int lap)
    {
        if (lap <= 0 || lap > 3) return null;
        LocationBallDirection[] RtDirection = new LocationBallDirection[6 * lap];
        switch (lap)
        {
            case 1:
                RtDirection[0] = LocationBallDirection.ThreeClock;
                RtDirection[1] = LocationBallDirection.OneClock;
                RtDirection[2] = LocationBallDirection.ElevenClock;
                RtDirection[3] = LocationBallDirection.NineClock;
                RtDirection[4] = LocationBallDirection.SevenClock;
                RtDirection[5] = LocationBallDirection.FiveClock;
                break;
            case 2:
                RtDirection[0] = LocationBallDirection.ThreeClock;
                RtDirection[1] = LocationBallDirection.ThreeClock_1_1;
                RtDirection[2] = LocationBallDirection.OneClock;
                RtDirection[3] = LocationBallDirection.OneClock_1_1;
                RtDirection[4] = LocationBallDirection.ElevenClock;
                RtDirection[5] = LocationBallDirection.ElevenClock_1_1;
                RtDirection[6] = LocationBallDirection.NineClock;
                RtDirection[7] = LocationBallDirection.NineClock_1_1;
                RtDirection[8] = LocationBallDirection.SevenClock;
                RtDirection[9] = LocationBallDirection.SevenClock_1_1;
                RtDirection[10] = LocationBallDirection.FiveClock;
                RtDirection[11] = LocationBallDirection.FiveClock_1_1;

                break;
            case 3:
                RtDirection[0] = LocationBallDirection.ThreeClock;
                RtDirection[1] = LocationBallDirection.ThreeClock_2_1;
                RtDirection[2] = LocationBallDirection.ThreeClock_2_2;
                RtDirection[3] = LocationBallDirection.OneClock;
                RtDirection[4] = LocationBallDirection.OneClock_2_1;
                RtDirection[5] = LocationBallDirection.OneClock_2_2;
                RtDirection[6] = LocationBallDirection.ElevenClock;
                RtDirection[7] = LocationBallDirection.ElevenClock_2_1;
                RtDirection[8] = LocationBallDirection.ElevenClock_2_2;
                RtDirection[9] = LocationBallDirection.NineClock;
                RtDirection[10] = LocationBallDirection.NineClock_2_1;
                RtDirection[11] = LocationBallDirection.NineClock_2_2;
                RtDirection[12] = LocationBallDirection.SevenClock;
                RtDirection[13] = LocationBallDirection.SevenClock_2_1;
                RtDirection[14] = LocationBallDirection.SevenClock_2_2;
                RtDirection[15] = LocationBallDirection.FiveClock;
                RtDirection[16] = LocationBallDirection.FiveClock_2_1;
                RtDirection[17] = LocationBallDirection.FiveClock_2_2;
                break;
            default: break;
        }
        return RtDirection;
    }

    /// <summary>
    /// Returns the BallType component of each non-null object, dropping objects that lack one.
    /// BallType here is the generic parameter.
    /// </summary>
    public List<BallType> ListToTarget<BallType>(List<GameObject> balls) where BallType : Component
    {
        List<BallType> aimList = new List<BallType>();
        foreach (GameObject tempB in balls)
        {

            if (tempB != null)
            {
                aimList.Add(tempB.GetComponent<BallType>());
            }
        }
        return aimList.FindAll(p => p != null);
    }

    /// <summary>
    /// Null input gives null, not an empty list. Destroyed entries are skipped by Unity's bool
    /// test, and balls that aren't CommonBall are dropped by the final filter.
    /// </summary>
    public List<CommonBall> FixToCommon(List<FixedBall> fixBalls)
    {
        List<CommonBall> commballs = new List<CommonBall>();
        if (fixBalls == null)
        {
            return null;
        }
        foreach (FixedBall ball in fixBalls)
        {
            if (ball)
            {
                commballs.Add(ball as CommonBall);
            }
        }
        return commballs.FindAll(p => p != null);
    }

    //重整
    public void Revive() 
    {
        ballGroupManager.Revive();
    }

    //check ball whether in state of fall.
    public void CheckFall()
    {
        List<FixedBall> fallBallOrder = new List<FixedBall>();
        BallManager ballGp = ballGroupManager.ballGroup;
        // The anchored row is one below depth, never below row 0.
        int height = ballGroupManager.depth + 1;
        if (height < 0)
        {
            height = 0;
        }
        
        List<FixedBall> screenBalls = ListToTarget<FixedBall>(ballGp.GetScreenBubbles(height));
        List<FixedBall> row1Balls = ListToTarget<FixedBall>(ballGp.GetBallsByRow(height));
        int yLength = ballGroupManager.levelYLength;
        // Both flags must be cleared first; otherwise CheckFallBall would stop at balls checked in
        // an earlier pass.
        foreach (FixedBall ball in screenBalls)
        {
            ball.linked = false;
            ball.Checked = false;
        }
        foreach (FixedBall row1Ball in row1Balls)
        {
            CheckFallBall(row1Ball, yLength);
        }
        foreach (FixedBall ball in screenBalls)
        {
            if (!ball.linked)
            {
                fallBallOrder.Add(ball);
            }
        }

        FixedBallComparer compare = new FixedBallComparer(false);
        fallBallOrder.Sort(compare);
        List<FixedBall> destroyOrderList = fallBallOrder;
        if (destroyOrderList.Count > 0)
        {
            // The fall animation runs as a coroutine while scoring happens immediately, using the
            // streak value current at this moment.
            StartCoroutine(FallBallByLine(destroyOrderList, ballGroupManager.ballGroup));
            ScoreManager.instance.AddScore(fallBallOrder.Count, MaxHits);
        }
        ballGroupManager.GetBottomBall();
    }

    private IEnumerator FallBallByLine(List<FixedBall> destroyOrderList, BallManager ballGroup)
    {
        // Holds shooting for the whole fall. Because StartCoroutine runs up to the first yield at
        // once, this hold is taken before the caller continues.
        CanShot = false;
        int line = -1;
        int i = 0;
        while (i < destroyOrderList.Count)
        {
            // Whenever the row changes, it records the row, steps i back and waits 0.1 s, so the
            // same entry is handled after the pause. Rows [5,5,4] give: wait, drop 0 and 1, wait,
            // drop 2. The first entry always triggers a wait.
            if (line != destroyOrderList[i].position.y)
            {
                line = destroyOrderList[i].position.y;
                i--;
                yield return new WaitForSeconds(0.1f);
            }
            else if (destroyOrderList[i] != null)
            {
                destroyOrderList[i].fallDestory(ballGroup, i);
            }
            i++;
        }
        CanShot = true;
    }

    //see whether this ball need to drop.
    //if not, set "linked" to true;
    public void CheckFallBall(FixedBall ball, int yLength)
    {
        if (ball.Checked)
        {
            return;
        }

        //判为true表示有连接到
        ball.Checked = true;
        if (!ball.linked)
        {
            ball.linked = true;
        }
        List<FixedBall> balls = ball.fetchNeigbors(yLength);
        if (balls != null && balls.Count > 0)
        {
            foreach (FixedBall ball2 in balls)
            {
                CheckFallBall(ball2, yLength);
            }
        }
    }

    //射击时检查是否能与周围颜色一样
    //如果可以，则消除至少有3个同色ball
    public bool CheckSameColorBall(CommonBall ball, bool canModifyMaxHits)
    {
        // Requires a MoveBall component on the shot ball; its grid neighbours are taken at the
        // landing cell.
        List<FixedBall> balls = ball.gameObject.GetComponent<MoveBall>().fetchGridNeigbors();
        if (balls == null || balls.Count < 0)
        {
            if (canModifyMaxHits)
                MaxHits = 0;
            return false;
        }

        List<CommonBall> list = FixToCommon(balls);
        if (list == null || list.Count == 0)
        {
            if (canModifyMaxHits)
                MaxHits = 0;
            return false;
        }

        // nextLevel receives the connected cluster that CheckColor finds, and matchColors receives
        // the colours met along the way.
        List<CommonBall> nextLevel = new List<CommonBall>();//摧毁的列表
        List<CommonBall> resList = new List<CommonBall>();//摧毁的列表
        List<BallColor> matchColors = new List<BallColor>();//摧毁对应的颜色列表

        CheckColor(ball, matchColors, nextLevel, ball.type, ballGroupManager.levelYLength);
        bool canDestroyBall = false;
        //依据matchColors中的color 查找scList可摧毁的列表
        if (nextLevel.Count >= 3)
        {
            //遍历已匹配的颜色列表
            foreach (BallColor matchColor in matchColors)
            {
                BallColor tempColor = matchColor;
                // For each colour met, the balls kept are that colour, X balls already matched to
                // it, and balls whose only match entry is X. Three or more of these make the
                // colour destroyable.
                List<CommonBall> tempResList = nextLevel.FindAll(p =>
                    p.type == tempColor ||
                    (p.type == BallColor.X && p.matchTypes.Contains(tempColor)) ||
                    (p.matchTypes.Count == 1 && p.matchTypes.Contains(BallColor.X)));
                //如果能形成连接，则能摧毁它
                if (tempResList.Count >= 3)
                {
                    canDestroyBall = true;
                    //添加不重复的ball
                    foreach (CommonBall temp in tempResList)
                    {
                        if (!resList.Contains(temp))
                        {
                            resList.Add(temp);
                        }
                    }
                }
            }
            //摧毁球
            int doubleFactor = 1;
            // A DoubleBall shot scores with factor 2.
            if (ball.GetComponent<DoubleBall>() != null)
            {
                doubleFactor = 2;
            }

            List<CommonBall> destroyOrderList = new List<CommonBall>();
            //取命中的底部ball进行Order
            if (resList.Count > 0)
            {
                // Takes a shooting hold that ResetShot releases after DestroyByLine finishes.
                CanShot = false;
                // Row 10000 differs from every grid row, so wherever the shot ball lands in the
                // sorted list, DestroyByLine treats it as a row of its own.
                ball.position.y = 10000;
                CommonBallComparer compare = new CommonBallComparer(false);
                resList.Sort(compare);
                destroyOrderList = resList;
                StartCoroutine(DestroyByLine(destroyOrderList, doubleFactor, canDestroyBall));
            }
            //开始下移
            if (canDestroyBall)
            {
                // Runs only on a match: the group moves up and the shot ball's trail is detached
                // and destroyed after 0.1 s.
                ballGroupManager.MoveUp();
                GameObject trail = ball.GetComponent<MoveBall>().trail;
                trail.transform.parent = null;
                GameObject.Destroy(trail, 0.1f);
            }
        }
        // Missing resets the streak (when allowed) and plays the collision sound.
        if (!canDestroyBall)
        {
            if (canModifyMaxHits)
                MaxHits = 0;
            audios.collide.Play();
        }
        ballGroupManager.GetBottomBall();
        return canDestroyBall;
    }

    /// <summary>
    /// 根据层数依次销毁球
    /// </summary>
    /// <param name="destroyOrderList"></param>
    /// <param name="doubleFactor"></param>
    /// <returns></returns>
    private IEnumerator DestroyByLine(List<CommonBall> destroyOrderList, int doubleFactor, bool match)
    {
        int line = -1;
        int i = 0;
        while (i < destroyOrderList.Count)
        {
            if (line != destroyOrderList[i].position.y)
            {
                line = destroyOrderList[i].position.y;
                i--;
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                destroyOrderList[i].shootDestory(ballGroupManager.ballGroup, true, i + 1, 0, doubleFactor);
            }
            i++;
        }
        StartCoroutine(ResetShot(match, 0, destroyOrderList.Count, doubleFactor));
    }

    /// <summary>
    /// Same staged removal for any group of balls, without a double factor or shooting hold.
    /// Afterwards it scores with the current streak, runs CheckFall and destroys obj.
    /// </summary>
    public IEnumerator DestroyBallsByLine(List<FixedBall> destroyOrderList,GameObject obj)
    {
        int line = -1;
        int i = 0;
        while (i < destroyOrderList.Count)
        {
            if (line != destroyOrderList[i].position.y)
            {
                line = destroyOrderList[i].position.y;
                i--;
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                destroyOrderList[i].shootDestory(ballGroupManager.ballGroup, true, i + 1, 0);
            }
            i++;
        }
        ScoreManager.instance.AddScore(destroyOrderList.Count, GameLogic.instance.MaxHits);
        GameLogic.instance.CheckFall();
        GameObject.Destroy(obj);
    }

    /// <summary>
    /// Destroys one ball after a delay, using the given order index and factor.
    /// </summary>
    private IEnumerator DoStepShootBall(float delay, CommonBall ball, int index, int doubleFactor)
    {
        yield return new WaitForSeconds(delay);
        ball.shootDestory(ballGroupManager.ballGroup, true, index, 0, doubleFactor);
    }

    /// <summary>
    /// Releases the hold taken in CheckSameColorBall. A match raises MaxHits by one before scoring,
    /// so consecutive matches score with a growing streak.
    /// </summary>
    public IEnumerator ResetShot(bool match, float delay, int count, int doubleFactor)
    {
        yield return new WaitForSeconds(delay);
        if (match)
        {
            MaxHits++;
            ScoreManager.instance.AddScore(count, MaxHits, doubleFactor);
        }
        
        // CheckFall runs before the release. If balls fall, FallBallByLine takes its own hold
        // first, so the counter goes 1 to 2 to 1 and shooting stays blocked until the fall ends.
        CheckFall();
        CanShot = true;
    }


    /// <summary>
    /// Depth-first collection of the cluster connected to ball through the colour type, with X
    /// balls acting as wildcards. A ball already in DestroyList ends the branch.
    /// </summary>
    public void CheckColor(CommonBall ball, List<BallColor> ballColors, List<CommonBall> DestroyList, BallColor type, int yLength)
    {
        if (DestroyList.Contains(ball))
        {
            return;
        }

        if (type == ball.type || ball.type == BallColor.X)
        {
            if (!ballColors.Contains(ball.type))
                ballColors.Add(ball.type);

            //如果为x，则需要在后面设置颜色匹配
            if (ball.type == BallColor.X)
            {
                // An X ball records each colour it was reached through; CheckSameColorBall filters
                // on that record.
                if (!ball.matchTypes.Contains(type))
                {
                    ball.matchTypes.Add(type);
                }
            }
            DestroyList.Add(ball);

            //查找相同的ball放入DestroyList
            List<CommonBall> balls;

            //移动的ball用normal
            if (ball.gameObject.GetComponent<MoveBall>() != null)
            {
                balls = FixToCommon(ball.gameObject.GetComponent<MoveBall>().fetchGridNeigbors());
            }
            else
            {
                balls = FixToCommon(ball.fetchNeigbors(yLength));
            }

            if (balls != null && balls.Count > 0)
            {
                //查看是否只含有万能Ball，如果是，需要设置颜色匹配模式
                bool hasXMatch = false;
                // When only X has been met so far (for example, an X ball was shot), each
                // neighbour's own colour becomes the colour followed down that branch and is added
                // to this ball's matchTypes. KEY and Empty neighbours aren't followed at all. Once
                // a real colour joins ballColors, deeper calls stop switching colours.
                if (ballColors.Count == 1 && ballColors.Contains(BallColor.X))
                {
                    hasXMatch = true;                    
                }

                BallColor newType = type;
                foreach (CommonBall tempBall in balls)
                {
                    if (hasXMatch)
                    {
                        newType = tempBall.type;
                        if (newType == BallColor.KEY || newType == BallColor.Empty)
                        {
                            continue;
                        }
                        //横移球也需要判断
                        if (!ball.matchTypes.Contains(newType))
                        {
                            ball.matchTypes.Add(newType);
                        }
                    }

                    if (tempBall != null)
                    {
                        CheckColor(tempBall, ballColors, DestroyList, newType, yLength);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 对获取的ball进行排序y -从大到小
    /// </summary>
    /// <param name="balls"></param>
    /// <returns></returns>
    public static List<List<FixedBall>> SortFixedBall(List<FixedBall> balls)
    {
        //按Y轴进行从大到小的排序
        balls.Sort(delegate(FixedBall x, FixedBall y)
        {

            return y.position.y - x.position.y;
        });

        List<List<FixedBall>> ballList = new List<List<FixedBall>>();

        while (balls.Count > 0)
        {
            //按相同的y轴进行分组
            int y = balls[0].position.y;
            // index stops at the first ball with a smaller y, so GetRange takes exactly the run of
            // equal rows.
            int index = 1;
            for (; index < balls.Count; index++)
            {
                if (balls[index].position.y < y)
                {
                    y = balls[index].position.y;
                    break;
                }
            }
            List<FixedBall> ba = new List<FixedBall>();
            ba.AddRange(balls.GetRange(0, index).FindAll(p => p != null));
            balls.RemoveRange(0, index);
            ballList.Add(ba);
        }

        return ballList;
    }

    /// <summary>
    /// Starts greying row i after 0.1 s times i and returns when the last row starts. For example,
    /// 3 rows start at 0, 0.1 and 0.2 s, and 0.2 is returned. An empty or null input returns 0.
    /// </summary>
    public static float GreyBalls(List<List<FixedBall>> balls)
    {
        if (balls == null || balls.Count == 0)
            return 0;

        float delay = 0.1f;

        for (int i = 0; i < balls.Count; i++)
        {
            instance.StartCoroutine(instance.DoGrey(balls[i], delay*i));            
        }
        
        return (balls.Count - 1) * delay;
    }

    private IEnumerator DoGrey(List<FixedBall> balls, float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (FixedBall ball in balls)
        {
            RecursionGrey(ball.transform);
        }
    }

    //遍历所有子物体，修改为灰色
    private void RecursionGrey(Transform trans)
    {
        tk2dSpriteAnimator ani = trans.GetComponent<tk2dSpriteAnimator>();
        if (ani != null)
        {
            ani.Stop();
            ani.renderer.material.shader = greyShader;
        }

        if (trans.renderer != null)
        {
            trans.renderer.material.shader = greyShader;
        }

        foreach (Transform t in trans)
        {
            RecursionGrey(t);
        }
    }
    /// <summary>
    /// Like GreyBalls but with 0.2 s between rows; the returned value is the start time of the last
    /// row.
    /// </summary>
    public static float AutoDestroyBalls(List<List<FixedBall>> balls)
    {
        if (balls == null || balls.Count == 0)
            return 0;

        float delay = 0.2f;

        for (int i = 0; i < balls.Count; i++)
        {
             float interval = delay*i;
            instance.StartCoroutine(instance.DoDestroy(balls[i], interval));      
        }

        return (balls.Count - 1) * delay;
    }

    /// <summary>
    /// Each non-null ball gets its type's particle effect for 0.23 s (skipped for MagicBall,
    /// DoubleBall or when none exists) and a bomb effect for 0.77 s, both offset -0.1 on z. It then
    /// shows a score and is destroyed.
    /// </summary>
    private IEnumerator DoDestroy(List<FixedBall> balls, float delay)
    {
        yield return new WaitForSeconds(delay);
        int index = 0;
        foreach (FixedBall ball in balls)
        {
            if (ball != null)
            {
                GameObject meterial = particle.particleByType(ball);
                if (meterial && ball.gameObject.GetComponent<MagicBall>() == null && ball.gameObject.GetComponent<DoubleBall>() == null)
                {
                    GameObject.Destroy(Instantiate(meterial, ball.gameObject.transform.position + new Vector3(0f, 0f, -0.1f), Quaternion.identity), 0.23f);
                }
                GameObject.Destroy(Instantiate(particle.Pt_Bomb, ball.gameObject.transform.position + new Vector3(0f, 0f, -0.1f), Quaternion.identity), 0.77f);
                GameWidget.ShowScore(ball, index, 1);
                index++;
                GameObject.Destroy(ball.gameObject);
            }

        }
        // The score count is the length of the row list, null entries included.
        ScoreManager.instance.AddScore(balls.Count, GameLogic.instance.MaxHits);
    }

    /// <summary>
    /// Row k starts after delay + 0.1 s times k. The return value is the last row's start time, or
    /// just delay when there are no rows.
    /// </summary>
    public static float RockBomb(List<List<FixedBall>> balls, float delay = 0)
    {
        float interval = 0.1f;
        int count = 0;
        foreach(List<FixedBall> balllist in balls)
        {
            instance.StartCoroutine(instance.DoRockBomb(balllist, delay + interval*count++));
        }

        return delay + interval*Mathf.Max(0, count-1);
    }

    private IEnumerator DoRockBomb(List<FixedBall> balls, float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (FixedBall ball in balls)
        {
            if (ball != null)
            {
                GameObject rockBombFx = Instantiate(_particle.Pt_RockBomb, ball.transform.position, Quaternion.identity) as GameObject;
                // Parenting the effect to the group transform makes it move with the grid.
                rockBombFx.transform.parent = instance.ballGroupManager.ballGroupTran;
            }
        }
        // Balls are removed 0.7 s after their effects spawn. The second null check covers balls
        // destroyed elsewhere during the wait.
        yield return new WaitForSeconds(0.7f);
        foreach (FixedBall ball in balls)
        {
            if (ball != null && ball.gameObject != null)
            {
                GameObject.Destroy(ball.gameObject);
            }

        }
    }
}
