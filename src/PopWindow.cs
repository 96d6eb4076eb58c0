/*
 * Modal popup that tweens in, shows text and runs an optional callback on confirm or close.
 * Opening it copies Constants.CurrPage into PrePage and sets Window, and Confirm or Close restores
 * it. Because of that, Escape in Update closes the popup only while a window page is current.
 * HideWindow tweens it out and destroys it after 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class PopWindow : MonoBehaviour {

	public delegate void CallBack();

	public UILabel Content;
	
	private CallBack SuccessCallBack;
	private CallBack CloseCallBack;
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && Constants.CurrPage == PageName.Window)
		{
			Close();
		}
	}
	
	public void ShowPopWindow(string content,CallBack suc = null,CallBack fail = null,bool isGame = false)
	{
		Constants.PrePage = Constants.CurrPage;
		Constants.CurrPage = PageName.Window;
		TweenAlpha.Begin(gameObject,0.2f,1);
		TweenScale.Begin(gameObject,0.2f,Vector3.one);
		// Outside game mode, SetContent fills the text after the 0.2 s open tween.
		if(!isGame)
		{
		StartCoroutine(SetContent(content));
		}
		else
		{
			Content.text = content;
		}
		// A null argument leaves any earlier callback in place.
		if(suc != null)
		{
			SuccessCallBack = suc;
		}
		if(fail != null)
		{
			CloseCallBack = fail;
		}
	}
	
	IEnumerator SetContent(string content)
	{
		yield return new WaitForSeconds(0.2f);
		Content.text = content;
	}
	
	public void Confirm()
	{
		HideWindow();
		Constants.CurrPage = Constants.PrePage;
		if(SuccessCallBack != null)
		{
			SuccessCallBack();
		}
	}
	
	public void Close()
	{
		HideWindow();
		Constants.CurrPage = Constants.PrePage;
		if(CloseCallBack != null)
		{
			CloseCallBack();
		}
	}
	
	public void HideWindow()
	{
		TweenAlpha.Begin(gameObject,0.2f,0);
		TweenScale.Begin(gameObject,0.2f,Vector3.zero);
		Destroy(gameObject,0.2f);
	}
}
