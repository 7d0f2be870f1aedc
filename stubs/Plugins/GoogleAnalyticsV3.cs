// Stand-in for the Google Analytics Plugin for Unity (GAv3): the component AlleTro.Bridge is given; the logging itself is the bridge's.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
}
