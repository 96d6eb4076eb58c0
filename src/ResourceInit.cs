/*
 * Loads ball prefabs and level text, and maps level codes to prefabs. LoadPrefabs must run first,
 * because every lookup method indexes the BallPrefabs slots it fills. LoadLevelData (from
 * Resources) and ReadLevelFromFile (from a path in PlayerPrefs) both strip a single-line JSON
 * block from the level text and hand it to persistent. persistent sets boss, time, speed,
 * ball-order and score conditions as a side effect. The cleaned grid text then feeds
 * InitLaunchBallType, which collects the launchable colours and marks occupied cells on a
 * BallManager.
 */
using System.IO;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using BubbleGame.Scripts.View;
using System.Text.RegularExpressions;

public class ResourceInit
{
    /// <summary>
    /// Forty-two slots, filled by LoadPrefabs. The positions are fixed because all three lookup
    /// switches hard-code them.
    /// </summary>
    public GameObject[] BallPrefabs;
    /// <summary>
    /// Set only when code "401" is looked up, and never reset here.
    /// </summary>
    public TreasureKind treasureKind;

    /// <summary>
    /// Keeps its previous value when a level's JSON block has no "speed" key.
    /// </summary>
    public int speed { get; private set; }
    public int bossLevel;
    public int bossType;

