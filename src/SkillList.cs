/*
 * Builds pages of skill icons: two fixed skills, then one per pet level taken from Pet.SkillsImg.
 * They are split five per page into SkillRow objects placed Distance apart horizontally. Calling
 * InitSkillList again destroys the old pages before rebuilding, and TotalPage holds the page
 * count.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillList : MonoBehaviour {

	public GameObject SkillRow;
	public float Distance;
	private List<string> Skills;
	private List<GameObject> Objs;
	public int TotalPage;
	
	void Awake()
	{
		// Set in Awake, so it replaces any value from the inspector.
		Distance = 460;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitSkillList()
	{
	  if(Objs == null)
	  {
	  Objs = new List<GameObject>();
	  }
	  else
	  {
	  for(int i=0;i<Objs.Count;i++)
	  {
	     Destroy(Objs[i]);
	  }
	  Objs.Clear();
	  }
	  
	  if(Skills == null)
	  {
	  Skills = new List<string>();
	  }
	else
	{
	Skills.Clear();
	}
	
	  Skills.Add ("弓箭");
	  Skills.Add("反击波浪");
	  // Pet.SkillsImg must have at least Pet.Level entries.
	  for(int i=0;i<Pet.Level;i++)
	  {
	      Skills.Add(Pet.SkillsImg[i]);
	  }
	  
	  // For example, 2 + 6 = 8 skills gives ceil(1.6) = 2 pages.
	  int totalrow = Mathf.CeilToInt((float)Skills.Count / 5.0f );
	  for(int i=0;i<totalrow;i++ )
	  {
	     GameObject obj = Instantiate(SkillRow,Vector3.zero,Quaternion.identity) as GameObject;
	     obj.transform.parent = transform;
	     obj.transform.localScale = Vector3.one;
	     obj.transform.localPosition = new Vector3(Distance * i,0,0); //每一页间隔460
	     int begin = i * 5;
	     // The last page takes the remainder: with 8 skills, page 1 starts at 5 and holds 3.
	     int num = (i+1) * 5 > Skills.Count ? Skills.Count - begin : 5;
	     obj.GetComponent<SkillRow>().InitRow(begin,num,Skills);
	     Objs.Add(obj);
	  }
	  TotalPage = totalrow;
	}
}
