/// <summary>
/// Shop entry whose fields are all strings except CurrBuyNum, the count bought so far.
/// </summary>
public class GoodsItem
{
    public string TypeId;

    public string Icon;

    public string Price;

    public string Rmb;

    public string Content;

    public string MaxPurchaseNum;

    public int CurrBuyNum;

}
