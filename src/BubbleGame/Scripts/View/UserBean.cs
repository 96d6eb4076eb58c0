/*
 * Holds the signed-in player's id, token, nickname and two avatar URLs in static properties, so
 * the whole app shares one copy. A UserBean instance adds nothing, because the class has no
 * instance state.
 */
namespace BubbleGame.Scripts.View
{
	/// <summary>
	/// 玩家个人信息类
	/// </summary>
	public class UserBean
	{
		public UserBean ()
		{
		}
		
		/// <summary>
		/// 用户Userid
		/// </summary>
		/// <value>The userid.</value>
		public static int userid { set; get; }
		
		/// <summary>
		/// 用户Lxt
		/// </summary>
		/// <value>The lxt.</value>
		public static string lxt { set; get; }
		
		/// <summary>
		/// 用户昵称
		/// </summary>
		/// <value>The nick.</value>
		public static string nick { set; get; }
		
		/// <summary>
		/// 普通头像
		/// </summary>
		/// <value>The userface.</value>
		public static string userface { set; get; }
		
		/// <summary>
		/// 用户大头像URL
		/// </summary>
		/// <value>The userbigface.</value>
		public static string facebig { set; get; }
		
	}
}
