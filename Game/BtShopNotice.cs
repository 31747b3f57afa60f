/*
 * Turns the child Notice on when the Choco balance can buy any unowned id from 1 to 42, and
 * rescans only when the balance changes.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class BtShopNotice : MonoBehaviour 
{
	private Transform m_noticeAnim;
	private int m_dirtyCandy;

	void Start()
	{
		m_noticeAnim = transform.FindChild("Notice"); 
		m_noticeAnim.gameObject.SetActive(false);
	}

	void Update () 
	{
		// The cached balance starts at 0, so a balance of 0 never triggers a scan and the notice
		// stays hidden as Start left it.
		if(m_dirtyCandy != UserManager.Instance.Choco)
		{
			m_dirtyCandy = UserManager.Instance.Choco;

			for(int i = 1; i <= 42; ++i)
			{
				if(UserManager.Instance.IsHaveNinja(i) == false &&
					UserManager.Instance.Choco >= DataManager.Instance.minionStorage.GetPrice(i))
				{
					m_noticeAnim.gameObject.SetActive(true);
					return;
				}
			}
			m_noticeAnim.gameObject.SetActive(false);
		}
	}
}
