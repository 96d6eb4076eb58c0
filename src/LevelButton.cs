/*
 * Shows a level's star count as this button's background sprite and, once set up, starts that
 * level through the select-level panel when clicked.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public UISprite background;
	public Transform pathPoint;
	
	int _level;
	SelectLevelPanel _selectLevel;
	
	void Awake(){
		background.spriteName = "-1";
		if (pathPoint != null) {
			pathPoint.gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetLevelIcon(UserScore uScore, SelectLevelPanel selectLevelPanel){
		_selectLevel = selectLevelPanel;
		_level = uScore.Stage;
		string str = uScore.Star.ToString ();
		background.spriteName = str;
		if (pathPoint != null) {
			pathPoint.gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Clicks before SetLevelIcon do nothing, because _selectLevel is still null.
	/// </summary>
	void OnClick(){
		if (_selectLevel != null) {
			_selectLevel.StartGame(_level);
		}
	}
}
