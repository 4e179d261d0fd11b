using UnityEngine;

namespace SwimmyFish
{
	public class LoopAndPost : MonoBehaviour
	{
		public GameObject m_loop;					// A Torpedo Tube Hoop
		public GameObject m_scoreZone;				// If the fish goes this range, add score

		private const float PIPE_SPACING = 80f;		// The X Spacing of each pipe

		void Awake()
		{
		}

		// Move the Pipe
		public void UpdatePipeXOffset(float xAdjust)
		{
			// Moves only along x by a fixed amount per call, so speed is per frame.
			transform.localPosition = new Vector2(transform.localPosition.x + xAdjust, transform.localPosition.y);
		}

		// Get the current position
		public float GetPipeXOffset()
		{
			return transform.localPosition.x;
		}
	}
}
