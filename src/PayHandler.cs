/*
 * Applies the results of purchase and revive callbacks that arrive as strings with fields
 * separated by "&&". BuyCallBack looks up the first field in the code list from
 * MMPay.GetInstance(). The matching position selects a name, price and virtual amount from three
 * parallel arrays, which are reported through TDGAVirtualCurrency and applied through
 * BallsBll.PurchaseEffect. The UpdateUI coroutine then refreshes whichever manager component sits
 * on Manager. GameRevife handles the revive choice, and ShowPopWindow spawns a popup under Root.
 */
using UnityEngine;
using System.Collections;

public class PayHandler:MonoBehaviour
{
    public GameObject Window;
    public GameObject Root;
    public GameObject Manager;
    public GameUIControl UI;
    /// <summary>
    /// Names, Price and VirtualValue are parallel. Entry i of each describes the product whose code
    /// is at position i of MMPay's code list, so all three must keep the same order and length as
    /// that list.
    /// </summary>
    private string[] Names = {"金币礼包","补满体力","复活药水","弓箭礼包","反击光波礼包","畅玩礼包","超值礼包"};
    private float[] Price = { 6, 2, 2, 2, 2, 15, 30 };
    private float[] VirtualValue = { 12000, 0, 0, 1500, 1500, 0, 20000 };
    // Use this for initialization
    void Start ()
    {
    }
	
    // Update is called once per frame
    void Update ()
    {
    }

    public void BuyCallBack( string result )
    {
        // Field 0 is the product code. Field 1 is passed as the first argument to both
        // TDGAVirtualCurrency calls, so a result without an "&&" separator cannot be handled.
        string[] results = result.Split(new[] { "&&" }, System.StringSplitOptions.None);

        string code = results[0];
        string[] codes = MMPay.GetInstance().GetCodes();
        int index = -1;
        // Linear search for the first exact match. For example, a code at position 5 of the list
        // selects a price of 15 and a virtual amount of 0.
        for ( int i = 0 ; i < codes.Length ; i++)
        {
            if (code == codes[i])
            {
                index = i;
                break;
            }
        }
        // An unrecognised code leaves index at -1, and the callback then does nothing at all.
        if (index >= 0)
        {
            TDGAVirtualCurrency.OnChargeRequest(results[1], Names[index], Price[index], "CNY", VirtualValue[index], "MMPay");
            TDGAVirtualCurrency.OnChargeSuccess(results[1]);
            BallsBll.PurchaseEffect(index);
            // The coroutine is started by its name string, so renaming UpdateUI breaks this call
            // without a compile error.
            StartCoroutine( "UpdateUI" );
        }
    }


    IEnumerator UpdateUI()
    {
        yield return new WaitForSeconds(0.3f);

        // LevelManager is checked before GameManager. If Manager carries neither component, no
        // refresh happens.
        if (Manager.GetComponent<LevelManager>() != null)
        {
            ShowPopWindow("购买成功");
            Manager.GetComponent<LevelManager>().UpdateGiftState();
            Manager.GetComponent<LevelManager>().InitPetInfo();
            Manager.GetComponent<LevelManager>().InitShopItem();
        }
        else if (Manager.GetComponent<GameManager>() != null)
        {
            Manager.GetComponent<GameManager>().UI.InitToolsNum();
        }
    }

    public void InitSuccess( string result )
    {

    }

    public void GameRevife( string msg )
    {
        // The expected layout is "value&&name&&payCode". int.Parse throws if field 0 is not a
        // number.
        string[] result = msg.Split(new[]{"&&"}, System.StringSplitOptions.None);

        int value = int.Parse(result[0]);
        string name = result[1];
        string payCode = result[2];
        Debug.LogError("revife:"+msg);

        // With no UI assigned, the revive result is ignored entirely, including the charge report.
        if (UI != null)
        {
            // Only value 1 revives: it applies purchase effect 2, adds 15 waves and 15 bombs,
            // calls ChooseToRebirth and reports a charge of 15. Value 2 and every other value go
            // to ChooseToDie.
            if (value == 1)
            {
                BallsBll.PurchaseEffect(2);
                BallsBll.AddWaveNum(15);
                BallsBll.AddBombNum(15);
                UI.ChooseToRebirth();
                TDGAVirtualCurrency.OnChargeRequest(payCode, "游戏失败复活", 15, "CNY", 0, "MMPay");
                TDGAVirtualCurrency.OnChargeSuccess(payCode);
            }
            else if (value == 2)
            {
                UI.ChooseToDie();
            }
            else
            {
                UI.ChooseToDie();
            }
        }
    }

    public void ShowPopWindow( string content, PopWindow.CallBack suc = null, PopWindow.CallBack fail = null )
    {
        // The popup is created at the origin and reparented under Root. It starts at zero scale,
        // and the final false is passed straight to PopWindow.ShowPopWindow.
        GameObject g = Instantiate(Window, Vector3.zero, Quaternion.identity) as GameObject;
        g.transform.parent = Root.transform;
        g.transform.localScale = Vector3.zero;
        g.GetComponent<PopWindow>().ShowPopWindow(content,suc,fail,false);
    }
}
