/*
 * Shows a number in the LbScore label. Open shows the panel starting at 1, and Close hides it.
 */
using UnityEngine;

public class UIScore : MonoBehaviour {
	UILabel m_lbScore;

	void Awake(){
		m_lbScore = transform.FindChild("LbScore").GetComponent<UILabel>();
	}

	public void SetScore(int number){
		m_lbScore.text = number.ToString();
	}

	public void Open(){
		this.gameObject.SetActive(true);
		SetScore(1);
	}

	public void Close(){
		this.gameObject.SetActive(false);
	}
}
