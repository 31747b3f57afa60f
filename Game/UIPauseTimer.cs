/*
 * Counts down about three seconds of wall-clock time while showing the remaining whole seconds. It
 * then hides itself, resumes the game and re-enables touch.
 */
using UnityEngine;
using System.Collections;
using System;
using PelbeLor;

public class UIPauseTimer : MonoBehaviour {
	IEnumerator PauseCoroutine(){
		var delayTime = DateTime.UtcNow.AddSeconds(2.9999f);
		var beforeSecond = 0;
		while (true) {
			if(delayTime < DateTime.UtcNow){
				this.gameObject.SetActive(false);
				SystemManager.Instance.Resume();
				TouchManager.Instance.isTouchEnabled = true;
				break;
			}
			// TimeSpan.Seconds is truncated, so 2.9 s left shows 3 and 0.4 s left shows 1.
			int currentSecond = (delayTime - DateTime.UtcNow).Seconds+1;
			if (beforeSecond != currentSecond) {
				var label = transform.FindChild("Label").gameObject;
				label.GetComponent<UILabel>().text = currentSecond.ToString ();
			}

			yield return null;
		}
	}

	public void StartTimer(){
		StartCoroutine (PauseCoroutine ());
	}
}
