/*
 * A recycled floor segment. Once the minion is more than 8 units above it, the wall removes its
 * item and jumps 2 units above the highest wall. It then advances its floor by the wall count,
 * re-randomises its horizontal gap, cloud spread and background prop, and may drop a new item.
 * Initialize must run before Reposition or SetFloor, since it caches the guide object and the
 * horizontal bound.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Wall : MonoBehaviour {

	private Minion m_minion;
	private Wall[] m_walls;
	private GameObject m_guide;

	private int m_floor;

	private Vector3 m_worldBoundPos;
	private float m_bound;

	void Start() {
		m_minion = GameObject.Find ("Minion").GetComponent<Minion>();
		DropItem();

	}

	/// <summary>
	/// Disabling the wall destroys it outright.
	/// </summary>
	void OnDisable() {

		Destroy(this.gameObject);
	}

	void Update() {
		float distanceFromMinion = m_minion.transform.position.y - transform.position.y;
		
		//1. Minion이 해당 Wall을 벗어났으면 파괴
		if(distanceFromMinion > 8.0f) {
			//Item파괴
			Transform item = transform.FindChild("Item");
			if(null != item) {
				Destroy (item.gameObject);
			}
			//Wall 위치 수정
			Respawn();
		}
	}

	public void Initialize(int floor) {

		m_guide = transform.FindChild("Guide").gameObject;
		m_guide.SetActive(false);

		Vector3 screenPos = new Vector3(Screen.width, 0);
		m_worldBoundPos = Camera.main.ScreenToWorldPoint(screenPos);
		// m_bound is 70% of the world x at the right screen edge; it is the range for the random
		// horizontal shift.
		m_bound = m_worldBoundPos.x * 0.7f;
		
		SetFloor (floor);
	}

	public void SetFloor(int floor) {
		this.m_floor = floor;

		if( this.m_floor == 1 ) {
			m_guide.SetActive(true);
		}
		else {
			m_guide.SetActive(false);
		}
	}

	public void Reposition(Vector3 origin) {
		Vector3 pos = origin;
		// Shifts left by up to m_bound and wraps back into range. For example, with bound 2,
		// origin -0.5 and shift 1.8, x becomes -2.3, which wraps to 1.7. Floor 1 is always pinned
		// at x 1.
		pos.x -= Random.Range(0.1f, m_bound);
		if(pos.x < -m_bound) {
			pos.x += (m_bound*2f);
		}
		if(m_floor == 1) {
			pos.x = 1.0f;
		}
		
		transform.position = pos;

		//Cloud
		float xLocalBounds = 4.9f;
		if(10 > m_floor) {
			xLocalBounds = 4.9f;
		}
		else if(20 > m_floor) {
			// Cloud spread narrows as the floor rises; for example, floor 15 gives 4.8 +
			// (5/10)*0.1 = 4.85.
			xLocalBounds = 4.8f + ((20-m_floor)/10.0f) * 0.1f;
		}
		else if(30 > m_floor) {
			xLocalBounds = 4.7f + ((30-m_floor)/20.0f) * 0.1f;
		}
		else if(40 > m_floor) {
			xLocalBounds = 4.6f + ((50-m_floor)/30.0f) * 0.1f;
		}
		else {
			xLocalBounds = 4.5f + ((100-m_floor)/50.0f) * 0.1f;
		}

		transform.Find("Cloud_Left").localPosition = new Vector3(-xLocalBounds,0);
		transform.Find("Cloud_Right").localPosition = new Vector3(xLocalBounds,0);
		

		//배경 소품 위치 수정
		Transform backgroundObj = transform.FindChild("BackgroundObj");
		int randomNum = Random.Range(0,100);
		// Roughly 55% of repositions show a prop, and only above floor 3. A roll of 55 or more
		// hides it, but on floors 1 to 3 a low roll leaves it as it was.
		if( randomNum < 55 ) {

			if(m_floor > 3) {
				Walls walls = transform.parent.GetComponent<Walls>();
				
				SpriteRenderer spriteRenderer =  backgroundObj.GetComponent<SpriteRenderer>();
				spriteRenderer.sprite = walls.GetBackgroundObj();

				float objWidth = spriteRenderer.sprite.bounds.size.x * this.transform.localScale.x;

				backgroundObj.position = InitBackgroundObjPosition(objWidth);
								
				backgroundObj.gameObject.SetActive(true);
			}

		}
		else {
			backgroundObj.gameObject.SetActive(false);
		}

	}

	Vector3 InitBackgroundObjPosition(float objWidth) {

		Vector3 position = new Vector3();

		Vector3 cameraBounds = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth,0));

		float xPos, objSpace;
		// The prop goes on the open side of the wall. A wall right of centre puts it between the
		// left screen edge and objWidth short of the wall's x.
		if(transform.position.x > 0) {
			objSpace = transform.position.x - objWidth;
			xPos = Random.Range(-cameraBounds.x, objSpace);
		}
		else {
			objSpace = transform.position.x + objWidth;
			xPos = Random.Range(objSpace, cameraBounds.x);
		}

		position.x = xPos;
		position.y = transform.position.y;

		return position;
	}

	public void Respawn() {
		//1. 마지막 Wall 찾고, 해당 Wall 위치 것들 판별
		Vector2 lastPos = transform.position;
		// The wall list is found once and reused. Its length is the floor step, so with 10 walls,
		// floor 3 becomes floor 13.
		if(m_walls == null) {
			m_walls = FindObjectsOfType<Wall>();
		}
		foreach (Wall wall in m_walls) {
			if(lastPos.y < wall.transform.position.y) {
				lastPos = wall.transform.position;
			}
		}
		//2. Floor 갱신
		SetFloor(m_floor + m_walls.Length);
		
		//3. 위치 최신화
		lastPos.y += 2;
		transform.position = lastPos;

		//4. 랜덤으로 Floor 분기
		Reposition(lastPos);

		//5. ScoreZone
		transform.Find("ScoreZone").gameObject.SetActive(true);

		//6. Item
		DropItem();
	}
	
	public void DropItem() {
		GameObject item = GameLevelManager.Instance.DropItem(m_floor);
		
		if ( null == item ) {
			return;
		}
		
		GameObject itemClone = Instantiate(item) as GameObject;

		itemClone.transform.parent = this.transform;
		itemClone.name = "Item";
		

	}

}
