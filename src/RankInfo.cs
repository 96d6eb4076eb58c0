/*
 * One player's row on a leaderboard: id, nickname, rank, score and avatar URL. RankList carries a
 * list of these, and score is a long while the other numbers are ints.
 */
using System.Xml.Serialization;

/// <summary>
///玩家在排行上的信息 
/// </summary>
public class RankInfo
{
	public RankInfo ()
	{
	}
	
	
	/// <summary>
	/// 该玩家的userid
	/// </summary>
	/// <value>The userid.</value>
	public int userid{set;get;}
	
	
	/// <summary>
	/// 该玩家的昵称
	/// </summary>
	/// <value>The nick.</value>
	public string nick{set;get;}
	
	/// <summary>
	/// 玩家的排名
	/// </summary>
	/// <value>The rank.</value>
	public int rank{set;get;}
	
	/// <summary>
	/// 玩家的积分
	/// </summary>
	/// <value>The score.</value>
	public long score{set;get;}
	
	/// <summary>
	/// 玩家的头像url
	/// </summary>
	/// <value>The userhead.</value>
	public string userhead{set;get;}
}
