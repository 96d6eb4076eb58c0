/*
 * Holds effect prefabs and scene particle emitters for gameplay. Start fills the prefab fields
 * from Resources, overwriting any inspector values, and finds the bubble emitters in the scene by
 * name. Other code asks it for a trail prefab for each launched ball type or a burst prefab for
 * each fixed ball colour. It also calls it to flash the bubble emitter at a point or to run
 * one-shot coroutine effects. Two ambient bubble emitters loop on their own, two seconds apart.
 */
using UnityEngine;
using System.Collections;

public class ParticleControl : MonoBehaviour {
	public GameObject Pt_Score;
	public GameObject Pt_BallBomb;
	public GameObject Pt_FlyBomb,Pt_Vortex,Pt_WindFire;

	public GameObject Pt_Bomb;

	public GameObject Pt_Fat_Lightnning;

	public GameObject Pt_Trail_Red,Pt_Trail_Blue,Pt_Trail_Green;
	public GameObject Pt_Trail_Skyblue,Pt_Trail_Golden,Pt_Trail_Purple;
	public GameObject Pt_Trail_Orange,Pt_Trail_Color,Pt_Trail_Special;

	public GameObject Pt_Fat_Red,Pt_Fat_Blue,Pt_Fat_Green;
	public GameObject Pt_Fat_Skyblue,Pt_Fat_Golden,Pt_Fat_Purple;
	public GameObject Pt_Fat_Orange,Pt_Fat_Color,Pt_Fat_Empty;

	public GameObject Pt_RockBomb,Pt_Text_Comb;
	public GameObject Pt_Text_Good,Pt_Text_Nice,Pt_Text_Great;

    public GameObject Pt_Text_Perfect,Pt_Text_Wonderful;
	public ParticleEmitter Pt_Bubble;
	public Vector3 bubblePos;

	public Transform fix_1_Tran, fix_2_Tran;
	public GameObject Pt_Bubble_Fixed_1;
	public GameObject Pt_Bubble_Fixed_2;

	public GameObject Pt_Star;
	public GameObject Pt_Key;
    public GameObject Pt_Success_Ribbon;
    public GameObject Pt_Treasure_Fish_Ribbon;
    public GameObject Pt_Boss_Wave;
    public GameObject Pt_Cup_Upgrade;
    public GameObject Pt_Show_Star;
	void Start(){

		// Resources.Load returns null for a missing path, and the as-cast gives null for a
		// non-GameObject asset, so a bad path leaves the field null rather than throwing.
		Pt_Score = Resources.Load ("Particle/scoreNum") as GameObject;
		Pt_BallBomb = Resources.Load ("Particle/ball bomb") as GameObject;
		Pt_FlyBomb  = Resources.Load ("Particle/fly bomb") as GameObject;
		Pt_Vortex = Resources.Load ("Particle/vortex") as GameObject;
		Pt_WindFire = Resources.Load ("Particle/wind-fire") as GameObject;
		Pt_Bomb = Resources.Load ("Particle/bomb") as GameObject;
			
		//trail
		Pt_Trail_Red = Resources.Load ("Particle/Trail/trail red") as GameObject;
		Pt_Trail_Blue = Resources.Load ("Particle/Trail/trail blue") as GameObject;
		Pt_Trail_Green = Resources.Load ("Particle/Trail/trail green") as GameObject;
		Pt_Trail_Skyblue = Resources.Load ("Particle/Trail/trail skyblue") as GameObject;
		Pt_Trail_Golden = Resources.Load ("Particle/Trail/trail golden") as GameObject;
		Pt_Trail_Purple = Resources.Load ("Particle/Trail/trail purple") as GameObject;
		Pt_Trail_Orange = Resources.Load ("Particle/Trail/trail orange") as GameObject;
		Pt_Trail_Color = Resources.Load ("Particle/Trail/trail color") as GameObject;
		Pt_Trail_Special = Resources.Load ("Particle/Trail/trail special") as GameObject;
			
		//fat
		Pt_Fat_Red = Resources.Load ("Particle/fat red") as GameObject;
		Pt_Fat_Blue = Resources.Load ("Particle/fat blue") as GameObject;
		Pt_Fat_Green = Resources.Load ("Particle/fat green") as GameObject;
		Pt_Fat_Skyblue = Resources.Load ("Particle/fat skyblue") as GameObject;
		Pt_Fat_Golden = Resources.Load ("Particle/fat golden") as GameObject;
		Pt_Fat_Purple = Resources.Load ("Particle/fat purple") as GameObject;
		Pt_Fat_Orange = Resources.Load ("Particle/fat orange") as GameObject;
		Pt_Fat_Color = Resources.Load ("Particle/fat color") as GameObject;
		Pt_Fat_Empty = Resources.Load ("Particle/fat empty") as GameObject;

		Pt_Fat_Lightnning = Resources.Load ("Particle/fat light") as GameObject;

		//rockbomb
		Pt_RockBomb = Resources.Load ("Particle/Rock Bomb") as GameObject;
		Pt_Text_Comb = Resources.Load ("Particle/Sprit Comb") as GameObject;

		Pt_Text_Good = Resources.Load("Particle/Sprit Good") as GameObject;
		Pt_Text_Nice = Resources.Load("Particle/Sprit Nice") as GameObject;
		Pt_Text_Great = Resources.Load("Particle/Sprit Great") as GameObject;
        Pt_Text_Perfect = Resources.Load("Particle/Sprit Perfect") as GameObject;
        Pt_Text_Wonderful = Resources.Load("Particle/Sprit Wonderful") as GameObject;

		//bubble
		Pt_Bubble = GameObject.Find ("Bubble Particle").GetComponent<ParticleEmitter>();
		fix_1_Tran = GameObject.Find ("Fix 1 Position").transform;
		fix_2_Tran = GameObject.Find ("Fix 2 Position").transform;
		Pt_Bubble_Fixed_1 = GameObject.Find ("Bubble Particle Fixed 1");
		Pt_Bubble_Fixed_2 = GameObject.Find ("Bubble Particle Fixed 2");

		Pt_Star = Resources.Load ("Particle/Ani Key Star") as GameObject;
		Pt_Key = Resources.Load ("Particle/Key") as GameObject;
        Pt_Success_Ribbon = Resources.Load ("Particle/Full Screen Ribbn") as GameObject;
        Pt_Treasure_Fish_Ribbon = Resources.Load("Particle/Ribbon Particle") as GameObject;
        Pt_Boss_Wave = Resources.Load("Particle/Boss Wave") as GameObject;
        Pt_Cup_Upgrade = Resources.Load("Particle/Cup Upgrade") as GameObject;
        Pt_Show_Star = Resources.Load("Particle/Pt_Show_Star") as GameObject;
		// The first fixed emitter starts at once and the second two seconds later, so their on/off
		// cycles stay out of step.
		BubbleFixed_1 ();
		Invoke ("BubbleFixed_2", 2.0f);		
	}
	
