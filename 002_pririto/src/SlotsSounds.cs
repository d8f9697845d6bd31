using UnityEngine;

/// <summary>
/// The slot sounds: music tracks played by name (e.g. a minigame's), the reel loops and the reward
/// effects, played through SoundManager.
/// </summary>
public class SlotsSounds : MonoSingletonSelfGenerating<SlotsSounds>
{
	[System.Serializable]
	public class Music
	{
		public AudioClip[] tracks = new AudioClip[0];

		/// <summary>Plays the looping track of that name; false when there is none.</summary>
		public bool PlayByName(string trackName)
		{
			foreach (AudioClip track in tracks)
			{
				if (track != null && track.name == trackName)
				{
					SoundManager.Play(track, true, null);
					return true;
				}
			}
			return false;
		}

		public void Stop()
		{
			SoundManager.StopMusic();
		}
	}

	[System.Serializable]
	public class Reels
	{
		public AudioClip powerSpinBackgroundLoop;
	}

	[System.Serializable]
	public class Rewards
	{
		public AudioClip powerupChargeEarned;
		public AudioClip powerupChargeSpin;
		public AudioClip stairwayStartSound;
	}

	public Music music = new Music();
	public Reels reels = new Reels();
	public Rewards rewards = new Rewards();

	public void PlaySound(AudioClip clip, string group)
	{
		if (clip != null)
		{
			SoundManager.PlayCappedSFX(clip, group);
		}
	}
}
