/*
 * Runs one round of a bubble-shooter game as a Unity component. Awake wires up the UI, widget and
 * audio and starts SDK setup. Start runs the ready countdown and schedules begin, which puts
 * gameState into START. Update handles aiming and release while in START and moves to SHOOTING
 * when a click lands on the background sprite. FixedUpdate then advances the shot in sub-steps,
 * resolves what the moving ball hit, applies special-ball effects, attaches ordinary balls and
 * prepares the next ball. FAIL and SUCCESS set isGameFinish, after which FixedUpdate returns at
 * once.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class GameManager : MonoBehaviour
{
	public BallGroupManager group;
	public MoveBall moveBall;
	
	public GameState gameState;
	public ParticleControl particle;
	public bool isDanger;
	public bool isGameFinish;
	public bool isUseRebirthDrug;

	/// <summary>
	/// Set from CheckSameColorBall after a shot. When it is true, the next field holds the grid
	/// position of the ball just attached, and the death check ignores the bottom ball if it sits
	/// at that position.
	/// </summary>
	private bool _isSameColor;
	private VectorCoor _sameColorMoveBallVectorCoor;

	private GameWidget widget;
	public GameUIControl UI;
	public AudioControl _audio;
	public Vector3 keyPosition;


	public GameManager manager;
	public bool isBegin;

	void Awake ()
	{
		Debug.LogWarning ("1-------------------------------");
		BallsBll.GetUserInfo ();
		Debug.LogWarning ("2-------------------------------");
		// UI and widget are read from the same GameObject, found by name. The ShareSDK callback
		// name in InitSdk must keep matching this name.
		UI = GameObject.Find ("Game UI Control").GetComponent<GameUIControl> ();
		Debug.LogWarning ("3-------------------------------");
		widget = GameObject.Find ("Game UI Control").GetComponent<GameWidget> ();
		Debug.LogWarning ("4-------------------------------");
		_audio = GameObject.Find ("tk2dCamera").GetComponent<AudioControl> ();
		Debug.LogWarning ("5-------------------------------");
		// Invoke uses scaled time, so begin's 3.2 second delay and all FixedUpdate stepping depend
		// on this reset to 1.
		Time.timeScale = 1;
		isDanger = false;
		// Stays true until begin clears it at the end of the countdown delay.
		isBegin = true;
		isGameFinish = false;
		isUseRebirthDrug = false;
		Debug.LogWarning ("6-------------------------------");
		_audio.SetBgSound ("Game");
		Debug.LogWarning ("7-------------------------------");
		/******ShareSDK*********/
		StartCoroutine ("InitSdk");
		/***********************/
	}

	#region ShareSDK Function
	IEnumerator InitSdk ()
	{
		// Waiting one frame means the SDK is opened and UI.InitShare runs only after the first
		// frame's Start and Update calls.
		yield return null;
		
		// SDK callbacks are sent to the GameObject with this name, so renaming it breaks them.
		ShareSDK.setCallbackObjectName ("Game UI Control");
		ShareSDK.open ("YOUR_SHARESDK_APP_KEY");
		
		UI.InitShare ();
	}

	#endregion

	void OnApplicationPause (bool pauseStatus)
	{
		// The analytics session ends when the app is paused and starts again on resume.
		// OnApplicationQuit also ends it.
		if (pauseStatus) {
			TalkingDataGA.OnEnd ();
		} else {
			TalkingDataGA.OnStart ("YOUR_TALKINGDATA_APP_ID", "MM Market");
		}
	}

	void OnApplicationQuit ()
	{
		TalkingDataGA.OnEnd ();
	}


	// Use this for initialization
	void Start ()
	{
		try {
			Debug.LogWarning ("8-------------------------------");
			widget.StartCoroutine ("ReadyGo");
			Debug.LogWarning ("9-------------------------------");
			// The first ball is prepared with true. NextBall and the end of a normal shot pass
			// false.
			moveBall = widget.prepareNewMoveBall (true);

			Debug.LogWarning ("10-------------------------------");
		
			Debug.LogWarning ("moveBall:" + (moveBall == null));

			// Until begin runs, this class does not set gameState, and Update only acts in START.
			Invoke ("begin", 3.2f);
		} catch (UnityException ex) {
			UI.ShowPopWindow (ex.Message, null, null, false);
		}
	}

	void begin ()
	{
		gameState = GameState.START;
		isBegin = false;
		// 游戏时间开始
		ScoreManager.instance.SetTimePoint ();
		if (Constants.GuideMode) {
			group.Guide.WelCome ();
		}
	}

	/// <summary>
	/// Finds the bottom ball's lower edge: its centre y minus half its renderer height, using a
	/// child renderer if needed, or zero height if none is found. Danger lasts while that edge lies
	/// in [DEATHYPOS, DANGERYPOS). For example, a centre y of 1.0 and a height of 0.4 give an edge
	/// of 0.8. UI and audio react only when the flag changes, not on every call.
	/// </summary>
	void CheckDanger ()
	{
		Bounds bounds = new Bounds ();
		if (group.bottomBall != null) {
			if (group.bottomBall.renderer != null) {
				bounds = group.bottomBall.renderer.bounds;
			} else {
				Renderer render = group.bottomBall.transform.GetComponentInChildren<Renderer> ();
				if (render != null) {
					bounds = render.bounds;
				}
			}
		}

		if (group.bottomBall != null && group.bottomBall.transform.position.y - bounds.size.y / 2 >= Constants.DEATHYPOS && group.bottomBall.transform.position.y - bounds.size.y / 2 < Constants.DANGERYPOS) {
			if (isDanger == false) {
				isDanger = true;
				UI.ShowDangerPlane ();
				UI.ShowDangerDline ();
				_audio.GetIntoDander ();
			}
		} else {
			if (isDanger == true) {
				isDanger = false;
				UI.CancelDangerDline ();
				_audio.OutOfDanger ();
			}
		}
	}

	void fail ()
	{
		gameState = GameState.FAIL;
	}

	/// <summary>
	/// SUCCESS is not overwritten, so an explosion that set SUCCESS through ref still reaches the
	/// SUCCESS branch of FixedUpdate.
	/// </summary>
	public void NextBall ()
	{
		if (gameState != GameState.SUCCESS) {
			moveBall = widget.prepareNewMoveBall (false);
			gameState = GameState.START;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (gameState == GameState.START) {

			// Group falling resumes each frame in START. It is paired with PauseFall when a shot
			// is fired.
			group.RecoverFall ();
			// While the button is held, and on the release frame, the player aims. A ray hit on
			// "Sprite BG" spawns the bubble effect and turns "Jun" toward that point.
			if (Input.GetKey (KeyCode.Mouse0) || Input.GetKeyUp (KeyCode.Mouse0)) {

				if (GameLogic.instance.CanShot && LaunchBallManager.instance.beReady) {
					
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
						
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider.name == "Sprite BG") {
							Vector3 clickPos = hit.point;
							particle.BubbleActive (clickPos);
													
							GameObject jun = GameObject.Find ("Jun"); 
							jun.transform.LookAt (clickPos, Vector3.left);	
						}	
					}
				}
			}

			// On release, the ball held by LaunchBallManager is fired at the clicked point.
			// Switching to SHOOTING hands control to FixedUpdate, and the same-colour exemption is
			// cleared for the new shot.
			if (Input.GetKeyUp (KeyCode.Mouse0) && GameLogic.instance.CanShot && LaunchBallManager.instance.beReady) {
				
				moveBall = LaunchBallManager.instance.launchBall;
				
				if (moveBall && !isGameFinish && LaunchBallManager.instance.beReady) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider.name == "Sprite BG") {
							Vector3 clickPos = hit.point;							
							group.PauseFall ();							
							LaunchBallManager.instance.ShootBall (clickPos);
							gameState = GameState.SHOOTING;
							_isSameColor = false;
						}
					}
				}
			}
			CheckDanger ();
			
			Bounds bounds = new Bounds ();
			if (group.bottomBall != null) {
				if (group.bottomBall.renderer != null) {
					bounds = group.bottomBall.renderer.bounds;
				} else {
					Renderer render = group.bottomBall.transform.GetComponentInChildren<Renderer> ();
					if (render != null) {
						bounds = render.bounds;
					}
				}
			}

			// The player loses when the bottom ball's lower edge drops below DEATHYPOS and no
			// rebirth drug was used. If the last shot matched colours, the bottom ball must also
			// not be at the recorded coordinate.
			if (group.bottomBall != null && isUseRebirthDrug == false && (_isSameColor ? _sameColorMoveBallVectorCoor != group.bottomBall.GetComponent<FixedBall> ().position : true) && group.bottomBall.transform.position.y - bounds.size.y / 2 < Constants.DEATHYPOS) {
				gameState = GameState.FAIL;
				return;
			}
		}
	}

	void FixedUpdate ()
	{
		if (isGameFinish) {
			return;
		}
		switch (gameState) {
		case GameState.SHOOTING:
			// Splits this fixed step into five smaller moves, so a fast ball cannot skip past a
			// collision.
			MoveBallMotionResult result = GetPerfectResult (5);	
			// 风球
			WindBall windBall = moveBall.GetComponent<WindBall> ();
			// 炸弹球
			BombBall bombBall = moveBall.GetComponent<BombBall> ();
			// 魔术球
			MagicBall magicBall = moveBall.GetComponent<MagicBall> ();
			// 光波球
			BeamBall beamBall = moveBall.GetComponent<BeamBall> ();
			// 闪电球
			LightningBall lighting = moveBall.GetComponent<LightningBall> ();
			// 冰冻球
			FreezeBall freezeBall = moveBall.GetComponent<FreezeBall> ();
			// 震波球
			ShockWaveBall shockWaveBall = moveBall.GetComponent<ShockWaveBall> ();
			
			// A wind ball is discarded when it touches a border or its local y passes half of
			// TopHeight.
			if (windBall != null && (result.isCollideBorder || windBall.gameObject.transform.localPosition.y > group.TopHeight / 2)) {
				windBall.shootDestory ();			
				NextBall ();			
				return;
			}

			// On reaching the top, a bomb explodes and the other listed specials are removed.
			// Magic and wind balls are not in this list and go on below.
			if (result.isBallGroupTop || result.isStartTop) {
				if (bombBall != null) {
					bombBall.Explode (group, particle, ref gameState);
					NextBall ();
					return;
				}
				if (lighting != null) {
					lighting.shootDestory ();
					NextBall ();
					return;
				}
				if (freezeBall != null) {
					freezeBall.shootDestory ();					
					NextBall ();					
					return;
				}
				if (beamBall != null) {
					beamBall.shootDestory ();
					NextBall ();
					return;
				}
				if (shockWaveBall != null) {
					shockWaveBall.shootDestory ();
					NextBall ();
					return;
				}
			}

			// Nothing was hit in this step, so the state stays SHOOTING and the ball keeps moving
			// on the next fixed step.
			if (result.collisionBalls == null && !result.isStartTop && !result.isUpCollider) {
				return;
			}

			// Setting MaxHits to 0 sends the ball down the attach path further below.
			if (result.isUpCollider) {
				GameLogic.instance.MaxHits = 0;
			}
			
			int count = 0;
			bool isTreasureBall = false;
			
			System.Collections.Generic.List<DyeBall> dyeBallList = new System.Collections.Generic.List<DyeBall> ();
			System.Collections.Generic.List<SplitBall> splitBallList = new System.Collections.Generic.List<SplitBall> ();
			
			// Empty, coin, animal and fish balls are consumed by the hit and counted. If every
			// collided ball was consumed, the method returns with the state still SHOOTING, so the
			// ball flies on. For example, hitting one Empty ball and one coin ball gives a count
			// of 2, which equals Length.
			if (result.collisionBalls != null && result.collisionBalls.Length > 0) {
				
				moveBall.ModifyBallPosition (result.collisionBalls);
				
				foreach (FixedBall fixballs in result.collisionBalls) {
					
					if (fixballs is CommonBall) {
						CommonBall comBallss = fixballs as CommonBall;
						if (comBallss.type == BallColor.Empty) {
							count++;
							comBallss.shootDestory (group.ballGroup, true);
							_audio.destroyEmptyBall.Play ();
						}
						
						// Hitting the KEY ball ends the level. A bomb explodes and its own logic
						// sets the state; any other ball destroys the key and sets SUCCESS.
						if (comBallss.type == BallColor.KEY) {
							keyPosition = comBallss.transform.position;
							if (bombBall != null) {
								bombBall.Explode (group, particle, ref gameState);
							} else {
								comBallss.shootDestory (group.ballGroup, true);
								gameState = GameState.SUCCESS;
							}

							_audio.beautifulFish.Play ();
							return;
						}

					}
					
					//染色球逻辑
					if (fixballs.GetComponent<DyeBall> () != null) {
						// A wind ball passes dye and split balls without triggering them. The
						// continue also skips the checks below for that ball.
						if (windBall != null) {
							continue;
						}                       
						DyeBall dyeBallss = fixballs.GetComponent<DyeBall> ();
						dyeBallList.Add (dyeBallss);
						_audio.dye.Play ();					
					}
					
					//分裂球逻辑
					if (fixballs.GetComponent<SplitBall> () != null) {
						if (windBall != null) {
							continue;
						}
						SplitBall splitBallss = fixballs.GetComponent<SplitBall> ();
						splitBallList.Add (splitBallss);					
						_audio.slipt.Play ();
					}

					//征罚球保证移动球能消失
					if (fixballs.GetComponent<TrapBall> () != null) {
						// The trap applies its effect to the group, and the moving ball is
						// discarded instead of attached.
						TrapBall trapBallss = fixballs.GetComponent<TrapBall> ();

                        trapBallss.DoPunishment(group.ballGroup);
						Destroy (moveBall.gameObject);
						NextBall ();					
						_audio.vortex.Play ();
						return;
					}
					
					//处理魔术球打中木柱
					if (fixballs.GetComponent<WoodXBall> () != null) {						
						WoodXBall windDestroySelfStill = fixballs.GetComponent<WoodXBall> ();
						// Only a magic ball destroys a WoodXBall. The magic ball is removed with
						// it, and floating balls are then checked.
						if (magicBall != null) {
							windDestroySelfStill.shootDestory (group.ballGroup);
							Destroy (moveBall.gameObject);
							GameLogic.instance.CheckFall ();
							NextBall ();
							return;
						}
					}

					//处理金币球
					if (fixballs.GetComponent<CoinBall> () != null) {
						CoinBall coinBalls = fixballs.GetComponent<CoinBall> ();
						coinBalls.shootDestory (group.ballGroup);							
						count++;
						_audio.pearl.Play ();
					}
						
					if (fixballs.GetComponent<AnimalBall> () != null) {
						AnimalBall animalBall = fixballs.GetComponent<AnimalBall> ();
						animalBall.shootDestory (group.ballGroup);
						count++;
					}

					if (fixballs.GetComponent<FishBall> () != null) {
						FishBall fishBall = fixballs.GetComponent<FishBall> ();
						fishBall.shootDestory (group.ballGroup);
						count++;
					}

					//处理魔幻球
					if (fixballs.GetComponent<TreasureBall> () != null) {
						TreasureBall treasureBalls = fixballs.GetComponent<TreasureBall> ();
						treasureBalls.shootDestory (group.ballGroup);
						isTreasureBall = true;
					}
				}
				
				if (count == result.collisionBalls.Length) {
					GameLogic.instance.CheckFall ();
					return;
				}
				
				// A common moving ball goes back to START here. Special balls reach START through
				// NextBall in their own branches.
				if (moveBall.GetComponent<CommonBall> () != null) {
					gameState = GameState.START;				
				}
				
			}
			
			#region 特殊球逻辑处理部分
			
			//处理风球
			CommonBall newBall = widget.replaceBall (moveBall);
			// replaceBall has already run for every ball that reaches this point. Its newBall is
			// used for attaching, dyeing and the same-colour check. A wind ball returns without
			// NextBall, so it keeps flying unless it reached the start top.
			if (windBall != null) {
				windBall.WindDestroy (group, result.collisionBalls, ref gameState);
				if (result.isStartTop) {				
					windBall.shootDestory ();				
					NextBall ();
				}
				return;
			} 
			
			//处理炸弹球

			if (bombBall != null) {								
				bombBall.Explode (group, particle, ref gameState);
				NextBall ();
				return;
			}
			
			//处理光波球
			if (beamBall != null) {
				foreach (FixedBall fixballs in result.collisionBalls) {
					//只取第一个球
					if (fixballs != null) {
						beamBall.DoBeam (fixballs);
						break;
					}				
				}			
				NextBall ();			
				return;			
			}
			
			//处理闪电球
			if (lighting != null) {
				lighting.DoLightning (ref gameState, particle);
				NextBall ();
				return;
			}
			
			//处理冰冻球
			if (freezeBall != null) {
				freezeBall.DoFreeze ();
				freezeBall.shootDestory ();
				NextBall ();
				return;
			}
			
			//处理震波球
			if (shockWaveBall != null) {
				shockWaveBall.DoShockWave ();
				shockWaveBall.shootDestory ();
				NextBall ();
				return;
			}
			
			#endregion
			
			//普通球处理
			if (result.collisionBalls != null) {				
				moveBall.ModifyBallPosition (result.collisionBalls);
			}									
			if (!result.isBallGroupTop) {
				// Skipped when the shot reached the group top. The second argument is false when a
				// treasure ball was hit.
				_isSameColor = GameLogic.instance.CheckSameColorBall (newBall, !isTreasureBall);
			}							
			// A top hit goes back to START, and a group-top hit also resets MaxHits so the ball is
			// attached below.
			if (result.isStartTop || result.isUpCollider) {			
				gameState = GameState.START;
				if (result.isBallGroupTop) {
					GameLogic.instance.MaxHits = 0;
				}
			}			
			int isCurrMaxHits = GameLogic.instance.MaxHits;			
			// The ball is attached when MaxHits is 0 or a treasure ball was hit. newBall is fixed
			// at the grid cell under its position, shaken, and the moving ball is destroyed before
			// the fall check.
			if (isCurrMaxHits == 0 || isTreasureBall) {								
				newBall.fixPosition (group, moveBall.GetGridPos (newBall.gameObject.transform.position), moveBall.moveVelocity);	
				GameLogic.ShakeBall (newBall, moveBall.moveVelocity);
				moveBall.shootDestory ();						
				GameLogic.instance.CheckFall ();
			}
			
			// Dye balls collected in the loop act only now, after newBall exists.
			foreach (var dyeBall in dyeBallList) {
				dyeBall.DoDye (newBall, moveBall.moveVelocity);
			}

			foreach (var sptBall in splitBallList) {
				sptBall.DoSplit ();
				// The bottom ball is looked up again after each split, so the danger and death
				// checks below use the current one.
				group.GetBottomBall ();
			}

			if (isCurrMaxHits > 0) {
				GameLogic.instance.CheckFall ();
			}
			
			CheckDanger ();
			
			Bounds bounds = new Bounds ();
			if (group.bottomBall != null) {
				if (group.bottomBall.renderer != null) {
					bounds = group.bottomBall.renderer.bounds;
				} else {
					Renderer render = group.bottomBall.transform.GetComponentInChildren<Renderer> ();
					if (render != null) {
						bounds = render.bounds;
					}
				}
			}

			// Records where the matched ball was attached, so the death check can ignore a bottom
			// ball at that same position.
			if (_isSameColor) {
				_sameColorMoveBallVectorCoor = newBall.position;
			}
			if (group.bottomBall != null && isUseRebirthDrug == false && (_isSameColor ? _sameColorMoveBallVectorCoor != group.bottomBall.GetComponent<FixedBall> ().position : true) && group.bottomBall.transform.position.y - bounds.size.y / 2 < Constants.DEATHYPOS) {
				gameState = GameState.FAIL;
				return;
			}

			// Each normal shot ends by preparing the next moving ball through the widget.
			moveBall = widget.prepareNewMoveBall (false);
			break;
		case GameState.FAIL:
			// Because isGameFinish is set, FixedUpdate returns early from now on, so GameOver runs
			// once.
			isGameFinish = true;
			widget.GameOver ();		
			break;
		case GameState.PAUSE:		
			break;			
		case GameState.SUCCESS:
			// The same early return means the Success coroutine starts only once.
			isGameFinish = true;
			if (moveBall != null) {
				Destroy (moveBall.gameObject);
			}		
			widget.StartCoroutine ("Success");		
			break;		
		default:		
			break;
		}
	}	

	#region 计算当前移动球运动轨迹的碰撞结果		
	/// <summary>
	/// Precision is clamped to 1..10, and the fixed step is split evenly. For example, a 0.02 s
	/// step at precision 5 gives five moves of 0.004 s. The loop stops at the first move that hits
	/// a ball, the start top or the upper collider, and returns the last result from HitBall.
	/// </summary>
	MoveBallMotionResult GetPerfectResult (int precision)	{
		precision = Mathf.Clamp (precision, 1, 10);
		MoveBallMotionResult result = new MoveBallMotionResult ();
		float percision_deltaTime = Time.fixedDeltaTime / precision;		
		for (int i = 0; i < precision; i++) {			
			moveBall.Move (percision_deltaTime);
			result = LaunchBallManager.instance.HitBall ();
			if (result.isCollideBall || result.isStartTop || result.isUpCollider) {
				break;
			}
		}	
		return result;
	}
	#endregion
}
