// Stand-in for the game's Android activity, reached through AndroidJavaClass("com.unity3d.player.UnityPlayer")
// .currentActivity: the device id, and the billing SDK's calls (Init, SetCallBackObj, Buy, CallService).
// A purchase never succeeds: the revive purchase is answered "not paid", other purchases get no answer.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayer currentActivity { get; } = new UnityPlayer();
        /// <summary>Only the tests switch the billing to paid.</summary>
        internal static bool paid;
        public static readonly List<string> Calls = new List<string>();
        string callbackObject;
        int orders;

        public string getImei() { return "35" + ((uint)System.Environment.MachineName.GetHashCode()).ToString("D13"); }
        public void Init(string appId, string appKey, string callback) { Calls.Add("Init " + appId); }
        public void SetCallBackObj(string gameobj) { callbackObject = gameobj; Calls.Add("SetCallBackObj " + gameobj); }
        public void CallService(string number) { Calls.Add("CallService " + number); }

        public void Buy(string payCode, string callBack)
        {
            Calls.Add("Buy " + payCode + " " + callBack);
            string target = callbackObject;
            string answer = callBack == "GameRevife" ? (paid ? "1" : "0") + "&&revive&&" + payCode : paid ? payCode + "&&order" + (++orders) : null;
            if (answer == null) return;
            Engine.Post(() =>
            {
                GameObject go = GameObject.Find(target);
                if (go != null) go.SendMessage(callBack, answer);
            });
        }
    }
}