	void Update(){
		
	}

	/// <summary>
	/// Colour balls map to their matching trail and WindFire gets its own prefab. Every other type,
	/// listed or not, falls back to the special trail, so this never returns a different field for
	/// an unknown type.
	/// </summary>
	public GameObject GetPtTrailPrefabByType(LauchBallType type){
		switch(type) {
			case LauchBallType.RedBall: return Pt_Trail_Red;
			case LauchBallType.GreenBall: return Pt_Trail_Green;
			case LauchBallType.BlueBall: return Pt_Trail_Blue;
			case LauchBallType.GoldenBall: return Pt_Trail_Golden;
			case LauchBallType.PurpleBall: return Pt_Trail_Purple;
			case LauchBallType.OrangeBall: return Pt_Trail_Orange;
			case LauchBallType.SkyBlueBall: return Pt_Trail_Skyblue;
			case LauchBallType.ColorBall: return Pt_Trail_Color;
			case LauchBallType.WindFire: return Pt_WindFire;
			case LauchBallType.FlyBomb: return Pt_Trail_Special;
			case LauchBallType.Beam: return Pt_Trail_Special;
			case LauchBallType.Double: return Pt_Trail_Special;
			case LauchBallType.Freeze: return Pt_Trail_Special;
			case LauchBallType.Lightning: return Pt_Trail_Special;
			case LauchBallType.Magic: return Pt_Trail_Special;
			default: return Pt_Trail_Special;
		}
	}
	
	/// <summary>
	/// Only CommonBall instances get a prefab; other FixedBall kinds and unlisted colours return
	/// null, so callers must check. Empty and KEY share the empty burst, and X uses the colour
	/// burst.
	/// </summary>
	public GameObject particleByType(FixedBall ball){
		if (ball is CommonBall) {
			CommonBall tempBall = ball as CommonBall;
			switch (tempBall.type) {
				case BallColor.RED: return Pt_Fat_Red;
				case BallColor.GREEN: return Pt_Fat_Green;
				case BallColor.BLUE: return Pt_Fat_Blue;
				case BallColor.GOLDEN: return Pt_Fat_Golden;
				case BallColor.PURPLE: return Pt_Fat_Purple;
				case BallColor.ORANGE: return Pt_Fat_Orange;
				case BallColor.SKYBLUE: return Pt_Fat_Skyblue;
				case BallColor.Empty: return Pt_Fat_Empty;
				case BallColor.KEY: return Pt_Fat_Empty;
				case BallColor.X: return Pt_Fat_Color;
				default: return null;
			}
		}
		return null;
	}

