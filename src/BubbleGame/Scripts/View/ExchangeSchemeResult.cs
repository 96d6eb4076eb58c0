/*
 * Holds the list of exchange schemes on top of the ResultJsonBase reply fields. Each SchemeItem
 * pairs a scheme id with the money amount and the game-coin amount of that exchange.
 */
using System.Collections.Generic;

namespace BubbleGame.Scripts.View
{
		public class ExchangeSchemeResult:ResultJsonBase
		{
				/// <summary>
				/// A public field rather than a property, and the constructor leaves it null.
				/// </summary>
				public List<SchemeItem> schemelist;
				public ExchangeSchemeResult ()
				{
				}

		}


		public class SchemeItem
		{
				public SchemeItem ()
				{
				}
				/// <summary>
				///方案ID
				/// </summary>
				/// <value>The rid.</value>
				public int rid { get; set; }
				
				/// <summary>
				///兑换方案中兑换的金额
				/// </summary>
				/// <value>The gold.</value>
				public decimal gold { get; set; }
				
				/// <summary>
				/// 兑换方案中兑换的游戏币
				/// </summary>
				/// <value>The gamecoin.</value>
				public int gamecoin { get; set; }
		}
}
