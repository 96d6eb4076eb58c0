/*
 * Static helpers that read device and app details used with web requests: an IMEI, screen size, a
 * form's User-Agent header, device model, Unity version, OS string and network reachability. It
 * derives from MonoBehaviour, but every member is static.
 */
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

/// <summary>
/// 设备管理 
/// </summary>
public class DeviceManager:MonoBehaviour
{
	public static int businessId = 100;
	
	public static string appVersion = "1.0.0";

	public DeviceManager ()
	{
	}
	public static int QDID = 0x0;
	/// <summary>
	/// On Android it calls the current Unity activity's getImei method through JNI. On every other
	/// platform it returns the same fixed string.
	/// </summary>
	public static string IMEI()
	{ 
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = activity.GetStatic<AndroidJavaObject>("currentActivity");
            
            return jo.Call<string>("getImei");
        }

        return "fjksdl32aui3899fdslfd89s9";
	}

	public static Vector2 screen ()
	{
	    return new Vector2(Screen.width, Screen.height);
	}

	
	public static string userAgent (WWWForm form)
	{
		return System.Convert.ToString (form.headers ["User-Agent"]);
	}
	
	/// <summary>
	/// 设备的型号
	/// </summary>
	/// <returns>The and number.</returns>
	public static string phoneModleAndNumber ()
	{
		return SystemInfo.deviceModel;
	}
	
	/// <summary>
	/// 设备的sdk版本信息
	/// </summary>
	/// <returns>The SD kversion.</returns>
	public static string phoneSDKVersion ()
	{
		// Returns the Unity engine version, not an OS SDK level.
		return Application.unityVersion;
	}
	
	public static string phonePlatformVersion ()
	{
		return SystemInfo.operatingSystem;
	}
	
	/// <summary>
	/// 设备是否可以连接
	/// </summary>
	/// <returns><c>true</c> if this instance is network reachable; otherwise, <c>false</c>.</returns>
	public static bool isNetWorkReachable ()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
