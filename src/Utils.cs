/*
 * The save format's codec, used through Code: DES in CBC mode over UTF-8 text, written as Base64.
 * Encode and Decode use the key as the IV too. Base64 never holds the separators that the callers
 * split on ("*&@", ":", "+%", "l;i%4.|~").
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Utils
{
    private static DES Create(string key, string iv)
    {
        DES des = DES.Create();
        des.Mode = CipherMode.CBC;
        des.Padding = PaddingMode.PKCS7;
        des.Key = Encoding.UTF8.GetBytes(key);
        des.IV = Encoding.UTF8.GetBytes(iv);
        return des;
    }

    public static string DESEncrypt(string content, string key, string iv)
    {
        using (DES des = Create(key, iv))
        {
            byte[] data = Encoding.UTF8.GetBytes(content);
            return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string DESDecrypt(string content, string key, string iv)
    {
        using (DES des = Create(key, iv))
        {
            byte[] data = Convert.FromBase64String(content);
            return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string Encode(string content, string key)
    {
        return DESEncrypt(content, key, key);
    }

    public static string Decode(string content, string key)
    {
        return DESDecrypt(content, key, key);
    }
}
