/*
 * Base for pickups. The first trigger contact from an object tagged Minion plays a sound, calls
 * the subclass's earn, then plays Disappear and disables the collider. It also sets m_isEarned, so
 * later contacts are ignored.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public abstract class GameItemObjectBase : MonoBehaviour, IGameItem {

	protected Animator m_animator;
	private bool m_isEarned;

	void Start() {
		this.m_animator = GetComponent<Animator>();
	}



	void OnTriggerEnter2D(Collider2D col) {
		if(m_isEarned) {
			return;
		}
		
		if("Minion" == col.tag) {
			get();
			return;
		}
	}

	protected abstract void earn ();
	
	protected void get() {
	
		AudioPlay();

		this.earn();
		
		disappear();
	}

	private void AudioPlay() {
		if(this.tag == "Coin") {
			SoundManager.Instance.effectSound.PlayCoin();
		}
		else {
			SoundManager.Instance.effectSound.PlayFollow();
		}
	}

	protected void disappear(){
		
		m_animator.Play("Disappear");
		
		this.collider2D.enabled = false;
		
		m_isEarned = true;
	}
}
