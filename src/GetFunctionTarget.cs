/*
 * On Start, points this object's UIButtonMessage at the scene object named Game UI Control, so
 * clicks are sent there.
 */
using UnityEngine;

public class GetFunctionTarget : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
		UIButtonMessage buttonMessage = this.gameObject.GetComponent<UIButtonMessage>();
		buttonMessage.target = GameObject.Find("Game UI Control");

	}

	// Update is called once per frame
	void Update () 
	{
	}
}
