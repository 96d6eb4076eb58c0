/*
 * Player gender, with UNKNOW as zero so an unset value reads as unknown.
 */
using UnityEngine;

public enum Gender {
	
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2
	
}
