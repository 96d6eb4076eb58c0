/*
 * Holds game-wide settings as statics: page navigation state, mode flags, grid width and vertical
 * limits, and streak thresholds. It also holds encoded tool-ball parameters, per-colour tint
 * values, and effect prefab paths with cache fields. Most fields are mutable statics, so a change
 * from any script affects every reader at runtime.
 */
using UnityEngine;
using System.Collections.Generic;

public class Constants
{
    public static TDGAAccount TkAcount;

    public static PageName PrePage;

    public static PageName CurrPage;
    
    public const int StageBaseReward = 135;

    public const int ChapterStageNum = 30;

    public const float StageRewardPercent = 1.1f;

    public const int BALLSCORE = 1;
	
    public static bool FromGame = false;

    public static bool FromGuide = false;

    public static bool TestMode = false;

    public static bool GuideMode = false;

    public static string ServiceNum = "12345678900";

    /// <summary>
    /// Number of grid columns. FixedBall.fixVectorCoor clamps x to 0..BALLGROUPWIDTH-1, and
    /// LightningBall scans this many columns per row.
    /// </summary>
    public static int BALLGROUPWIDTH = 9;

    public static float DANGERYPOS = -18.8f;
    public static float DEATHYPOS = -23f;
    /// <summary>
    /// LightningBall places each bolt from -(BORDERX+3.5) to BORDERX+3.5 on x, so bolts span past
    /// both edges.
    /// </summary>
    public static float BORDERX = 22.7375f;
    public static float FREEZETIME = 4.3f;
    public static List<int> BallOrder = new List<int>();
    public static int STREAK_DOWELL = 4;
    public static int STREAK_YOUAREGREAT = 7;
    public static int STREAK_HANDSOME = 10;
    public static int STREAK_COMB = 2;

    public static string WindFireCol = "σ";
    /// <summary>
    /// These encoded strings are read through Code.EasyDecode or EasyDecodeToFloat. BombCircle sets
    /// the bomb radius and blast scale, and LightRow sets the lightning row offset.
    /// </summary>
    public static string BombCircle = "ψ";
    public static string LightRow = "λ";
    public static string WaveLine = "ε";
    public static string FreezeTime = "α";
    public static float StageTime = 0;
    public static string TimePot = "xawedfx";
    public static int TimeDis = 600;

    public static Color32[] CommonBallColor = new Color32[] {
            new Color32(255,255,255,255),
            new Color32(179,20,20,255),
            new Color32(124,190,22,255),
            new Color32(226,210,82,255),
            new Color32(27,136,227,255),
            new Color32(239,171,33,255),
            new Color32(12,200,198,255),
            new Color32(126,18,174,255),
            new Color32(255,255,255,255),
        	new Color32(255,255,255,255)};

    // 球的衰减指数
    public static float scaleFactor = 0.93f;
    public static float DetectFactor = 1;
    public static FreezeBallEffect freezeBallEffectPrefab = null;
    /// <summary>
    /// FreezeBall loads this path itself on each freeze instead of filling the field above.
    /// </summary>
    public const string freezeBallEffectPrefabName = "Particle/FreezeEffect";

    // wave
    public static string ShockWaveBallEffectPrefabName = "Particle/Wave Effect";
    public static ShockWaveBallEffect ShockWaveBallEffectPrefab = null;

    /// <summary>
    /// LightningBall loads this path each time it plays its effect.
    /// </summary>
    public const string lightningFxPrefabName = "Particle/LightningBallEffect";
    public static LightningBallEffect lightningFxPrefab = null;
}
