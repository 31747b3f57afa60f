/*
 * Loads jump, double-jump, hit and landing clip sets for every id, and plays the clip that matches
 * the current ninja through this object's AudioSource. Initialize must run before any Play method.
 * Each Play call reads the current ninja again, so a character switch is heard on the next sound
 * without reloading, and starting a sound stops the one before it.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class PlayerSound : MonoBehaviour 
{
	
	private List<AudioClip> AudioClipJumpSet;
	private List<AudioClip> AudioClipDoubleJumpSet;
	private List<AudioClip> AudioClipHitSet;
	private List<AudioClip> AudioClipLandingSet;

	/// <summary>
	/// Keeps only the most recent lookup; every Play method overwrites it before use.
	/// </summary>
	private string m_realId;

	public void Initialize()
	{
		string path = "Sound/Jump/Jump_";
		AudioClipJumpSet = SoundManager.Instance.LoadSound(path);

		path = "Sound/DoubleJump/DoubleJump_";
		AudioClipDoubleJumpSet = SoundManager.Instance.LoadSound(path);

		path = "Sound/Hit/Hit_";
		AudioClipHitSet = SoundManager.Instance.LoadSound(path);

		path = "Sound/Landing/Landing_";
		AudioClipLandingSet = SoundManager.Instance.LoadSound(path);

		audio.loop = false;
		audio.volume = 1.0f;
	}

	public void PlayJump()
	{
		m_realId = DataManager.Instance.minionStorage.GetRealId(UserManager.Instance.CurrentNinja);
		// With real id X this looks for a clip named Jump_X; if the set has none, the set's first
		// clip plays instead.
		audio.clip = SoundManager.Instance.FindSound("Jump_"+m_realId, AudioClipJumpSet);
		audio.Play();
	}

	public void PlayDoubleJump()
	{
		m_realId = DataManager.Instance.minionStorage.GetRealId(UserManager.Instance.CurrentNinja);
		audio.clip = SoundManager.Instance.FindSound("DoubleJump_"+m_realId, AudioClipDoubleJumpSet);
		audio.Play();
	}

	public void PlayHit()
	{
		m_realId = DataManager.Instance.minionStorage.GetRealId(UserManager.Instance.CurrentNinja);
		audio.clip = SoundManager.Instance.FindSound("Hit_"+m_realId, AudioClipHitSet);
		audio.Play();
	}

	public void PlayLanding()
	{
		m_realId = DataManager.Instance.minionStorage.GetRealId(UserManager.Instance.CurrentNinja);
		audio.clip = SoundManager.Instance.FindSound("Landing_"+m_realId, AudioClipLandingSet);
		audio.Play();
	}
}
