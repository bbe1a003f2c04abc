using UnityEngine;
using System.Collections.Generic;


////////////////////////////////////////////////////////////////////////////////
// Audio: plays the scene's sounds and music by the names of their objects
// (the children of "7.Sounds#"), as far as the player's settings allow.
// The music plays on the Audio object's own source, kept across the scenes.
////////////////////////////////////////////////////////////////////////////////
public class Audio : MonoBehaviour
{
	private static Audio pSingleton = null;

	private Dictionary<string, AudioSource> Sounds = new Dictionary<string, AudioSource>();
	private string MusicName = string.Empty;		// the music playing, empty when none
	private AudioSource MusicSource;

	public static Audio getSingleton()
	{
		if (pSingleton == null)
		{
			GameObject audioGO = new GameObject("Audio");
			// Kept across scene loads, so music on MusicSource goes on until it is stopped.
			DontDestroyOnLoad(audioGO);
			pSingleton = audioGO.AddComponent<Audio>();
			pSingleton.MusicSource = audioGO.AddComponent<AudioSource>();
		}
		return pSingleton;
	}

	// The sounds of the scene just loaded.
	public void PrecacheAudioResources(GameObject soundsRoot)
	{
		// Cleared first so no name still points at a source from the previous scene. A later child
		// with the same name overwrites an earlier one.
		Sounds.Clear();
		foreach (Transform sound in soundsRoot.transform)
		{
			Sounds[sound.name] = sound.GetComponent<AudioSource>();
		}
		Util.WriteLog("Audio.PrecacheAudioResources(): " + Sounds.Count + " sounds");
	}

	private AudioSource GetSource(string name)
	{
		AudioSource source;
		// An unknown name gives null, and the callers skip it.
		Sounds.TryGetValue(name, out source);
		return source;
	}

	public static void PlaySoundClip(string clipName)
	{
		if (!GameData.getSingleton().SoundsEnabled)
		{
			return;
		}

		AudioSource source = getSingleton().GetSource(clipName);
		if (source != null)
		{
			source.Play();
		}
	}

	public static void PlayMusic(string musicName, bool loop)
	{
		if (!GameData.getSingleton().MusicEnabled)
		{
			return;
		}

		StopMusic();
		Util.WriteLog("Audio.PlayMusic(" + musicName + ")");

		Audio audio = getSingleton();
		AudioSource music = audio.GetSource(musicName);
		audio.MusicName = musicName;
		// The clip is copied onto the kept source, so the music does not depend on the scene's
		// sound object. An unknown name plays with no clip.
		audio.MusicSource.clip = (music != null) ? music.clip : null;
		audio.MusicSource.loop = loop;
		audio.MusicSource.Play();
	}

	public static void StopMusic()
	{
		Audio audio = getSingleton();
		if (audio.MusicName.Length > 0)
		{
			Util.WriteLog("Audio.StopMusic(" + audio.MusicName + ")");
		}
		audio.MusicSource.Stop();
		audio.MusicName = string.Empty;
	}
}
