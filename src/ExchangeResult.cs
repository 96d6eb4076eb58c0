/// <summary>
///  积分兑换结果的数据结构
/// </summary>
public class ExchangeResult
{
	public ExchangeResult ()
	{
	}
	
	/// <summary>
	/// 用户ID
	/// </summary>
	/// <value>The userid.</value>
	public int userid{set;get;}
	
	/// <summary>
	/// 兑换结果：1有效兑换，2每天兑换的金额上限，3用户可兑换的积分不足，4用户的积分余量不足
	/// </summary>
	/// <value>The result.</value>
	public int result{set;get;}
	
	/// <summary>
	/// 兑换的数量
	/// </summary>
	/// <value>The num.</value>
	public int num{set;get;}
	
	/// <summary>
	/// 用户兑现的金额
	/// </summary>
	/// <value>The gold.</value>
	public decimal gold{set;get;}
	
	/// <summary>
	/// 用户兑换结果的消息
	/// </summary>
	/// <value>The message.</value>
	public string msg{set;get;}
}
