/*
 * Refills LabelRetry from the string bag on every enable, so the current language's text shows.
 */
using UnityEngine;

public class UIRetry : MonoBehaviour {

	UILabel m_labelRetry;

	// Use this for initialization
	void Awake () {
		m_labelRetry = transform.FindChild("LabelRetry").GetComponent<UILabel>();
	}

	void OnEnable () {
		m_labelRetry.text = DataManager.Instance.stringBagStorage.GetString("retry");
	}
}
