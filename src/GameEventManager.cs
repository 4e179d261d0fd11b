namespace SwimmyFish
{
	public static class GameEventManager
	{
		public delegate void GameEvent();

		public static event GameEvent FishCrash;			// The fish touched a post or a ring
		public static event GameEvent UpdateScore;			// The fish swam through a ring

		public static void TriggerFishCrash()
		{
			if (FishCrash != null)
				FishCrash();
		}

		public static void TriggerUpdateScore()
		{
			if (UpdateScore != null)
				UpdateScore();
		}
	}
}
