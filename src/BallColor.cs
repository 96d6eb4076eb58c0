/*
 * Ball colours; Empty is zero, so an unset field reads as Empty.
 */
using UnityEngine;

public enum BallColor{
	Empty=0,
	RED =1,
	GREEN=2,
	GOLDEN=3,
	BLUE=4,
	ORANGE=5,
	SKYBLUE=6,
	PURPLE=7,
    KEY = 8,
    X = 9
}
