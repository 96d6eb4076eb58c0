/*
 * Shows a loading screen with a bouncing ball of random colour and a bar that fills over 1.5 s. It
 * then loads the Game scene, which replaces the current one.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour {
	public AsyncOperation asyn;
	public UIProgressBar Bar;
	public UISprite Ball;
	public float time;

	private string[] Colors = new string[]{"红","黄","橙","白","粉","蓝","绿"};

	void Start () {
		Time.timeScale = 1;
		Ball.spriteName = Colors [Random.Range (0, Colors.Length)];
		iTween.MoveBy(Ball.gameObject, iTween.Hash("y",-0.2f,"time",0.2f,"looptype","pingPong","easetype","linear","space","local"));
		Invoke ("Load", 1.5f);

		MMPay.GetInstance ().SetCallBackName ("Game Manager");

	}

	void Update () {
		time = time + Time.deltaTime;
		// The divisor 1.5 matches the Invoke delay in Start, so the bar is full when loading
		// begins.
		Bar.value = time / 1.5f;
	}

	public void Load() {
		StartCoroutine(Loading("Game"));
	}

	IEnumerator Loading(string sceneName) 
	{
		asyn = Application.LoadLevelAsync(sceneName);
		yield return asyn;
	}

}
