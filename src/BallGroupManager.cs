/*
 * Builds and moves the descending hex-packed ball field for one level. Awake loads the level text,
 * splits it into rows and creates the bottom-most rows through InitBubbles. Later, GetBottomBall
 * creates the rows above once the bottom ball changes. While movement is enabled, FixedUpdate
 * slides the whole field down at a speed picked from moveMode, and LateUpdate picks that mode
 * again each frame from how far the bottom ball is above the death line. Effect methods set
 * isSpecialMove to take over movement and schedule Gravity by name to hand it back. GetGridPos and
 * GetRealPos convert between world positions and grid cells.
 */
using System.Collections.Generic;
using UnityEngine;
public class BallGroupManager : MonoBehaviour
{
    /// <summary>
    /// Passed by ref to the resource loader in Awake, so the loader may replace the value set in
    /// the inspector.
    /// </summary>
    public int levelIndex;
    public TextAsset levelTxt;
    public string[] levelY;
    /// <summary>
    /// Starts as the row count of the level text; BossAddLevelYLength then adds extra rows for boss
    /// levels, and GetGridPos clamps row indices to this value.
    /// </summary>
    public int levelYLength;
    public BallManager ballGroup;
    public float ballOffsetX;
    public float ballOffsetY;
    public float DetectFactor;
    /// <summary>
    /// Row index just above the highest row created so far; rows depth+1 and below exist. It
    /// shrinks as GetBottomBall asks for more rows, and is -1 once all rows are built.
    /// </summary>
    public int depth;
    public Transform startTransform;    //左上角的位置
    public bool isBallGroupMove = false;
    public bool isSpecialMove = false;  //是否是特殊移动随后还是得回到重力回落
    public bool isBossStop = false;     //boss阻止
    public Transform ballGroupTran;     //引用球阵的Transform
    public Transform screenTopPoint;    //示例指定区域的用于检测的节点
    public Transform moveToPoint;       //引用全局运动下的最底层的点的节点
    public MoveMode moveMode;           //选择当前的移动类型
    public float speed;                 //当前速度
    /// <summary>
    /// Index into speeds; stays 0 unless the loader supplies a positive speed, which is shifted
    /// down by one.
    /// </summary>
    private int _speedLevel;            //球循环移动速度等级
    public float moveSpeed;             //运用当前全局移动下的速度
    
    public GameObject TopBall;        //最顶层的球
    public float TopHeight;             //消除一行的距离
    public int VisLine;                 //用于屏幕中可见的行数

    
    /// <summary>
    /// Static, so every instance shares the one lock object created by the first Awake.
    /// </summary>
    private static UnityEngine.Object _lock;    //线程锁
    public int generalBallNum;                  //总球数
    public ResourceInit ResourceLoader;         //资源管理
    /// <summary>
    /// Per-level speed table indexed by _speedLevel; FixedUpdate reads its Normal, Max and Min
    /// members as multipliers for the three gravity modes.
    /// </summary>
    public SpeedFactor[] speeds = new SpeedFactor[]{ //不同的速度模式
       new SpeedFactor(1, 10f, 0.2f),
       new SpeedFactor(2, 10f, 0.3f),
       new SpeedFactor(3, 10f, 0.4f),
       new SpeedFactor(4, 10f, 0.5f),
       new SpeedFactor(5, 10f, 0.6f),
       new SpeedFactor(6, 10f, 0.6f),
    };

    public List<LauchBallType> LauchBallTypes;
    #region 全局运动参数;
    private float _speedFactor = 1;      //全局移动的速度
    public GameObject bottomBall;         //全局最底部的球
    public GameObject posObj;          
    public VectorCoor posGrid;           //全局格子坐标,对齐最上面一排的格子Y坐标
    private bool _isMoveUp = false;       //是否已经上下跳动
    /// <summary>
    /// Counts overlapping FreezeFall calls so only the last freeze to expire restores gravity.
    /// </summary>
    private int _freezeCount = 0;         //冻冰时暂停的次数
    #endregion;
    public GameManager gameManager;
    public ParticleControl particleControl;        //用来控制隐藏的魔法阵显现
    public bool isCreate=false;
    public GameState bak;

