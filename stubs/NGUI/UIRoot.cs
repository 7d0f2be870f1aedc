// Stand-in for NGUI's UIRoot (keeps its scaling values) and the NGUITools calls the scripts make (nothing to rebuild here).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible = 0,
		Constrained = 1,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public static class NGUITools
{
	public static void MarkParentAsChanged(GameObject go) { }

	public static void AddWidgetCollider(GameObject go) { }
}
