/*
 * Pooled effect object, reusable whenever its GameObject is inactive.
 */
using UnityEngine;
using PelbeLor.Library;

public class Explosion : MonoBehaviour, IObjectPool {

	public bool isReusable ()
	{
		return !gameObject.activeSelf;
	}
}
