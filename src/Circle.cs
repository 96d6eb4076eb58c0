/*
 * Loops a ripple of three rings. Every 1.5 seconds, after a first delay of 0.3 seconds, it resets
 * the rings and starts them growing 0.23 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class Circle : MonoBehaviour 
{
	public GameObject c1;
	public GameObject c2;
	public GameObject c3;
	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("CircleEffect",0.3f,1.50f);
	}

	void CircleEffect()
	{
		// The coroutine is started by name, so this string must match the method.
		StartCoroutine("IE_Circle");
	}
	
	IEnumerator IE_Circle()
	{

		ResetCircle();
		StartCoroutine(IE_C(this.c1));

		yield return new WaitForSeconds(0.23f);

		StartCoroutine(IE_C(this.c2));
		
		yield return new WaitForSeconds(0.23f);
		
		StartCoroutine(IE_C(this.c3));

	}

	IEnumerator IE_C(GameObject c)
	{
		// The ring grows from (0,0,1) to full size over 0.88 seconds, and the fade starts at 0.44
		// seconds and lasts 0.44, so the ring vanishes as it reaches full size.
		TweenScale.Begin(c,0.88f,new Vector3(1f,1f,1f));
		
		yield return new WaitForSeconds(0.44f);
		
		TweenAlpha.Begin(c,0.44F,0);
	}

	void ResetCircle()
	{
		this.c1.transform.localScale = new Vector3(0,0,1);
		this.c2.transform.localScale = new Vector3(0,0,1);
		this.c3.transform.localScale = new Vector3(0,0,1);

		this.c1.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
		this.c2.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
		this.c3.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
	}

}
