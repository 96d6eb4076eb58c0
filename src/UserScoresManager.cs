/*
 * Keeps one UserScore per stage, in stage order, and converts the list to and from a save string.
 * UpdateScore records a play, growing the list up to that stage, and returns Encode's result;
 * Decode replaces the whole list. Each record is eight fields joined with "+%" and passed through
 * EncodeS, and the records are joined with "*&@" before Code.Encode.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class UserScoresManager
{
    private string Separator = "+%";
    /// <summary>
    /// Encode writes Stars[i] as the eighth field of record i, and Decode reads that field into
    /// UnlockNum. The table has 72 entries, so Encode needs at most 72 records.
    /// </summary>
    private int[] Stars = {0,0,0,0,0,10, 0,0,0,0,0,22, 0,0,0,0,0,35, 0,0,0,
        0,0,50, 0,0,0,0,0,65, 0,0,0,0,0,75, 0,0,0,0,0,90, 0,0,0,0,0,110, 0,0,0,0,0,130,
    0,0,140, 0,0,150, 0,0,160, 0,0,170, 0,0,180,190,200,210};

    private UserScoresManager()
    {
        UserScores = new List<UserScore>();
    }

    public static UserScoresManager Instance { get; set; }

    public List<UserScore> UserScores { get; set; }

    public static UserScoresManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new UserScoresManager();
        }
        return Instance;
    }

    /// <summary>
    /// stage is one-based, and a stage of 0 or less throws. If stage is past the end of the list,
    /// blank records fill every stage up to it; with 3 records, stage 5 adds stages 4 and 5. Star
    /// and HighScores only rise, LastScore always takes score, a negative treaNum counts as 0, and
    /// a win adds 1 to WinNum.
    /// </summary>
    public string UpdateScore(int stage, int star, int score, int treaNum, bool isWin)
    {
        int count = UserScores.Count;

        if (stage > count)
        {
            for (int i = count; i < stage; i++)
            {
                UserScore item = new UserScore();
                item.Stage = i + 1;
                item.Star = 0;
                item.HighScores = 0;
                item.LastScore = 0;
                item.TreaNum = 0;
                item.IsCrown = 0; ;
                item.WinNum = 0;
                UserScores.Add(item);
            }
        }

        if (star > UserScores[stage - 1].Star)
        {
            UserScores[stage - 1].Star = star;
        }

        if (score > UserScores[stage - 1].HighScores)
        {
            UserScores[stage - 1].HighScores = score;
        }

        UserScores[stage - 1].LastScore = score;
        if (treaNum < 0)
        {
            treaNum = 0;
        }
        UserScores[stage - 1].TreaNum += treaNum;
        if (isWin)
        {
            UserScores[stage - 1].WinNum++;
        }
        return Encode();
    }

    public string Encode()
    {
        string code = string.Empty;
        for (int i = 0; i < UserScores.Count; i++)
        {
            code += UserScores[i].Stage + Separator + UserScores[i].Star + Separator +
                UserScores[i].HighScores + Separator + UserScores[i].LastScore + Separator +
                UserScores[i].IsCrown + Separator + UserScores[i].TreaNum + Separator +
                UserScores[i].WinNum + Separator + Stars[i] + "&";
        }
        // With an empty list, code is empty and Substring throws, so Encode needs at least one
        // record.
        code = code.Substring(0, code.Length - 1);

        string[] strs = code.Split(new string[] { "&" }, StringSplitOptions.None);
        string newcode = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            newcode += Code.EncodeS(strs[i]) + "*&@";
        }
        newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
        newcode = Code.Encode(newcode);


        return newcode;
    }

    public void Decode(string code)
    {
        string tocode = Code.Decode(code);
        string[] strs = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        // The list is cleared first, so a bad record partway through throws and leaves only the
        // records before it.
        UserScores.Clear();
        for (int i = 0; i < strs.Length; i++)
        {
            string tmpS = Code.DecodeS(strs[i]);
            string[] tmp = tmpS.Split(new string[] { Separator }, StringSplitOptions.None);

            UserScore item = new UserScore();
            // Stage, Star and HighScores have no fallback and throw on bad input. The later fields
            // default to 0, so records with fewer fields still load.
            item.Stage = int.Parse(tmp[0]);
            item.Star = int.Parse(tmp[1]);
            item.HighScores = int.Parse(tmp[2]);
            try
            {
                item.LastScore = int.Parse(tmp[3]);
            }
            catch
            {
                item.LastScore = 0;
            }
            try
            {
                item.IsCrown = int.Parse(tmp[4]);
            }
            catch
            {
                item.IsCrown = 0;
            }
            try
            {
                item.TreaNum = int.Parse(tmp[5]);
            }
            catch
            {
                item.TreaNum = 0;
            }
            try
            {
                item.WinNum = int.Parse(tmp[6]);
            }
            catch
            {
                item.WinNum = 0;
            }
            try
            {
                item.UnlockNum = int.Parse(tmp[7]);
            }
            catch
            {
                item.UnlockNum = 0;
            }


            UserScores.Add(item);
        }
    }




}
