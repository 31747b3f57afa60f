/*
 * Shows one minion in the shop. Awake reads the price, name, nickname and icon for
 * currentMinionId, and UpdateState draws the button as locked, selectable or selected from the
 * owned list and the coin count. A click selects a minion the user owns or buys one the user can
 * afford. UpdateShopItems then redraws the active entries, so both the old and the new selection
 * update.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

public class ShopItemMinion : MonoBehaviour {
	/// <summary>
	/// Awake reads this, so it must hold the right id before the object wakes, for instance from
	/// the inspector.
	/// </summary>
	public int currentMinionId;

	private UILabel m_labelPrice;
	private UI2DSprite m_icon;
	private UI2DSprite m_button;
	private GameObject m_coin;
	private int m_ninjaPrice;
	private GameObject m_tapHere;

	/// <summary>
	/// Button sprites by state: 0 not owned, 1 currently selected, 2 owned but not selected.
	/// </summary>
	private Sprite[] m_buttonSet;
	private UIPanel m_scrollView;

	void Awake(){
		// OnEnable refreshes this grandparent panel after each redraw.
		m_scrollView = transform.parent.parent.GetComponent<UIPanel>();

		m_button = transform.FindChild("BtSelect").GetComponent<UI2DSprite>();
		m_icon = transform.FindChild("Icon").GetComponent<UI2DSprite>();
		m_labelPrice = m_button.transform.FindChild("Price").GetComponent<UILabel>();
		m_coin = m_button.transform.FindChild("Coin").gameObject;
		m_ninjaPrice = DataManager.Instance.minionStorage.GetPrice(currentMinionId);
		m_tapHere = m_button.transform.FindChild("TapHere").gameObject;
		m_tapHere.SetActive(false);

		m_buttonSet = new Sprite[3];
		for (int i = 0; i < m_buttonSet.Length; i++) {
			m_buttonSet[i] = ResourceManager.Instance.Load<Sprite>("Sprite/bt"+i);
		}

		string realId = DataManager.Instance.minionStorage.GetRealId(currentMinionId);
		transform.FindChild("Name").GetComponent<UILabel>().text = DataManager.Instance.stringBagStorage.GetString("cha."+realId+".name");
		transform.FindChild("NickName").GetComponent<UILabel>().text = DataManager.Instance.stringBagStorage.GetString("cha."+realId+".nickName");
		string spriteName = "Charactor/"+realId;
		Sprite sprite = ResourceManager.Instance.Load<Sprite>(spriteName);
		m_icon.sprite2D = sprite;
		m_icon.MakePixelPerfect();
		// Taller icons are shrunk. A 120-pixel-high sprite gives diffHeight 0.2 and scale 0.6,
		// while a 100-pixel sprite keeps 0.8.
		float diffHeight = (m_icon.height - 100)/100f;
		float diffScale = 0.8f - diffHeight;
		m_icon.transform.localScale = new Vector3(diffScale, diffScale, 1);

		UpdateState();
	}

	void OnEnable(){
		UpdateState();
		m_scrollView.Refresh();
	}

	/// <summary>
	/// If the minion is not owned and the user has too few coins, nothing is bought, but the
	/// entries are still redrawn.
	/// </summary>
	public void OnClick(){
		if (UserManager.Instance.IsHaveNinja(currentMinionId)) {
			UserManager.Instance.ChangeNinja(currentMinionId);
			GameManager.Instance.m_scene.uiMinion.ChangeMinion(currentMinionId);
		} else if (UserManager.Instance.Choco >= m_ninjaPrice) {
			this.buy();
			GameManager.Instance.m_scene.uiMinion.ChangeMinion(currentMinionId);
		}
		ShopItemMinion.UpdateShopItems();
	}

	/// <summary>
	/// Adds the minion first, which also selects it, and then takes the price from the coin
	/// balance.
	/// </summary>
	private void buy(){
		UserManager.Instance.AddNinja(currentMinionId);
		UserManager.Instance.DecreaseCoin(m_ninjaPrice);
	}

	public static void UpdateShopItems(){
		// Only entries this call finds in the scene are redrawn.
		ShopItemMinion[] objects = GameObject.FindObjectsOfType<ShopItemMinion>();
		foreach (ShopItemMinion item in objects) {
			item.UpdateState();
		}
	}

	/// <summary>
	/// TapHere appears only on an unowned minion the user can afford. The coin icon and the right
	/// pivot place the price beside the coin.
	/// </summary>
	public void UpdateState(){
		if (UserManager.Instance.IsHaveNinja(currentMinionId)) {
			if (currentMinionId == UserManager.Instance.CurrentNinja) {
				m_labelPrice.text = DataManager.Instance.stringBagStorage.GetString("selected");
				m_button.sprite2D = m_buttonSet[1];
			}else {
				m_labelPrice.text = DataManager.Instance.stringBagStorage.GetString("select");
				m_button.sprite2D = m_buttonSet[2];
			}
			m_icon.color = Color.white;
			m_labelPrice.pivot = UIWidget.Pivot.Center;
			m_tapHere.SetActive(false);
			m_coin.SetActive(false);
		}else {
			m_labelPrice.text = m_ninjaPrice.ToString();
			m_icon.color = Color.black;
			m_button.sprite2D = m_buttonSet[0];
			if (UserManager.Instance.Choco >= m_ninjaPrice) {
				m_tapHere.SetActive(true);
			}else {
				m_tapHere.SetActive(false);
			}
			m_labelPrice.pivot = UIWidget.Pivot.Right;
			m_coin.SetActive(true);
		}
		int currentLanguage = UserManager.Instance.CurrentLanguage;
		m_labelPrice.trueTypeFont = FontManager.Instance.GetFont(currentLanguage);
		// Sets the button's default tint to white and has the button reapply its colour.
		m_button.GetComponent<UIButton>().defaultColor = Color.white;
		m_button.GetComponent<UIButton>().UpdateColor(true, true);
	}

}
