// Stand-in for Unity Standard Assets' Blur image effect: only switched on and off; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour
	{
	}
}
