/*
 * Revive popup. ShowPopWindow tweens it in with text and two callbacks. UseTool runs the success
 * callback only when BallsBll.UseTools(8) returns true and then hides the window; HideWindow runs
 * the cancel callback first and then hides.
 */
using UnityEngine;

public class RevifeWindow : MonoBehaviour {

	public delegate void CallBack();

	public UILabel Content;
	
	private CallBack SuccessCallBack;
	private CallBack CancelCallBack;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ShowPopWindow(string content,CallBack callBack,CallBack cancel)
	{
	  TweenAlpha.Begin(gameObject,0.2f,1);
	  TweenScale.Begin(gameObject,0.2f,Vector3.one);
		Content.text = content;
		SuccessCallBack = callBack;
		CancelCallBack = cancel;
	}
	
	
	
	public void HideWindow()
	{
		if(CancelCallBack != null)
		{
			CancelCallBack();
		}
		Hide ();
	}
	
	public void Hide()
	{
		TweenAlpha.Begin(gameObject,0.2f,0);
		TweenScale.Begin(gameObject,0.2f,Vector3.zero);
		Destroy(gameObject,0.2f);
	}
  
  public void UseTool()
  {
    // On a false return the window still closes, and the cancel callback does not run.
    if(BallsBll.UseTools (8))
    {
		 if(SuccessCallBack != null) 
	     {
		     SuccessCallBack();
	     }
  	}
		Hide ();
  }
}
