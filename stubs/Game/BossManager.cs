// Stand-in for the game's boss manager: keeps whether a boss is on the scene.
using UnityEngine;

public class BossManager : MonoBehaviour
{
	public static BossManager Instance { get; private set; }

	public bool BossIsOnScene { get; set; }

	void Awake()
	{
		Instance = this;
	}
}
