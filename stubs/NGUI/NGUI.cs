// Stand-in for the NGUI widgets: they keep the values set on them; tweens finish at once, and a UIPlayTween then sends its finish message.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { Center, Right }

	public Pivot pivot;
	public Color color = Color.white;
	public int height;
}

public class UILabel : UIWidget {
	public string text = "";
	public Font trueTypeFont;
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;

	/// <summary>
	/// A hundred pixels to the unit.
	/// </summary>
	public void MakePixelPerfect() {
		height = sprite2D == null ? 0 : (int)(sprite2D.bounds.size.y * 100);
	}
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
}

public class UIAtlas : MonoBehaviour {
}

public class UISpriteAnimation : MonoBehaviour {
	public string namePrefix;
}

public class UIButton : MonoBehaviour {
	public bool isEnabled = true;
	public Color defaultColor;

	public void UpdateColor(bool shouldBeEnabled, bool immediate) {
	}
}

public class UITweener : MonoBehaviour {
	public void PlayForward() {
	}

	public void PlayReverse() {
	}

	public void ResetToBeginning() {
	}
}

public class UIPlayTween : MonoBehaviour {
	public GameObject eventReceiver;
	public string callWhenFinished;

	public void Play(bool forward) {
		if (eventReceiver != null) {
			eventReceiver.SendMessage(callWhenFinished);
		}
	}
}

public class UIPanel : MonoBehaviour {
	public void Refresh() {
	}
}

public class UIScrollView : MonoBehaviour {
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition() {
	}
}

public class UIGrid : MonoBehaviour {
	public void Reposition() {
	}
}
