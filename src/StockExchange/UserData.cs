/*
 * Holds a static gaming name kept apart from the one in Settings.
 */
namespace StockExchange
{
	public class UserData
	{
		public static string GamingName;
	}
}
