/*
 * Singleton that finds the BgmSound, EffectSound and PlayerSound components under the SoundBox
 * scene object, initializes each of them, and gives them shared clip loading and lookup. Open and
 * Close switch a channel by activating or deactivating its game object.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class SoundManager : TMonoSingleton<SoundManager> 
{
	private BgmSound m_bgmSound;
	public BgmSound bgmSound
	{
		get{return m_bgmSound;}
	}

	private EffectSound m_effectSound;
	public EffectSound effectSound
	{
		get{return m_effectSound;}
	}

	private PlayerSound m_playerSound;
	public PlayerSound playerSound
	{
		get{return m_playerSound;}
	}

	public override void Initialize()
	{
		// A SoundBox object with all three named children must be in the scene.
		Transform parent = GameObject.Find ("SoundBox").transform;

		m_bgmSound = parent.FindChild("BgmSound").GetComponent<BgmSound>();
		m_effectSound = parent.FindChild("EffectSound").GetComponent<EffectSound>();
		m_playerSound = parent.FindChild("PlayerSound").GetComponent<PlayerSound>();

		m_bgmSound.Initialize();
		m_effectSound.Initialize();
		m_playerSound.Initialize();
	}

	/// <summary>
	/// Linear search by clip name. When nothing matches, the list's first clip is returned, so a
	/// missing per-id sound plays some other clip.
	/// </summary>
	public AudioClip FindSound(string soundName, List<AudioClip> audioSet)
	{
		foreach(AudioClip clip in audioSet)
		{
			if(clip.name == soundName)
			{
				return clip;
			}
		}

		return audioSet[0];
	}

	/// <summary>
	/// Tries path plus the real id for each id from 1 to 42 and keeps only the clips that load, so
	/// list positions don't match ids. For example, Sound/Hit/Hit_ yields Hit_ followed by each
	/// real id.
	/// </summary>
	public List<AudioClip> LoadSound(string path)
	{
		List<AudioClip> loadAudioSet = new List<AudioClip>();

		for(int i = 1; i <= 42; i++)
		{
			string loadPath = path + DataManager.Instance.minionStorage.GetRealId(i); 
			AudioClip loadedSound = ResourceManager.Instance.Load<AudioClip>(loadPath);	
			if(loadedSound != null)
			{
				loadAudioSet.Add(loadedSound);
			}
		}

		return loadAudioSet;
	}

	public void BgmSoundOpen()
	{
		m_bgmSound.gameObject.SetActive(true);
	}

	public void BgmSoundClose()
	{
		m_bgmSound.gameObject.SetActive(false);
	}

	public void EffectSoundOpen()
	{
		m_effectSound.gameObject.SetActive(true);
	}

	public void EffectSoundClose()
	{
		m_effectSound.gameObject.SetActive(false);
	}

	public void PlayerSoundOpen()
	{
		m_playerSound.gameObject.SetActive(true);
	}

	public void PlayerSoundClose()
	{
		m_playerSound.gameObject.SetActive(false);
	}
}
