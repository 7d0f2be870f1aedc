// Stand-in for the AdColony Unity plugin (legacy 2.x API): configuring only logs.
using UnityEngine;

public class AdColony
{
	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Debug.Log("AdColony: configured " + app_id + " " + app_version + " zones " + string.Join(",", zone_ids));
	}
}
