// Stand-in for the game's character animator: keeps the name of the animation it was told to play.
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
	public string state = "Idle";

	public void CharacterRun()
	{
		state = "Run";
	}

	public void PlayerIdle()
	{
		state = "Idle";
	}
}
