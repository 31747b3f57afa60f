/*
 * Drives the player character and its trail of followers. Input and physics move it through a
 * small state machine: ChangeState runs exit work for the old state and entry work for the new
 * one, and FixedUpdateState advances the jump and fall states by vertical velocity. Each physics
 * step records the position and any animation change into a rolling history, and followers replay
 * it at a fixed delay per rank. Trigger contacts raise the floor count or start dying. Landing
 * while dying resets the character and reports the run's totals to GameManager.
 */
using UnityEngine;
using PelbeLor;
using System.Collections.Generic;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

/// <summary>
/// Holds one recorded physics step: where the player was, and the animation it switched to on that
/// step, which is empty if there was no switch.
/// </summary>
public class MinionAction
{
	public Vector3 position;
	public string animation = string.Empty;
}

public class Minion : MonoBehaviour
{
	public enum State
	{
		kInvalid = 0,
		kAppear,
		kDoNothing,		// set minion position and set animator 'Cha_DoNothing' 
		kRun,
		kDoJump,
		kJumping,
		kFall,
		kDying,
		kDie,
	}

	private State m_state;
	private Animator m_animator;
	private int m_jumpCount;
	private float m_posY;
	private GameObject m_dust;
	private int m_floor;
	private int m_comboBonus;
	private int m_choco;

	public string m_lastAnimationChange = string.Empty;

	public GameObject m_explosion;
	public GameObject Follower;

	/// <summary>
	/// Rolling history of at most 200 steps, with the newest step last.
	/// </summary>
	List<MinionAction> m_actions;
	List<FollowerMinion> m_followers;
	/// <summary>
	/// Character ids still waiting to join as followers, in shuffled order. Each new follower takes
	/// the first id.
	/// </summary>
	List<int> m_followerOrder;

	/// <summary>
	/// World x of the right screen edge plus 0.25. Past this point the player wraps to the negative
	/// of this x.
	/// </summary>
	Vector3 m_worldBoundPos;
	bool m_isStart;

	Dictionary<int, ObjectPool<Explosion>> m_explosionPool;
	ObjectPool<FollowerMinion> m_followerMinionPool;

	public State CurrentState { get { return m_state; } }
	public int FollowerCount { get { return m_followers.Count; } }
	public int RemainFollowerCount { get { return m_followerOrder.Count; } }

	public bool IsStart {
		get {
			return m_isStart;
		}
		set {
			m_isStart = value;
		}
	}

	void Awake ()
	{
		TouchUtility.SetCallback ("BtJump", OnBtJumpCallback, (int)TouchPhase.Began);
		m_dust = transform.Find ("Dust").gameObject;
		m_animator = GetComponent<Animator> ();
		m_jumpCount = 0;
		m_choco = 0;
		m_floor = 1;
		m_lastAnimationChange = string.Empty;
		m_actions = new List<MinionAction> ();

		int current = UserManager.Instance.CurrentNinja;
		UserManager.Instance.ChangeNinja (current);

		ChangeState (State.kDoNothing);

		m_followers = new List<FollowerMinion> ();

		Vector3 boundPos = new Vector3 (Screen.width, 0);
		m_worldBoundPos = Camera.main.ScreenToWorldPoint (boundPos);
		m_worldBoundPos.x += 0.25f;

		m_isStart = false;
		InitPosition ();

		m_explosionPool = new Dictionary<int, ObjectPool<Explosion>> ();
		// Pool 0 supplies the player's own explosion at its position. Pool 1 supplies the effect
		// attached to each new follower.
		m_explosionPool.Add (0, new ObjectPool<Explosion> (1, CreateExplosion, InitializeExplosion0));
		m_explosionPool.Add (1, new ObjectPool<Explosion> (1, CreateExplosion, InitializeExplosion1));

		m_followerMinionPool = new ObjectPool<FollowerMinion> (5, CreateFollower, InitializeFollower);

		m_followerOrder = new List<int> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_isStart == false) {
			return;
		}

