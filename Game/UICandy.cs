/*
 * Rewrites the label every frame as "x" plus the current coin count.
 */
using UnityEngine;

public class UICandy : MonoBehaviour {
	void Update () {
		GetComponent<UILabel>().text = "x"+UserManager.Instance.Choco.ToString();
	}
}
