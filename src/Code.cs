/*
 * Wraps Utils' DES encryption and keyed encoding with fixed static keys. It also provides a
 * digit-substitution form in which each digit and the decimal point is swapped for one symbol from
 * the constants below. EasyEncode turns an int or float into that form through EncodeNum. EDecode
 * reverses it, and the EasyDecode helpers parse the result, which BallsBll uses to read stored
 * prices, scores and pearls.
 */
using System;
using System.Text.RegularExpressions;

public class Code
{
    public const string separator = "*&@";  
    public Code()
    {
    }


    private static string key = "YOUR_KEY";
    private static string iv = "YOUR_IV_";
    private static string skey = "YOURSKEY";

    public static String Decode(String content)
    {
        return Utils.DESDecrypt(content, key, iv);
    }

    public static String Encode(String content)
    {
        return Utils.DESEncrypt(content, key, iv);
    }

    public static String DecodeS(String content)
    {
        // DecodeS and EncodeS go through Utils.Decode and Utils.Encode with skey instead of the
        // DES key and iv.
        return Utils.Decode(content, skey);
    }

    public static String EncodeS(String content)
    {
        return Utils.Encode(content, skey);
    }


    public const string ZERO = "λ";
    public const string ONE = "σ";
    public const string TWO = "ψ";
    public const string THREE = "ε";
    const string FOUR = "ρ";
    const string FIVE = "ι";
    const string SIX = "τ";
    const string SEVEN = "γ";
    public const string EIGHT = "α";
    const string NINE = "δ";



    const string POINT = "♂";


    /// <summary>
    /// 传入int实数进行特殊字符加密
    /// </summary>
    public static string EasyEncode(int num)
    {
        string str = num.ToString();
        return EncodeNum(str);
    }

    /// <summary>
    /// 传入float实数进行特殊字符加密
    /// </summary>
    public static string EasyEncode(float num)
    {
        string str = num.ToString();
        return EncodeNum(str);
    }

    /// <summary>
    /// The decimal point is replaced first; the order does not matter because no replacement yields
    /// a digit. Characters other than digits and '.', such as '-', pass through, e.g. 12.5 becomes
    /// σψ♂ι and -7 becomes -γ.
    /// </summary>
    private static string EncodeNum(string num)
    {
        string str = num;
        Regex regZero = new Regex("0");
        Regex regONE = new Regex("1");
        Regex regTWO = new Regex("2");
        Regex regTHREE = new Regex("3");
        Regex regFOUR = new Regex("4");
        Regex regFIVE = new Regex("5");
        Regex regSIX = new Regex("6");
        Regex regSEVEN = new Regex("7");
        Regex regEIGHT = new Regex("8");
        Regex regNINE = new Regex("9");

        Regex regPoint = new Regex("\\.");

        str = regPoint.Replace(str, POINT);
        str = regZero.Replace(str, ZERO);
        str = regONE.Replace(str, ONE);
        str = regTWO.Replace(str, TWO);
        str = regTHREE.Replace(str, THREE);
        str = regFOUR.Replace(str, FOUR);
        str = regFIVE.Replace(str, FIVE);
        str = regSIX.Replace(str, SIX);
        str = regSEVEN.Replace(str, SEVEN);
        str = regEIGHT.Replace(str, EIGHT);
        str = regNINE.Replace(str, NINE);
        return str;
    }


    public static string EDecode(string code)
    {
        string str = code;
        // Each constant is one character with no regex meaning, so these patterns match literally;
        // any other character is left as it is.
        Regex regZero = new Regex(ZERO);
        Regex regONE = new Regex(ONE);
        Regex regTWO = new Regex(TWO);
        Regex regTHREE = new Regex(THREE);
        Regex regFOUR = new Regex(FOUR);
        Regex regFIVE = new Regex(FIVE);
        Regex regSIX = new Regex(SIX);
        Regex regSEVEN = new Regex(SEVEN);
        Regex regEIGHT = new Regex(EIGHT);
        Regex regNINE = new Regex(NINE);
        Regex regPOINT = new Regex(POINT);

        str = regZero.Replace(str, "0");
        str = regONE.Replace(str, "1");
        str = regTWO.Replace(str, "2");
        str = regTHREE.Replace(str, "3");
        str = regFOUR.Replace(str, "4");
        str = regFIVE.Replace(str, "5");
        str = regSIX.Replace(str, "6");
        str = regSEVEN.Replace(str, "7");
        str = regEIGHT.Replace(str, "8");
        str = regNINE.Replace(str, "9");
        str = regPOINT.Replace(str, ".");
        return str;
    } 

    public static int EasyDecode(string code)
    {
        string str = EDecode(code);
        // int.Parse throws FormatException if the decoded text holds a '.' or any leftover symbol,
        // so float-encoded values need EasyDecodeToFloat.
        return int.Parse(str);
    }

    public static long EasyDecodeToLong(string code)
    {
        string str = EDecode(code);
        return long.Parse(str);

    }

    public static float EasyDecodeToFloat(string code)
    {
        string str = EDecode(code);
        // Parses with the current culture's number format.
        return float.Parse(str);
    }



}
