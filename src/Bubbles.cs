namespace SwimmyFish
{
	public class Bubbles : ForegroundReef
	{
		// Move the Bubbles, wrapping like the sand so they never run out
		public void UpdateBubbleXOffset(float xAdjust)
		{
			UpdateReefXOffset(xAdjust);
		}
	}
}
