/*
 * Fits a SpriteMask to a percentage of the parent sprite's size every frame and sets a child
 * TweenPosition to travel diagonally across it.
 */
using UnityEngine; 
using Constants;

public class GUISparkMask : MonoBehaviour 
{
	private SpriteMask mask;
	private UISprite sprite;
	public float distFactor = 1;
	public Vector2 sizePercentage = new Vector2(100,100);
	private TweenPosition tween;
	
	// Use this for initialization
	void Start () 
	{
		mask = GetComponent<SpriteMask>();
		sprite = transform.parent.GetComponent<UISprite>();
		
		tween = transform.GetComponentInChildren<TweenPosition>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// For example, a 200x100 sprite at 50%, 100% with distFactor 1 gives a 100x100 mask and a
		// tween from (-100, 100) to (100, -100).
		mask.size = new Vector2(sprite.localSize.x * sizePercentage.x/100, sprite.localSize.y * sizePercentage.y/100);
		
		tween.from.x = -mask.size.x * distFactor;
		tween.from.y = mask.size.y * distFactor;
		
		tween.to.x = mask.size.x * distFactor;
		tween.to.y = -mask.size.y * distFactor;
	}
}
