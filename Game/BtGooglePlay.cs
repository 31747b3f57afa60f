/*
 * Loads a platform-specific sprite into this object's UI2DSprite on wake: the iPhone image on iOS,
 * the Android image on every other platform.
 */
using UnityEngine;

public class BtGooglePlay : MonoBehaviour 
{
	void Awake()
	{
		string path = "Sprite/";
		UI2DSprite sprite = GetComponent<UI2DSprite>();

		switch( Application.platform )
		{
		case RuntimePlatform.Android:
			sprite.sprite2D = Resources.Load<Sprite>( path  + "googlePlay_Android");
			break;

		case RuntimePlatform.IPhonePlayer:
			sprite.sprite2D = Resources.Load<Sprite>( path  + "googlePlay_iphone");
			break;

		// Editor.
		default:
			sprite.sprite2D = Resources.Load<Sprite>( path  + "googlePlay_Android");
			break;
		}
		// Resizes the widget to the native size of the sprite that was just loaded.
		sprite.MakePixelPerfect();
	}
}
