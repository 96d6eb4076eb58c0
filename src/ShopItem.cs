/*
 * One shop row. It shows the icon, text and price for a ShopTools entry whose index it keeps as an
 * encoded GoodsId, and it blocks buying once the entry's maximum is reached. Buy and CoinBuy pass
 * that id to the scene's LevelManager.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

	public UISprite Icon;
	public UILabel Content;
	public UILabel Price;
	public GameObject Buyforbidden;
	private string GoodsId;
	public LevelManager manager;
	public UILabel Lv;
	
	void Awake()
	{
		// Needs a scene object named "LevelManager" with that component when the row wakes.
		manager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();
		Buyforbidden.SetActive(false);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetGoodsId(string id)
	{
		GoodsId = id;
	}
	
	public void InitItem(string spName,string content,string price,string type,bool isCoin)
	{
		Icon.spriteName = spName;
		Content.text = content;
		// The encoded price is decoded to a float and followed by the coin or yuan unit, chosen by
		// isCoin.
		Price.text = Code.EasyDecodeToFloat(price) + (isCoin ? "金币" : " 元");
		UpdateItem();
	}
	
	public void UpdateItem()
	{
		// The entry is looked up on each call, so a refresh shows purchases made since InitItem.
		GoodsItem item = ToolsManager.GetInstance().ShopTools[Code.EasyDecode(GoodsId)];
		if(Lv != null)
		{
			Lv.text = "Lv" + item.CurrBuyNum;
		}
		// A decoded maximum of 0 means no limit. For example, a maximum of 3 with CurrBuyNum 3
		// shows Buyforbidden, hides the price block and shows LvMax.
		int maxNum = Code.EasyDecode(item.MaxPurchaseNum);
		if(maxNum != 0 && item.CurrBuyNum >= maxNum)
		{
			Buyforbidden.gameObject.SetActive(true);
			Price.transform.parent.gameObject.SetActive(false);
			if(Lv != null)
			{
				Lv.text = "LvMax";
			}
		}
	}
	
	public void Buy()
	{
		manager.BuyRmbTools(GoodsId);
	}
	
	public void CoinBuy()
	{
		manager.BuyCoinTools(GoodsId);
	}
}
