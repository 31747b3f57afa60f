/*
 * Rocks its object about Z from 2 to -2 degrees over 0.2 seconds, then snaps back and repeats.
 */
using UnityEngine;


public class NoticeAnim : MonoBehaviour {

    private float m_timer;
    private float m_initTime;

	private void Start () {
	
        m_timer = 0.1f;
	}
	
	private void Update () {
	
        m_timer -= Time.deltaTime;
        transform.localRotation = Quaternion.Euler(0, 0, m_timer * 20);

        if (m_timer < -0.1f) {
            m_timer = 0.1f;
        }
	}
}
