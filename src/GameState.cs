/*
 * Game flow states, a level goal that pairs a pass type with its required count, and share
 * targets.
 */
using UnityEngine;

public enum GameState{
	READYGOING = 0,
	START = 1,
	PAUSE = 2,
	FAIL = 3,
	SUCCESS = 4,
	SHOOTING=5,
}


public struct PassParam{
	public PassType type;
	public int count;
}

public enum PassType{

	HitKeyBall = 1,
	CollectFishBall=2,
	CollectScore = 3
}

public enum ShareMode{
    Session,
    Timeline,
    SinaWeibo,
    Qzone
}
