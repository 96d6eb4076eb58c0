/*
 * One stage's saved record: Star, HighScores, LastScore, IsCrown, TreaNum, WinNum and UnlockNum.
 * UserScoresManager keeps one record per stage, in stage order, and writes and reads these fields
 * in a fixed order.
 */
using System.Xml.Serialization;

public class UserScore
{
	public UserScore ()
	{
	}

	

	/// <summary>
	/// 关卡数
	/// </summary>
	/// <value>The stage.</value>
	public int Stage { get; set; }
	
	/// <summary>
	/// 最高分
	/// </summary>
	/// <value>The high scores.</value>
	public int HighScores { get; set; }

    /// <summary>
    /// 上次最佳
    /// </summary>
    /// <value>The high scores.</value>
    public int LastScore { get; set; }
	
	/// <summary>
	/// 获得星星数
	/// </summary>
	/// <value>The star.</value>
	public int Star { get; set; }

    /// <summary>
    /// 是否路径皇冠  1：有  0：无
    /// </summary>
    /// <value>The star.</value>
    public int IsCrown { get; set; }
	public int TreaNum{set;get;}
    public int WinNum { get; set; }
    public int UnlockNum { get; set; }
}
