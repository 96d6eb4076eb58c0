/*
 * Reward amounts for a treasure ball, and two enums naming its three tiers.
 */
using UnityEngine;

public struct TreasureBallAward{
	public int score;
	public int coin;
	public int bombBall;
}


public enum TreasureBallLevel{
	
	Copper ,
	Silver,
	Golden
	
}


public enum TreasureKind {
	COPPER=0,
	SILVER=1,
	GOLD=2,
}
