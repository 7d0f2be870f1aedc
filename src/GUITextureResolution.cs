/*
 * Sets a sibling UITexture's main texture from the device name GUIResolution reports: iphone for
 * the two iPhone names, ipad for any other name or no device.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GUITextureResolution : MonoBehaviour {
	public Texture2D ipad;
	public Texture2D iphone;
	UITexture texture;
	GUIResolution.Device device;
	bool init = false;
	void Start()
	{
		Refresh();
	}
	
	public void Refresh()
	{
		
		InitTexture();
		
		device = GUIResolution.instance.GetDevice();
		if(device != null)
		{
			switch(device.name)
			{
			case "iPad2x":
				texture.mainTexture = ipad;
				break;
				
			case "iPad":
				texture.mainTexture = ipad;
				break;

			case "iPhone4":
				texture.mainTexture = iphone;
				break;

			case "iPhone5":
				texture.mainTexture = iphone;
				break;

			case "Nexus7":
				texture.mainTexture = ipad;
				break;
				
			default:
				texture.mainTexture = ipad;
				break;
			}
		}
		else
		{
			texture.mainTexture = ipad;
		}
		
	}
	
	void InitTexture()
	{
		// The first Refresh does the component lookup, whether it comes from Start or from an
		// earlier outside call.
		if(init == false)
		{
			init = true;
			texture = transform.GetComponent<UITexture>();
		}
		
	}
	
}
