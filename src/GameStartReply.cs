/// <summary>
/// Reply to a game start: on top of ResultJsonBase, a guid to send with later cheat checks and a
/// five-minute score.
/// </summary>
public class GameStartReply : ResultJsonBase
{
	public GameStartReply ()
	{
	}
	
	/// <summary>
	/// 游戏开始后生成的guid，以后玩家向服务器提交作弊
	/// 判定数据时需要传递给服务器
	/// </summary>
	/// <value>The unique identifier.</value>
	public string guid { set; get; }
	
	/// <summary>
	/// 五分钟内玩家获得的积分，此数据用于判定是否作弊，
	/// 大小请与服务器沟通
	/// </summary>
	/// <value>The re.</value>
	public int re { set; get; }
}
