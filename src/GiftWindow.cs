/*
 * Shop offer pop-up. Each Show method sets the title, the icon sprite and the Chinese offer text,
 * then opens the shared PopWindow dialog with the caller's success and fail callbacks. ShowItem
 * picks the offer from a type string.
 */
using UnityEngine;


public class GiftWindow : PopWindow
{
    public UILabel Title;
    public UISprite Icon;
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update ()
	{
		// Escape closes the window only while CurrPage is Window, so it does nothing while another
		// page is current.
		if (Input.GetKeyDown(KeyCode.Escape) && Constants.CurrPage == PageName.Window)
		{
			Close();
		}
	}

    public void ShowGif(CallBack suc = null, CallBack fail = null)
    {
       
        this.Title.text = "畅玩礼包";
        this.Icon.spriteName = "礼包";
		ShowPopWindow("永久增加5体力最高值！送10个反击光波，10个弓箭泡泡！只需15元，点击“确定”按钮购买。",suc,fail,true);
    }

    public void ShowBox(CallBack suc = null, CallBack fail = null)
	{
		this.Title.text = "超值礼包";
        this.Icon.spriteName = "套餐";
		ShowPopWindow("立即获得40个弓箭泡泡、40个反击光波、10个复活药水、20000金币！只需30元，点击“确定”按钮购买。",suc,fail,true);
	}

    public void ShowWave(CallBack suc = null, CallBack fail = null)
	{
		this.Title.text = "反击光波";
        this.Icon.spriteName = "反击波浪";
		ShowPopWindow("立即获得四个反击光波，送1500金币！只需2元，点击“确认”按钮购买。",suc,fail,true);
	}

    public void ShowArrow(CallBack suc = null, CallBack fail = null)
	{
        this.Title.text = "弓箭泡泡";
        this.Icon.spriteName = "弓箭";
		ShowPopWindow("立即获得4个弓箭泡泡，送1500金币！只需2元，点击“确定”按钮购买。",suc,fail,true);
	}

    public void ShowRevife(CallBack suc = null, CallBack fail = null)
	{
        this.Title.text = "增强复活";
        this.Icon.spriteName = "恢复药剂";
		ShowPopWindow("立即复活！泡泡后退10行，送15个反击光波，15个弓箭泡泡！点击“确定”按钮购买。",suc,fail,true);
	}

    public void ShowCoin(CallBack suc = null, CallBack fail = null)
	{
        this.Title.text = "金币";
        this.Icon.spriteName = "金币";
		ShowPopWindow("立即获得12000金币！只需6元，点击“确认”按钮购买。",suc,fail,true);
	}

	/// <summary>
	/// Matching is exact and case-sensitive. Any type string that is not listed, including null or
	/// empty, falls through to the value box offer.
	/// </summary>
	public void ShowItem(string type, CallBack suc = null, CallBack fail = null)
	{
		if (type == "gift")
		{
			ShowGif(suc,fail);
		}
		else if (type == "wave")
		{
			ShowWave(suc,fail);
		}
		else if (type == "arrow")
		{
			ShowArrow(suc,fail);
		}
		else if (type == "revife")
		{
			ShowRevife(suc,fail);
		}
		else if (type == "coin")
		{
			ShowCoin(suc,fail);
		}
		else 
		{
			ShowBox(suc,fail);
		}
		
	}
}
