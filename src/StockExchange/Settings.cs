/*
 * Process-wide static settings; GameSound starts on and SoundManager reads it every frame.
 */
namespace StockExchange
{
	public class Settings
	{

		public static string GamingName;
		public static string IPAddress;
		public static int AvatarIndex;
		public static bool GameSound = true;
		public static float GameMusic;
		public static bool isFirstStartup = true;
		public static bool WasFirstStartup;
	}
}
