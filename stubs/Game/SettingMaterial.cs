// Stand-in for the game's scene materials (weather, snow and the road-bending curve): keeps their settings.
using System;
using System.Collections;
using UnityEngine;

public class SettingMaterial : MonoBehaviour
{
	public static SettingMaterial instance;

	public float weatherFadeTime = 2f;

	public bool weatherEnabled;
	public float weather; // 0 clear .. 1 full weather
	public bool snowMoving;
	public float curve;

	void Awake()
	{
		instance = this;
	}

	public void DisableWeather()
	{
		weatherEnabled = false;
		weather = 0;
	}

	public void ResetCurve()
	{
		curve = 0;
	}

	public IEnumerator SmoothStartWeather()
	{
		weatherEnabled = true;
		weather = 0;
		while (weatherEnabled && weather < 1)
		{
			weather = Math.Min(1f, weather + Time.deltaTime / weatherFadeTime);
			yield return null;
		}
	}

	public void SnowMoving()
	{
		snowMoving = true;
	}

	public void SnowNormal()
	{
		snowMoving = false;
	}
}
