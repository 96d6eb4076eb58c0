/*
 * Keeps a bubble game's player progress in Unity PlayerPrefs as a few string blobs. Two of the
 * blobs are split into numbered segments by a fixed separator. On construction it seeds default
 * blobs when the user and tool keys are empty, then fetches three singleton managers and hands the
 * tool manager the three tool segments. Each P_ method changes state held in UserInfo, Pet or a
 * manager, takes that side's re-encoded string and writes it back into one segment. User segment 1
 * holds achievement state, 2 user info and 3 tool counts; tool segments 1 to 3 hold shop counts,
 * power and ratio. Stage scores sit whole under their own key.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Security.Cryptography;
using System.Text;
using BubbleGame.Scripts.View;


public class BallsAdo
{
    private const string KeyName = "osxiw";
    private const string ValueName = "acoxa";

    /// <summary>
    /// Joins and splits the segments of user_uni and tool_uni. Split uses StringSplitOptions.None,
    /// so empty segments are kept and positions stay aligned. A stored segment that contained this
    /// text would shift every later index.
    /// </summary>
    private const string sep = "l;i%4.|~";

    /// <summary>
    /// Set in InitManager; none of these managers is usable before the constructor finishes.
    /// </summary>
    private AchivementManager AchManager;
    private ToolsManager tManager;
 
    private UserScoresManager uManager;
	
	private class DbTable
    {
        public const string t_secret = "xklaaz";
    }

    /// <summary>
    /// 存放数据库数据的PLAYERPREFS的key
    /// </summary>
    private class DbKey
    {
        /// <summary>
        /// Holds the whole stage-score blob, unsplit, read and written only through uManager.
        /// </summary>
        public const string user_scores = "ljaosfxx";
        /// <summary>
        /// Three sep-joined segments: 1 achievement states, 2 user info, 3 tool usage counts.
        /// </summary>
        public const string user_uni = "kklztuyh";
        /// <summary>
        /// Three sep-joined segments: 1 shop purchase counts, 2 tool power, 3 tool ratios.
        /// </summary>
        public const string tool_uni = "opqwxz";
    }


    /// <summary>
    /// Seeding must run before InitManager, because InitManager reads tool segments 1 to 3. On an
    /// empty key, Split returns a single empty element, so reading segment 2 would throw
    /// IndexOutOfRangeException.
    /// </summary>
    public BallsAdo()
    {
        CreateTables();
        InitManager();
    }

    #region  解密密钥

    /// <summary>
    /// key and iv feed Utils.DESEncrypt/DESDecrypt; skey feeds Utils.Encode/Decode.
    /// </summary>
    private static string key = "FK4Atsx0";
    private static string iv = "lz89kqfo";
    private static string skey = "px0a964s";
    #endregion



    /// <summary>
    /// Empties all three keys, so the next construction reseeds user_uni, user_scores and tool_uni
    /// with defaults.
    /// </summary>
    private void ClearData()
    {
        PlayerPrefs.SetString(DbKey.user_uni,string.Empty);
        PlayerPrefs.SetString(DbKey.tool_uni, string.Empty);
        PlayerPrefs.SetString(DbKey.user_scores, string.Empty);
    }

    private void InitManager()
    {
        AchManager = AchivementManager.GetInstance();
        tManager = ToolsManager.GetInstance();
        uManager = UserScoresManager.GetInstance();

        // Arguments follow the tool segment order used by the update methods: shop counts, then
        // power, then ratio.
        tManager.InitInfo(GetToolsString(1),GetToolsString(2), GetToolsString(3));
    }

    #region 创建数据表
    /// <summary>
    /// 创建表格
    /// </summary>
    private void CreateTables()
    {
        P_SECRETE_CREATE();
    }


    /// <summary>
    /// 验证码加密
    /// </summary>
    private void P_SECRETE_CREATE()
    {
        // user_scores is written inside this branch too. It is therefore reset whenever user_uni
        // is empty and is never reseeded on its own.
        string str = PlayerPrefs.GetString(DbKey.user_uni, string.Empty);
        if (str == string.Empty)
        {
            // Three segments joined by sep, matching the 1-based indexes used by GetCodeString and
            // UpdateCodeString.
            string u_uni1 =
                "P97R1VoIbxAe16oKTPvpjwMcyJ/Rj3f9CdCwjBNS06SDLJSJA6p7Idez1CE1yP8Pewwr/MmvE3B5hfs+UG5qlw5kSE/STe6b9MZP/SjptwJDLrjehPAzcFo+4+dSPIDivP7XY64BtCSEAP5qglfgDTAfTpE48BdG4CdafGQQIdv/SGPycsDSknzMVP1aW1yaBYaCuBtD8/QTeOw0UOM7NnqwpddOufkvpv4LVvMD2acqZ8i71s336epP2YeVg83KEsFGBeRwIYo/bzmNuu5sCT+ylR7yRXBtEIQ/tItA52wTSRouc2ggPREwdH3x+Ryj8rLGFcheCsR7/IFMgHYgSD4aCQbLkOu00LhNG7nqt1d5Hubzw8CcGj0ssGcNzPvEP0c5ywb4rvKCdM/14NN4B8G7TJifSZlHab4u//ecpS6TjCxN3T7pkgpxJxht+IlEP/hVnJn29uColP3uWi3wKplPA+PGYg3OU1RoTata5+ubC5pqK/40f6lNELLtqHgzi9pF+/4AHA5rq983bua5iLD5eBsUIfWcE6wVOsLkuF/aai4NVn5TlnyA4fmLyjC+EK2NKxQCn3i9mk4lL3gwCNZqJKlxdP7K+oqMYJNJ1eGCO6JGfRIzscaFLrwUI8rvjZo8qz1V1jtUz+0B0rkwbmnvqlmkVHSKvuEHEi1+kpHJe15riS+edAJchJ39t2O1/asKa1qkpBJ8SQzk7GSgd03CuQ9sLYBu3c+FMJoxT7Nq7u1rxVi7YQ==" +
                    sep +
                    "YABPh0qybhATOQyGC+WhlpEnzmWpa7Y1V1KDob4Yc75VKIkHKjjUgfpm7uE9xHWaWuBwu1tzeFn+Cfe7nru5XVau6IfpfOj9egNHMa7RXyC/r2jcsJSlIJ3UtEuuUTgEobY5BMdkWlUkDW6rC13djONs3QX0UuONCG4ORSWuAhhjip1Sb48lEkFrfej/hMyPLVgbyrdaXpRqBloKJOp290zshnZoOiGbxGhW5yhbPp7bpupEe+73eUauj1wI9C5xDErUR9Q15e68P3RI9IZ4EnXYRq5UDfurLj4w2SJHKlHigPMLGP8HO80aiHRDDjptZdSduw7Xp7TWN0KRxqvfrL4r/ceYG76kYq23jsQZ3cQR70IbeJSa+taUUaSG/fkYRn4iHv24yxXdVVVWTgvN5XllxnUTF09UAStd6Kb0of5X05myhhOmxW4q+c7MvQ3E" +
                    sep + "okSts94aEeDmOVjyN57663NZjFHsv1gfL+GhWBp5EfuKvuX6yd+XLTwYljYb7GWlEyISlgsn02tSV2CSeQiWseMV9TByNXfjvJJBO4rTdbfK8+mm66PUms8kzG3CGlkbW0LmMU6ADnvnT/3t0I/bUT1blpSqMkBy8V1lzqZ1MxaAQrfHiDH4si0jcgOEjcGP6MEsTt9oqrZ2fxWeAY235fPu36Q9OiPEG1AuGbAKrO+pSKu/qxFJVWV/EGnGkeVoew7ZpU/NYYOn9hrFGmsGylb7oLwVtq+D91BrwS+xUrqBaenKvbNMlAqoVAwSL2HI0A1nFf6rZi0=";

		    PlayerPrefs.SetString(DbKey.user_scores,"QAuFViLY2lOAh1DwCV8VCCjKL8tSOgiox2XfN2oX/mIAsJV5NCRmS/9t18XyeypyaDwWG1kWUrcrFL9axpFlfE7I7x2jCplyOvUUPqHdkHZhrkZN8ldYUIWeRGhXkBIJ1PPB2C4ay0B0XRtGKsSQHp9fOFM/S2nZ69ZtoUwjI+Z2mQXd+nnJB7wsW9UyPGOdzZVIdAA1SJlYfJ9fF71pIykPO1BVxOqGZkd5DLLvmNMXdx77ago1krQh9TX8TYYltDjS4XBcNGTNgdMsL9s6RjHCNcQi15qM6myPnSqDqpQousqFALOp2CwVpYyjbbK2lk2492tCWUHnmz+SBuhtD60tdjUxSyEPAreQTD3zbpbI6ZUNJrRuOK6cPxfOFZ5Qc92ih6++t7e7/VhuEgINXMQKuzkgbQQXOte873KRsP7vd5inRfQr0TYmmDMS9KwZYJ4EN4qMK1c6wXA5BShJveqrlJlTd7ljaSfQrEpSxz5dL03NY0vTbwv0GlhuQ6fU+cGx+dgNxhUlQs31Vf6v5CcFYSjvh4g4Z46UoCmu8N560b+p6GvTZHpIZ0IKe4LWeHEut3OliKiM4yZi8cfFyNKy9HsY4/x3I5SCd32OhrOsyuvoF+SPU94JLxMF0oTE47DvL4IfFYGrllrtsm3VPp7Unnue2VAIdRaMZr5kXcHpzLuMe0s61YDKofBvt1A6hi58dr6dtLMpcewx1Qjji+BmYAiawK/kGiFdU8CQQShtRaIm4XBRiNg5yrSY464slldxlBmSHqt6BXgWC9VFz9aNbKfW7MbKBxSrbbXgaLxpCn+pD1V8wu8ZCAUpHxEBfAhhLmDEh0iF5V1yUPpidgROCOxYdLy5y0FekzfSi0Yb7YXOCAiazZcEO1UmEfosIKicvsOiQFOrbzCJkk9tdOiBidos+NMTYai9z23eoc55/+zavxMJB069928ZJkMUgTSL9S7zFXaoc+yNS3PXWYOWYoWWVYbuYzAUtncTNGVFlpg+r3qsLBWVZ1k0Ab7lUgHp+1+MAsnDcgoPh2BvLW9NO0HyyMuYkuIwJOY2JZ6/c73FFZ4HzYblPv/x11hNuwAOrHRV+IJWBFDJTXlMzH5R7cbJHT4QWICPsyVpSnUOlOZNqtwUkuO8/wWoNKnoDXYxvNLzseYqaiWFrlC3E62dmkWBSHS2PDi9Vr+M+B97vpblok/wBecZQWTjJMPTBjn2LfQ6pscu87pCs5rewy3bZMqkYz7k6LFpCjOUWEIA4x2xxaoZ8lZnWDPP5OkYkgJ7T1CyvJ6ntMFyVc63KcOjazoghA2uQD2Dp71prdj1g9xtCDvCo3q86Edce6nyMYRolhtoeru7tGGDUbhSSsojudXXStBJg9F9onGbZEEKryLhsF5oZKvbaNiGewu/cnpAqUD5NyMurRyVA+oSBfbttXqCoccgTrtW5i+rtTG6ZbyEypGsgSQ3QegQKzg6PNTNO4MLuItpi8fx5nZQXr+Q7+UaX7/fBORp3PjkKy0d/YY0NSYAR5l5+CHwYiX/bKkelw6EEQjUSi9dMX4emqIb9UnBYB+/TlkroVzSPTdPwolTgHmlu7y66/h1WsED41lPJj+dKYobFqof0dR1iEG8OfbV5vPNPmaHj5bXrtU5T+Efx0o54Udro4kkKt/tCTeVLZU89bRy0nryDb6981izuGrgNQ2saQyV71JzWOff7M/JXgyMGcWAwafFpFxElG0nNSG8Geiu3BCNt0g38GSCuoMbXfkTiDed5YMqha8Z5Ss461/Hq90vqMHzhYsLtGyhuphQsWbtDFQmErjNy8MixiRAaEH4V1vUCZd82TTyvCbdN41dYqZLchkIiXM/a9R/Tp/w1xm0HToOMQySDEWWLV5tsYPzewRyyI8xqoBXkMNzPrpHSv+P9NFCalVAfkGahMIWdB1r5YhQrOiGX9cNQdTuSNbtd7Hva+9vePD969LFb/+Yla6+bSH5y214RFfLUwbtM8O50S1rhm78zECVraFvylBqnnsJGtQ3PNMvIaUCH8VCbVG6SDiZRo2jRLssc18vX/BwMNc/VhYu4J9ikXwZTeLR79sEqfS26RHLcBelaQGisZ+2WcH+Rt+a2cTCYOW1yZ/7UpRyzJzkeDPwL2xQ6Ljf1a6SswtHJRGbpIgN/p0CLqG3Zrmyo9yczlEGET/LbdfCpDXLukwPIgDDt/c2nQJSgjlt6LHv7HH2wE7gVAvtWxjBw3BvBK/4MOcOQCZTR9ZhlfI9XsgLVz8/c7BRqD+oW96fAzT3f83/lIl39hhea0YKHteZGwRDh4J74XnrvLyhC+udK5nyGBQAXlSKqVyFtwk72tcZBBrxhONx2RbSyhlYzYFBBae9BFc8WQswIvSPSvmLMsFpQKUlboSrIZ/yFtku2+hF30l69a+BxJsXOZxl++z5VFUEsblqbpfao6c4RZn29YN7j8gWu6Cn7ZaF9K0IgBiT33Cg/xdzxhVDR7mvbCwLiuTqWpixsrUc7JmRTJlTZMMSA6zXSQdR6CvMimqArXg1C3uCEm2p9cEO3OT3ESgpjN1ZhP0bwkrzAfpppxPxtwUurLLTfBwtR/FuHIRR2IHPMcxEbbJT0tVs8jk4fkdLOF2qs7ukv6yTuJ7jzl8oi3l2bkcgTYFGyZnvF1cEyHiDdZ5TQiIj9wDLsyAoX+JHIb9GCY54HIAzxyfJkCjelMcIDuKti5pOHxK/achAW7W0CsI23iBUZaydCIVQZysB1lI1KiR95VEqPOwluKkXcFdZ6FNsNm+lEa57mOrnu97byoVKT9Z4R/Yu5gyp/+js9Zv+e17a8lmQK+xlAjz5FB3A+b11oNsqalrrDZBWQRHJnwNUjU8e8LHdGqIOZgiLSF5zxf8hWi80HoVfycJ5LDZBrkU9ZM2LAplQQaBPTekWrnXGHHq++E7Mt/IB7p/uzLBdYuu8BMXJoP4MGm/dyqFBinFtB4yWXs+HLYOT7cyCgQIRNkWg6l1+J0WcGZlrns69zVkfQugLLkkQoG2Ewtzf8q6uOeac6+3Be6pgYgX8TkKR2FupmTbSVJHq/SoeI1V7K4/QMi9IeI8m46VCaBTzyR/q+rsn0FQlVDIMS7gs0MriqAkCvAI1OZjoYLyqZdaBoCbbO44r3B9bgJgmFB6HGu/oRc+AVgkVpz6DU13AN7LdypFysnj4IcgEgUkZ81F1RZgEQbQ+kdwqEKMTxNx7PcUP28hvLjhAsuPD/EXipfGEVaA1t5qV2dmgqSURzIC/wk4n1wAEn0pe4+Tw7M7J72jhlMENwMK6bNQWIE0Rl57rSSV0Vomn5AGrRTpIXlDHceEeE1StSzreXra5RYMXLOBq85dvmr+gYRFlVMJ2J5p6DsX3gv1SSJE21CUoyXrxxutSYH9nNViuorzVxodox5Ws8sJE9aCzF6DSbtkOvolkeagwoVm3jl3KQqBe5d8YZJFG5h+q7VAvK8dmOikmL+XNg/ak99XEJsP7LXMbwcXZ5DyUFsd3nqfVeSlX8YBsB92w7ECUDvWDe3j2+vsDjyTa0ZQ5Cn0osALgek2CYoWXBT4x39INuJeeDssvmfi6xJVXo+ac4m/jkfbdGyLQkZb5G5zz6zdA60YekMaRRJfg6v62yq7GJuS4JrXOnwcYu4ytdVSSZ0654cyorc8QAXgTBqYAkwT3kmXjT1XseYdgOlKSaWBfo8BZOwkdI+EjWEfnEcTfomFN1/+lAW1yoQJFSDTOsGH7HimiLEhAxFpET8ADZPbX23Xt3BfWJkSijYlfzkixNH1NTN7MP3lRJ0VI2fYY4OUKPSt4WMNOc89DSjTHk1Sp+TskQ9oXnB7Jw2EUHaejA4RbUUgjPvW4DGezgCkm8u7nJos3fKkLX6aKC3sAIidYI0D+Szdt4ocnaumNhTG02vy9TvEmehFUQloq7Yri7eCK8r8wva8mXXoQV/Y21oHK165NTH0ggJOqzHFPMWmnjBcFb76+6F8/4dlMnAye8sqK8kWD8d3hx3P6rTUte073HTduzQ5ZM/cDl4bwkK6pO1/oXo26VJCucWAO+3clyyBRZupP5zXQ60Dn1rKlf54BK7CdS8veiltZtFuSqkNR6mhKYKWFujosukwP+33D8R4yYuCazL8YdYuymnziInzPM3eZoZrKQwRVP2ZkLURtMM67oKmX4a5U0NdeVUDX9mGzQ7U+pshqroMgs6nB7iMMIe4ftQ/jAzRoGxUxjfYt4VT+74EyAh9lZwA58lHdhZyaYSwaLFqyncVpy/mm8VQ09qQe6cnshCriUUeQYbe7MtPOy/Pb1EZCtiEJjewcxF1VUVXIDM10pGnaSt0smQ4vVTlGRJuNttXSgHdBlGr/VAC7VpLkcReQlxLt8SgJ3mijloY68KJLFu2N6Hxb/D96OIbYUWOenAvgwHMebaRQ6riVIR0krk0X5iQK1vcnC/Qc0SeCjF+5O70ZB8aKpiZ27NDldObBy6TzvBPS2kEToagxfiI0yVvJpx57xa7bJCkRUHFHsGxKA097J9zbZTXIWrRh2Ic7YzHwrQ6jC5ecoe5aOVVacn7swfE3Z9+mK3FsqxMXa8RWNc6ry/hHXlZjEZAtjCXVPur/yiheZU1ZmvP/t8cYkYkvWLqmWRFtNszWpI4C7CVF6QYw8ouEGicDeifkza0JKyJc2NVzq6vcJMtQrFTdNHw6SWzKe82/FKdENTROkoV2fdhHn+WQaQpUyjKOpnOIPSwbph8Y/U/g1ok8Vi0z+XEkW+MI08EHEw87eTIz9LevMlnerWKOr0EqItow25o6YGqDZasrdBfXybvIlzFPJirAaA5nBcept3yRN7U7qbIhzFG9DP7mtok8DjA88HPGfArLFelysEghGkiKQr290vRHW0gHX8SNGSKDuIw3J2Z0ntiwR6hwgderWbLgsSmp/9CQMund2JSgIY2fAii9Q7oc70yGsbiMAbH4rMytCg+HAaN/NJpDkcKB9bh5wIKPUigDdR8d1QjAuQaSuoR7y7hegE7PHRlYXHBUbA9UC2KOush9UkTAyLmEKUyyEUzmZFtNPo8VPTAVEUStp0el0h2SJ2oJNauag0BasUUE0UlXGv7ucBaDnkJy+0NWvNu9AD3ExgQl6T8oEGx44/kNZAwOtFdzP8fwtPvb2+qeJ/+d8vdi8huIlEl/tPZAEGtUz+H+htXx/5IHO2H6YDn0YPIcO/w1J8aN8X0yHhV7ud5oxD/ScFAsfIppcg==" );

            PlayerPrefs.SetString(DbKey.user_uni, u_uni1);
        }

        // Checked separately from user_uni, so each blob is seeded only when its own key is empty.
        if (PlayerPrefs.GetString(DbKey.tool_uni, string.Empty) == string.Empty)
        {
            string u_uni2 =
                "wP0v/Lm+D5hszoSHbHr3UzWsuy/QccYgS2gdCaKdyxIVLXz03t+a9W4R7etyyZ2sVpq864sslOab3IEioJhVzMDCZNP6HxS4D4T/7LJ2JW9WCewDpkxE9W76OgiZ2P6t6uBSdOxuQBgOs83lDtqUkIJOXf9N7+XO//aD9RJ2rO8hXmq9IuBx0cGLnMemMiGBsXBDxPLT0GCU6q2nPDaUYYzulmSFOp+GjSuNJCPpRTN2NeKT56H7egqVyX0+Vfs+ZGlpAQya6daIbB+wAlMHhEXFjwwAWsZ3s/Ae0DQBs03PpKPpztBQJUy0O/UAWngJ2vqpnuuvKE8=" +
                sep + "C1az0ooxUNLAoQkIjToAEI4RYwC+lFJn2UuJpObTbRtHRJ9J9+tlVIELbMifQ52EU41TndHSsD8qcWkEuMZFsekINrCnmILGrWHdLnbgbzcI+EoamwkXzSyPiTkIcLmM" +
                sep +
                "jrsqKfT/3F2Q8yzDRiTDZZv9kKyVaSoQd/59OOd6nTvciKR6d8CT+Gu2Lup5lZOZOIHKfkkwNCI+PkjW0RXEfLYIiGbyI+pGO0dnrEvQCz4ARqe/QC44cWWaCRIwRuoOBodENtvGvgGLv7mIIytwpv2tipBNCHPzIlbiouqLvyjro+9Gm0xwvw1uu+znovVbsedmtAvkjMKYbSh7ft8NdFj4YDO0DiFxTOyqQEaE7lw=";

            PlayerPrefs.SetString(DbKey.tool_uni, u_uni2);
        }
    }

    /// <summary>
    /// 获取用户信息或者验证码不用解密
    /// </summary>
    /// <param name="type"></param>
    public string GetCodeString(int type)
    {
        // type is 1-based: type 2 returns arr[1]. With seeded data, 1 to 3 are valid; 0 or 4
        // throws IndexOutOfRangeException.
        var u_secret = PlayerPrefs.GetString(DbKey.user_uni, string.Empty);
        string[] arr = u_secret.Split(new[] { sep }, StringSplitOptions.None);
        return arr[type-1];
    }
    /// <summary>
    /// 获取道具信息不用解密
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetToolsString(int type)
    {
        // Same 1-based indexing as GetCodeString, over the tool blob.
        var u_secret = PlayerPrefs.GetString(DbKey.tool_uni, string.Empty);
        string[] arr = u_secret.Split(new[] { sep }, StringSplitOptions.None);
        return arr[type-1];
    }

    /// <summary>
    /// Read-modify-write of the whole blob: the other segments are kept as stored. The array is
    /// never grown, so a type beyond the stored segment count throws.
    /// </summary>
    public void UpdateToolsString(int type,string target)
    {
        var u_secret = PlayerPrefs.GetString(DbKey.tool_uni, string.Empty);
        string[] arr = u_secret.Split(new[] { sep }, StringSplitOptions.None);
        arr[type - 1] = target;
        string secret = string.Join(sep, arr);
        PlayerPrefs.SetString(DbKey.tool_uni,secret);
    }

    public void UpdateCodeString(int type,string target)
    {
        // Same pattern as UpdateToolsString, over the user blob.
        var u_secret = PlayerPrefs.GetString(DbKey.user_uni, string.Empty);
        string[] arr = u_secret.Split(new[] { sep }, StringSplitOptions.None);
        arr[type - 1] = target;
        string secret = string.Join(sep, arr);
        PlayerPrefs.SetString(DbKey.user_uni, secret);
    }

    #endregion

    #region
    /// <summary>
    /// Only an exact empty string is ignored; null is not equal to string.Empty and passes through.
    /// </summary>
    public void P_UPDATE_USER_NAME(string name)
    {
        if (name == string.Empty)
        {
            return;
        }

        UserInfo.Name = name;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    /// <summary>
    /// 体重数据
    /// </summary>
    /// <param name="energy"></param>
    public void P_UPDATE_USER_ENERGY(int energy)
    {
        // Clamps to [0, MaxEnergy]. With MaxEnergy 10, an input of 12 is stored as 10 and -3 as 0.
        if (energy < 0)
        {
            energy = 0;
        }
        if (energy > UserInfo.MaxEnergy)
        {
            energy = UserInfo.MaxEnergy;
        }

        UserInfo.Energy = energy;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    public void P_UPDATE_USER_MAX_ENERGY(int energy)
    {
        // Clamps to [5, 20]: 3 becomes 5 and 25 becomes 20. Energy is not re-clamped here when the
        // maximum is lowered.
        if (energy < 5)//最小体重
        {
            energy = 5;
        }

        if (energy > 20)//最大体重
        {
            energy = 20;
        }

        UserInfo.MaxEnergy = energy;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    /// <summary>
    /// 道具威力倍率数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void P_TOOL_POWER_UPDATE(int type, int value)
    {
	    // The tool manager returns the re-encoded power data, which replaces tool segment 2.
	    string secret = tManager.UpdateToolsPower(type,value);
        UpdateToolsString(2,secret);
    }

    /// <summary>
    /// 道具比例数据
    /// </summary>
    /// <param name="ballName"></param>
    /// <param name="radio"></param>
    public void P_TOOL_RATIO_UPDATE(string ballName, float radio)
    {
        // The re-encoded ratio data replaces tool segment 3.
        string secret = tManager.UpdateRatio(ballName, radio);
        UpdateToolsString(3, secret);
    }

    /// <summary>
    /// 道具购买数据
    /// </summary>
    /// <param name="type"></param>
    public void P_TOOL_PURCHASE_UPDATE(int type,int num = 1)
    {
        // num defaults to 1 and is passed as is; the encoded shop counts replace tool segment 1.
        string secret = tManager.UpdateShopNum(type, num);
        UpdateToolsString(1, secret);
    }

    public void P_EXP_ADD(int exp)
    {
        // The change is saved only through UserInfo.Encode into user segment 2; this class has no
        // separate pet segment.
        Pet.CurrExp += exp;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }


    /// <summary>
    /// Saves whatever level state the caller has already set, so the change must be made before
    /// this call.
    /// </summary>
    public void P_UPDATE_PET_LV()
    {
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }


    /// <summary>
    /// 道具使用情况数据初始化
    /// </summary>
    public void P_USER_TOOLS_INIT()
    {
        // An empty segment 3 skips InitNumb and leaves the manager's current list untouched.
        string secret = GetCodeString(3);
        if (secret!=string.Empty)
        {
            tManager.InitNumb(secret);
        }
    }
    #endregion
    #region 加密解密


    private string Decode(string content)
    {
        // Uses key and iv; unlike Encode, it does not remove any surrounding quotes.
        return Utils.DESDecrypt(content, key, iv);
    }

    private string Encode(string content)
    {
        // Wraps the DES output in single quotes.
        return "'" + Utils.DESEncrypt(content, key, iv) + "'";
    }

    private string DecodeS(string content)
    {
        return Utils.Decode(content, skey);
    }

    private string EncodeS(string content)
    {
        return Utils.Encode(content,skey);
    }

    #endregion

    public void P_USER_INFO_GET()
    {
        // Reloads UserInfo from user segment 2. Call it before reading UserInfo when a stored
        // change may not be loaded yet.
        var secret = GetCodeString(2);
        UserInfo.Decode(secret);
    }


    public void P_UPDATE_PEARL(int num)
    {
        // Adds rather than sets, so a negative num spends pearls; nothing stops the total going
        // below zero.
        UserInfo.Pearl += num;
        string secret = UserInfo.Encode();
        UpdateCodeString(2,secret);
    }

    public void P_UPDATE_CURRSTAGE(int stage)
    {
        // Capped at the unlocked Stage: with Stage 4, a request for 7 stores 4.
        UserInfo.CurrStage = stage;
        if (UserInfo.CurrStage > UserInfo.Stage)
        {
            UserInfo.CurrStage = UserInfo.Stage;
        }

        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }



    #region 关卡数据
    public List<UserScore> P_USER_SCORES_GET()
    {
		// Decoding replaces uManager's list, so the returned list reflects what is stored.
		var secret = PlayerPrefs.GetString(DbKey.user_scores, string.Empty);
		uManager.Decode(secret);
		return uManager.UserScores;
    }

    public void P_UPDATE_SCORE(int stage,int star,int score,int treaNum,bool isWin)
    {
        // Reloads first so UpdateScore works on the stored list rather than a stale one.
        P_USER_SCORES_GET();
        string secret = uManager.UpdateScore(stage,star,score,treaNum,isWin);
        PlayerPrefs.SetString(DbKey.user_scores, secret);
    }

    public void P_UPDATE_CROWN(int stage,int crown)
    {
        P_USER_SCORES_GET();
        // stage is 1-based, and a stage beyond the list throws.
        uManager.UserScores[stage - 1].IsCrown = crown;// 1 2 3 对应金银铜
        string secret = uManager.Encode();
        PlayerPrefs.SetString(DbKey.user_scores, secret);
    }

    public void P_UPDATE_TOOLS_NUM(int id, int num)
    {
        // Tool usage counts go to user segment 3, not to the tool blob.
        string secret = tManager.UpdateNumb(id,num);
        UpdateCodeString(3, secret);
    }
    #endregion

    public void P_UPDATE_COIN(int num)
    {
        // Sets an absolute value, unlike P_UPDATE_PEARL, which adds.
        UserInfo.Coin = num;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    public void P_UPDATE_STAGE(int stage)
    {
        UserInfo.Stage = stage;
        // Caps at MaxStage-1: with MaxStage 50, stage 60 is stored as 49.
        if (stage > UserInfo.MaxStage-1)
        {
            UserInfo.Stage = UserInfo.MaxStage-1;
        }
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    public void P_UPDATE_MAXSTAGE(int maxStage)
    {
        // Stage is not re-capped here if the new maximum is lower than it.
        UserInfo.MaxStage = maxStage;
        string secret = UserInfo.Encode();
        UpdateCodeString(2, secret);
    }

    #region 道具数据
    public List<UserTool> P_TOOL_LIST_GET()
    {
        // Reloads counts from user segment 3 before returning the manager's list.
        P_USER_TOOLS_INIT();

        return tManager.UserTools;
    }
    #endregion

    #region 成就数据

    public List<Achivement> P_ACHIVEMENT_LIST_GET()
    {
        //检查是否有新的成就出现
        AchManager.Check();
        // Loads stored states after Check, so saved statuses are applied on top of whatever Check
        // produced.
        P_ACHIVEMENT_INIT();
        return AchManager.Achivements;
    }

    public List<Achivement> P_ACHIVEMENT_CHECK(int typeId,int Num)
    {
        List<Achivement> achs;
        // Type 1 matches only the exact stage number. Other types unlock every goal at or below
        // Num, so Num 30 matches goals of 10, 20 and 30.
        if (typeId == 1)//过关
        {
            achs = P_ACHIVEMENT_LIST_GET().FindAll(p=>p.Type==typeId && p.Status==(int)AchState.CanUse && p.Numb==Num);
        }
        else
        {
            achs = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == typeId && p.Status == (int)AchState.CanUse && p.Numb <= Num);
        }

        Debug.Log("count:"+achs.Count);
        foreach (var ach in achs)
        {
            // Each update re-reads and rewrites segment 1, so marks made earlier in this loop are
            // kept.
            P_ACHIVEMENT_UPDATE(ach.Id,(int)AchState.Success);
        }
        return achs;
    }
    /// <summary>
    /// 检查通过add判断是否显示成就获得界面
    /// </summary>
    public List<Achivement> P_ACHIVEMENT_CHECK(int stage, int star, int fishNum, long score,int pearl)
    {
        // Reloads user info before the achievement lists are built.
        P_USER_INFO_GET();
        List<Achivement> arrs1;
        // Stage-clear achievements count only on a three-star result and match the stage exactly.
        if (star ==3)
        {
             arrs1 = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == 1 && p.Status == (int)AchState.CanUse && p.Numb == stage);
        }
        else
        {
            arrs1 = new List<Achivement>();
        }



        // Every call to P_ACHIVEMENT_LIST_GET re-runs Check and reloads segment 1 before
        // filtering.
        List<Achivement> arrs2 = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == 2 && p.Status == (int)AchState.CanUse && p.Numb <=fishNum);
        List<Achivement> arrs3 = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == 3 && p.Status == (int)AchState.CanUse && p.Numb <= score);
        List<Achivement> arrs4 = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == 4 && p.Status == (int)AchState.CanUse && p.Numb <= pearl);
        // Compares against the count of the first tool in the list, which needs a non-empty tool
        // list.
        List<Achivement> arrs5 = P_ACHIVEMENT_LIST_GET().FindAll(p => p.Type == 5 && p.Status == (int)AchState.CanUse && p.Numb <= ToolsManager.GetInstance().UserTools[0].Numb);


        arrs1.AddRange(arrs2);
        arrs1.AddRange(arrs3);
        arrs1.AddRange(arrs4);
        arrs1.AddRange(arrs5);

        Debug.Log("count:" + arrs1.Count);
        // Matches from all five types are marked Success and returned together for display.
        foreach (var ach in arrs1)
        {
            P_ACHIVEMENT_UPDATE(ach.Id, (int)AchState.Success);
        }
        return arrs1;
    }

    public void P_ACHIVEMENT_INIT()
    {
        // An empty segment 1 skips InitState and leaves the manager's current states untouched.
        string secret = GetCodeString(1);
        if (secret!=string.Empty)
        {
            AchManager.InitState(secret);
        }
    }

    public void P_ACHIVEMENT_UPDATE(int id, int state)
    {
        // Reloads stored states first so the update applies to saved data, then writes segment 1
        // back.
        P_ACHIVEMENT_INIT();
        string secret = AchManager.UpdateState(id,state);
        UpdateCodeString(1, secret);
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public AwardResult P_ACHIVEMENT_AWARD_GET(int id)
    {
        // Same refresh as P_ACHIVEMENT_LIST_GET, so the status checks below see stored states.
        AchManager.Check();
        P_ACHIVEMENT_INIT();

        var result = new AwardResult();
        // ids are 1-based positions in Achivements. State 2 means an id out of range, 3 an award
        // already claimed, 4 one not yet earned, and 1 a granted award.
        if (id < 1 || id > AchManager.Achivements.Count)
        {
            result.State = 2;
            result.Numb = 0;
            return result;
        }

        if (AchManager.Achivements[id - 1].Status == (int)AchState.End)
        {
            result.Numb = 0;
            result.State = 3;
            return result;
        }

        if (AchManager.Achivements[id - 1].Status == (int)AchState.CanUse)
        {
            result.Numb = 0;
            result.State = 4;
            return result;
        }

        // Marked End before pearls are added, so a repeat call returns state 3.
        P_ACHIVEMENT_UPDATE(id,(int)AchState.End);

        // The award amount goes through P_UPDATE_PEARL, which adds it and saves user segment 2.
        int numb = AchManager.Achivements[id - 1].Award;
        result.Numb = numb;
        result.State = 1;
        P_UPDATE_PEARL(numb);
        return result;
    }

    #endregion



}
