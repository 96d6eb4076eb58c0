/*
 * Keeps the local player's profile in static members and converts it to and from one save string.
 * Encode writes eleven key:value pairs, each passed through EncodeS and joined with "*&@" before
 * Code.Encode. Decode reverses this, finds each value by its key, and falls back to a fixed
 * default for any value that is missing or not a number. Pet level and experience are saved and
 * restored through Pet.
 */
using System;
using System.Xml.Serialization;

namespace BubbleGame.Scripts.View
{
	public class UserInfo
	{
	    /// <summary>
	    /// Index i names the i-th pair. Decode places a value in items[i] by matching this key, so
	    /// the saved pairs may come in any order.
	    /// </summary>
	    private static string[] CodeName = { "coin", "pearl", "stage", "distance", "maxstage", "name", "currstage", "energy", "maxenergy", "petlv", "petexp" };
        public static int Energy;
        public static int MaxEnergy;

		public UserInfo ()
		{
		}

        public static string IMEI { get; set; }
		/// <summary>
		/// 代币
		/// </summary>
		/// <value>The coin.</value>
		public static int Coin { get; set; }

		/// <summary>
		/// 砖石
		/// </summary>
		/// <value>The pearl.</value>
		public static int Pearl { get; set; }

		/// <summary>
		/// 玩家的姓名
		/// </summary>
		/// <value>The name.</value>
		public static string Name { get; set; }

		/// <summary>
		/// 最新关卡
		/// </summary>
		/// <value>The stage.</value>
		public static int Stage { get; set; }

		/// <summary>
		/// 当前关卡
		/// </summary>
		/// <value>The stage.</value>
		public static int CurrStage { get; set; }
		
		/// <summary>
		/// 用户ID
		/// </summary>
		/// <value>The user I.</value>
		public static int UserId { get; set; }
		
		/// <summary>
		/// 用户头像URL
		/// </summary>
		/// <value>The user head.</value>
		public static string UserHead { get; set; }
		
		/// <summary>
		/// 令牌
		/// </summary>
		/// <value>The lxt.</value>
		public static string Lxt { get; set; }
		
		
		public static int Distance { get; set; }
		
		
		public static int MaxStage { get; set; }

        /// <summary>
        /// Each field becomes a key:value pair; for example, Coin 120 becomes "coin:120" before
        /// encoding.
        /// </summary>
        public static string Encode()
        {
            string code = CodeName[0] + ":" + Coin + "&" +
                CodeName[1] + ":" + Pearl + "&" +
                CodeName[2] + ":" + Stage + "&" +
                CodeName[3] + ":" + Distance + "&" +
                CodeName[4] + ":" + MaxStage + "&" +
                CodeName[5] + ":" + Name + "&" +
                CodeName[6] + ":" + CurrStage + "&" +
                CodeName[7] + ":" + Energy + "&" +
                CodeName[8] + ":" + MaxEnergy + "&" +
                CodeName[9] + ":" + Pet.Level + "&" +
                CodeName[10] + ":" + Pet.CurrExp;

            string[] strs = System.Text.RegularExpressions.Regex.Split(code, "&(?=(?:" + string.Join("|", CodeName) + "):)");
            string newcode = string.Empty;
            for (int i = 0; i < strs.Length; i++)
            {
                newcode += Code.EncodeS(strs[i]) + "*&@";
            }
            newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
            newcode = Code.Encode(newcode);

            return newcode;
        }

        public static void Decode(string code)
        {
            
            string tocode = Code.Decode(code);
            string[] nums = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
            string[] strs = new string[nums.Length];
            string[] items = new string[CodeName.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                strs[i] = Code.DecodeS(nums[i]);
            }
            for (int j = 0; j < CodeName.Length; j++)
            {
                for (int i = 0; i < strs.Length; i++)
                {
                    // Every piece needs a ":", and one without it throws IndexOutOfRangeException
                    // outside any try. If a key appears twice, the later piece wins.
                    string name = strs[i].Split(new string[] { ":" }, 2, StringSplitOptions.None)[0];
                    string tmp = strs[i].Split(new string[] { ":" }, 2, StringSplitOptions.None)[1];
                    if (name == CodeName[j])
                    {
                        items[j] = tmp;
                    }
                }
            }
            // A missing key leaves items[j] null, and int.Parse(null) throws, so the catch applies
            // the default. The defaults are 0 for coins, pearls, stages and experience, 1 for
            // Distance, and 5 for both energies.
            try
            {
                Coin = int.Parse(items[0]);
            }
            catch
            {
                Coin = 0;
            }
            try
            {
                Pearl = int.Parse(items[1]);
            }
            catch
            {
                Pearl = 0;
            }
            try
            {
                Stage = int.Parse(items[2]);
            }
            catch
            {
                Stage = 0;
            }
            try
            {
                Distance = int.Parse(items[3]);
            }
            catch
            {
                Distance = 1;
            }

            // MaxStage is always 72 and is never read from the save, so Stage is capped at 71; a
            // saved stage of 80 loads as 71.
            MaxStage = 72;
            
            if (Stage >= MaxStage)
            {
                Stage = MaxStage - 1;
            }
            // A missing or empty name loads as "guest".
            if (string.IsNullOrEmpty(items[5]))
            {
                Name = "guest";
            }
            else
            {
                Name = items[5];
            }
            try
            {
                CurrStage = int.Parse(items[6]);
            }
            catch
            {
                CurrStage = 0;
            }
            try
            {
                Energy = int.Parse(items[7]);
            }
            catch
            {
                Energy = 5;
            }
            try
            {
                MaxEnergy = int.Parse(items[8]);
            }
            catch
            {
                MaxEnergy = 5;
            }
            try
            {
                // Pet.Init runs with the loaded level, or with 0 if parsing fails, before CurrExp
                // is set.
                Pet.Level = int.Parse(items[9]);
                Pet.Init(Pet.Level);
            }
            catch
            {
                Pet.Level = 0;
                Pet.Init(Pet.Level);
            }
            try
            {
                Pet.CurrExp = int.Parse(items[10]);
            }
            catch
            {
                Pet.CurrExp = 0;
            }

        }
	}
}
