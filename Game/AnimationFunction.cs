/*
 * Die hides the GameObject this component sits on and changes nothing else.
 */
using UnityEngine;

public class AnimationFunction : MonoBehaviour {

	void Die () {
		this.gameObject.SetActive(false);
	}

}
