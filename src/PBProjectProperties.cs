namespace SwimmyFish
{
	public static class PBProjectProperties
	{
		public const string AppTitle = "Swimmy Fish";	// Title of the game
	}
}