	/// <summary>
	/// The emitter sits 0.3 units in front of pos on z; for example, pos (1,2,0) puts it at
	/// (1,2,-0.3). A repeated call with the same pos does nothing. A new pos moves it, turns
	/// emission on and schedules it off after 0.2 s.
	/// </summary>
	public void BubbleActive(Vector3 pos){
		if (pos + new Vector3 (0, 0, -0.3f) != Pt_Bubble.gameObject.transform.position) {
			Pt_Bubble.gameObject.transform.position = pos + new Vector3 (0, 0, -0.3f);
			if (Pt_Bubble.emit == false) {
				Pt_Bubble.emit = true;
			}
			Invoke ("CloseBubblePt", 0.2f);
		}
	}

	void CloseBubblePt(){
		Pt_Bubble.emit = false;
	}

	/// <summary>
	/// Must be run with StartCoroutine. It spawns the key effect 0.1 units in front of pos and
	/// tweens its scale to one over 0.32 s. After 0.5 s it calls PlayEffect, so the prefab needs a
	/// KeyBallEffect component.
	/// </summary>
	public IEnumerator SuccessEffect(Vector3 pos){
		GameObject keyEffect = GameObject.Instantiate(Resources.Load("Particle/Key Effect")) as GameObject;
		keyEffect.transform.position = pos + new Vector3(0,0,-0.1f);

		iTween.ScaleTo(keyEffect, iTween.Hash("scale", Vector3.one,"time",0.32f));
		yield return new WaitForSeconds(0.5f);
		keyEffect.GetComponent<KeyBallEffect>().PlayEffect();
	}
	

	void BubbleFixed_1(){
		StartCoroutine (IE_BubbleFixed (Pt_Bubble_Fixed_1, fix_1_Tran));
	}
	
	void BubbleFixed_2(){
		StartCoroutine (IE_BubbleFixed (Pt_Bubble_Fixed_2, fix_2_Tran));
	}
	
	/// <summary>
	/// Each cycle places the emitter at a random offset of up to 10 units on x and y from tran,
	/// emits for 6 s, then stays off for 1.5 to 3 s. It then starts a fresh copy of itself, so it
	/// runs for as long as this object stays active.
	/// </summary>
	IEnumerator IE_BubbleFixed(GameObject oj, Transform tran){
		float randomX = Random.Range (-10f, 10f);
		float randomY = Random.Range (-10f, 10f);
		oj.transform.position = tran.position + new Vector3 (randomX, randomY , 0);
		ParticleEmitter pt = oj.GetComponent<ParticleEmitter> ();
		pt.emit = true;
		yield return new WaitForSeconds (6f);
		pt.emit = false;
		float offsetTime = Random.Range (1.5f, 3f);
		yield return new WaitForSeconds (offsetTime);
		StartCoroutine (IE_BubbleFixed (oj, tran));
	}

	/// <summary>
	/// Spawns the rebirth sprite at (0, -33.3, 3) and scales it linearly to 26 by 26 over 0.7 s
	/// while fading it out. It then destroys the sprite.
	/// </summary>
	public IEnumerator IE_ShowRebirthWave() {
		Vector3 effectCenter = new Vector3 (0, -33.3f, 3);
		GameObject Pt_Rebirth_Wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Sprite Rebirth") as GameObject, effectCenter, Quaternion.identity);
		float effectTime = 0.7f;
		iTween.ScaleTo (Pt_Rebirth_Wave, iTween.Hash ("scale", new Vector3(26, 26, 1), "time", effectTime,
		                                              "easetype", "linear"));
		// The 0.2 s delay plus the 0.5 s fade equals effectTime, so the sprite reaches zero alpha
		// just as the wait ends and it is destroyed.
		iTween.FadeTo(Pt_Rebirth_Wave, iTween.Hash("alpha", 0, "delay", 0.2f, "time", effectTime - 0.2f));
		yield return new WaitForSeconds (effectTime);
		Destroy (Pt_Rebirth_Wave);
		Pt_Rebirth_Wave = null;
		Resources.UnloadUnusedAssets ();
	}
}
