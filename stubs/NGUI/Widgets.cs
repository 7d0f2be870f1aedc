// Stand-in for NGUI's widgets (UIRect, UIWidget, sprites, label, panel): they keep the state the scripts set and read; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	// The nearest UIRect on an ancestor (not on this object).
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;

	public Vector2 localSize { get { return new Vector2(width, height); } }
	public Vector3 worldCenter { get { return transform.position; } }

	public virtual void MakePixelPerfect() { }
	public virtual void MarkAsChanged() { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing = 0,
		Horizontally = 1,
	}

	public Flip flip { get; set; }
	public float fillAmount { get; set; } = 1f;
	public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UIPanel : UIRect
{
	public void Refresh() { }
}
