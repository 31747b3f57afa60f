/*
 * Once the minion has started, follows it vertically and scrolls a child background at a third of
 * the camera's speed for parallax. It swaps the background sprites and clear colour whenever
 * GameManager's map number changes. Start caches the minion and the three bg sprites, then hides
 * the background until GameBackgroundAct is called.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class GameSceneCamera : MonoBehaviour {

	public Sprite[] BackgroundSet;

	private Color[] m_backgroundColor;

	private Transform m_background;
	private SpriteRenderer[] m_backgroundIcon;
	private Vector3 m_backgroundOrigin;

	private int m_mapNum;

	private bool m_beforeState;

	/// <summary>
	/// 카메라 시스템
	/// </summary>
	private	Camera m_camera;
	private Minion m_minion;

	void Start() {

		m_camera = this.GetComponent<Camera>();
		m_minion = GameObject.Find ("Minion").GetComponent<Minion>();

		m_background = transform.FindChild("Background");
		m_backgroundIcon = new SpriteRenderer[3];
		
		for (int i=0;i<m_backgroundIcon.Length;i++) {

			m_backgroundIcon[i] = m_background.FindChild("bg"+i).GetComponent<SpriteRenderer>();	
		}
		
		m_backgroundOrigin = m_background.localPosition;

		m_mapNum = 0;

		InitColor();

		GameBackgroundInAct();

	}
	
	void Update () {

		if(!m_minion.IsStart) {
			return;
		}

		SetMap();


		Vector3 minionPosition = m_minion.transform.position;
		
		// Above y 0.414, the camera keeps the minion 0.414 above its centre. For example, a minion
		// at 3.414 puts the camera at 3 and moves the background down 1 from its origin.
		if( minionPosition.y > 0.414f) {

			Vector3 temp = m_camera.transform.position;
			temp.y = minionPosition.y - 0.414f;
			m_camera.transform.position = temp;
			
			temp = m_backgroundOrigin;
			temp.y = m_backgroundOrigin.y - ( (minionPosition.y - 0.414f) / 3.0f);
			m_background.localPosition = temp;
			
		}
		else {
			
			Vector3 temp = m_camera.transform.position;
			temp.y = 0.0f;
			m_camera.transform.position = temp;

			m_background.localPosition = m_backgroundOrigin;
		}
	}

	void InitColor() {

		this.m_backgroundColor = new Color[4];
		
		m_backgroundColor[0] = new Color(0.36862746f, 0.8627451f, 0.8705882f, 1.0f);
		m_backgroundColor[1] = new Color(0.003921569f*3.0f, 0.003921569f, 0.003921569f*9.0f, 1.0f);
		m_backgroundColor[2] = new Color(0.09803922f, 0.0627451f, 0.12156863f, 1.0f);
		m_backgroundColor[3] = new Color(0.164705890417099f, 0.58823531866073608f, 0.96078431606292725f, 1);

	}

	void SetMap() {

		// Map numbers index both BackgroundSet and the four-entry colour table, so they must fit
		// both lengths. Since m_mapNum starts at 0, map 0's sprites are never assigned here.
		int mapNum = GameManager.Instance.MapNum;
		if(m_mapNum != mapNum) {

			for(int i=0;i<m_backgroundIcon.Length;i++) {

				m_backgroundIcon[i].sprite = BackgroundSet[mapNum];
				
			}
			
			m_camera.backgroundColor = m_backgroundColor[mapNum];
			m_mapNum = mapNum;
		}
	}
	
	public void GameBackgroundAct() {

		m_background.gameObject.SetActive(true);
	}
	
	public void GameBackgroundInAct() {
		
		m_background.gameObject.SetActive(false);
	}


}