    #region 关卡进度条
    public Transform bossCenterPoint;   //BOSS中心点位置
    public Transform bossStopPoint;     //BOSS进入停止移动的分界线位置
    #endregion
    public ToolsGuide Guide;
    public bool isPause;              //道具引导中设置为True，不运动

    /// <summary>
    /// 发射出来的球，打算一开始就准备好，这样可以获得这些球的数量信息
    /// </summary>
    public GameObject LauchBallPoint;
    /// <summary>
    /// 创建一次球只有用此来做比对才能保证数据的一致性，
    /// </summary>
    /// 两个点,命名直观，一个是辅助定位一个是目的地点
    public GameObject ShotPos;
    private const float _moveUpDistance = 0.9f;                 //球上下点头的距离
    private const float _shockWaveUpDistance = 5f;              //电波上移的距离
    private const float _reviveWaveUpDistance = 50f;            //复活上移的距离
    private const float _trapMoveDownDistance = -8f;            //炸弹下降的距离
    /// <summary>
    /// Set by MoveDown and cleared by Gravity; while set, MoveUp is ignored so a nod cannot cancel
    /// the drop.
    /// </summary>
    bool _forceMoveDown;                                        //强制下降
    void Awake()
    {
        if (_lock == null)
        {
            _lock = new UnityEngine.Object();
        }
        //创建一个底层球的位置信息
        posObj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // Only the position of this sphere is wanted, so its renderer is turned off.
        posObj.renderer.enabled = false;
        
        isCreate = false;
        isPause = false;
        ResourceLoader = new ResourceInit();
        string _levelY = string.Empty;
        if (!Constants.TestMode)
        {
              _levelY = ResourceLoader.LoadLevelData(ref levelIndex);
        }
        else
        {

            ResourceLoader.ReadLevelFromFile(ref _levelY, ref levelIndex);
        }
        //经测试这个数值比较合适
        TopHeight = 43f;
        VisLine = 15;
        //slice the full level data for 2D array
        levelY = _levelY.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        levelYLength = levelY.Length;
        BossAddLevelYLength();
        //init ball group
        ballGroup = BallManager.GetInstance();
        ballGroup.Init();
        ballOffsetX = 5.35f;
        // 0.866 is about sqrt(3)/2, the row spacing of tightly packed circles: 5.35 * 0.866 =
        // 4.6331 units between rows.
        ballOffsetY = ballOffsetX * 0.866f;
        Guide.LineHeight = ballOffsetY;
        // Moves the top-left anchor so the last row lands near the visible area. With 20 rows the
        // anchor rises (20-18)*4.6331 = 9.27 units. Short levels of 15 rows or fewer use an offset
        // of 26 instead, and start paused.
        if (levelY.Length > VisLine)
        {
            startTransform.position = startTransform.position + new Vector3(0, (levelY.Length - 18) * ballOffsetY, 0);
        }
        else {
            startTransform.position = startTransform.position + new Vector3(0, (levelY.Length - 26) * ballOffsetY, 0);
            isPause = true;
        }
        moveToPoint = GameObject.Find("Move To Point").transform;
        isBallGroupMove = false;
        isSpecialMove = false;
        moveMode = MoveMode.Gravity;
        speed = 0.05f;
         //设置球循环移动速度等级
        _speedLevel = ResourceLoader.speed <= 0 ? _speedLevel : ResourceLoader.speed - 1;
        ResourceLoader.LoadPrefabs();
        LauchBallTypes = ResourceLoader.InitLaunchBallType(_levelY,ballGroup);
        generalBallNum = LauchBallTypes.Count;
        // Creates up to VisLine rows starting at the last row of the file and working upward.
        InitBubbles(levelY.Length - 1, VisLine);
        // Also refreshes bottomBall, which may create more rows when the visible window is short.
        ScoreManager.instance.SetBallTotalCount(GetTotalNum());
        GetBottomBall();
        gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        particleControl = GameObject.Find("tk2dCamera").GetComponent<ParticleControl>();
    }
    
