/*
 * Keeps the player's saved state: coins, best scores, language, owned minions and the selected
 * minion. These live in a UserProperty that is binary-serialized, Base64-encoded and written to
 * PlayerPrefs after changes. Initialize loads or creates this state and maps minion-count
 * achievements by number. AddNinja bumps those achievements and selects the new minion, which
 * swaps the animator on the scene object named "Minion".
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using PelbeLor;
using PelbeLor.Library;

[System.Serializable]
public class UserProperty
{
	public int coin;
	public int gamePlayed;
	public int bestFloor;
	public int bestScore;
	public int language;
	public List<int> ninjaList = new List<int>();
	/// <summary>
	/// A new save selects minion 1, which initProperty also adds to the owned list.
	/// </summary>
	public int currentSelectedNinja = 1;
}

public class UserManager : TMonoSingleton<UserManager>
{
	private const string m_kUserString = "UserProperty";

	private UserProperty m_userProperty;
	public Dictionary<int, RuntimeAnimatorController> AnimatorSet;

	private Dictionary<int, UM_Achievement> m_achievementMinions;
	#region - Properties
	public int BestFloor
	{
		get{ return m_userProperty.bestFloor;}
	}

	public int BestScore
	{
		get{ return m_userProperty.bestScore;}
	}

	public int Choco
	{
		get{ return m_userProperty.coin;}
	}

	public int CurrentNinja
	{
		get{ return m_userProperty.currentSelectedNinja;}
	}

	public int GamePlayed
	{
		get{ return m_userProperty.gamePlayed;}
	}

	public List<int> NinjaList
	{
		// Returns a copy, so callers cannot alter the saved list.
		get{ return new List<int>(m_userProperty.ninjaList);}
	}

	public int CurrentLanguage
	{
		get{ return m_userProperty.language;}
	}
	#endregion

	public override void Initialize()
	{
		loadProperty();
		m_achievementMinions = new Dictionary<int, UM_Achievement>();

		foreach (var item in UltimateMobileSettings.Instance.Achievements)
		{
			// Ids ending in "minions" are keyed by their first part, so "5_owned_minions" maps to
			// key 5. A non-numeric first part makes int.Parse throw, and a repeated key makes Add
			// throw.
			string [] split = item.id.Split('_');
			string lastSplit = split[split.Length-1];
			if(lastSplit == "minions"){
				int key = int.Parse(split[0]);
				m_achievementMinions.Add(key, item);
			}
		}
	}

	private void initProperty()
	{
		m_userProperty = new UserProperty();
		m_userProperty.ninjaList.Add(1);
		m_userProperty.language = Country.GetSystemLanguage();
		saveProperty();
	}

	private void saveProperty()
	{
		string saveString = Utility.BytesToBase64String(BinaryUtil<UserProperty>.Serialize(m_userProperty));
		PlayerPrefs.SetString(m_kUserString, saveString);
	}

	private void loadProperty()
	{
		if (PlayerPrefs.HasKey(m_kUserString))
		{
			byte[] serialData = Utility.Base64StringToBytes(PlayerPrefs.GetString(m_kUserString));
			m_userProperty = BinaryUtil<UserProperty>.Deserialize(serialData);
			
			// Data that deserializes to null falls back to a fresh save.
			if (null == m_userProperty)
			{
				initProperty();
			}
			// Minion 1 is put back if it is missing.
			if (!IsHaveNinja(1)) {
				m_userProperty.ninjaList.Add(1);
			}
		}
		else
			initProperty();
	}

	public void ChangeLanguage(int language){
		m_userProperty.language = language;
		saveProperty();
	}

	public void IncreaseCoin(int amount){
		m_userProperty.coin += amount;
		saveProperty ();
	}

	public void DecreaseCoin(int amount){
		m_userProperty.coin -= amount;
		saveProperty();
	}

	public void IncreaseGamePlayed(){
		m_userProperty.gamePlayed++;
		saveProperty ();
	}

	public void ApplyBestScore(int currentScore){
		if (currentScore > m_userProperty.bestScore) {
			m_userProperty.bestScore = currentScore;
			saveProperty ();
		}
	}

	public void ApplyBestFloor(int currentFloor){
		if (currentFloor > m_userProperty.bestFloor) {
			m_userProperty.bestFloor = currentFloor;
			saveProperty ();
		}
	}

	public bool IsHaveNinja(int minionId){
		// Find returns 0 when nothing matches, so id 0 always reads as not owned.
		return 0!=m_userProperty.ninjaList.Find(x=>x==minionId);
	}

	public bool ChangeNinja(int currentMinionId){
		if (!IsHaveNinja(currentMinionId)) {
			return false;
		}

		m_userProperty.currentSelectedNinja = currentMinionId;
		saveProperty ();
		string realId = DataManager.Instance.minionStorage.GetRealId(currentMinionId);
		string resource = "Animation/Charactor/"+realId+"/Cha_"+realId;
		// This needs a GameObject named "Minion" with an Animator in the scene.
		Animator minionAnimator = GameObject.Find("Minion").GetComponent<Animator>();
		minionAnimator.runtimeAnimatorController = ResourceManager.Instance.Load<RuntimeAnimatorController>(resource);
		return true;
	}

	public bool AddNinja(int minionId){
		if (IsHaveNinja(minionId)) {
			return false;
		}

		m_userProperty.ninjaList.Add(minionId);
		// Each call gives 100 to every achievement keyed at or below the new owned count. With
		// keys 3 and 5, owning 4 minions increments only key 3.
		int achievementNumber = m_userProperty.ninjaList.Count;

		foreach (var item in m_achievementMinions)
		{
			if (item.Key<=achievementNumber) {
				GameServiceManager.Instance.IncrementAchievement(item.Value, 100);
			}
		}
		
		// The save happens inside ChangeNinja, which also selects the new minion.
		return this.ChangeNinja (minionId);
	}
}
