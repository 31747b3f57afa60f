/*
 * Scales the floor background to the camera aspect and fades its three sprites in or out.
 * m_signBit holds the fade direction and speed, with 0 meaning idle. Update does nothing until
 * AppearMainBackground or DisappearMainBackground sets it.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour {

	private SpriteRenderer[] m_mainBackground;

	private int m_signBit;
	private float m_timer;

	void Awake() {

		Transform transform_floor = GameObject.Find("Floor").transform;

		m_mainBackground = new SpriteRenderer[3];

		for(int i=0; i<m_mainBackground.Length; i++) {

			m_mainBackground[i] = transform_floor.FindChild("Main/bg"+i).GetComponent<SpriteRenderer>();

		}

		Vector3 backgroundsize = m_mainBackground[0].bounds.size;
		
		float ratio = backgroundsize.x/backgroundsize.y;
		float ratioCam = Camera.main.aspect;
		
		/*
		 스케일비율 = 디바이스 비율 / 이미지 비율
		*/
		float calculationRatio = ratioCam/ratio;
		// For example, a 1:2 image (ratio 0.5) on a 9:16 camera (aspect 0.5625) is scaled by
		// 1.125.
		this.transform.localScale = new Vector3(calculationRatio,calculationRatio,1f);

		m_signBit = 0;
	}

	void Update() {
		
		if(m_signBit == 0) {

			return;
		}

		for(int i=0;i<m_mainBackground.Length;i++) {

			Color color = m_mainBackground[i].color;
			// At 3 alpha per second, a full fade takes about a third of a second.
			color.a += m_signBit * Time.deltaTime;
			m_mainBackground[i].color = color;
		}

		bool conditionA = (m_mainBackground[0].color.a >= 1.0f) && m_signBit == 3;
		bool conditionB = (m_mainBackground[0].color.a <= 0.0f) && m_signBit == -3;
		
		if( conditionA || conditionB ) {

			for(int i=0;i<m_mainBackground.Length;i++) {

				Color color = m_mainBackground[0].color;
				// Rounding snaps any overshoot back to exactly 0 or 1. All three sprites take
				// bg0's colour with that rounded alpha, and a finished fade-out deactivates the
				// object.
				color.a = Mathf.RoundToInt(m_mainBackground[0].color.a);
				m_mainBackground[i].color = color;

			}

			m_signBit=0;

			if(m_mainBackground[0].color.a <= 0.0f) {
				this.gameObject.SetActive(false);
			}
			
			

		}

	}

	public void AppearMainBackground() {

		m_signBit = 3;

		this.gameObject.SetActive(true);

	}

	public void DisappearMainBackground() {

		m_signBit = -3;

	}


}
