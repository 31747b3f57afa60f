/*
 * Builds the column of walls after being enabled, one every 0.15 seconds, up to DefaultWallNum.
 * Each wall sits 2 units above the last, starting at y -1. Walls also draw random background props
 * from the set chosen by MapNum. OnEnable resets the counter, so re-enabling spawns a fresh
 * column.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;

public class Walls : MonoBehaviour {

	private const float m_kWallDelayTime = 0.15f;

	public int DefaultWallNum = 10;
	public GameObject Wall;

	private float m_updateTime;
	private int m_wallNum;
	private Wall m_beforeWall;

	public Sprite[] BackgroundObjSet0;
	public Sprite[] BackgroundObjSet1;
	public Sprite[] BackgroundObjSet2;
	public Sprite[] BackgroundObjSet3;
	
	private List<Sprite[]> m_BackgroundObjSet;
	public List<Sprite[]> BackgroundObjSet {
		get {
			return m_BackgroundObjSet;
		}
	}

	public Sprite[] CloudSet;
	
	private int m_mapNum;
	
	public int MapNum {
		set{ this.m_mapNum = value; }
	}

	void Start() {
		m_BackgroundObjSet = new List<Sprite[]> ();
		m_BackgroundObjSet.Add (BackgroundObjSet0);
		m_BackgroundObjSet.Add (BackgroundObjSet1);
		m_BackgroundObjSet.Add (BackgroundObjSet2);
		m_BackgroundObjSet.Add (BackgroundObjSet3);
	}

	void OnEnable() {
		m_updateTime = m_kWallDelayTime;
		m_wallNum = 0;
		m_beforeWall = null;
	}

	void OnDisable() {

	}

	void Update() {
		if(m_wallNum < DefaultWallNum) {
			if(m_updateTime >= m_kWallDelayTime ) {
				//1. Wall 프리팹 인스턴스 생성하고 위치 설정
				GameObject wall = Instantiate(this.Wall) as GameObject;
				Vector3 pos = wall.transform.position;
				// Wall n (counting from 0) sits at y -1 + 2n, so the tenth is at 17; floors are
				// numbered from 1.
				pos.y = (-1 + (2 * m_wallNum));
				wall.transform.position = pos;

				//2. Wall 컴포넌트의 Floor 세팅
				wall.transform.parent = this.transform;
				Wall wallComponent = wall.GetComponent<Wall>();
				wallComponent.Initialize(m_wallNum+1);

				//Floor 별로 변화
				if(null == m_beforeWall) {
					// The first wall repositions from its own prefab x, and later ones from the
					// previous wall's x, so each gap is offset from the one below.
					wallComponent.Reposition(wallComponent.transform.position);
				}
				else {
					wallComponent.Reposition(new Vector3(m_beforeWall.transform.position.x, wallComponent.transform.position.y));
				}

				m_beforeWall = wallComponent;
				

				//3. 두 개 이상 생길시 배열로 판별
				m_wallNum += 1;
				// With the timer reset to 0, the next wall waits until frame deltas add up to
				// 0.15.
				m_updateTime = 0;
				
				Transform bgCloudLeft = wall.transform.FindChild("Cloud_Left/bg_object00");
				bgCloudLeft.GetComponent<SpriteRenderer>().sprite = CloudSet[m_mapNum];
				Transform bgCloudRight = wall.transform.FindChild("Cloud_Right/bg_object00");
				bgCloudRight.GetComponent<SpriteRenderer>().sprite = CloudSet[m_mapNum];
			}
			else {
				m_updateTime += Time.deltaTime;
			}
		}
	}

	public Sprite GetBackgroundObj() {

		// m_BackgroundObjSet is built in Start, which must have run before walls call this.
		Sprite[] objSet = m_BackgroundObjSet[m_mapNum];
		int random = GameManager.Instance.GetRandomNum(0, objSet.Length);
		
		return objSet[random];
	}

}
