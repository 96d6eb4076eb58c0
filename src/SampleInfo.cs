/*
 * Draws an immediate-mode GUI each frame: two description labels, and a button that opens the
 * documentation page in the browser when clicked.
 */
using UnityEngine;

public class SampleInfo : MonoBehaviour {
    void OnGUI () {
        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
        // BeginHorizontal must be matched by the EndHorizontal below, so the second label and the
        // button share one row.
        GUILayout.BeginHorizontal();
        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
        if(GUILayout.Button("http://itween.pixelplacement.com")){
            Application.OpenURL("http://itween.pixelplacement.com");
        }
        GUILayout.EndHorizontal();
    }
}
