/*
 * Preloads character animation resources for up to ten randomly chosen characters from the user's
 * list before the game scene opens. Start builds the list of resource paths and requests the first
 * one. Each Update checks the pending request, shrinks the progress bar and requests the next
 * path. Once every request has finished, it loads "GameScene2". A spinner turns one degree per
 * frame the whole time.
 */
using UnityEngine;
using System.Collections.Generic;
using Define;
using PelbeLor.Library.Unity;

public class LoadingScene : MonoBehaviour
{
	List<string> m_preloadList;
	ResourceRequest m_asyncRequest;
	Transform m_progress;
	Transform m_rotate;
	int m_loadIndex;
	float m_scale;
	bool m_isFinish;

	void Start ()
	{
		Seltaria.SeltariaSDK.Instance.InitSDK ();
		Seltaria.SeltariaSDK.Instance.Login (true, null, null, null);

		var uiCenter = GameObject.Find("UICenter").transform;
		m_progress = uiCenter.FindChild ("ProgressBar/Box");
		m_rotate = uiCenter.FindChild ("Loading/0");

		this.m_preloadList = new List<string> ();
		this.m_scale = m_progress.localScale.x;

		//load minion texture
		var ninjaList = UserManager.Instance.NinjaList;
		// Thirty random pair swaps shuffle the list, and then only the first ten entries are kept.
		int maxShuffleCount = 30;
		for (int i = 0; i < maxShuffleCount; ++ i) {
			int face = UnityEngine.Random.Range (0, ninjaList.Count);
			int back = UnityEngine.Random.Range (0, ninjaList.Count);

			int temp = ninjaList [face];
			ninjaList [face] = ninjaList [back];
			ninjaList [back] = temp;
		}

		if (ninjaList.Count > 10) {
			ninjaList.RemoveRange (10, ninjaList.Count - 10);
		}

		foreach (var minion in ninjaList) {
			var realMinion = DataManager.Instance.minionStorage.GetRealId (minion);
			string resourceName = "Animation/Charactor/";
			// Ids are padded to two digits, so "7" gives "Animation/Charactor/07/Cha_07".
			if (realMinion.Length == 1) {
				resourceName = resourceName + "0" + realMinion + "/Cha_0" + realMinion;
			} else {
				resourceName = resourceName + realMinion + "/Cha_" + realMinion;
			}
			m_preloadList.Add (resourceName);
		}

		m_loadIndex = -1;
		loadNext ();
	}

	void Update ()
	{
		if (m_isFinish) {
			Application.LoadLevel ("GameScene2");
			return;
		}

		if (m_asyncRequest.isDone) {
			var position = m_progress.localScale;
			// The bar shrinks as items finish. With 4 items, finishing index 0 leaves 3/4 of the
			// starting scale, and the bar is set to 0 after the last one.
			position.x = m_scale * (1 - (float)(m_loadIndex + 1) / m_preloadList.Count);

			loadNext ();
			if (m_isFinish) {
				position.x = 0;
			}
			m_progress.localScale = position;
		}

		Vector3 angle = m_rotate.localRotation.eulerAngles;
		angle.z -= 1f;
		m_rotate.localRotation = Quaternion.Euler (angle);
	}

	void loadNext ()
	{
		m_loadIndex ++;
		// Finishes once every item has been requested.
		if (m_loadIndex == m_preloadList.Count) {
			m_isFinish = true;
			return;
		}

		m_asyncRequest = ResourceManager.Instance.LoadAsync (m_preloadList [m_loadIndex]);
	}
}
