// Stand-in for the game's police cars that cross the road: once run, one is busy for runTime seconds.
using UnityEngine;

public class ControllerEnemyRandom : MonoBehaviour
{
	public float runTime = 5f;
	public float reachTime = 1f; // the last seconds of a run, when it is beside the player

	public bool isEnabled;
	public float timeLeft;

	void Update()
	{
		if (timeLeft > 0 && !GameAttribute.gameAttribute.pause)
			timeLeft -= Time.deltaTime;
	}

	public void Enable()
	{
		isEnabled = true;
	}

	public void Disable()
	{
		isEnabled = false;
		timeLeft = 0;
	}

	public bool isAvailable()
	{
		return isEnabled && timeLeft <= 0;
	}

	public bool Run()
	{
		if (!isAvailable())
			return false;
		timeLeft = runTime;
		// It comes along one of the three lanes (x -1.8, 0, 1.8).
		transform.position = new Vector3((Random.Range(0, 3) - 1) * 1.8f, transform.position.y, transform.position.z);
		return true;
	}

	public void Stop(Vector3 position)
	{
		timeLeft = 0;
		transform.position = position;
	}

	public bool IsRunning()
	{
		return timeLeft > 0;
	}

	public bool IsReachingPlayer()
	{
		return IsRunning() && timeLeft <= reachTime;
	}
}
