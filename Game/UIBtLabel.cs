/*
 * Refills the child Label from the string bag on every enable, so language changes show up.
 */
using UnityEngine;

public class UIBtLabel : MonoBehaviour {

	UILabel m_btLabel;

	// Use this for initialization
	void Awake () {
		m_btLabel = transform.FindChild("Label").GetComponent<UILabel>();
	}

	void OnEnable () {
		m_btLabel.text = DataManager.Instance.stringBagStorage.GetString("character.name");
	}
}
