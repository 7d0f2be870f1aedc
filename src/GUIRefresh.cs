using UnityEngine;

public class GUIRefresh : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Applies the resolution fixes to this panel once at start; GUIResolution.Awake has to run
        // first.
        GUIResolution.instance.RefreshPanel(gameObject);     		
	}
}
