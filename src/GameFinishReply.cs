/// <summary>
/// 玩家报告游戏通过后的反馈信息
/// </summary>
public class GameFinishReply : ResultJsonBase 
{
	/// <summary>
	/// The constructor sets nothing, so world and re stay 0 until assigned; the other fields come
	/// from ResultJsonBase.
	/// </summary>
	public GameFinishReply ()
	{
	}
	
	/// <summary>
	/// 玩家上报的world ID
	/// </summary>
	/// <value>The world.</value>
	public int world { set; get; }
	
	/// <summary>
	/// 本次通关奖励给玩家的积分
	/// </summary>
	/// <value>The re.</value>
	public int re { set; get; }
}
