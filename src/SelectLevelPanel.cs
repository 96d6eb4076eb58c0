/*
 * Drives a chapter's level-select map. Start scales and shifts the map content to the screen
 * aspect. SetChapter puts a circle marker on the furthest reachable level's button and configures
 * each button from the player's stage records. StartGame records the chosen stage and switches to
 * the loading scene. An editor context-menu command fills levelButtons from child LevelButton
 * objects by their "Button N" names.
 */
using UnityEngine;
using System;
using BubbleGame.Scripts.View;
using System.Collections.Generic;

public class SelectLevelPanel : MonoBehaviour
{
    public int               startLevelIndex;
    public LevelButton [ ]   levelButtons;
    public GameObject        circle;
    public GameObject        content;
    public int               mapIndex;

    void Start  (  )
    {
        
        PanelScreenFit (  ) ;
    }



    void Update (  )
    {
    }
    
    public void SetChapter(){
        List<UserScore> userStages = BallsBll.GetStageInfo();
        int maxStage = UserInfo.Stage + UserInfo.Distance;
        // Converts the absolute furthest stage into a button number within this map. For example,
        // with 20 stages per chapter, mapIndex 1 and maxStage 27, the marker goes on "Button 7".
        int levelInMap = maxStage - Constants.ChapterStageNum*mapIndex;
        GameObject go = GameObject.Find("Button " + levelInMap.ToString());
        if(go != null){
                    GameObject _circle = GameObject.Instantiate(Resources.Load("Prefab/UI Prefabs/Circle") as GameObject) as GameObject;
                    _circle.transform.parent = go.transform;
                    _circle.transform.localScale  = new Vector3(1f, 1.2f, 1);
                    _circle.transform.localPosition  = new Vector3(- 2.31f, - 1.16f, 0);
        }
        int endLevelIndex = startLevelIndex + levelButtons.Length;
        foreach(UserScore item in userStages)
        {
            // Only stages inside [startLevelIndex, startLevelIndex + button count) touch this
            // panel. Stages up to maxStage get their icon set, and later ones have their button's
            // collider turned off.
            if(item.Stage>=startLevelIndex && item.Stage < endLevelIndex )
            {
                int index = item.Stage - startLevelIndex;
                if(item.Stage <= maxStage)
                {
                    levelButtons[index].SetLevelIcon(item, this);
                }
                 else
                 {
                   levelButtons[index].collider.enabled =false;
                     }
      
            }
        }
    }
    
    /// <summary>
    /// 屏幕适配
    /// </summary>
    void PanelScreenFit (  ){

        float width = Screen.width;
        float height = Screen.height;
        float deviceScreen = width / height;
        float minScreenRatio = 0.5620609f;
        // The map scales by how much wider the screen is than about 9:16. At 9:16 the ratio is 1,
        // giving y 0.1. At 2:3 it is about 1.186, which equals mapWidth, so y reaches 85.
        float ratio = deviceScreen / minScreenRatio;
        float mapWidth = 1.1861111f;
        content.transform.localPosition = new Vector3( 0f,
                                                       (0.1f + 84.9f*(ratio-1)/(mapWidth-1)),
                                                       0
                                                     );
        content.transform.localScale    = new Vector3 ( ratio, ratio, 1f );

    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame ( int level ){
        BallsBll.UpdateCurrStage(level);
        PlayerPrefs.SetString("LoadingScene", "Game");
        // The chosen stage is stored first, and the "Load" scene reads "LoadingScene" to know
        // which scene to go to next.
        Application.LoadLevel("Load");
    }
    
    [ContextMenu ("test")]
    void  AutoAddLevelButtonsInEditor (  )
    {

        var                prefix               = "Button ";
        // The rebuilt array always has 50 slots. Buttons named "Button N" go to slot N − 1, so N
        // must be between 1 and 50. Other names only log a warning, and their slots stay null.
        levelButtons                            = new                 LevelButton [50] ;
        LevelButton [ ]    btns                 = GetComponentsInChildren <LevelButton> ();
        foreach ( var t in btns ) {
            foreach ( Transform tt in t.transform ) {
                if ( tt.name == "Point" ) {
                    // If several children are named "Point", the last one wins.
                    t.pathPoint                  = tt ;
                }
            }
            t.background                         = t.GetComponent <UIButton> ().tweenTarget.GetComponent <UISprite> () ;

            if ( t.gameObject.name.Contains ( prefix ) ) {
                string        index              = t.gameObject.name.Substring(prefix.Length);
                int result = -1;
                if ( int.TryParse ( index , out result ) ) {
                    result-=1;
                    levelButtons [ result ]        = t ;
                }
                else {
                    Debug.LogWarning ( "------------------------- parse error." );
                }
            }
            else {
                Debug.LogWarning ( "------------------------ name = " + t.gameObject.name ) ;
            }
        }
    }
}
