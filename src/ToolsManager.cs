/*
 * Keeps the shop catalogue, the player's tool counts, the ball odds and the tool power levels, and
 * converts each one to and from a save string. Every save string has the same shape: each value
 * goes through Code.EncodeS, the values are joined with "*&@", and the whole string goes through
 * Code.Encode. The readers reverse this with Code.Decode, a split on "*&@" and Code.DecodeS.
 * GetInstance supplies the single instance, and InitInfo must run before the Update methods, each
 * of which changes one value and returns the full new string for the caller to store.
 */
using System;
using System.Collections.Generic;

public class ToolsManager
{
    private string[] Descs = { "摧毁路径上的所有泡泡，4个导弹送1500金币", "可以推动所有泡泡向上移动一段距离，4个反击光波送1500金币", 
                             "永久增加5体力最高值 送10个反击光波10个导弹", "提高彩球出现几率，出现几率翻倍", 
                             "提高炸弹泡泡威力+1圈", "提高导弹泡泡摧毁范围+1列", "提高反击光波的推动距离+1行", "复活一次" };

    /// <summary>
    /// Its 13 entries set how many shop items InitShopItem builds. Imgs, Prices, TypeId and
    /// MaxBuyNums are read at the same index, so all five arrays must keep the same length.
    /// </summary>
    private string[] ItemDesc = { "金币12000", "补满体力", "复活一次", 
       "X4\n送1500金币", "X4\n送1500金币", "永久增加体力上限5\n弓箭泡泡X10\n反击光波X10", 
       "40个弓箭泡泡\n40个反击光波\n10个复活药水,20000金币", "提高彩色泡泡的出现几率", 
                                  "炸弹泡泡威力+1圈", "提高弓箭泡泡摧毁范围+1列", "提高冰球作用时间", 
                                 "提高闪电球的威力：+1行", "反击光波的推动距离+1行" };
    private string[] Prices = { "τ", "ψ", "ψ", "ψ", "ψ", "σι", "ελ", "σψλλ", "ραλλ", "τλλλ", "σψλλ", "ραλλ", "τλλλ" };

    private string[] TypeId = { "λ", "λ", "α", "λ", "λ", "ε", "λ", "ρ", "ι", "τ", "γ", "λ", "λ" };

    private string[] MaxBuyNums = { "λ", "λ", "λ", "λ", "λ", "σ", "λ", "α", "σ", "σ", "γ", "ψ", "σ" };

    /// <summary>
    /// The key written before each count in the tool-count save string. UpdateNumb pairs
    /// CodeName[i] with UserTools[i], so this order must follow Names.
    /// </summary>
    private string[] CodeName = { "windfire", "wave", "gifts", "xballup", "bombup", "fireup", "waveup", "revive" };

    /// <summary>
    /// RecoverData makes one tool per entry with TypeId = index + 1, which is why UpdateNumb(id)
    /// uses UserTools[id - 1].
    /// </summary>
    private string[] Names = { "弓箭泡泡", "反击光波", "畅玩礼包", "彩球概率翻倍", "提高炸弹泡泡威力+1圈", "提高导弹泡泡摧毁范围+1列", "提高反击光波的推动距离+1行", "复活道具" };

    private string[] Imgs = { "金币", "生命", "恢复药剂", "反击波浪", "弓箭", 
                              "礼包", "套餐", "彩球提高出率", "提高炸弹威力", "提供射程", 
                              "增加冰冻时间", "提高闪电威力", "提高波浪推力" };


    public string[] BallsName = { "xball", "arrow", "bomb", "beam", "light", "wave", "freeze", "magic", "double" };

    private ToolsManager()
    {
        RecoverData();
    }

    public static ToolsManager Instance { get; set; }

    public List<UserTool> UserTools { get; set; }

    public List<GoodsItem> ShopTools { get; set; }

    public Dictionary<string, float> BallRadios { get; set; }

    /// <summary>
    /// Loads shop counts, then power levels, then ball odds. On later calls the shop step returns
    /// early, so shop counts are not reloaded, while levels and odds are.
    /// </summary>
    public void InitInfo(string code1, string code2, string code3)
    {
        InitShopItem(code1);
        InitToolsPower(code2);
        GetRatios(code3);
    }