		// If the player is running and its y is below the y stored when the run state began, it
		// has dropped off a ledge.
		if (m_state == State.kRun && m_posY > this.transform.position.y) {
			this.ChangeState (State.kFall);
		}
	}

	public void OnBtJumpCallback (TouchPhase phase, Vector3 pos)
	{
		// A press while already airborne re-enters kJumping, which raises the jump count and plays
		// the double-jump sound and animation.
		if (m_state == State.kJumping || m_state == State.kRun) {
			this.ChangeState (State.kJumping);
		}
	}

	void FixedUpdate ()
	{
		if (m_isStart == false) {
			return;
		}

		if (m_state != State.kDying && m_state != State.kAppear) {
			Vector3 now_pos = this.transform.position;
			// The player moves right 0.09 units per physics step and jumps to the left edge once
			// it passes the bound.
			if (now_pos.x >= m_worldBoundPos.x) {
				now_pos.x = -m_worldBoundPos.x;
			} else {
				now_pos.x += 0.09f;
			}
			this.transform.position = now_pos;
		}
		this.FixedUpdateState ();

		var action = new MinionAction ();
		action.position = this.transform.position;
		action.animation = m_lastAnimationChange;
		// The field is cleared after recording, so each animation change appears in only one step.
		m_lastAnimationChange = string.Empty;

		m_actions.Add (action);

		if (200 < m_actions.Count) {
			m_actions.RemoveAt (0);
		}

		m_followers.ForEach (follower => {
			follower.ApplyAction (m_actions [m_actions.Count - follower.Line * 9]);
		});
	}
	
	public void StartRun ()
	{
		IsStart = true;
		ChangeState (State.kRun);
		SwapFollowerOrder ();
	}

	public void Dying ()
	{
		ChangeState (State.kDying);
	}

	public void SwapFollowerOrder ()
	{
		m_followerOrder.Clear ();
		foreach (var minionId in UserManager.Instance.NinjaList) {
			string realMinion = DataManager.Instance.minionStorage.GetRealId (minionId);
			// Only characters whose animation resource is loaded can follow, and the current
			// character is then removed from the list.
			string resourceName = "Animation/Charactor/" + realMinion + "/Cha_" + realMinion;
			if (!ResourceManager.Instance.IsLoaded (resourceName)) {
				continue;
			}

			m_followerOrder.Add (minionId);
		}

		m_followerOrder.Remove (UserManager.Instance.CurrentNinja);
		if (m_followerOrder.Count == 0) {
			return;
		}

		int maxShuffleCount = 30;
		for (int i = 0; i < maxShuffleCount; ++ i) {
			int face = Random.Range (0, m_followerOrder.Count);
			int back = Random.Range (0, m_followerOrder.Count);

			int temp = m_followerOrder [face];
			m_followerOrder [face] = m_followerOrder [back];
			m_followerOrder [back] = temp;
		}
	}

	public void EarnedChoco (int amount)
	{
		m_choco += amount;
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if ("Deadline" == col.tag) {
			ChangeState (State.kDying);
		} else if ("ScoreZone" == col.tag) {
			col.gameObject.SetActive (false);
			m_floor += 1;
			GameManager.Instance.GetUIScore ().SetScore (m_floor);
		} else if ("Floor" == col.tag) {
			// Landing while dying ends the run: the character is reset, followers are unbound and
			// hidden, and the totals are reported. Per-run counters are cleared only after
			// GameOver, so it receives this run's values.
			if (m_state == State.kDying) {
				SoundManager.Instance.playerSound.PlayLanding ();
				Explosion ();
				m_posY = -10f;

				GameManager.Instance.Ready ();
				m_isStart = false;
				InitPosition ();
				ChangeState (State.kDoNothing);

				foreach (var follower in m_followers) {
					var followerAnimator = follower.GetComponent<Animator> ();
					followerAnimator.runtimeAnimatorController = null;
					var followerSprite = follower.GetComponent<SpriteRenderer> ();
					followerSprite.sprite = null;

					follower.gameObject.SetActive (false);
				}

				GameManager.Instance.GameOver (m_floor, m_comboBonus, m_choco, FollowerCount);
				m_followers.Clear ();
				m_floor = 1;
				m_comboBonus = 0;
				m_jumpCount = 0;
				m_choco = 0;
			}
		}
	}
	
	public void ChangeState (State state)
	{
		switch (m_state) {
		case State.kRun:
			// check combo jump counter
			if (1 < m_jumpCount) {
				m_comboBonus += m_jumpCount;
			}
			m_jumpCount = 0;
			m_dust.SetActive (false);
			break;
		case State.kDoJump:
			break;
		case State.kJumping:
			break;
		case State.kDying:
			break;
		}
		
		m_state = state;
		switch (m_state) {
		case State.kDoNothing:
			InitPosition ();
			m_animator.Play ("Cha_DoNothing");
			m_lastAnimationChange = "Cha_DoNothing";
			break;
		case State.kRun:
			m_posY = transform.position.y;
			m_animator.Play ("Cha_Run");
			m_lastAnimationChange = "Cha_Run";
			m_dust.SetActive (true);
			break;
		case State.kDoJump:
			break;
		case State.kJumping:
			m_jumpCount += 1;
			// The first jump and any later jump differ only in sound and animation. Each one sets
			// the same upward velocity.
			if (m_jumpCount <= 1) {
				SoundManager.Instance.playerSound.PlayJump ();
				m_animator.Play ("Cha_DoJump");
				m_lastAnimationChange = "Cha_DoJump";
			} else {
				SoundManager.Instance.playerSound.PlayDoubleJump ();
				m_animator.Play ("Cha_JumpDouble");
				m_lastAnimationChange = "Cha_JumpDouble";
			}
			rigidbody2D.velocity = new Vector2 (0, 12.1f);
			break;
		case State.kFall:
			break;
		case State.kDying:
			if (m_floor == 1) {
				rigidbody2D.velocity = new Vector2 (0, 5);
			}
			SoundManager.Instance.playerSound.PlayHit ();
			SoundManager.Instance.bgmSound.PlayDying ();
			Explosion ();
			m_animator.Play ("Cha_Dying");
			m_lastAnimationChange = "Cha_Dying";
			GameManager.Instance.m_scene.GameLayer.SetActive (false);
			break;
		}
	}
	
	void FixedUpdateState ()
	{
		switch (m_state) {
		case State.kAppear:
			break;
		case State.kRun:
			break;
		case State.kDoJump:
			ChangeState (State.kJumping);
			break;
		case State.kJumping:
			// A vertical speed that rounds to zero at three decimals counts as stopped, and the
			// character goes back to running.
			if (Mathf.RoundToInt (rigidbody2D.velocity.y * 1000) == 0) {
				ChangeState (State.kRun);
			}
			break;
		case State.kFall:
			// A fall that comes to rest is treated as death, with the same upward kick given when
			// dying on floor 1.
			if (Mathf.RoundToInt (rigidbody2D.velocity.y * 1000) == 0) {
				rigidbody2D.velocity = new Vector2 (0, 5);
				ChangeState (State.kDying);
			}
			break;
		case State.kDying:
			break;
		}
	}

	public void AddFollower ()
	{
		m_followerMinionPool.PopObject ();
	}

	void InitPosition ()
	{
		Vector3 pos = this.transform.position;
		pos.x = -0.8f;
		pos.y = -2.395f;
		this.transform.position = pos;
	}

	Explosion CreateExplosion ()
	{
		GameObject gameObject = Instantiate (m_explosion) as GameObject;
		gameObject.SetActive (false);
		return gameObject.GetComponent<Explosion> ();
	}

	public void Explosion ()
	{
		m_explosionPool [0].PopObject ();
	}
	
	void InitializeExplosion0 (Explosion explosion)
	{
		explosion.transform.position = transform.position;
		explosion.transform.rotation = transform.rotation;
		explosion.gameObject.SetActive (true);
	}

	void InitializeExplosion1 (Explosion explosion)
	{
		explosion.gameObject.SetActive (true);
	}

	FollowerMinion CreateFollower ()
	{
		GameObject gameObject = Instantiate (Follower) as GameObject;
		gameObject.SetActive (false);
		return gameObject.GetComponent<FollowerMinion> ();
	}
	
	void InitializeFollower (FollowerMinion followerMinion)
	{
		// Line is the follower's rank behind the player, starting at 1, and it sets the replay
		// delay. The id comes from the head of m_followerOrder, which must not be empty.
		followerMinion.transform.position = transform.position;
		followerMinion.Line = m_followers.Count + 1;
		followerMinion.MinionId = m_followerOrder [0];
		m_followerOrder.RemoveAt (0);
		followerMinion.gameObject.SetActive (true);
		
		m_followers.Add (followerMinion);
		// The explosion from pool 1 is parented to the new follower and placed at its centre.
		Explosion explosion = m_explosionPool [1].PopObject ();
		explosion.transform.parent = followerMinion.transform;
		explosion.transform.localPosition = new Vector3 ();
	}
}
