/*
 * Keeps one shared MMPay whose construction gets the current Unity activity and calls its Init
 * method. Every later call is forwarded by name to that activity.
 */
using UnityEngine;

public class MMPay
{
    private AndroidJavaClass PaySdk;

    public AndroidJavaObject Pay;

    public static MMPay _instance;

    /// <summary>
    /// Buy indexes this array, so valid item ids are 0 through 7; any other id throws.
    /// </summary>
    private string[] PayCode = { "YOUR_PAY_CODE_01", "YOUR_PAY_CODE_02", "YOUR_PAY_CODE_03", "YOUR_PAY_CODE_04", "YOUR_PAY_CODE_05", "YOUR_PAY_CODE_06",
                                    "YOUR_PAY_CODE_07", "YOUR_PAY_CODE_08" };


    private MMPay()
    {
        InitSdk();
    }
    /// <summary>
    /// Builds the instance on the first call, so the SDK starts up at that point.
    /// </summary>
    public static MMPay GetInstance()
    {
        if (_instance == null)
        {
            _instance = new MMPay();
        }
        return _instance;
    }

    public void InitSdk()
    {
        PaySdk = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        Pay = PaySdk.GetStatic<AndroidJavaObject>("currentActivity");
        Pay.Call("Init", "YOUR_APP_ID", "YOUR_APP_KEY", "InitSuccess");
    }

    public void SetCallBackName(string gameobj)
    {
        Pay.Call("SetCallBackObj", gameobj);
    }

    public void Buy(int itemId,string callBack="BuyCallBack")
    {
        string payCode = PayCode[itemId];
        Pay.Call("Buy", payCode, callBack);
    }

    public void CallService()
    {
        Pay.Call("CallService", Constants.ServiceNum);
    }

    public string[] GetCodes()
    {
        // Returns the array itself, so a caller's edits change the codes Buy sends.
        return PayCode;
    }

}
