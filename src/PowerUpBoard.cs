/*
 * Builds the coin-priced shop rows for ShopTools entries 7 to 12, one ShopItem each, stacked 80
 * units apart downward from y = 220.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpBoard : MonoBehaviour {

	public GameObject Tool;
	
	private List<ShopItem> items;
	// Use this for initialization
	void Start () {
		InitBoard ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitBoard()
	{
		List<GoodsItem> list = ToolsManager.GetInstance().ShopTools;
		items =  new List<ShopItem>();
		for(int i=7;i<13;i++)
		{
			GameObject tool = Instantiate(Tool,Vector3.zero,Quaternion.identity) as GameObject;
			tool.transform.parent = transform;
			tool.transform.localScale = Vector3.one;
			// Entry 7 sits at y = 220 and entry 12 at 220 - 80 * 5 = -180.
			tool.transform.localPosition = new Vector3(0,220 - 80 * (i-7),0);
			GoodsItem item = list[i];
			// The index is stored through Code.EasyEncode, and ShopItem decodes it to find the
			// entry again.
			tool.GetComponent<ShopItem>().SetGoodsId(Code.EasyEncode(i));
			tool.GetComponent<ShopItem>().InitItem(item.Icon,item.Content,item.Price,item.TypeId,true);
			items.Add(tool.GetComponent<ShopItem>());
		}
	}
	
	public void UpdateItem()
	{
		List<GoodsItem> list = ToolsManager.GetInstance().ShopTools;
		// items holds six rows, so i - 6 runs over 0 to 5. Each row refreshes itself from its own
		// stored id.
		for(int i=6;i<12;i++)
		{
			items[i-6].UpdateItem();
		}
	}
}