    /// <summary>
    /// 增加boss关卡的总长度;自动创建的关卡总是包括存活区的
    /// </summary>
    private void BossAddLevelYLength()
    {
        var bossLevel = ResourceLoader.bossLevel;
        if (bossLevel == 3)
        {
            levelYLength = levelYLength + 5;
        }
        else if (bossLevel == 2)
        {
            levelYLength = levelYLength + 3;
        }
        else if (bossLevel == 1)
        {
            levelYLength = levelYLength + 1;
        }
    }

    /// <summary>
    /// Counts every non-"0" cell in the level text. Each line is trimmed of leading whitespace and
    /// split on spaces, the first token is skipped, and the next BALLGROUPWIDTH tokens are checked.
    /// </summary>
    public int GetTotalNum()
    {
        int num = 0;
        for (var j = 0; j < levelY.Length; j++)
        {
            //trip start space
            var lines = levelY[j].TrimStart(null);
            var stuff = lines.Split(' ');
            for (var k = 0; k < Constants.BALLGROUPWIDTH; k++)
            {
                var info = "0";

                info = stuff[k + 1];
                if (info != "0")
                {
                    num++;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Creates balls for rows row down to depth+1, where depth = row - visibleNum. Example: row 29,
    /// visibleNum 15 gives depth 14 and creates rows 29 to 15. If visibleNum reaches row, it
    /// becomes row+1, so depth is -1 and every row down to 0 is built. Cells already filled in
    /// ballGroup are skipped, so calling it again never duplicates balls.
    /// </summary>
    public void InitBubbles(int row, int visibleNum)
    {
           lock (_lock)
           {
               if (visibleNum >= row)
               {
                   visibleNum = row + 1;
               }
               depth = row - visibleNum;
               // Raised while building so GetBottomBall does not start a nested build from the
               // same window.
               isCreate = true;
               for (var j = row; j > depth ; j--)
               {
                   //trip start space
                   var lines = levelY[j].TrimStart(null);
                   var stuff = lines.Split(' ');
                   for (var k = 0; k < Constants.BALLGROUPWIDTH; k++)
                   {
                       var info = "0";

                           info = stuff[k + 1];
                           if (info != "0" && ballGroup[k, j] == null)
                           {
                               // Odd rows are shifted right by half a ball width to stagger the
                               // rows; y falls by one row spacing per row index. GetRealPos uses
                               // the same formula.
                               var ball = Instantiate(ResourceLoader.GetPrefabBySecretNum(info),
                                   new Vector3(
                                       startTransform.position.x + k * ballOffsetX + (j % 2) * 0.5f * ballOffsetX,
                                       startTransform.position.y - j * ballOffsetY, startTransform.position.z),
                                   transform.rotation) as GameObject;
                               //// 本来是1:1的贴图，为了匹配游戏缩放掉贴图适应
                               ball.transform.localScale = new Vector3(Constants.scaleFactor,
                                   Constants.scaleFactor, 1);
                               ball.transform.parent = ballGroupTran;
                               var fix = ball.GetComponent<FixedBall>();
                               fix.position.y = j;
                               fix.position.x = k;
                               fix._ballGroup = this;
                               ball.name = "Ball_" + j + "_" + k;
                               ballGroup[k, j] = fix;
                               if (Constants.GuideMode)
                               {
                                   Guide.GetGuideBall(int.Parse(info), ball);
                               }
                           }
                   }
               }
               isCreate = false;
               // Takes the first row just built, which is the highest ball row now in the scene.
               TopBall = ballGroup.GetBallByRow(depth + 1); //第一次是没东西的
           }
    }
    /// <summary>
    /// Runs only when movement is on and no effect, boss stop or tool guide is holding the field.
    /// </summary>
    void FixedUpdate()
    {
        if (isBallGroupMove && !isSpecialMove && !isBossStop && !Guide.IsGuide)
        {
            switch (moveMode)
            {
                case MoveMode.Gravity:
                    // Example: with speed 0.05, the step is -0.025 times the level's Normal factor
                    // per physics step.
                    moveSpeed = -speed * 0.5f * speeds[_speedLevel].Normal;
                    break;
                case MoveMode.GravityFast:
                    moveSpeed = -speed * 0.5f * speeds[_speedLevel].Max;
                    break;
                case MoveMode.GravitySlow:
                    moveSpeed = -speed * 0.5f * speeds[_speedLevel].Min;
                    break;
                // Leaves moveSpeed at its last value.
                case MoveMode.MoveUp:
                    break;

                case MoveMode.MoveDown:
                    // With speed 0.05, the field falls 0.4 units per step.
                    moveSpeed = -speed * 8f;
                    break;
                case MoveMode.Pause:
                    // Reached after RecoverFall clears isSpecialMove while the mode is still
                    // Pause: a slow creep of -0.0025 per step until LateUpdate picks a gravity
                    // mode again.
                    moveSpeed = -speed * 0.05f;
                    break;
            }
            ballGroupTran.position += new Vector3(0, moveSpeed, 0);
            //引导跟随
            if (Constants.GuideMode)
            {
                Guide.CheckGuidePos();
            }
        }
    }
    //他在移动之前要判断相应的距离
    void LateUpdate()
    {
        // Hysteresis: the field stops once the boss centre reaches the stop line, and only resumes
        // once the centre is more than 3 units above it. In between, the previous state is kept.
        if (ResourceLoader.bossType > 0)
        {
            if(bossCenterPoint.position.y<=bossStopPoint.position.y)
                isBossStop = true;
            else if (bossCenterPoint.position.y > bossStopPoint.position.y+3f)
            {
                isBossStop = false;
            }
        }
        // Unity's bool conversion also treats a destroyed ball as missing, which sends control to
        // GetBottomBall.
        if (bottomBall)
        {
            var bounds = new Bounds();
            if (bottomBall != null)
            {
                if (bottomBall.renderer != null)
                {
                    bounds = bottomBall.renderer.bounds;
                }
                else
                {
                    var rays = bottomBall.transform.GetComponentInChildren<Renderer>();
                    if (rays != null)
                    {
                        bounds = rays.bounds;
                    }
                }
            }
            // Bottom edge of the lowest ball: the centre minus half the renderer height, taken
            // from a child renderer when the ball has none of its own.
            float bottomPos = bottomBall.transform.position.y - bounds.size.y / 2;
            if (!(isSpecialMove || isBossStop))
            {
                
                // With gap d = bottom edge minus DEATHYPOS: 0 ≤ d < 8 gives slow, d ≥ 55 gives
                // fast, and anything else, including a negative d, gives normal. Example: d = 30
                // gives Gravity.
                if (bottomPos - Constants.DEATHYPOS >= 0 && bottomPos - Constants.DEATHYPOS < 8f)
                {
                    if (moveMode != MoveMode.GravitySlow)
                        moveMode = MoveMode.GravitySlow;
                }
                else if (bottomPos - Constants.DEATHYPOS >= 55f)
                {
                    if (moveMode != MoveMode.GravityFast)
                        moveMode = MoveMode.GravityFast;
                }
                else if (moveMode != MoveMode.Gravity)
                    moveMode = MoveMode.Gravity;
            } 
        }
        else
        {
            GetBottomBall();
        }
    }

    #region 特殊效果
    /// <summary>
    /// 向下快速滑落
    /// </summary>
    public void MoveDown()
    {
        if (isBossStop)
            return;
        isSpecialMove = true;
        _forceMoveDown = true;
        moveMode = MoveMode.MoveDown;
        // Drops the field 8 units over 0.3 s. Gravity is invoked by its name as a string, so
        // renaming that method breaks this.
        iTween.MoveBy(ballGroupTran.gameObject,iTween.Hash("y",_trapMoveDownDistance,"time",0.3f));
        Invoke("Gravity", 0.3f);
    }

    /// <summary>
    /// 向上移动一格，并且点头
    /// </summary>
    public void MoveUp()
    {
        // Freeze is checked by mode: while frozen, isSpecialMove stays true, so LateUpdate never
        // changes the mode.
        if (_forceMoveDown || isBossStop || moveMode == MoveMode.Freeze)
            return;
        isSpecialMove = true;
        moveMode = MoveMode.MoveUp;
        iTween.MoveBy(ballGroupTran.gameObject, iTween.Hash("y", _moveUpDistance, "time", 0.3f, "easetype", "easeoutcubic"));
        Invoke("Gravity", 0.3f);
    }
    /// <summary>
    /// 冻结
    /// </summary>
    public void FreezeFall()
    {
        if (isBossStop)
            return;
        isSpecialMove = true;
        moveMode = MoveMode.Freeze;
        _freezeCount++;
        // Example: two freezes in a row raise the count to 2. The first timer to expire leaves 1,
        // and only the second calls Gravity.
        Invoke("OnFreezeEnd", Code.EasyDecodeToFloat(Constants.FreezeTime));
    }

    private void OnFreezeEnd()
    {
        _freezeCount--;
        if (_freezeCount > 0)
            return;
        Gravity();
    }

    /// <summary>
    /// 电波
    /// </summary>
    public void ShockWave()
    {
        if (isBossStop)
            return;
        isSpecialMove = true;
        // Uses Freeze mode without touching _freezeCount; the field rises after a 0.2 s delay and
        // holds for 6 s.
        moveMode = MoveMode.Freeze;
        var num = Code.EasyDecode(Constants.WaveLine);
        iTween.MoveBy(ballGroupTran.gameObject, iTween.Hash("y", _shockWaveUpDistance * num, "time", 0.3f, "easetype", "easeoutcubic", "delay", 0.2f));
        Invoke("Gravity", 6);
    }

	/// <summary>
	/// 复活
	/// </summary>
	public void Revive()
	{
        // Unlike the other effects, this one is not blocked by a boss stop.
        isSpecialMove = true;
        moveMode = MoveMode.Freeze;
        iTween.MoveBy(ballGroupTran.gameObject, iTween.Hash("y", _reviveWaveUpDistance, "time", 0.3f, "easetype", "easeoutcubic"));
        Invoke("Gravity", Code.EasyDecodeToFloat(Constants.FreezeTime));
        //警告并没有锁定状态，状态切换会导致出错，一定要枷锁!!
        Constants.CurrPage = PageName.Game;
    }

	public void PauseFall()
	{
	    // A running freeze is never downgraded to a pause.
	    if (moveMode != MoveMode.Freeze)
	    {
	        isSpecialMove = true;
	        moveMode = MoveMode.Pause;
	    }
	}

	public void RecoverFall()
	{
		// Only ends a pause; a freeze or other effect in progress is left alone.
		if (moveMode == MoveMode.Pause)
		{
			isSpecialMove = false;
		}
	}

	/// <summary>
	/// Clears the flags only; moveMode stays as it is until LateUpdate picks a gravity mode on its
	/// next run.
	/// </summary>
	private void Gravity()
	{
	    isSpecialMove = false;
	    _forceMoveDown = false;
	}

    #endregion
	#region 全局多线程处理
            #region 插入函数
            private void CanShoot()
            {
                gameManager.gameState = GameState.START;
            }
            #endregion
            #region 生成连锁球
		public void GetBottomBall()
		{
		    var offset = 0;
		    bottomBall = ballGroup.GetBottomBall(out offset);
		    // Rows still available above the current window. Example: VisLine 15, depth 14 and
		    // offset 20 give 15-(20-14)=9, so InitBubbles(14, 9) builds rows 14 to 6. Nothing is
		    // built once the window is full or all rows exist.
		    var visibleLine = VisLine - (offset - depth);
		    if (depth > 0 && visibleLine > 0 && !isCreate)
		    {
		        InitBubbles(depth, visibleLine);
		    }
		}
            #endregion
            #region ...
            /// <summary>
            /// 根据像数位置得到世界坐标，
            /// </summary>
            /// <param name="position"></param>
            /// <returns></returns>
		public VectorCoor GetGridPos(Vector3 position)
		{
		    var gridPos = new VectorCoor();
		    // Adding half a row before the int cast rounds to the nearest row, so a point within
		    // half a row of a row centre maps to that row.
		    gridPos.y = (int)((startTransform.position.y + 0.5 * ballOffsetY - position.y) / ballOffsetY);    //要将坐标位于整数左右的保持不变，通过补偿算法
		    // Even rows add half a ball width so truncation rounds to the nearest column; odd rows
		    // are already shifted by half. Example: the centre of odd row 3, column 2, sits at 2.5
		    // widths, which truncates to 2.
		    gridPos.x = (int)((position.x - startTransform.position.x + (gridPos.y + 1) % 2 * 0.5f * ballOffsetX) / ballOffsetX);
		    // The row is clamped to 0..levelYLength, and levelYLength itself is allowed. Columns
		    // are clamped to 0..BALLGROUPWIDTH-1.
		    if (gridPos.y < 0)
		    {
		        gridPos.y = 0;
		    }
		    else if (gridPos.y > levelYLength)
		    {
                gridPos.y = levelYLength;
		    }
            if (gridPos.x < 0)
            {
                gridPos.x = 0;
            }
            else if (gridPos.x > Constants.BALLGROUPWIDTH - 1)
            {
                gridPos.x = Constants.BALLGROUPWIDTH - 1;
            }
            return gridPos;
		}

		/// <summary>
		/// Inverse of GetGridPos for cell centres, using the same stagger as InitBubbles.
		/// </summary>
		public Vector3 GetRealPos(VectorCoor vec)
		{
		    return new Vector3(startTransform.position.x + vec.x * ballOffsetX+(vec.y%2)*0.5f*ballOffsetX,startTransform.position.y-vec.y*ballOffsetY,startTransform.position.z);
		}
            #endregion
            #region ...
            /// <summary>
            /// 获取屏幕上的顶层位置坐标
            /// </summary>
            /// <returns></returns>
		public int GetScreenTopIndex()
		{
		    var index = GetGridPos(screenTopPoint.position);
		    return index.y;
		}
            #endregion
            #region ...
            ///<summary>
            ///每次获得屏幕内的所有出口小球
            ///</summary>
		public List<FixedBall> GetInTheScreenBalls()
		{
		    var index = GetScreenTopIndex();
		    List<FixedBall> resultList = new List<FixedBall>();
		    // Entries that are null or have no self object are skipped, so the result can be
		    // shorter than the link list.
		    List<BallGameObject> linkList = ballGroup.GetLinkList(index);
		    foreach (var temp in linkList)
		    {
		        if (temp != null && temp.self != null)
		        {
		            resultList.Add(temp.self.GetComponent<FixedBall>());
		        }
		    }
		    return resultList;
		}
            #endregion
            #region ...
            /// <summary>
            /// boss产生球的函数;等待boss本身产生了一个球然后调用;
            /// </summary>
            /// <param name="emptyPos">past in cross line emptypos </param>
		public void BossProductBall(List<VectorCoor> emptyPos)
		{
		    if (emptyPos.Count!=0)
		    {
		        foreach (var vec in emptyPos)
		        {
		            // Unity's integer Random.Range excludes the upper bound, so prefab indices 1
		            // to 7 are picked and index 0 never is.
		            var randIndex = UnityEngine.Random.Range(1,8); //Range is 1 to 7 
		            // moveToPoint is moved to each cell in turn, so its position is left at the
		            // last cell handled.
		            moveToPoint.position = new Vector3( startTransform.position.x + vec.x * ballOffsetX + (vec.y % 2)*0.5f*ballOffsetX, startTransform.position.y - vec.y * ballOffsetY, startTransform.position.z);
		            var ball = Instantiate(
		                ResourceLoader.BallPrefabs[randIndex],
		                moveToPoint.position,Quaternion.identity) as GameObject;
		            // Each new ball starts at scale 0.1 and grows to 0.94 over 0.5 s.
		            ball.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		            ball.transform.parent = ballGroupTran;
		            var fix = ball.GetComponent<FixedBall>();
		            fix.position.y = vec.y;
		            fix.position.x = vec.x;
		            fix._ballGroup = this;
		            ball.name = "Ball_" + vec.y + "_" + vec.x;
		            ballGroup[vec.x, vec.y] = fix;
		            iTween.ScaleTo(ball, iTween.Hash("scale", new Vector3(0.94f,0.94f,1), "time", 0.5f,"easetype","linear"));
		        }
		        // Empties the caller's list, so the same positions are not filled twice.
		        emptyPos.Clear();
		    }
		}
            #endregion
	#endregion

}
