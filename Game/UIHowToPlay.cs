/*
 * Pages through the ExplainList sprites with left and right buttons.
 */
using UnityEngine;

public class UIHowToPlay : MonoBehaviour {
	public Sprite[] ExplainList;

	private UIButton m_btLeft;
	private UIButton m_btRight;
	private UI2DSprite m_explain;

	private int m_index;

	void Awake () {
		m_index = 0;

		m_btLeft = transform.FindChild("BtLeft").GetComponent<UIButton>();
		m_btRight = transform.FindChild("BtRight").GetComponent<UIButton>();
		m_explain = transform.FindChild("Explain").GetComponent<UI2DSprite>();

		UpdateButtonEnable();
	}

	/// <summary>
	/// With a single sprite, both buttons are disabled.
	/// </summary>
	public void UpdateButtonEnable(){
		m_btLeft.isEnabled = !(0 == m_index);
		m_btRight.isEnabled = !(ExplainList.Length -1 == m_index);
	}

	/// <summary>
	/// There is no bounds check, so index must lie within ExplainList; the disabled end buttons
	/// keep clicks in range.
	/// </summary>
	public void ChangeIndex(int index){
		m_index = index;
		UpdateButtonEnable();
		m_explain.sprite2D = ExplainList[m_index];
	}

	public void OnClickBtLeft(){
		ChangeIndex(m_index-1);
	}

	public void OnClickBtRight(){
		ChangeIndex(m_index+1);
	}
}
