/*
 * Declares the contract every ball implements and the value types that carry a moving ball's
 * per-step parameters and collision outcome. It also holds enums for movement modes, launchable
 * ball kinds, tool balls and clock-face directions used for shake effects.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public interface IBall
{
	void collision ();

	void fixPosition (BallGroupManager ballGroup);

	void shootDestory ();

	List<FixedBall> fetchNeigbors(int height);
}

public enum MoveMode
{
	Gravity,
	GravityFast,
	GravitySlow,
	MoveUp,
	MoveDown,
	Pause,
	Freeze
}



public struct MoveBallMotionResult
{
	public Vector3 position;

	public bool isCollideBall;

	public bool isCollideBorder;

	public bool isStartTop;

	public bool isBallGroupTop;

	public FixedBall[] collisionBalls;

	public bool isUpCollider;
}

public struct MoveBallMotionParam
{
	public float offset;

	public bool rebound;

	public bool throughout;
}

public enum LauchBallType
{
	/// <summary>
	/// The colour values don't line up with BallColor (BlueBall is 3 here, GOLDEN is 3 there), so a
	/// plain cast between the two would change the colour.
	/// </summary>
	RedBall = 1,
	GreenBall = 2,
	BlueBall = 3,
	GoldenBall = 4,
	PurpleBall = 5,
	OrangeBall = 6,
	SkyBlueBall = 7, 
    /// <summary>
    /// Power-up launches start at 1001, which keeps them apart from the colour values 1 to 7.
    /// </summary>
    ColorBall = 1001,
    WindFire = 1002,
    FlyBomb = 1003,
    Beam = 1004,
    Double = 1005,
    Freeze = 1006,
    Lightning = 1007,
    Magic = 1008,
    Wind = 1009
}

public struct ShakeParm
{
	public LocationBallDirection dire;

	public float factor ;

	public float delay;
}

public enum LocationBallDirection
{
	/// <summary>
	/// None is -1, so real directions run from 0 to 23, four entries per clock position in steps of
	/// four.
	/// </summary>
	None = -1,

	ThreeClock = 0,
	ThreeClock_2_1= 1,
	ThreeClock_1_1= 2,
	ThreeClock_2_2= 3,

	OneClock = 4,
	OneClock_2_1= 5,
	OneClock_1_1= 6,
	OneClock_2_2= 7,

	ElevenClock = 8,
	ElevenClock_2_1= 9,
	ElevenClock_1_1 = 10,
	ElevenClock_2_2= 11,

	NineClock = 12,
	NineClock_2_1= 13,
	NineClock_1_1= 14,
	NineClock_2_2= 15,

	SevenClock = 16,
	SevenClock_2_1= 17,
	SevenClock_1_1= 18,
	SevenClock_2_2= 19,

	FiveClock = 20,
	FiveClock_2_1= 21,
	FiveClock_1_1 = 22,
	FiveClock_2_2= 23
}

public enum ToolBallType
{
	WindBall = 1,
	ShockWave = 2,
	ColorXBall = 3,
	BombBall = 4,
	LightningBall = 5,
	FreezeBall = 6,
	MagicBall= 7,
	DoubleBall = 8,
	BeamBall= 9
}