    /// <summary>
    /// 加载各种类型Prefabs
    /// </summary>
    public void LoadPrefabs()
    {
        // Indices 1 to 7 are the plain colour balls, in the order the colour switch uses. Each
        // colour's "D" and "S" variants sit in alternating pairs from 11 to 24. Tools and special
        // balls fill 25 to 41.
        BallPrefabs = new GameObject[42];

        // Resources.Load returns null for a missing path and the as-cast keeps null, so a bad path
        // only shows up later as a null prefab.
        BallPrefabs[0] = Resources.Load("Prefab/Treasure") as GameObject;
        BallPrefabs[1] = Resources.Load("Prefab/Red Ball") as GameObject;
        BallPrefabs[2] = Resources.Load("Prefab/Green Ball") as GameObject;
        BallPrefabs[3] = Resources.Load("Prefab/Blue Ball") as GameObject;
        BallPrefabs[4] = Resources.Load("Prefab/Golden Ball") as GameObject;
        BallPrefabs[5] = Resources.Load("Prefab/Purple Ball") as GameObject;
        BallPrefabs[6] = Resources.Load("Prefab/Orange Ball") as GameObject;
        BallPrefabs[7] = Resources.Load("Prefab/SkyBlue Ball") as GameObject;
        BallPrefabs[8] = Resources.Load("Prefab/Coin") as GameObject;
        BallPrefabs[9] = Resources.Load("Prefab/Color Ball") as GameObject;
        BallPrefabs[10] = Resources.Load("Prefab/Empty Ball") as GameObject;
        BallPrefabs[11] = Resources.Load("Prefab/Red D Ball") as GameObject;
        BallPrefabs[12] = Resources.Load("Prefab/Red S Ball") as GameObject;
        BallPrefabs[13] = Resources.Load("Prefab/Green D Ball") as GameObject;
        BallPrefabs[14] = Resources.Load("Prefab/Green S Ball") as GameObject;
        BallPrefabs[15] = Resources.Load("Prefab/Blue D Ball") as GameObject;
        BallPrefabs[16] = Resources.Load("Prefab/Blue S Ball") as GameObject;
        BallPrefabs[17] = Resources.Load("Prefab/Golden D Ball") as GameObject;
        BallPrefabs[18] = Resources.Load("Prefab/Golden S Ball") as GameObject;
        BallPrefabs[19] = Resources.Load("Prefab/Purple D Ball") as GameObject;
        BallPrefabs[20] = Resources.Load("Prefab/Purple S Ball") as GameObject;
        BallPrefabs[21] = Resources.Load("Prefab/Orange D Ball") as GameObject;
        BallPrefabs[22] = Resources.Load("Prefab/Orange S Ball") as GameObject;
        BallPrefabs[23] = Resources.Load("Prefab/SkyBlue D Ball") as GameObject;
        BallPrefabs[24] = Resources.Load("Prefab/SkyBlue S Ball") as GameObject;
        BallPrefabs[25] = Resources.Load("Prefab/Vortex") as GameObject;
        BallPrefabs[26] = Resources.Load("Prefab/Wind-Fire Ring") as GameObject;
        BallPrefabs[27] = Resources.Load("Prefab/Fly Bomb") as GameObject;
        BallPrefabs[28] = Resources.Load("Prefab/skull") as GameObject;
        BallPrefabs[29] = Resources.Load("Prefab/fish") as GameObject;
        BallPrefabs[30] = Resources.Load("Prefab/Beam") as GameObject;
        BallPrefabs[31] = Resources.Load("Prefab/Double") as GameObject;
        BallPrefabs[32] = Resources.Load("Prefab/Freeze") as GameObject;
        BallPrefabs[33] = Resources.Load("Prefab/Lighting") as GameObject;
        BallPrefabs[34] = Resources.Load("Prefab/Magic") as GameObject;
        BallPrefabs[35] = Resources.Load("Prefab/Wind") as GameObject;
        BallPrefabs[36] = Resources.Load("Prefab/New Ball/Fish 4") as GameObject;
        BallPrefabs[37] = Resources.Load("Prefab/New Ball/Fish 5") as GameObject;
        BallPrefabs[38] = Resources.Load("Prefab/New Ball/Plant 1") as GameObject;
        BallPrefabs[39] = Resources.Load("Prefab/New Ball/Plant 2") as GameObject;
        BallPrefabs[40] = Resources.Load("Prefab/New Ball/Plant 3") as GameObject;
        BallPrefabs[41] = Resources.Load("Prefab/New Ball/Treasure 2") as GameObject;



    }
    /// <summary>
    /// 加载数据
    /// </summary>
    /// <returns>
    /// The level data.
    /// </returns>
    /// <param name='levelIndex'>
    /// Level index.
    /// </param>
    public string LoadLevelData(ref int levelIndex)
    {
        // The user info is refreshed first so that CurrStage is current. The next level to load is
        // one past it.
        BallsBll.GetUserInfo();
        levelIndex = UserInfo.CurrStage + 1;//当前关数
        if (Constants.GuideMode)
        {
            // Guide mode overrides the stage and always loads level file 0.
            levelIndex = 0;
            Constants.FromGuide = true;
        }
    
    
        // Throws a NullReferenceException on textAssets.text if "Levels/N" does not exist as a
        // TextAsset.
        TextAsset textAssets = Resources.Load("Levels/" + levelIndex.ToString()) as TextAsset;
        Regex regEmpty = new Regex("( )+");
        string LevelData = textAssets.text.ToString();
        // Matches a newline followed by a brace-delimited block on one line. The lazy match stops
        // at the first closing brace, so the JSON must not contain nested braces.
        Regex persist = new Regex(@"\n{.+?}");
    
        if (persist.IsMatch(LevelData))
        {
            // Only the first match is parsed, but the Replace below removes every match.
            persistent(persist.Match(LevelData).ToString());
        }
    
        LevelData = persist.Replace(LevelData, string.Empty);
    
        if (regEmpty.IsMatch(LevelData))
        {
            // Runs of spaces collapse to one space, so each row can later be split on a single '
            // '.
            LevelData = regEmpty.Replace(LevelData, " ");
        }
    
        return LevelData;
    }

    public GameObject GetPrefabByType(LauchBallType type)
    {
        // The enum value doubles as a level code. For example, a type with value 3 becomes "3" and
        // returns slot 3, the blue ball.
        int secretNum = (int)type;
        return GetPrefabBySecretNum(secretNum.ToString());
    }

