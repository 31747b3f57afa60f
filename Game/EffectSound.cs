/*
 * Plays coin, start and follow clips one at a time through this object's AudioSource. Initialize
 * must run before any Play method, and each Play call swaps the clip and restarts the source,
 * which cuts off the sound already playing.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class EffectSound : MonoBehaviour 
{
	
	private List<AudioClip> AudioClipSet;
	private List<AudioClip> AudioClipFollowSet;

	public void Initialize()
	{
		// set up.
		AudioClipSet = new List<AudioClip>();

		string path = "Sound/Coin";
		AudioClip acSound = ResourceManager.Instance.Load<AudioClip>(path);
		AudioClipSet.Add(acSound);

		path = "Sound/Start";
		acSound = ResourceManager.Instance.Load<AudioClip>(path);
		AudioClipSet.Add(acSound);

		path = "Sound/Follow/Follow_";
		// Holds one follow clip per id whose asset loaded; clips are found by name, not by
		// position.
		AudioClipFollowSet = SoundManager.Instance.LoadSound(path);

		// 기본 설정~
		audio.loop = false;
		audio.volume = 1.0f;

	}

	public void PlayCoin()
	{
		audio.clip = SoundManager.Instance.FindSound("Coin", AudioClipSet);
		audio.Play();
	}

	public void PlayFollow()
	{
		// With real id X this looks for a clip named Follow_X; if no clip matches, FindSound
		// returns the first follow clip instead.
		string realId = DataManager.Instance.minionStorage.GetRealId(UserManager.Instance.CurrentNinja);
		audio.clip = SoundManager.Instance.FindSound("Follow_"+realId, AudioClipFollowSet);
		audio.Play();
	}

	public void PlayStart()
	{
		audio.clip = SoundManager.Instance.FindSound("Start", AudioClipSet);
		audio.Play();
	}
}
