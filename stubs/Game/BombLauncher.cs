// Stand-in for the boss's bomb launcher: keeps whether an item lies below it.
using UnityEngine;

public class BombLauncher : MonoBehaviour
{
	public bool itemBelow;

	public bool IsItemBelow()
	{
		return itemBelow;
	}
}
