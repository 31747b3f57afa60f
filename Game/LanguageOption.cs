/*
 * One row in a language list. Awake labels the row with its language name in that language's font.
 * Clicking it reloads strings, records the choice with UserManager, and refreshes every
 * LanguageOption, so only the chosen row shows the selected state.
 */
using UnityEngine;

public class LanguageOption : MonoBehaviour {

	public int LanguageID;

	private UILabel m_lbSelect;
	private	UI2DSprite m_button;
	private UILabel m_lbName;
	
	private UIPanel m_scrollView;
	
	void Awake ()
	{
		// The UIPanel is expected two levels up, and OnEnable refreshes it after each state
		// update.
		m_scrollView = transform.parent.parent.GetComponent<UIPanel>();
		
		m_button 	= transform.FindChild("BtSelect").GetComponent<UI2DSprite>();
		m_lbSelect 	= m_button.transform.FindChild("Select").GetComponent<UILabel>();
		m_lbName 	= transform.FindChild("Name").GetComponent<UILabel>();

		if(DataManager.Instance == null) {
			DataManager.Create();
		}
		
		// 언어이름
		string languageToString = Country.GetLanguage(LanguageID);
		m_lbName.text = DataManager.Instance.stringBagStorage.GetString(languageToString);
		// 폰트
		m_lbName.trueTypeFont = FontManager.Instance.GetFont(LanguageID);
		UpdateState ();
	}

	void OnEnable ()
	{
		UpdateState ();
		m_scrollView.Refresh();
	}

	public void OnClick()
	{		
		// 언어 스트링 불러오기 
		DataManager.Instance.stringBagStorage.ReLoad(LanguageID);
		UserManager.Instance.ChangeLanguage(LanguageID);
		UpdateItems ();
	}

	public void UpdateItems()
	{
		LanguageOption[] items = FindObjectsOfType<LanguageOption>();
		
		foreach (LanguageOption item in items)
		{
			item.UpdateState();
		}
	}

	public void UpdateState()
	{
		if( UserManager.Instance.CurrentLanguage == LanguageID)
		{
			m_lbSelect.text = DataManager.Instance.stringBagStorage.GetString("selected");
			m_button.sprite2D = ResourceManager.Instance.Load<Sprite>("Sprite/bt1");
		}
		else
		{
			m_lbSelect.text = DataManager.Instance.stringBagStorage.GetString("select");
			m_button.sprite2D = ResourceManager.Instance.Load<Sprite>("Sprite/bt0");
		}
		
		// The select label uses the current language's font, not this row's, because its text is
		// in the current language.
		int language = UserManager.Instance.CurrentLanguage;
		m_lbSelect.trueTypeFont = FontManager.Instance.GetFont(language);

		m_button.GetComponent<UIButton>().defaultColor = Color.white;
		m_button.GetComponent<UIButton>().UpdateColor(true, true);
	}

}
