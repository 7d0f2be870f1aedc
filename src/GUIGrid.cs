using UnityEngine; 

public class GUIGrid : MonoBehaviour 
{	
	public Transform[] elements;	
	public float minScale;
	public float speedScale;	
	
	private float thresholdTocenter; 
	
	public Camera guiCamera;
	public int focusedIndex;
	
	private UICenterOnChild uicenter;
		
	// Use this for initialization
	void Awake () 
	{
		thresholdTocenter = Screen.width / 3; 
		GetAllElements();	
		uicenter = transform.GetComponent<UICenterOnChild>();
	}
		
	private void GetAllElements()
	{
		System.Array.Resize(ref elements, transform.childCount);
		
		int j = 0;
		foreach (Transform child in transform)
		{
			elements[j] = child;
			j++;
		}
	}
	
	private void ScaleElements()
	{
		for (int i = 0; i < elements.Length; i ++)
		{			
			Vector3 screenPos = guiCamera.WorldToScreenPoint(elements[i].position);
			if (Screen.width/2 - screenPos.x < thresholdTocenter && 
				Screen.width/2 - screenPos.x > -thresholdTocenter)
			{
				elements[i].localScale = Vector3.Lerp(elements[i].localScale, Vector3.one, Time.deltaTime * speedScale);				
				focusedIndex = i;
			}
			else
			{
				elements[i].localScale = Vector3.Lerp(elements[i].localScale, new Vector3(minScale, minScale, minScale), Time.deltaTime * speedScale);								
			}
		}
	}
	
	
	private void OffLimits()
	{
		bool tapping = false;
		tapping = Input.touchCount > 0;
		
		if (focusedIndex == elements.Length -1 && !tapping)
		{	
			FocusOn(0);
		}
		else if (focusedIndex == 0 && !tapping)
		{	
			FocusOn(elements.Length -3);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		OffLimits();
		ScaleElements();
	}
		
	public int GetFocusedElement()
	{
		return focusedIndex-1;
	}
	
	public void FocusOn(int i)
	{
		#if UNITY_IOS || UNITY_ANDROID
        uicenter.CenterOn(elements[i+1]);            
		#else
		uicenter.CenterOn(elements[i+1]);
		#endif
	}
}
