/*
 * Keeps the pet's level and derives from it a static skill list and a score bonus. Init must be
 * called before skills is read. It reuses the same list, always starts it with the arrow skill,
 * then appends skills unlocked by level in array order, and sets ScoreAdd from the Add table.
 */
using System;
using System.Linq;

public class Pet
{
    public static float[] Add = new float[] {
               0,	            0.01f,	    0.02f,	    0.03f,  0.05f,	0.10f,	    0.15f,	
		      0.20f,	    0.23f,	    0.26f,	    0.30f,	    0.34f,	    0.37f,	    
		      0.40f,	    0.46f,	    0.50f,	    0.60f,	    0.70f,	    0.80f,	    
		      0.90f,	    1.00f
                        };

    public static string[] SkillsContent = new string[] {
                       "彩球泡泡", "冰冻泡泡", "双倍泡泡", "魔术泡泡", "炸弹泡泡", "光束泡泡", "闪电泡泡","提高弓箭泡泡的出现机率+0.5%",
                       "提高炸弹泡泡的出现机率+0.5%","提高光束泡泡的出现机率+1%","提高闪电泡泡的出现机率+1%","提高彩球泡泡的出现机率+2%", 
                       "提高冰冻泡泡的出现机率+1%","提高魔术泡泡的出现机率+1%","提高双倍泡泡的出现机率+1%", 
                       "提高冰冻泡泡的冰冻时间+3秒","提高闪电球威力+1行","提高炸弹泡泡威力+1圈","提高弓箭泡泡摧毁范围+1列","提高反击光波的推动距离：+1行"
            };

    public static string[] SkillsImg = new string[] {
                    "彩虹球", "冰冻", "2倍", "魔术球", "炸弹", "光束", "闪电","提高弓箭出率",
                   "提高炸弹出率","提高光束出率","提高闪电出率","彩球提高出率", 
                   "提高冰冻出率","提高魔术出率","提高双倍出率", 
                   "增加冰冻时间","提高闪电威力","提高炸弹威力","提供射程","提高波浪推力"
            };

    /// <summary>
    /// Skill granted at every level, including zero.
    /// </summary>
    static  LaunchBallRatioStruct[] DefaultSkills =
   { 
      new LaunchBallRatioStruct(LauchBallType.WindFire, "arrow")
   };

    /// <summary>
    /// Unlocked in this order, one per level, up to level 7.
    /// </summary>
    static  LaunchBallRatioStruct[] LevelSkills = 
    {

        new LaunchBallRatioStruct(LauchBallType.ColorBall, "xball"),
 new LaunchBallRatioStruct(LauchBallType.Freeze, "freeze"),
new LaunchBallRatioStruct(LauchBallType.Double, "double"),
        new LaunchBallRatioStruct(LauchBallType.Magic, "magic"),
 new LaunchBallRatioStruct(LauchBallType.FlyBomb, "bomb"),
 new LaunchBallRatioStruct(LauchBallType.Beam, "beam"),
         new LaunchBallRatioStruct(LauchBallType.Lightning, "light")
    };

    public static System.Collections.Generic.List<LaunchBallRatioStruct> skills;
    public static int[] ExpData = new int[]{
            100, 500,2000,5000, 20000, 28000, 32000, 38000, 40000, 
            41000, 42000, 43000, 44000, 45000, 46000, 47000, 
            48000, 49000, 50000, 60000
            };
    public static int Level = 0;
    public static float ScoreAdd;
    public static int CurrExp;
    /// <summary>
    /// level must be 0 to 20 because it indexes Add, which has 21 entries. Example: level 3 gives
    /// arrow, xball, freeze and double with ScoreAdd 0.03; level 10 gives arrow plus all seven
    /// level skills with ScoreAdd 0.30.
    /// </summary>
    public static void Init(int level)
    {
        Level = level;
        // Clearing rather than replacing keeps any existing reference to the list valid across
        // repeated Init calls.
        if (skills == null)
        {
            skills = new System.Collections.Generic.List<LaunchBallRatioStruct>();
        }
        else
            skills.Clear();

        skills.AddRange(DefaultSkills.ToList());
        if (level > 0)
        {
            int size = level > 7 ? 7 : level;

            for (int i = 0; i < size; i++)
            {
                skills.Add(LevelSkills[i]);
            }
        }
        ScoreAdd = Add[level];
    }

}
