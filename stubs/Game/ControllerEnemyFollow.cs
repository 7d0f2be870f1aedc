// Stand-in for the game's pursuing enemy: once run, it keeps behind the player while the player is alive.
using System.Collections;
using UnityEngine;

public class ControllerEnemyFollow : MonoBehaviour
{
	public bool isEnabled;

	public void Enable()
	{
		isEnabled = true;
	}

	public void Disable()
	{
		isEnabled = false;
	}

	public IEnumerator Run()
	{
		yield return null;
		StartCoroutine(UpdateAction());
	}

	public IEnumerator UpdateAction()
	{
		while (isEnabled && GameAttribute.gameAttribute.life > 0)
		{
			Controller player = GameController.instace.GetPlayerController();
			if (player != null)
				transform.position = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z - GameController.instace.GetEnemyFollowDistance());
			yield return null;
		}
	}
}
