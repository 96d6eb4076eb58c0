/*
 * Moves a launched ball across the board one step at a time and reports what it hit. Shoot must
 * run first. It splits the launch offset into a speed and a unit direction, stores the group
 * manager and audio used later, detaches the ball and attaches a trail chosen by ball type. Each
 * Move or VirtualMove asks ConfigMotionParam for the step, runs CalculateMove, stores the result
 * in motionResult and writes the position back to the transform. CalculateMove reflects off the
 * side borders, flags the top limits and collects colliding grid balls, while subclasses change
 * the step settings and the destruction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoveBall : MonoBehaviour, IBall
{
    public AudioControl _audios;

    protected MoveBallMotionResult _motionResult;
    public MoveBallMotionResult motionResult
    {
        get { return _motionResult; }
    }
    /// <summary>
    /// Set in Shoot from the GameObject's clone name; if no name matches, the value set earlier
    /// stays.
    /// </summary>
    public LauchBallType type { get; set; }
    protected float _moveDistance;
    protected Vector3 _moveDirection;
    /// <summary>
    /// 当前速度
    /// </summary>
    public Vector3 moveVelocity
    {
        // Recombines the stored speed and unit direction; a border bounce flips only the
        // direction's x, so the speed is unchanged.
        get { return _moveDirection * _moveDistance; }
    }

    public VectorCoor position;

    public virtual void collision()
    {

    }

    public void fixPosition(BallGroupManager ballGroup)
    {
        return;
    }

    //根据坐标获取网格坐标
    public VectorCoor GetGridPos(Vector3 position)
    {
        // Relies on _ballGroupManager, which Shoot sets (WindDestroy also sets it in WindBall), so
        // one of them must run before any grid lookup.
        return _ballGroupManager.GetGridPos(position);

    }
    public virtual void shootDestory()
    {
        // The trail goes after 0.1 seconds, but only this component is removed at once; the
        // GameObject itself stays.
        Destroy(trail, 0.1f);
        DestroyImmediate(this);
    }

    public List<FixedBall> fetchNeigbors()
    {
        VectorCoor vc = GetGridPos(gameObject.transform.position);
        // Looks up neighbors of the cell under the ball's current world position through the
        // BallManager singleton.
        return BallManager.GetInstance().FetchNeigbors(vc, _ballGroupManager.levelYLength);
    }
    public List<FixedBall> fetchGridNeigbors()
    {
        VectorCoor vc = GetGridPos(gameObject.transform.position);
        // The cell is first adjusted by FixedBall.fixVectorCoor using the flight direction, so a
        // FixedBall component must sit on the same GameObject.
        VectorCoor target = GetComponent<FixedBall>().fixVectorCoor(_ballGroupManager, vc, _moveDirection);
        return BallManager.GetInstance().FetchNeigbors(target, _ballGroupManager.levelYLength);
    }
    
    public List<FixedBall> fetchNeigbors(int height)
    {
        return null;
    }
    protected BallGroupManager _ballGroupManager;
    //当前飞行球
    public void Shoot(Vector3 moveOffset, BallGroupManager ballGM, ParticleControl ptControl, AudioControl audio)
    {
        // The magnitude is the speed per unit time and the normalized vector is the direction; an
        // offset of (3, 4, 0) gives speed 5 and direction (0.6, 0.8, 0).
        _moveDistance = moveOffset.magnitude;
        _moveDirection = moveOffset.normalized;
        _ballGroupManager = ballGM;
        // _lastTime starts at the launch time, and Move adds each step to it.
        _lastTime = Time.time;
        _audios = audio;
        // Detached so the ball no longer follows its previous parent's transform.
        transform.parent = null;

        // Type comes from the instance name Unity gives clones of these prefabs; a renamed prefab
        // leaves type unchanged.
        if (gameObject.name == "Color Ball(Clone)")
        {
            type = LauchBallType.ColorBall;
        }
        else if (gameObject.name == "Beam(Clone)")
        {
            type = LauchBallType.Beam;
        }
        else if (gameObject.name == "Double(Clone)")
        {
            type = LauchBallType.Double;
        }
        else if (gameObject.name == "Freeze(Clone)")
        {
            type = LauchBallType.Freeze;
        }
        else if (gameObject.name == "Lighting(Clone)")
        {
            type = LauchBallType.Lightning;
        }
        else if (gameObject.name == "Magic(Clone)")
        {
            type = LauchBallType.Magic;
        }

        // When ParticleControl returns null for this type, no trail is attached and trail stays
        // null.
        GameObject tailPrefab = ptControl.GetPtTrailPrefabByType(type);
        if (tailPrefab != null)
        {
            trail = Instantiate(tailPrefab, transform.position, Quaternion.identity) as GameObject;
            trail.transform.parent = transform;
            // The trail sits on the ball at local z 1; the WindFire type is shifted 17 units down
            // instead.
            trail.transform.localPosition = new Vector3(0, 0, 1);
            if (type == LauchBallType.WindFire)
            {
                trail.transform.localPosition = new Vector3(0, -17f, 1);
            }
            trail.transform.localEulerAngles = Vector3.zero;
        }

    }
    protected float _lastTime;
    public void Move(float deltaTime)
    {
        deltaTime = Mathf.Clamp(deltaTime, 0f, deltaTime);
        _lastTime += deltaTime;
        MoveBallMotionParam param = ConfigMotionParam(deltaTime);
        _motionResult = CalculateMove(param);
		transform.position = _motionResult.position;
    }
    /// <summary>
    /// 虚拟移动
    /// </summary>
    public void VirtualMove(float deltaTime)
    {
        // Takes the same step as Move and still moves the transform, but leaves _lastTime
        // untouched.
        MoveBallMotionParam param = ConfigMotionParam(deltaTime);
        _motionResult = CalculateMove(param);
        transform.position = _motionResult.position;
    }
    protected virtual MoveBallMotionParam ConfigMotionParam(float deltaTime)
    {
        MoveBallMotionParam param = new MoveBallMotionParam();
        // The distance for this step is speed times deltaTime, so speed 600 over 0.02 s gives 12
        // units. Rebound true makes borders reflect; WindBall overrides it to false.
        param.offset = _moveDistance * deltaTime;
        param.rebound = true;
        param.throughout = false;
        return param;
    }
    protected MoveBallMotionResult CalculateMove(MoveBallMotionParam param)
    {
        MoveBallMotionResult motionResult = new MoveBallMotionResult();
        motionResult.isUpCollider = false;
        // Works from transform.position, which is where the ball stood before this step.
        Vector3 offsetVector = _moveDirection * param.offset;
        Vector3 position = transform.position + offsetVector;
        // When a border is reached, the ball is clamped to ±BORDERX and isCollideBorder is set,
        // even when rebound is off.
        if (Mathf.Abs(position.x) >= Constants.BORDERX)
        {
            motionResult.isCollideBorder = true;
            position.x = Mathf.Sign(position.x) * Constants.BORDERX;
            if (param.rebound)
            {
                _moveDirection.x = -_moveDirection.x;
                // With rebound, the overshoot is mirrored back inside the border. With BORDERX 10
                // and an unclamped x of 10.5, x becomes 10 + 10 − 10.5 = 9.5. The direction's x
                // and the rotation are flipped and the reflect sound plays, so _audios must be
                // set.
                position.x = Mathf.Sign(position.x) * (Constants.BORDERX + Constants.BORDERX - Mathf.Abs(transform.position.x + offsetVector.x));
                transform.localEulerAngles = -transform.localEulerAngles;
                _audios.Reflect.Play();
            }
        }

        // isBallGroupTop selects the branch below: above TopHeight, the ball is tested against
        // grid neighbors of its old cell instead of the cell under the new position.
        if (position.y >= _ballGroupManager.TopHeight)
        {
            motionResult.isBallGroupTop = true;
        }

        // isStartTop clamps y to the start transform's height, so the ball never goes past it.
        if (position.y >= _ballGroupManager.startTransform.position.y)
        {
            motionResult.isStartTop = true;
            position.y = _ballGroupManager.startTransform.position.y;
        }

        // The result keeps this forward position; the back-off steps below change only the local
        // position used for the neighbor search.
        motionResult.position = position;
        if (!motionResult.isBallGroupTop)
        {
            //碰撞还根据飞行放心方向动态检测
            List<FixedBall> lstCollideBalls = new List<FixedBall>();
            VectorCoor v = GetGridPos(position);
            // An occupied cell makes the ball step back along its path by 0.5, then 0.2, then 0.3
            // of this step's offset. If all three checks hit, that totals 1.0 and returns the ball
            // to where the step began. Only the ball found at the last check is added directly.
            if (_ballGroupManager.ballGroup[v.x, v.y] != null)
            {
                motionResult.isCollideBall = true;
                position -= offsetVector * 0.5f;
                v = GetGridPos(position);
                if (_ballGroupManager.ballGroup[v.x, v.y] != null)
                {
                    motionResult.isCollideBall = true;
                    position -= offsetVector * 0.2f;
                    v = GetGridPos(position);
                    if (_ballGroupManager.ballGroup[v.x, v.y] != null)
                    {
                        lstCollideBalls.Add(_ballGroupManager.ballGroup[v.x, v.y]);
                        motionResult.isCollideBall = true;
                        position -= offsetVector * 0.3f;
                        v = GetGridPos(position);
                        Debug.LogWarning("reduce");
                    }
                }
            }

			// This is the search radius in cells. For a WindBall it comes from Code.EasyDecode,
			// and the ball's scale also grows by half of the extra factor, so a factor of 3 gives
			// scale 2.
			float factor = Constants.DetectFactor;
			if (gameObject.GetComponent<WindBall>() != null) {
				factor = Code.EasyDecode(Constants.WindFireCol);
                this.gameObject.transform.localScale = Vector3.one * (1 + (factor - 1) * 0.5f);
            }
			List<FixedBall> targets = GameLogic.GetSurroundLapBall(v, (int)factor);
			if(targets!=null)
				foreach (FixedBall tempFixedball in targets)
				{
					if (tempFixedball != null)
					{
						float tempDistance = Vector3.Distance(tempFixedball.transform.position, position);
						// The hit distance is the ball spacing scaled the same way, so a larger
						// factor widens both the search and the contact range. A ball can enter
						// the list twice if the back-off check already added it.
						if (tempDistance < _ballGroupManager.ballOffsetX * (1 + (factor - 1) * 0.5f) * Constants.scaleFactor)
						{
							motionResult.isCollideBall = true;
							lstCollideBalls.Add(tempFixedball);
						}
					}
				}

            // collisionBalls stays unset when nothing was hit.
            if (motionResult.isCollideBall && lstCollideBalls.Count > 0)
            {
                motionResult.collisionBalls = lstCollideBalls.ToArray();
            }

        }
        else
        {
            //向上移动的时候的检测碰撞
            List<BallGameObject> neigbors = _ballGroupManager.ballGroup.CheckNeigbors(GetGridPos(gameObject.transform.position), _ballGroupManager.levelYLength);
            // For each neighbor closer than the scaled spacing, isUpCollider is set and the ball
            // is pulled back along its direction by the overlap that ModifyBallPosition returns.
            foreach (BallGameObject tempGO in neigbors)
            {
                VectorCoor v = new VectorCoor();
                v.x = tempGO.x;
                v.y = tempGO.y;
                Vector3 tempPosition = _ballGroupManager.GetRealPos(v);
                float tempDistance = Vector3.Distance(position, tempPosition);
                if (tempDistance < _ballGroupManager.ballOffsetX * Constants.scaleFactor)
                {
                    motionResult.isUpCollider = true;
                    float currentDistance = ModifyBallPosition(tempPosition);
                    position -= _moveDirection * currentDistance;
                }
            }

            // Here the result does take the pulled-back position.
            motionResult.position = position;
        }
        return motionResult;
    }
    /// <summary>
    /// 根据碰撞小球调整MoveBall位置
    /// </summary>
    public void ModifyBallPosition(FixedBall[] targetBalls)
    {
        // Targets are handled in order, and each one moves the transform directly; an empty
        // CommonBall only logs a warning and is still used.
        foreach (FixedBall tempFixedball in targetBalls)
        {
            if (tempFixedball as CommonBall != null)
            {
                CommonBall commonBall = tempFixedball as CommonBall;
                if (commonBall.type == BallColor.Empty)
                {
                    Debug.LogWarning("--Rook-- MoveBall::ModifyBallPosition->fixedball is empty ball.");
                }
            }

            Vector3 fromBallVector3 = tempFixedball.transform.position - transform.position; //FixedBall到MoveBall的位置向量
            float moveDistance = Vector3.Dot(fromBallVector3, _moveDirection);              //MoveBall投影绝对值
            Vector3 vNormal = fromBallVector3 - _moveDirection * moveDistance;
            // The balls touch when their centers are ballOffsetX apart, which on the flight line
            // lies sqrt(ballOffsetX² − n²) before the target's projection, where n is the sideways
            // gap. With spacing 10 and a target 5 ahead and 6 to the side, sqrt(100 − 36) = 8 and
            // the trigger is 8 − 5 = 3. The ball moves back 3, ending with the centers exactly 10
            // apart.
            float disDis = Mathf.Sqrt(_ballGroupManager.ballOffsetX * _ballGroupManager.ballOffsetX - vNormal.magnitude * vNormal.magnitude);
            float triggerDistance = disDis - moveDistance;
            // A non-positive value means no overlap. When the sideways gap exceeds the spacing,
            // the root is NaN and this test is false, so the ball stays where it is.
            if (triggerDistance > 0)
            {
                transform.position -= _moveDirection * triggerDistance;
            }
        }
    }

    /// <summary>
    /// 飞行球碰撞后小球位置矫正
    /// </summary>
    protected float ModifyBallPosition(Vector3 targetBallsPosition)
    {
        // Uses the same measure as the array overload but returns the overlap instead of moving.
        // It measures from transform.position, and CalculateMove subtracts the result from the new
        // position.
        Vector3 fromBallVector3 = targetBallsPosition - transform.position;      //FixedBall到MoveBall的位置向量
        float moveDistance = Vector3.Dot(fromBallVector3, _moveDirection);              //MoveBall投影绝对值
        Vector3 vNormal = fromBallVector3 - _moveDirection * moveDistance;
        float disDis = Mathf.Sqrt(_ballGroupManager.ballOffsetX * _ballGroupManager.ballOffsetX - vNormal.magnitude * vNormal.magnitude);
        float triggerDistance = disDis - moveDistance;

        return triggerDistance;
    }
    public GameObject trail;

    void Start()
    {
        // The grid coordinate field is reset to (-1, -1) when the component starts; neither Shoot
        // nor Move changes it.
        position = new VectorCoor();
        position.x = -1;
        position.y = -1;
    }
    void Update()
    {

    }
}