    //获取发射球的颜色预制
    public GameObject GetCommonBallPrefabByType(BallColor color)
    {
        int commonBallIndex = -1;
        switch(color)
        {
            case BallColor.RED:
            commonBallIndex = 1;
                break;
            case BallColor.GREEN:
                commonBallIndex = 2;
                break;
            case BallColor.GOLDEN:
                commonBallIndex = 4;
                break;
            case BallColor.BLUE:
                commonBallIndex = 3;
                break;
            case BallColor.ORANGE:
                commonBallIndex = 6;
                break;
            case BallColor.SKYBLUE:
                commonBallIndex = 7;
                break;
            case BallColor.PURPLE:
                commonBallIndex = 5;
                break;
         
        }
    
        // The index must be above 0, so an unlisted colour (index -1) returns null, as does any
        // colour if BallPrefabs is shorter.
        if (commonBallIndex > 0 && commonBallIndex < BallPrefabs.Length)
        {
            return BallPrefabs[commonBallIndex];
        }
        return null;
    }
    //获取发射球的道具预制
    public GameObject GetToolBallPrefabByType(ToolBallType toolType)
    {
        int propIndex = -1;
        switch(toolType)
        {
            case ToolBallType.BombBall://炸弹球
                propIndex = 27;
                break;
            case ToolBallType.WindBall://清风火球
                propIndex = 26;
                break;
            case ToolBallType.ColorXBall://彩虹球
                propIndex = 9;
                break;
            case ToolBallType.BeamBall://光线球
                propIndex = 30;
                break;
            case ToolBallType.DoubleBall://双子球
                propIndex = 31;
                break;
            case ToolBallType.FreezeBall://冰冻球
                propIndex = 32;
                break;
            case ToolBallType.LightningBall://闪电球
                propIndex = 33;
                break;
            case ToolBallType.MagicBall://魔法球
                propIndex = 34;
                break;
            case ToolBallType.ShockWave://反击光波
                propIndex = 35;
                break;

        }
    
        // Unlisted tool types return null. The listed ones reuse the same slots as codes 1001 to
        // 1009.
        if (propIndex != -1)
        {
            return BallPrefabs[propIndex];
        }
        return null;
    }

    //从秘钥中获取预制
    public GameObject GetPrefabBySecretNum(string SecretNum)
    {

        // The starting 0 is always overwritten because the switch has a default.
        int index = 0;

        switch (SecretNum)
        {
            // Codes 1 to 7 map straight to the plain colour slots.
            case "1":
                index = 1;
                break;
            case "2":
                index = 2;
                break;
            case "3":
                index = 3;
                break;
            case "4":
                index = 4;
                break;
            case "5":
                index = 5;
                break;
            case "6":
                index = 6;
                break;
            case "7":
                index = 7;
                break;
            // Codes 8 and 20 both give the empty-ball slot 10, while 255 gives slot 0.
            case "8"://空球
                    index = 10;
                    break;
            case "9":
                    index = 8;
                    break;
            case "20":
                    index = 10;
                    break;
            // Codes 22 to 28 map to the "D" variant of colours 1 to 7, and codes 30 to 36 map to
            // the "S" variant. For example, "23" (colour 2) gives slot 13 and "31" gives slot 14.
            case "22":
                    index = 11;
                    break;
            case "23":
                    index = 13;
                    break;
            case "24":
                    index = 15;
                    break;
            case "25":
                    index = 17;
                    break;
            case "26":
                    index = 19;
                    break;
            case "27":
                    index = 21;
                    break;
            case "28":
                    index = 23;
                    break;
            case "30":
                    index = 12;
                    break;
            case "31":
                    index = 14;
                    break;
            case "32":
                    index = 16;
                    break;
            case "33":
                    index = 18;
                    break;
            case "34":
                    index = 20;
                    break;
            case "35":
                    index = 22;
                    break;
            case "36":
                    index = 24;
                    break;
            // Codes 9 and 42 share slot 8 with the default case.
            case "42"://宝物球
                    index = 8;
                    break;
            case "50"://漩涡球
                    index = 25;
                    break;
            case "51"://漩涡球
                    index = 25;
                    break;
            case "255"://空球
                index = 0;
                break;
            case "43"://boss球                
                    index = 28;
                    break;
            case "44":
                    index = 29;
                    break;            
            case "1001"://彩虹球
                    index = 9;
                    break;
            case "1002"://清风火球
                index = 26;
                break;
            case "1003":
                        index = 27;
                        break ;
            case "1004"://光线球
                index = 30;
                break;
            case "1005"://双子球
                index = 31;
                break;            
            case "1006"://冰冻球
                index = 32;
                break;
            case "1007"://闪电球
                index = 33;
                break;
            case "1008"://魔法球
                index = 34;
                break;
            case "1009"://冲击波
                    index = 35;
                    break;
            case "303":
                    index = 36;
                    break;
            case "304":
                    index = 37;
                    break;
            
            case "200":
                    index = 38;
                    break;
            case "201":
                    index = 39;
                    break;
            case "202":
                    index = 40;
                    break;
            
            // The only case with a side effect: it records a gold treasure kind in addition to
            // choosing slot 41.
            case "401":
                    index = 41;
            treasureKind = TreasureKind.GOLD;
                    break;
                
                // Any unrecognised code, including "0", falls back to slot 8.
                default :
                    index = 8;
                    break;
                
                
        }
        
        return BallPrefabs[index];
    }

