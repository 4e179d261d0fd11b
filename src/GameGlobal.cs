namespace SwimmyFish
{
	public static class GameGlobal
	{
		public static bool firstRun = true;				// First run of the app
		public static bool hasAds = false;				// This build has no ad network
		public static bool isPlaying;					// A round is under way
	}
}
