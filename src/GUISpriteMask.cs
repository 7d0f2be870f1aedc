using UnityEngine; 
using Constants;

public class GUISpriteMask : MonoBehaviour 
{
	private SpriteMask mask;
	private UISprite sprite;
	
	// Use this for initialization
	void Start () 
	{
		mask = GetComponent<SpriteMask>();
		sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copied every frame so the mask follows any resize of the sprite.
		mask.size = sprite.localSize;
	}
}
