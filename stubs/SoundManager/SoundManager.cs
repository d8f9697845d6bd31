// Stand-in for SoundManager Pro (SoundManager, SoundManagerTools): no audio output: play, stop and volume calls do nothing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SoundManager
{
	public static void Play(AudioClip clip, bool repeat = false, Action runOnEndFunction = null) { }

	public static void StopMusic() { }

	public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f) { return null; }

	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID) { return null; }

	public static void StopSFXObject(AudioSource source) { }

	public static void SetVolume(float volume) { }

	public static void SetVolumeMusic(float volume) { }

	public static void SetVolumeSFX(float volume) { }
}

public static class SoundManagerTools
{
	// Instance fields (public and private) of the type and its bases, stopping at the engine's own classes.
	public static IEnumerable<FieldInfo> GetAllFieldInfos(Type type)
	{
		List<FieldInfo> fields = new List<FieldInfo>();
		for (Type t = type; t != null && t != typeof(object) && t.Namespace != "UnityEngine"; t = t.BaseType)
			fields.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
		return fields;
	}
}
