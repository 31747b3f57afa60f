/*
 * A pooled follower that takes a minion id and swaps its animator controller to match.
 * MinionAction values then set its position and may play an animation state.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class FollowerMinion : MonoBehaviour, IObjectPool {

	private int m_line;
	private int m_minionId;

	public int Line {
		get { return m_line; }
		set { m_line = value; }
	}
	
	public int MinionId {
		get { return m_minionId; }
		set { setNinja(value); }
	}

	/// <summary>
	/// Resolves the id through minionStorage and stores the parsed result, so int.Parse throws if
	/// the resolved id is not numeric. The controller is then loaded from
	/// Animation/Charactor/&lt;id&gt;/Cha_&lt;id&gt;.
	/// </summary>
	private void setNinja(int currentMinionId) {
		
		string minionId = DataManager.Instance.minionStorage.GetRealId(currentMinionId);
		m_minionId = int.Parse(minionId);
		
		string path = "Animation/Charactor/" + minionId + "/Cha_" + minionId;
		Animator _animator = this.GetComponent<Animator>();
		_animator.runtimeAnimatorController = ResourceManager.Instance.Load<RuntimeAnimatorController>(path);
	}

	public void ApplyAction(MinionAction action) {
		
		this.transform.position = action.position;
		// An empty animation name only moves the object and leaves the current state playing.
		if(string.Empty != action.animation) {
			this.GetComponent<Animator>().Play(action.animation);
		}
	}

	public bool isReusable ()
	{
		return !gameObject.activeSelf;
	}

}
