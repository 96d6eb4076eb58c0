/*
 * Holds shared integer codes, a network error text and PearlToString, which caps the display:
 * 1000000 shows as "999999+".
 */
using UnityEngine;


public class MenuUIConstant {
	
	public const int SZX = 1;
	
	public const int JW = 2;
	
	public const int DXK = 3;
	
	public const int LTK = 4;
		
	public const int ZFB = 5;
	
	public const string NET_ERROR = "网络不好,请重试！";
	
	
	public static string PearlToString(int p)
	{
		if(p>999999)
		{
			return "999999+";
		}
		return p.ToString();
	}

}