    /// <summary>
    /// 从锁定的球中获取初始化的 LaunchBallType
    /// </summary>
    /// <returns>The launch ball type.</returns>
    /// <param name="levelData">Level data.</param>
    /// <param name="ballGroup">Ball group.</param>
    public List<LauchBallType> InitLaunchBallType(string levelData,BallManager ballGroup)
    {
        List<LauchBallType> list = new List<LauchBallType>();
        // Each line is one row of the grid. Row i becomes the y coordinate passed to SetBackup.
        string[] splitData = levelData.Split('\n');
        bool isRemove = false;
        for (int i = 0; i < splitData.Length; i++)
        {
            // TrimStart(null) strips leading whitespace of any kind before the split.
            string row = splitData[i].TrimStart(null);
            string[] splitRow = row.Split(' ');
        

            //每一行有 8 个数据
            for (int j = 0; j < Constants.BALLGROUPWIDTH; j++)
            {

                //两位秘钥
                string SecretNum = "0";

                // Token 0 of each row is skipped; cells start at token 1. A row with fewer than
                // BALLGROUPWIDTH + 1 tokens, such as a trailing empty line, throws
                // IndexOutOfRangeException here.
                SecretNum = splitRow[j + 1];

                //判断是不是发射球
                if (!isRemove)
                {
                    // int.Parse throws on any non-numeric token.
                    int tempnum = int.Parse(SecretNum);
                    // Three code ranges give the same seven launch types: 1 to 7 directly, 22 to
                    // 28 minus 21, and 30 to 36 minus 29. For example, 23 and 31 both add type 2.
                    // Each type is added once, in order of first appearance.
                    if (tempnum > 0 && tempnum < 8)
                    {
                        LauchBallType type = (LauchBallType)tempnum;
                        if (!list.Contains(type))
                        {
                            if ((list.Count == 7))
                            {
                                isRemove = true;
                            }
                            list.Add(type);
                        }
                    }
                    else if (tempnum > 21 && tempnum < 29)
                    {
                        LauchBallType type = (LauchBallType)(tempnum - 21);
                        if (!list.Contains(type))
                        {
                            if ((list.Count == 7))
                            {
                                isRemove = true;
                            }
                            list.Add(type);
                        }
                    }
                    else if (tempnum > 29 && tempnum < 37)
                    {
                        LauchBallType type = (LauchBallType)(tempnum - 29);
                        if (!list.Contains(type))
                        {
                            if ((list.Count == 7))
                            {
                                isRemove = true;
                            }
                            list.Add(type);
                        }
                    }

                }



                // Any token other than the exact text "0" marks its cell (column j, row i) as
                // occupied, whatever the code.
                if (SecretNum != "0")
                {
                    //给BackUp逻辑添加初始值
                    ballGroup.SetBackup(j, i);
                }
            }
        }
        return list;
    }

