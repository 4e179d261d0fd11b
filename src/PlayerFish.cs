using UnityEngine;

namespace SwimmyFish
{
	public class PlayerFish : MonoBehaviour
	{
		// A score zone adds a point; anything else the fish touches crashes it
		void OnTriggerEnter2D(Collider2D other)
		{
			if (other.gameObject.tag == "ScoreZone")
				GameEventManager.TriggerUpdateScore();
			else
				GameEventManager.TriggerFishCrash();
		}
	}
}
