/*
 * Stores one sound switch in PlayerPrefs under "Sound", where a missing key counts as on. Its
 * state goes to all three SoundManager channels when the singleton is created and again after each
 * toggle.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

/// <summary>
/// The sound switch, kept in PlayerPrefs and applied through SoundManager.
/// </summary>
public class OptionManager : TMonoSingleton<OptionManager> {
	private const string m_kSoundKey = "Sound";

	public bool SoundEnable {
		// Only a stored 1 means on, so any other stored number reads as off.
		get { return PlayerPrefs.GetInt(m_kSoundKey, 1) == 1; }
	}

	public override void Initialize() {
		ApplySound();
	}

	public void ToggleSound() {
		PlayerPrefs.SetInt(m_kSoundKey, SoundEnable ? 0 : 1);
		ApplySound();
	}

	private void ApplySound() {
		if (SoundEnable) {
			SoundManager.Instance.BgmSoundOpen();
			SoundManager.Instance.EffectSoundOpen();
			SoundManager.Instance.PlayerSoundOpen();
		}
		else {
			SoundManager.Instance.BgmSoundClose();
			SoundManager.Instance.EffectSoundClose();
			SoundManager.Instance.PlayerSoundClose();
		}
	}
}
