/*
 * Builds the gift inbox. Update runs Initialize until it completes; Initialize finds the scene
 * objects it needs and asks the SDK for gifts, turning each new "candy" gift into a UIGift row
 * under this grid. When a row is consumed, it calls RemoveGiftList, AnnounceInfo and CheckNotice.
 * These renumber the remaining rows, show a timed notice banner, and toggle the NoMessage label
 * and the gift button's badge. Refresh destroys all rows and runs Initialize again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Seltaria;
using Seltaria.Callback;
using PelbeLor.Library.Unity;

public class UIGiftList : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned for each gift row.
	/// </summary>
	public GameObject UIGift;
	private GameObject m_noMessage;

	private UIScrollView m_scrollView;
	private UIGrid m_grid;

	private List<UIGift> m_giftList;
	private GameObject m_giftCenterNotice;

	private UITweener m_getGiftNotice;
	private UILabel m_LbGetGiftNotice;
	private float m_noticeTimer;
	/// <summary>
	/// Cleared at the start of Initialize and set at its end. While it is false, Update calls
	/// Initialize again.
	/// </summary>
	private bool m_isInitialize;

	public void Initialize()
	{
		m_isInitialize = false;

		// A missing path makes these lookups throw, so the hierarchy names must stay as written.
		m_noMessage = transform.parent.parent.parent.FindChild("Layout/NoMessage").gameObject;
		var anchor = GameObject.Find("Anchor").transform;
		m_giftCenterNotice = anchor.FindChild("UIMenu/UIBottom/UIBottomRight/BtGift/Notice").gameObject;
		m_getGiftNotice = GameManager.Instance.m_scene.GetGiftNotice;
		m_LbGetGiftNotice = GameManager.Instance.m_scene.LbGetGiftNotice;
		m_getGiftNotice.gameObject.SetActive(false);

		m_scrollView = transform.parent.GetComponent<UIScrollView>();
		m_grid = GetComponent<UIGrid>();
		m_giftList = new List<UIGift>();

		LoadGift();
		CheckNotice();
		m_grid.Reposition();
		m_scrollView.ResetPosition();
		InitText();
		m_scrollView.panel.Refresh();
		m_isInitialize = true;
	}

	public void Refresh()
	{
		Debug.Log("open: clear list");
		ClearGiftList();

		Initialize();
		Debug.Log("open: init");
	}

	void Update()
	{
		////Not Initialize
		if (!m_isInitialize)
		{
			Initialize();
			return;
		}

		#region GetGiftNotice
		// AnnounceInfo sets the timer to 2 s. The banner holds for 2 s, then plays its tween in
		// reverse, and is hidden once the timer passes -1.5, which is 3.5 s after the
		// announcement.
		if (m_getGiftNotice.gameObject.activeSelf)
		{
			m_noticeTimer -= Time.deltaTime;
			if (m_noticeTimer < 0)
			{
				m_getGiftNotice.PlayReverse();
			}
			if (m_noticeTimer < -1.5f)
			{
				m_getGiftNotice.gameObject.SetActive(false);
			}
		}
		#endregion
	}

	public void Close()
	{
		CheckNotice();
	}

	/// <summary>
	/// The success callback sets isLoad, so this returns true only if a gift was added before the
	/// method returns.
	/// </summary>
	public bool LoadGift()
	{
		Debug.Log("Load Gift");
		bool isLoad = false;

		SeltariaSDK.Instance.GetGifts(gifts =>
		{
			Debug.Log("Success to Get Gift");
			if (null == gifts)
			{
				Debug.Log("Gift: null");
				return;
			}

			foreach (var gift in gifts)
			{
				// Only gifts named exactly "candy" become rows.
				if ("candy" != gift.Name)
				{
					Debug.Log("not candy: " + gift.Name);
					continue;
				}

				bool isExist = false;
				// A serial number already in the list is skipped, so a reload adds no duplicate
				// row.
				foreach (var uiGift in m_giftList)
				{
					if (gift.SerialNumber == uiGift.SerialNumber)
					{
						isExist = true;
						break;
					}
				}
				if (isExist)
				{
					Debug.Log("already exist: " + gift.SerialNumber);
					continue;
				}

				Debug.Log("Add Gift to list");
				Debug.Log("name: " + gift.Name
					+ "message: " + gift.Message
					+ "count: " + gift.Count
					+ "serialNumber: " + gift.SerialNumber);

				AddGift(gift.Name, gift.Message, gift.Count, gift.SerialNumber);
				isLoad = true;
				CheckNotice(isLoad);
			}
		}, (errorCode, errorMsg, otherInfos) =>
		{
			// A failed fetch still updates the badge and the NoMessage label.
			CheckNotice(isLoad);
			Debug.Log("Failed to Get Gift");
			Debug.Log("errorCode: " + errorCode + ", errorMsg: " + errorMsg);

			if (null == otherInfos)
			{
				return;
			}

			foreach (KeyValuePair<string, object> entry in otherInfos)
			{
				Debug.Log(entry.Key + ": " + entry.Value);
			}
		});
		Debug.Log("Loaded Gift");
		return isLoad;
	}

	public bool ReLoadGift()
	{
		return LoadGift();
	}

	private void AddGift(string name, string message, int count, int serialNumber)
	{
		Debug.Log("Start to add");
		var newObject = Instantiate(UIGift) as GameObject;
		newObject.transform.parent = transform;

		var gift = newObject.GetComponent<UIGift>();
		// The row shows the string bag's "Candy" text rather than the gift's own name.
		gift.Name = DataManager.Instance.stringBagStorage.GetString("Candy");
		gift.Message = message;
		gift.Count = count;
		gift.SerialNumber = serialNumber;
		// The new child is the last one, so with three children already under the grid it gets
		// Order 3.
		gift.Order = transform.childCount - 1;

		gift.SetObjectName();
		gift.InitPosition();
		gift.InitScale();
		m_giftList.Add(gift);

		m_grid.Reposition();
		m_scrollView.ResetPosition();
		m_scrollView.panel.Refresh();
		Debug.Log("End to add");
	}

	public void CheckNotice(bool checkLoadGift = false)
	{
		m_noMessage.SetActive(false);

		// Passing true forces the badge to show and hides NoMessage. Otherwise an empty list hides
		// the badge and shows NoMessage.
		bool hasGift = checkLoadGift ? false : (0 == m_giftList.Count);
		m_giftCenterNotice.SetActive(!hasGift);
		m_noMessage.SetActive(hasGift);
	}

	private void InitText()
	{
		var currentLanguage = UserManager.Instance.CurrentLanguage;
		var fontFromSetting = FontManager.Instance.GetFont(currentLanguage);

		var noMessage = m_noMessage.GetComponent<UILabel>();
		noMessage.text = DataManager.Instance.stringBagStorage.GetString("NoMessage");
		noMessage.trueTypeFont = fontFromSetting;
		m_LbGetGiftNotice.trueTypeFont = fontFromSetting;
	}

	public void RemoveGiftList(UIGift _gift)
	{
		// Rows after the removed one move up one slot. Removing Order 1 from orders 0, 1 and 2
		// turns Order 2 into Order 1, renamed "item01" and moved to y -170.
		var removedOrder = _gift.Order;
		m_giftList.Remove(_gift);

		//Changed List Order
		foreach (var _item in m_giftList)
		{
			if (_item.Order > removedOrder)
			{
				_item.Order -= 1;
				_item.SetObjectName();
				_item.InitPosition();
			}
		}
		m_grid.Reposition();
		m_scrollView.ResetPosition();
		m_scrollView.panel.Refresh();
	}

	public void AnnounceInfo(string text)
	{
		m_LbGetGiftNotice.text = text;

		// A banner that is already showing restarts its tween from the beginning.
		if (m_getGiftNotice.gameObject.activeSelf)
		{
			m_getGiftNotice.ResetToBeginning();
			m_getGiftNotice.PlayForward();
		}

		m_getGiftNotice.gameObject.SetActive(true);
		m_getGiftNotice.PlayForward();
		// Restarts the 2 s hold that Update counts down.
		m_noticeTimer = 2f;
	}

	private void ClearGiftList()
	{
		// Destroys each row's object, then empties the list.
		for (int i = m_giftList.Count - 1; i >= 0; i--)
		{
			Destroy(m_giftList[i].gameObject);
		}
		m_giftList.Clear();
	}
}
