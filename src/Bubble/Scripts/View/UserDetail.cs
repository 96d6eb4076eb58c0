/*
 * Models the user-detail reply: ResultJsonBase plus one User with id, nickname, sex, avatar,
 * address, decimal gold and leyuan amounts, and an isvarify flag.
 */
using System.Xml.Serialization;

namespace Bubble.Scripts.View
{
	public class UserDetail:ResultJsonBase
	{
		public User userdetail;
	}

	public class User
	{
		public User()
		{	
		}

		public int userid { get; set; }

		public string nick { get; set; }

		public int sex { get; set; }
		
		
		/// <summary>
		/// 头像
		/// </summary>
		/// <value>The icon.</value>
		public string icon { get; set; }

		public string address { get; set; }

		public decimal gold { get; set; }
		
		/// <summary>
		/// 0普通用户，1-crm用户
		/// </summary>
		/// <value>The leyuan.</value>
		public decimal leyuan { get; set; }

		public bool isvarify { get; set; }
	}

	
}