    public void InitShopItem(string code)
    {
        if (ShopTools == null)
        {
            ShopTools = new List<GoodsItem>();
        }
        else
        {
            return;
        }
        for (int i = 0; i < ItemDesc.Length; i++)
        {
            GoodsItem item = new GoodsItem();
            item.Icon = Imgs[i];
            item.Content = ItemDesc[i];
            item.Price = Prices[i];
            item.TypeId = TypeId[i];
            item.MaxPurchaseNum = MaxBuyNums[i];
            if (i < 7)
            {
                item.Rmb = "σ";
            }
            else
            {
                item.Rmb = "λ";
            }
            ShopTools.Add(item);
        }
        InitShopNum(code);
    }

    public void InitShopNum(string code)
    {
        // Needs at least ShopTools.Count pieces. A short string throws IndexOutOfRangeException
        // and a non-integer piece throws from int.Parse; there is no fallback.
        string tocode = Code.Decode(code);
        string[] values = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        for (int i = 0; i < ShopTools.Count; i++)
        {
            ShopTools[i].CurrBuyNum = int.Parse(Code.DecodeS(values[i]));
        }
    }

    /// <summary>
    /// type is the zero-based ShopTools index. For example, UpdateShopNum(3) adds 1 to the fourth
    /// item, then every count is re-encoded in order.
    /// </summary>
    public string UpdateShopNum(int type, int num = 1)
    {
        ShopTools[type].CurrBuyNum += num;
        string newcode = string.Empty;
        foreach (GoodsItem item in ShopTools)
        {
            newcode += Code.EncodeS(item.CurrBuyNum.ToString()) + "*&@";
        }
        newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
        newcode = Code.Encode(newcode);

        return newcode;
    }

    public void GetRatios(string code)
    {
        if (BallRadios == null)
        {
            BallRadios = new Dictionary<string, float>();
        }
        else
        {
            BallRadios.Clear();
        }

        string tocode = Code.Decode(code);
        string[] values = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        for (int i = 0; i < BallsName.Length; i++)
        {
            float ratio = float.Parse(Code.DecodeS(values[i]));
            BallRadios.Add(BallsName[i], ratio);
        }
    }

    /// <summary>
    /// An unknown ballName throws KeyNotFoundException. Otherwise radio is added to that ball's
    /// odds and all nine odds are re-encoded in BallsName order.
    /// </summary>
    public string UpdateRatio(string ballName, float radio)
    {
        BallRadios[ballName] += radio;
        string newcode = string.Empty;
        for (int i = 0; i < BallsName.Length; i++)
        {
            newcode += Code.EncodeS(BallRadios[BallsName[i]].ToString()) + "*&@";
        }
        newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
        newcode = Code.Encode(newcode);
        return newcode;
    }

    /// <summary>
    /// type 1 to 5 picks WindFireCol, BombCircle, LightRow, WaveLine or FreezeTime; any other type
    /// changes nothing but still returns the current string. Levels are kept in EasyEncode form, so
    /// each one is decoded, raised by num and re-encoded.
    /// </summary>
    public string UpdateToolsPower(int type, int num = 1)
    {
        switch (type)
        {
            case 1:
                Constants.WindFireCol = Code.EasyEncode(Code.EasyDecode(Constants.WindFireCol) + num);
                break;
            case 2:
                Constants.BombCircle = Code.EasyEncode(Code.EasyDecode(Constants.BombCircle) + num);
                break;
            case 3:
                Constants.LightRow = Code.EasyEncode(Code.EasyDecode(Constants.LightRow) + num);
                break;
            case 4:
                Constants.WaveLine = Code.EasyEncode(Code.EasyDecode(Constants.WaveLine) + num);
                break;
            case 5:
                Constants.FreezeTime = Code.EasyEncode(Code.EasyDecode(Constants.FreezeTime) + num);
                break;
        }
        // This writer keeps the trailing "*&@", so splitting gives a sixth, empty piece that
        // InitToolsPower never reads.
        string newcode = Code.EncodeS(Code.EasyDecode(Constants.WindFireCol).ToString()) + "*&@" +
            Code.EncodeS(Code.EasyDecode(Constants.BombCircle).ToString()) + "*&@" +
            Code.EncodeS(Code.EasyDecode(Constants.LightRow).ToString()) + "*&@" +
            Code.EncodeS(Code.EasyDecode(Constants.WaveLine).ToString()) + "*&@" +
            Code.EncodeS(Code.EasyDecode(Constants.FreezeTime).ToString()) + "*&@";
        newcode = Code.Encode(newcode);
        return newcode;
    }

