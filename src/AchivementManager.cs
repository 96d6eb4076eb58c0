/*
 * Keeps the achievement list and converts its states to and from a save string of the same shape
 * as ToolsManager's: each state goes through Code.EncodeS, the states are joined with "*&@", and
 * the whole string goes through Code.Encode. Check builds the list from the constant arrays, one
 * achievement for each type that BallsAdo checks; GetInstance supplies the single instance.
 */
using System;
using System.Collections.Generic;

public class AchivementManager
{
    private int[] Types = { 1, 2, 3, 4, 5 };

    private int[] Numbs = { 10, 50, 100000, 10000, 20 };

    private int[] Awards = { 500, 300, 500, 300, 200 };

    private AchivementManager()
    {
        Achivements = new List<Achivement>();
    }

    public static AchivementManager Instance { get; set; }

    public List<Achivement> Achivements { get; set; }

    public static AchivementManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new AchivementManager();
        }
        return Instance;
    }

    /// <summary>
    /// Adds the achievements that the list does not hold yet, each in state CanUse.
    /// </summary>
    public void Check()
    {
        for (int i = Achivements.Count; i < Types.Length; i++)
        {
            Achivement ach = new Achivement();
            ach.Id = i + 1;
            ach.Type = Types[i];
            ach.Numb = Numbs[i];
            ach.Award = Awards[i];
            ach.Status = (int)AchState.CanUse;
            Achivements.Add(ach);
        }
    }

    public void InitState(string code)
    {
        string tocode = Code.Decode(code);
        string[] states = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        for (int i = 0; i < states.Length && i < Achivements.Count; i++)
        {
            Achivements[i].Status = int.Parse(Code.DecodeS(states[i]));
        }
    }

    /// <summary>
    /// id is the one-based Id. Sets that achievement's state, then returns every state encoded.
    /// </summary>
    public string UpdateState(int id, int state)
    {
        Check();
        Achivements[id - 1].Status = state;
        string newcode = string.Empty;
        foreach (Achivement ach in Achivements)
        {
            newcode += Code.EncodeS(ach.Status.ToString()) + "*&@";
        }
        newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
        return Code.Encode(newcode);
    }
}
