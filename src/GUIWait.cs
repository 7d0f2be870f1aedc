/*
 * Runs the wait panel. Opening it shows the panel and blurs the GUI camera, and closing it hides
 * the panel and turns off blur on both cameras. While the panel is active, each frame moves the
 * clock fill back and forth.
 */
using UnityEngine; 
using Constants;

public class GUIWait : MonoBehaviour 
{
	public GameObject cameraGUI;
	public GameObject cameraGUI3D;		
	public GameObject panelWait;
	
	public UISprite clock;
	public UISprite backClock;
	
	private UnityStandardAssets.ImageEffects.Blur blurNGUI;
	private UnityStandardAssets.ImageEffects.Blur blurNGUI3D;
	
	private float clockT = 0;
	private float clockDuration = 3f;
	private float clockDelta = 0.025f;
	
	// Use this for initialization
	void Start () 
	{
		blurNGUI = cameraGUI.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
		blurNGUI3D = cameraGUI3D.GetComponent<UnityStandardAssets.ImageEffects.Blur>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (IsPanelWait())
		{
			clockUpdate();
		}
	}
	
	public void Enable()
	{
		panelWait.SetActive(true);		
	}
	
	public void Disable()
	{
		panelWait.SetActive(false);
	}
	
	public void OpenPanelWait()
	{
		Enable();
		blurNGUI.enabled = true;
		
		// Starts the clock full and emptying.
		clockT = clock.fillAmount = clockDuration;
		clock.invert = false;
	}
	
	public void ClosePanelWait()
	{
		Disable();
		blurNGUI.enabled = false;
		blurNGUI3D.enabled = false;
	}
	
	public bool IsPanelWait()
	{		
		return panelWait.activeInHierarchy;
	}
	
	/// <summary>
	/// The fill is clockT / clockDuration. It moves 0.025 per frame rather than per second, so
	/// going from full to empty takes 120 frames (3 / 0.025). At each end, clockT bounces back one
	/// step and invert flips, which makes the fill reverse direction.
	/// </summary>
	private void clockUpdate()
	{
		clock.fillAmount = clockT/clockDuration;
		if (clock.invert)
		{
			clockT += clockDelta;
			if (clockT > clockDuration)
			{
				clockT = clockDuration - clockDelta;
				clock.invert = false;
			}
		}
		else
		{
			clockT -= clockDelta;
			if (clockT < 0)
			{
				clockT = 0 + clockDelta;
				clock.invert = true;
			}
		}
	}
}
