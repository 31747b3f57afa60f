/*
 * Shows one row in the gift list. The property setters write straight into the child labels, and
 * the list sets Order and then calls SetObjectName, InitPosition and InitScale to place the row.
 * Clicking asks the SDK to consume the gift, and success credits Count coins. Both outcomes remove
 * the row from the parent UIGiftList and show a notice.
 */
using UnityEngine;
using System.Collections.Generic;
using Seltaria;
using Seltaria.Callback;
using PelbeLor.Library.Unity;

public class UIGift : MonoBehaviour
{
	private string m_name;
	private string m_message;
	private int m_serialNumber;
	private int m_count;
	private int m_order;

	private UILabel m_nameText;
	private UILabel m_messageText;
	private UILabel m_countText;

	/// <summary>
	/// Awake finds the labels, so Name, Message and Count must not be set before Awake has run.
	/// </summary>
	public string Name
	{
		get { return m_name; }
		set
		{
			m_name = value;
			m_nameText.text = m_name;
		}
	}

	public string Message
	{
		get { return m_message; }
		set
		{
			// A null message is shown as an empty label.
			if (value == null)
			{
				m_message = string.Empty;
			}
			else
			{
				m_message = value;
			}
			m_messageText.text = m_message;
		}
	}

	public int SerialNumber
	{
		get { return m_serialNumber; }
		set { m_serialNumber = value; }
	}

	public int Count
	{
		get { return m_count; }
		set
		{
			m_count = value;
			m_countText.text = "x" + m_count.ToString();
		}
	}

	public int Order
	{
		get { return m_order; }
		set { m_order = value; }
	}

	void Awake()
	{
		m_nameText = transform.FindChild("Name").GetComponent<UILabel>();
		m_messageText = transform.FindChild("Message").GetComponent<UILabel>();

		m_countText = transform.FindChild("BtCoin/Count").GetComponent<UILabel>();
	}

	public void OnClick()
	{
		var giftList = transform.parent.GetComponent<UIGiftList>();

		SeltariaSDK.Instance.ConsumeGift(m_serialNumber, () =>
		{
			Debug.Log("Start Consume Gift(" + m_serialNumber + ")");
			// Success credits Count coins and announces the name with its count, so a count of 5
			// appears as " x5" after the name.
			UserManager.Instance.IncreaseCoin(m_count);
			giftList.RemoveGiftList(this);

			var giftText = m_name + " x" + m_count.ToString();
			giftList.AnnounceInfo(giftText);
			giftList.CheckNotice();
			Debug.Log("End Consume Gift(" + m_serialNumber + ")");
		},(errorCode, errorMsg, otherInfos) =>
		{
			Debug.Log("Failed to Consume Gift(" + m_serialNumber + ")");
			Debug.Log("errorCode: " + errorCode + ", errorMsg: " + errorMsg);
			giftList.RemoveGiftList(this);

			var failedText = "Error!! " + errorMsg;
			giftList.AnnounceInfo(failedText);
			giftList.CheckNotice();

			// Extra error details are logged only when the SDK supplies them.
			if (null == otherInfos)
			{
				Destroy(gameObject);
				return;
			}

			Debug.Log("---------------------------OtherInfo---------------------------");
			foreach (KeyValuePair<string, object> entry in otherInfos)
			{
				Debug.Log(entry.Key + ": " + entry.Value);
			}
		});
		Destroy(gameObject);
	}

	public void InitPosition()
	{
		var pos = new Vector3();
		// Rows stack downward 170 units apart, so order 2 sits at y = -340.
		pos.y = m_order * -170;
		transform.localPosition = pos;

		Debug.Log(gameObject.name + "(" + m_order + ")'s pos: " + pos);
	}

	public void InitScale()
	{
		var _localScale = new Vector3();
		_localScale.x = 1.25f;
		_localScale.y = 1.25f;
		_localScale.z = 1f;
		transform.localScale = _localScale;
	}

	/// <summary>
	/// Pads to two digits so that orders 0 to 99 sort in order as text: order 3 becomes "item03"
	/// and order 12 becomes "item12".
	/// </summary>
	public void SetObjectName()
	{
		var objName = "item";
		if (m_order < 10)
		{
			objName += "0" + m_order.ToString();
		}
		else
		{
			objName += m_order.ToString();
		}
		gameObject.name = objName;
	}
}
