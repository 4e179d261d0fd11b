using UnityEngine;

namespace SwimmyFish
{
	public class AudioManager : MonoBehaviour
	{
		public AudioClip[] m_clips;						// Sound Effects: 0 score, 1 swim, 2 crash

		private static AudioManager s_instance;			// The Audio Manager in the scene

		void Awake()
		{
			s_instance = this;
		}

		// Play a sound effect at a volume after a delay in seconds
		public static void PlaySFX(int index, float volume, float delay)
		{
			AudioSource source = s_instance.GetComponent<AudioSource>();
			source.clip = s_instance.m_clips[index];
			source.volume = volume;
			source.PlayDelayed(delay);
		}
	}
}
