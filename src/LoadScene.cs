/*
 * Reads the scene name stored under the LoadingScene preference and loads that scene additively
 * while the loading UI stays on screen. Once the load finishes, it destroys the loading UI.
 * Meanwhile, after a 0.2 s delay, a bubble particle pulses on and off.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {
	public AsyncOperation asyn;
	GameObject loadingUI ;
	public ParticleSystem loadBubbleParticle;

	void Awake() {
		loadingUI = GameObject.Find ("UI Root (2D) Loading");
		loadBubbleParticle = GameObject.Find ("Load Bubble Particle").GetComponent<ParticleSystem>();
	}

	void Start () {
		Invoke ("BubbleParticleSwitch", 0.2f);
		string LoadingScene = PlayerPrefs.GetString("LoadingScene");
		// Any value other than Menu or Game starts no load, so the loading UI is never destroyed.
		if(LoadingScene == "Menu"){
			StartCoroutine(Loading("Menu"));
		}else if(LoadingScene == "Game"){
			StartCoroutine(Loading("Game"));
		}
	}

	IEnumerator Loading(string sceneName) 
	{
		asyn = Application.LoadLevelAdditiveAsync(sceneName);
		yield return asyn;
		Destroy(loadingUI);
	}

	void BubbleParticleSwitch() {
		StartCoroutine ("IE_BubbleParticleSwitch");
	}

	/// <summary>
	/// Loops endlessly: it emits for 1.5 s, pauses 1 s, then starts a fresh copy of itself, until
	/// this object is destroyed.
	/// </summary>
	IEnumerator IE_BubbleParticleSwitch() {
		loadBubbleParticle.enableEmission = true;
		yield return new WaitForSeconds (1.5f);
		loadBubbleParticle.enableEmission = false;
		yield return new WaitForSeconds (1f);
		StartCoroutine ("IE_BubbleParticleSwitch");
	}
}