    public void ReadLevelFromFile(ref string levelData,ref int levelIndex)
    {
        // Both PlayerPrefs keys must already be set. An empty "LevelName" makes int.Parse throw.
        string currLevelIndex = PlayerPrefs.GetString("LevelName");
        levelIndex = int.Parse(currLevelIndex);
    
        levelData = string.Empty;
        string path = PlayerPrefs.GetString("FilePath");
        Debug.Log("ff:" + path);
        FileStream file = new FileStream(path, FileMode.Open);
        // The whole file is read in one call. The bytes are decoded with the platform default
        // encoding, not a fixed one.
        byte[] bytes = new byte[(int)file.Length];
        file.Read(bytes, 0, (int)file.Length);
        file.Close();
        Debug.Log("dataArr:" + bytes.Length);
        levelData = System.Text.Encoding.Default.GetString(bytes);
        // The same JSON-strip and space-collapse steps as LoadLevelData, so both sources yield the
        // same format.
        Regex persist = new Regex(@"\n{.+?}");
        Regex regEmpty = new Regex("( )+");
        if (persist.IsMatch(levelData))
        {
            persistent(persist.Match(levelData).ToString());
        }
        
        levelData = persist.Replace(levelData, string.Empty);
    
        if (regEmpty.IsMatch(levelData))
        {
            levelData = regEmpty.Replace(levelData, " ");
        }
        Debug.Log("levelData:" + levelData);
    }

    private void persistent(string param)
    {
        // The unboxing casts below need each value boxed as an int. A missing "score1", "score2",
        // "score3", "total", "boss", "bosslv" or "order" key throws.
        Dictionary<string, object> persistData = JsonManager.DeserialiseFromJson<Dictionary<string, object>>(param);
    
        int score1 = (int)persistData["score1"];
        int score2 = (int)persistData["score2"];
        int score3 = (int)persistData["score3"];
        int total = (int)persistData["total"];
    
        string score1_encoding = Code.EasyEncode(score1);
        string score2_encoding = Code.EasyEncode(score2);
        string score3_encoding = Code.EasyEncode(score3);
    
        bossType = (int)persistData["boss"];
        bossLevel = (int)persistData["bosslv"];

        // "time" is optional. When it is absent or null, Constants.StageTime keeps its previous
        // value.
        if (persistData.ContainsKey("time") && persistData["time"] != null)
        {
            Constants.StageTime = (int)persistData["time"];
        }

    
        // A boss is spawned only when both type and level are positive. It is placed under the
        // object named "Boss Scale Center" at a height of 1.1 per level; for example, level 3 sits
        // at y 3.3.
        if (bossType > 0 && bossLevel > 0)
        {
            string prebossPath = "Prefab/Boss";
            GameObject preBoss = Resources.Load(prebossPath) as GameObject;
            GameObject goBoss = GameObject.Instantiate(preBoss, Vector3.zero, Quaternion.identity) as GameObject;
            GameObject bossCenter = GameObject.Find("Boss Scale Center");
            goBoss.transform.parent = bossCenter.transform;
            goBoss.transform.localPosition = new Vector3(0, 1.1f, 0) * bossLevel;
            goBoss.transform.localScale = Vector3.one;
            goBoss.SendMessage("InitLevel", bossLevel);
        }
    
        string order = persistData["order"].ToString();
    if (persistData.ContainsKey("speed"))
    {
        speed = int.Parse(persistData["speed"].ToString());
    }
    
    
        // The list is replaced on every call, so an empty order string leaves it empty. For
        // example, "4&1&2" becomes [4, 1, 2].
        Constants.BallOrder = new List<int>();
    if (order != string.Empty)
    {
        string[] splitLetter = order.Split(new string[] { "&" }, System.StringSplitOptions.None);
        for (int i = 0; i < splitLetter.Length; i++)
        {
            Constants.BallOrder.Add(int.Parse(splitLetter[i]));
        }
    }
    
    
    
    // The three score thresholds go through Code.EasyEncode, but total is passed as a plain int.
    ScoreManager.instance.SetStageCondition(score1_encoding, score2_encoding, score3_encoding, total);
    }

}
