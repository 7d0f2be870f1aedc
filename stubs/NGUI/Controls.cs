// Stand-in for NGUI's controls (progress bar, slider, button, center-on-child): they keep the state the scripts set and read.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Math.Clamp(value, 0f, 1f); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIButtonColor : MonoBehaviour
{
	public Color disabledColor = Color.grey;
	public Color defaultColor { get; set; } = Color.white;
}

public class UIButton : UIButtonColor
{
	bool mIsEnabled = true;
	string mNormalSprite;

	public virtual bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	// As in NGUI, the new sprite also goes to the button's own UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	// Moves the grid (this object) so that the child sits at x = 0 in world space, the screen's centre.
	public void CenterOn(Transform target)
	{
		Vector3 p = transform.position;
		p.x -= target.position.x;
		transform.position = p;
	}
}
