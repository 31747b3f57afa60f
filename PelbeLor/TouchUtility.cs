using UnityEngine;

namespace PelbeLor {
	public delegate void TouchCallback(TouchPhase phase, Vector3 position);

	/// <summary>
	/// Sits on a button and calls back when NGUI sends it a press in the phase asked for, while touch
	/// is enabled.
	/// </summary>
	public class TouchUtility : MonoBehaviour {
		TouchCallback m_callback;
		TouchPhase m_phase;

		public static void SetCallback(string buttonName, TouchCallback callback, int phase) {
			GameObject button = GameObject.Find(buttonName);
			TouchUtility touch = button.GetComponent<TouchUtility>() ?? button.AddComponent<TouchUtility>();
			touch.m_callback = callback;
			touch.m_phase = (TouchPhase)phase;
		}

		void OnPress(bool isPressed) {
			TouchPhase phase = isPressed ? TouchPhase.Began : TouchPhase.Ended;
			if (phase == m_phase && TouchManager.Instance.isTouchEnabled) {
				m_callback(phase, Input.mousePosition);
			}
		}
	}
}
