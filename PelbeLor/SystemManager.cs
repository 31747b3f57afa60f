/*
 * Checks the Escape key every frame and listens for Unity's pause message, calling one settable
 * callback for each. It pauses and resumes game time by setting Time.timeScale to 0 or 1.
 */
using System;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor {
	/// <summary>
	/// The back key, the application's pause, game time and quitting.
	/// </summary>
	public class SystemManager : TMonoSingleton<SystemManager> {
		Action m_onBackPress;
		Action m_onApplicationPause;

		public override void Initialize() {
		}

		/// <summary>
		/// Each setter replaces the callback set before it, and passing null turns the event off.
		/// </summary>
		public void SetOnBackPressCallback(Action callback) {
			m_onBackPress = callback;
		}

		public void SetOnApplicationPauseCallback(Action callback) {
			m_onApplicationPause = callback;
		}

		void Update() {
			// Escape is Android's back button.
			if (Input.GetKeyDown(KeyCode.Escape) && m_onBackPress != null) {
				m_onBackPress();
			}
		}

		void OnApplicationPause(bool pause) {
			// Only the move into pause fires the callback; coming back from pause does not.
			if (pause && m_onApplicationPause != null) {
				m_onApplicationPause();
			}
		}

		public void Pause() {
			Time.timeScale = 0;
		}

		public void Resume() {
			Time.timeScale = 1;
		}

		public void Quit() {
			Application.Quit();
		}
	}
}
