/*
 * Decides which item, if any, appears on a given floor. Initialize loads four prefabs. DropItem
 * builds a list of prefab and weight pairs for the floor, where a null prefab means nothing drops,
 * and hands it to a weighted random picker.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class GameLevelManager : TMonoSingleton<GameLevelManager>
{
	/// <summary>
	/// Indexes 0 to 2 hold the three jewel prefabs and index 3 holds the wood minion prefab.
	/// DropItem depends on this order.
	/// </summary>
	List<GameObject> m_gameItems;

	public override void Initialize ()
	{
		m_gameItems = new List<GameObject> ();
	
		m_gameItems.Add (ResourceManager.Instance.Load<GameObject> ("Prefabs/Jewel1"));
		m_gameItems.Add (ResourceManager.Instance.Load<GameObject> ("Prefabs/Jewel2"));
		m_gameItems.Add (ResourceManager.Instance.Load<GameObject> ("Prefabs/Jewel3"));
		m_gameItems.Add (ResourceManager.Instance.Load<GameObject> ("Prefabs/MinionWood"));
	}


	public GameObject DropItem (int floor)
	{
		List<KeyValuePair<GameObject, int>> itemProbabillitySet = new List<KeyValuePair<GameObject, int>> ();

		// Counts the followers still waiting to join the Minion object in the scene. The wood
		// minion prefab is only offered while this count is above zero.
		int leftover = GameObject.Find ("Minion").GetComponent<Minion> ().RemainFollowerCount;

		if (5 < floor) {
			if (floor % 10 == 0 && leftover > 0) {
				if (floor % 20 == 0) {
					itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (null, 30));
					itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [3], 70));
				} else {
					itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (null, 60));
					// On floor 10 with exactly one follower left, only the null entry remains, so
					// nothing drops. Floor 30 with one follower left still gets the 60/40 split.
					if (10 != floor || 1 != leftover) {
						itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [3], 40));
					}
				}
			} else {
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (null, 20));
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [0], 75));
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [1], 3));
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [2], 1));
			}
		} else {
			switch (floor) {
			case 3:
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [0], 100));
				break;
			case 4:
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [1], 95));
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [2], 5));
				break;
			case 5:
				if (leftover > 0) {
					itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (m_gameItems [3], 100));
				} else {
					itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (null, 100));
				}
				break;
			default:
				itemProbabillitySet.Add (new KeyValuePair<GameObject, int> (null, 100));
				break;
			}
		}
		// Weights within a branch add up to 100, and floors 1, 2 and 3 to 5 take their fixed
		// entries from the switch.
		return RandomUtil<GameObject>.GenerateProbResult (itemProbabillitySet);
	}
}
