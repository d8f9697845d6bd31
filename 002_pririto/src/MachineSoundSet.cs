/*
 * Asset holding a machine's spinning sound clips and free-spins music.
 */
using UnityEngine;

[System.Serializable]
public class MachineSoundSet : ScriptableObject
{
	public AudioClip[] spinningSounds = new AudioClip[7];
	public AudioClip freeSpinsMusic;
}
