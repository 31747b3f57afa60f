/*
 * Loads two looping background tracks and a set of per-character dying clips, then swaps the clip
 * on this object's single AudioSource when asked. Initialize must run before any Play method,
 * because the clip lists stay null until then.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using System.Collections.Generic;

using PelbeLor;
using Define;

public class BgmSound : MonoBehaviour
{
	List<AudioClip> AudioClipSet;
	List<AudioClip> AudioClipDyingSet;
	
	public void Initialize ()
	{
		AudioClipSet = new List<AudioClip> ();

		string title = "Sound/Title";
		AudioClip titleBgmClip = ResourceManager.Instance.Load<AudioClip> (title);
		AudioClipSet.Add (titleBgmClip);

		string game = "Sound/Game";
		AudioClip gameBgmClip = ResourceManager.Instance.Load<AudioClip> (game);		
		AudioClipSet.Add (gameBgmClip);
		
		string minion_dying = "Sound/Dying/Dying_";
		AudioClipDyingSet = SoundManager.Instance.LoadSound (minion_dying);
		
		audio.loop = true;
		audio.volume = 1f;
	}
	
	public void PlayTitle ()
	{		
		audio.clip = SoundManager.Instance.FindSound ("Title", AudioClipSet);
		audio.loop = true;
		audio.Play ();
	}

	public void PlayGame ()
	{		
		audio.clip = SoundManager.Instance.FindSound ("Game", AudioClipSet);
		audio.loop = true;
		audio.Play ();
	}

	public void PlayDying ()
	{
		// The clip name joins "Dying_" with the current character's two-digit id from GetRealId,
		// so id "7" looks up "Dying_07". This clip plays once instead of looping.
		audio.clip = SoundManager.Instance.FindSound ("Dying_" + DataManager.Instance.minionStorage.GetRealId (UserManager.Instance.CurrentNinja), AudioClipDyingSet);
		audio.loop = false;
		audio.Play ();
	}
}
