/*
 * Holds a ball's grid position and the scene object showing it.
 */
using UnityEngine;

public class BallGameObject
{
	public GameObject self;
	public int x;
	public int y;

	/// <summary>
	/// Leaves self null until a caller assigns it.
	/// </summary>
	public BallGameObject(int x, int y){
		this.x = x;
		this.y = y;
	}
}
