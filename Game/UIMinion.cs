/*
 * Shows the current minion's dance animation, and ChangeMinion swaps the atlas and frame prefix.
 */
using UnityEngine;

public class UIMinion : MonoBehaviour {

	UISprite m_minion;

	// Use this for initialization
	void Awake () {
		m_minion = GetComponent<UISprite>();
		ChangeMinion(UserManager.Instance.CurrentNinja);
	}

	public void ChangeMinion(int ninjaId){
		string realId = DataManager.Instance.minionStorage.GetRealId(ninjaId);
		// Loads the "Altas/<realId>_Dance" prefab for its UIAtlas. The animation then plays frames
		// whose names begin with realId.
		string resourceStr = "Altas/"+realId + "_Dance";
		GameObject atlasObject = ResourceManager.Instance.Load<GameObject>(resourceStr);
		UIAtlas uiAtlas = atlasObject.GetComponent<UIAtlas>();
		m_minion.atlas = uiAtlas;
		UISpriteAnimation spriteAnimation = GetComponent<UISpriteAnimation>();
		spriteAnimation.namePrefix = realId;
	}
}
