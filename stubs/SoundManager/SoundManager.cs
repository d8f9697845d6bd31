// Stand-in for SoundManager Pro (SoundManager, SoundManagerTools): no audio output; every play and stop is recorded with the current volumes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SoundManager
{
	public static readonly List<string> Played = new List<string>();
	public static AudioClip CurrentMusic;
	public static bool MusicLooping;
	public static float Volume = 1f, VolumeMusic = 1f, VolumeSFX = 1f;

	static void Record(string what) { Played.Add(what); }

	static string Name(UnityEngine.Object o) { return o == null ? "null" : o.name; }

	public static void Play(AudioClip clip, bool repeat = false, Action runOnEndFunction = null)
	{
		CurrentMusic = clip;
		MusicLooping = repeat;
		Record("music " + Name(clip) + (repeat ? " loop" : ""));
	}

	public static void StopMusic()
	{
		CurrentMusic = null;
		Record("stop music");
	}

	public static AudioSource PlaySFX(AudioClip clip, bool looping = false, float delay = 0f)
	{
		Record("sfx " + Name(clip) + (looping ? " loop" : "") + (delay > 0 ? " delay " + delay : ""));
		return null;
	}

	public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID)
	{
		Record("sfx " + Name(clip) + " capped " + cappedID);
		return null;
	}

	public static void StopSFXObject(AudioSource source) { Record("stop sfx " + Name(source)); }

	public static void SetVolume(float volume) { Volume = volume; }

	public static void SetVolumeMusic(float volume) { VolumeMusic = volume; }

	public static void SetVolumeSFX(float volume) { VolumeSFX = volume; }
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
