// Stand-in for the game's spawn checker, which follows the player to test where items may appear.
using UnityEngine;

public class ColliderSpawnCheck : MonoBehaviour
{
	public static ColliderSpawnCheck instance;

	public GameObject player;

	void Awake()
	{
		instance = this;
	}

	public void SetPlayer(GameObject player)
	{
		this.player = player;
	}
}
