/*
 * Boss kinds, numbered from one so the zero default matches no boss.
 */
using UnityEngine;

public enum BossType{

	whaleBoss = 1,
}
