/*
 * Leaderboard reply that adds the list of RankInfo rows to the ResultJsonBase fields.
 */
using System.Collections.Generic;

/// <summary>
/// 从服务器端获取的排行榜信息的数据结构体
/// </summary>
public class RankList:ResultJsonBase
{
	public RankList ()
	{
	}
	
	/// <summary>
	/// 组成一个排行榜的所有玩家的信息
	/// </summary>
	/// <value>The ranks.</value>
	public List<RankInfo> ranks{set;get;}
}
