/*
 * Context-menu helpers that search every child object, including inactive ones. One swaps each
 * label using the source font to the target font, and the other sets level buttons' disabled
 * colour to white, logging each change.
 */
using UnityEngine;

public class testTool : MonoBehaviour {

	public Font source;
	public Font target;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu("test")]
	public void SetLabelTrueTypeFont(){
		UILabel[] labels = transform.GetComponentsInChildren<UILabel> (true);
		foreach (UILabel label in labels) {
			// Labels with any other font are left alone; if source is null, only labels with no
			// true-type font get switched.
			if(label.trueTypeFont == source)
			{
				label.trueTypeFont = target;
				Debug.Log("------------- "+ label.gameObject.name);
			}
		}
	}

	[ContextMenu("test2")]
	public void ModifyLevelButtonColor(){
		LevelButton[] lbs = GetComponentsInChildren<LevelButton> (true);
		foreach (var item in lbs) {
			UIButton btn = item.GetComponent<UIButton>();
			// Level buttons without a UIButton are skipped, and buttons that are already white are
			// neither rewritten nor logged.
			if(btn != null && btn.disabledColor != Color.white)
			{
				btn.disabledColor = Color.white;
				Debug.Log("------------ button name is "+ btn.name);
			}
		}
	}
}
