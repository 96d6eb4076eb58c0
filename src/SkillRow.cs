/*
 * Lays out one page of skill icons, taking num sprite names from skills starting at index begin.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillRow : MonoBehaviour {

	public GameObject SkillBall;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitRow(int begin,int num,List<string> skills)
	{
	for(int i=begin;i<num + begin;i++)
	{
	    GameObject skillball = Instantiate(SkillBall,Vector3.zero,Quaternion.identity) as GameObject;
		skillball.transform.parent = transform;
		skillball.transform.localScale = Vector3.one;
		// Icons step 70 units from x = -140, so five icons run from -140 to 140.
		skillball.transform.localPosition = new Vector3(-140 + 70 * (i-begin),0,0);
		skillball.GetComponent<UISprite>().spriteName = skills[i];
	}
	}
}
