// Stand-in for the AppLovin Unity plugin (legacy API): initialising only logs.
using UnityEngine;

public class AppLovin
{
	public static void InitializeSdk()
	{
		Debug.Log("AppLovin: SDK initialized");
	}
}
