// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class Audio : MonoBehaviour
{
	public static Audio getSingleton() { throw new System.NotImplementedException(); }
	public static void PlaySoundClip(string clipName) { throw new System.NotImplementedException(); }
	public static void PlayMusic(string musicName, bool loop) { throw new System.NotImplementedException(); }
	public static void StopMusic() { throw new System.NotImplementedException(); }
	public void PrecacheAudioResources(GameObject soundsRoot) { throw new System.NotImplementedException(); }
}
