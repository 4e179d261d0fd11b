using UnityEngine;

namespace SwimmyFish
{
	public class ForegroundReef : MonoBehaviour
	{
		private const float WIDTH = 20f;				// Width of one tile; it wraps back by this much

		// Move along x, wrapping so the scroll never runs out
		public void UpdateReefXOffset(float xAdjust)
		{
			float x = transform.localPosition.x + xAdjust;
			if (x <= -WIDTH)
				x += WIDTH;
			transform.localPosition = new Vector2(x, transform.localPosition.y);
		}
	}
}