    public void InitToolsPower(string code)
    {
        string tocode = Code.Decode(code);
        string[] values = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        // Each level is parsed in its own try, so a missing or bad piece resets only that level to
        // its fixed default.
        try
        {
            Constants.WindFireCol = Code.EasyEncode(int.Parse(Code.DecodeS(values[0])));
        }
        catch
        {
            Constants.WindFireCol = "σ";
        }
        try
        {
            Constants.BombCircle = Code.EasyEncode(int.Parse(Code.DecodeS(values[1])));
        }
        catch
        {
            Constants.BombCircle = "ψ";
        }

        try
        {
            Constants.LightRow = Code.EasyEncode(int.Parse(Code.DecodeS(values[2])));
        }
        catch
        {
            Constants.LightRow = "λ";
        }

        try
        {
            Constants.WaveLine = Code.EasyEncode(int.Parse(Code.DecodeS(values[3])));
        }
        catch
        {
            Constants.WaveLine = "ε";
        }

        try
        {
            Constants.FreezeTime = Code.EasyEncode(int.Parse(Code.DecodeS(values[4])));
        }
        catch
        {
            Constants.FreezeTime = "ε";
        }
    }

    /// <summary>
    /// Rebuilds UserTools with every count at 0, so InitNumb must run again to restore saved
    /// counts.
    /// </summary>
    public void RecoverData()
    {
        if (UserTools == null)
        {
            UserTools = new List<UserTool>();
        }
        else
        {
            UserTools.Clear();
        }
        for (int i = 0; i < Names.Length; i++)
        {
            UserTool t = new UserTool();
            t.Name = Names[i];
            t.TypeId = i + 1;
            UserTools.Add(t);
        }
    }



    public static ToolsManager GetInstance()
    {
        if (Instance == null)
        {
            Instance = new ToolsManager();
        }
        return Instance;
    }

    /// <summary>
    /// Each piece decodes to "name:count". Piece i sets UserTools[i] when its name matches any
    /// CodeName entry, so position, not name, picks the tool. A piece without ":" throws.
    /// </summary>
    public void InitNumb(string code)
    {
        string tocode = Code.Decode(code);
        string[] nums = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        for (int i = 0; i < nums.Length; i++)
        {
            string tmpS = Code.DecodeS(nums[i]);
            string name = tmpS.Split(new string[] { ":" }, StringSplitOptions.None)[0];
            int numb = int.Parse(tmpS.Split(new string[] { ":" }, StringSplitOptions.None)[1]);
            for (int j = 0; j < CodeName.Length; j++)
            {
                if (CodeName[j] == name)
                {
                    UserTools[i].Numb = numb;
                }
            }
        }
    }

    /// <summary>
    /// id is the one-based TypeId. For example, UpdateNumb(2, 3) adds 3 to UserTools[1], then all
    /// counts are returned as encoded "name:count" pieces.
    /// </summary>
    public string UpdateNumb(int id, int num)
    {

        UserTools[id - 1].Numb += num;
        string newcode = string.Empty;
        for (int i = 0; i < UserTools.Count; i++)
        {
            newcode += Code.EncodeS(CodeName[i] + ":" + UserTools[i].Numb.ToString()) + "*&@";
        }
        newcode = newcode.Substring(0, newcode.Length - "*&@".Length);
        newcode = Code.Encode(newcode);

        return newcode;
    }


    /// <summary>
    /// Packs each tool's Price, not its count, in the same format; Decode reads such a string back
    /// as ints.
    /// </summary>
    public string Encode()
    {
        string code = string.Empty;
        foreach (UserTool item in UserTools)
        {
            code += Code.EncodeS(item.Price.ToString()) + "*&@";
        }
        code = code.Substring(0, code.Length - "*&@".Length);
        code = Code.Encode(code);

        return code;
    }

    public int[] Decode(string str)
    {
        string tocode = Code.Decode(str);
        string[] strs = tocode.Split(new string[] { "*&@" }, StringSplitOptions.None);
        int[] values = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            values[i] = int.Parse(Code.DecodeS(strs[i]));
        }
        return values;
    }
}
