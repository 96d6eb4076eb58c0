// Stand-in for the TalkingData game-analytics SDK: it records each call in Calls and sends nothing.
using System.Collections.Generic;

public enum AccountType { ANONYMOUS, REGISTERED }

public class TalkingDataGA
{
    public static readonly List<string> Calls = new List<string>();
    internal static void Record(string call) { Calls.Add(call); }
    public static void OnStart(string appID, string channelId) { Record("OnStart " + appID + " " + channelId); }
    public static void OnEnd() { Record("OnEnd"); }
    /// <summary>
    /// Builds the id from the device model and the machine name, unlike the SDK, which hands out
    /// its own device id.
    /// </summary>
    public static string GetDeviceId() { return UnityEngine.SystemInfo.deviceModel + "-" + System.Environment.MachineName; }
}

public class TDGAAccount
{
    public string Id;
    public AccountType Type;
    public int Level;
    public static TDGAAccount SetAccount(string accountId) { TalkingDataGA.Record("SetAccount " + accountId); return new TDGAAccount { Id = accountId }; }
    public void SetAccountType(AccountType type) { Type = type; TalkingDataGA.Record("SetAccountType " + type); }
    public void SetLevel(int level) { Level = level; TalkingDataGA.Record("SetLevel " + level); }
}

public class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Record("OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Record("OnUse " + item + " " + itemNumber); }
}

public class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        // The record leaves out virtualCurrencyAmount and paymentType, which the SDK reports with
        // the order.
        TalkingDataGA.Record("OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType);
    }
    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("OnChargeSuccess " + orderId); }
    public static void OnReward(double virtualCurrencyAmount, string reason) { TalkingDataGA.Record("OnReward " + virtualCurrencyAmount + " " + reason); }
}
