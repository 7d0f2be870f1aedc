// Stand-in for the game's player car controller: keeps the power-up timers the HUD shows, takes the player's moves (each doing its tutorial step) and the items it picks up, takes hits and runs the save-me countdown on death.
using System.Collections;
using UnityEngine;

public class Controller : MonoBehaviour
{
	public float flashTime = 2f; // seconds the car blinks, unhurt, after a save-me

	public float timeSprint;
	public float timeMagnet;
	public float timeMultiply;
	public float timeFullMultiply;
	public float timeImpulse;
	public float timeShield;

	public bool pilotEnabled;
	public bool flashing;
	public float animationSpeed = 1f;

	void Update()
	{
		if (GameAttribute.gameAttribute == null || GameAttribute.gameAttribute.pause || GameAttribute.gameAttribute.life <= 0)
			return;
		float dt = Time.deltaTime;
		bool multiply = IsMultiplyActive();
		timeSprint = Tick(timeSprint, dt);
		timeMagnet = Tick(timeMagnet, dt);
		timeMultiply = Tick(timeMultiply, dt);
		timeFullMultiply = Tick(timeFullMultiply, dt);
		timeImpulse = Tick(timeImpulse, dt);
		timeShield = Tick(timeShield, dt);
		if (multiply && !IsMultiplyActive())
			GUIController.instance.EndScoreX2();
		// A police car that came beside the car and has gone by without a crash: dodged.
		bool beside = GameController.instace.GetEnemyRandomController().Exists(e => e.IsReachingPlayer());
		if (enemyBeside && !beside)
			GameController.instace.TutorialStepDone("enemy", "Dodge");
		enemyBeside = beside;
	}

	private float Tick(float time, float dt)
	{
		return time > dt ? time - dt : 0;
	}

	public void InitPlayer()
	{
		enabled = true;
		timeSprint = timeMagnet = timeMultiply = timeFullMultiply = timeImpulse = timeShield = 0;
		flashing = false;
		animationSpeed = 1f;
		StartCoroutine(UpdateAction());
	}

	public void EnablePilot()
	{
		pilotEnabled = true;
	}

	// Drives the car forward at the run's speed until it dies or the run ends.
	public IEnumerator UpdateAction()
	{
		yield return null;
		while (GameAttribute.gameAttribute.life > 0 && GameAttribute.gameAttribute.isPlaying)
		{
			if (!GameAttribute.gameAttribute.pause)
				transform.position += new Vector3(0, 0, GameAttribute.gameAttribute.speed * Time.deltaTime);
			yield return null;
		}
	}

	// The car touched an item on the road: "coin" (two with the double-coins purchase), "bill" or "box" (a magic box).
	public void PickUp(string item)
	{
		if (item == "coin")
			GameAttribute.gameAttribute.coin += GameController.instace.coinsx2 ? 2 : 1;
		else if (item == "bill")
			GameAttribute.gameAttribute.bill++;
		else if (item == "box")
			GameController.instace.magicBoxCount++;
	}

	public IEnumerator Flashing()
	{
		flashing = true;
		float left = flashTime;
		while (left > 0)
		{
			if (!GameAttribute.gameAttribute.pause)
				left -= Time.deltaTime;
			yield return null;
		}
		flashing = false;
	}

	public void UpdateAnimationSpeed(float speed)
	{
		animationSpeed = speed;
	}

	public void ActivateSprint(float seconds)
	{
		timeSprint = seconds;
		GameController.instace.TutorialStepDone("nitro", "Nitro");
	}

	public void ActivateMagnet(float seconds)
	{
		timeMagnet = seconds;
	}

	public void ActivateMultiply(float seconds)
	{
		timeMultiply = seconds;
		GUIController.instance.StartScoreX2();
	}

	public void ActivateFullMultiply(float seconds)
	{
		timeFullMultiply = seconds;
	}

	public void ActivateImpulse(float seconds)
	{
		timeImpulse = seconds;
	}

	public void ActivateShield(float seconds)
	{
		timeShield = seconds;
		GameController.instace.TutorialStepDone("shield", "Shield");
	}

	public bool IsSprintActive()
	{
		return timeSprint > 0;
	}

	public bool IsMultiplyActive()
	{
		return timeMultiply > 0;
	}

	public bool IsFullMultiplyActive()
	{
		return timeFullMultiply > 0;
	}

	public bool IsImpulseActive()
	{
		return timeImpulse > 0;
	}

	public bool IsShieldActive()
	{
		return timeShield > 0;
	}

	// The power-ups shown with a time bar on the HUD: nitro, magnet, x2 score, impulse and shield.
	public int NumItemsWithTimeBarActive()
	{
		int n = 0;
		if (IsSprintActive())
			n++;
		if (timeMagnet > 0)
			n++;
		if (IsMultiplyActive())
			n++;
		if (IsImpulseActive())
			n++;
		if (IsShieldActive())
			n++;
		return n;
	}

	// A crash: the shield takes it if up, else the car loses its life and dies.
	void OnTriggerEnter(Collider other)
	{
		if (!GameController.instace.PlayerIsRunning() || flashing)
			return;
		if (IsShieldActive())
		{
			timeShield = 0;
			return;
		}
		GameAttribute.gameAttribute.life--;
		if (GameAttribute.gameAttribute.life <= 0)
			StartCoroutine("Dead");
	}

	// The save-me countdown; GameController.SaveMe stops it to continue the run, else the run ends.
	IEnumerator Dead()
	{
		GUIController.instance.DisablePauseBtt();
		GameController.instace.SetWaitTimeSaveMe();
		GUIController.instance.SaveMeOn(GameController.instace.saveMeTime);
		while (true)
		{
			// ResetSaveMe clears the end time: the countdown starts again.
			if (GameController.instace.GetWaitTimeSaveMe() == 0)
				GameController.instace.SetWaitTimeSaveMe();
			float left = GameController.instace.GetWaitTimeSaveMe() - Time.time;
			if (left <= 0)
				break;
			GUIController.instance.SaveMeUpdate(left);
			yield return null;
		}
		GUIController.instance.SaveMeOff();
		GameController.instace.ResetSaveMe();
		GameController.instace.StartCoroutine(GameController.instace.ResetGame());
	}

	// The player's moves, as the host sends them to the car (`Player1 Move left`); each does its tutorial step.
	public float laneChangeTime = 0.25f;
	bool enemyBeside;

	public void Move(string side)
	{
		int lane = side == "left" ? -1 : side == "right" ? 1 : 0;
		if (lane == 0 || !GameController.instace.PlayerIsRunning())
			return;
		float x = Mathf.Clamp(transform.position.x + lane * GameController.instace.GetSizeLaneX(), GameController.instace.GetLeftLaneX(), GameController.instace.GetRightLaneX());
		StartCoroutine(ChangeLane(x));
		GameController.instace.TutorialStepDone(side, "Move " + side);
	}

	public void Jump()
	{
		if (GameController.instace.PlayerIsRunning())
			GameController.instace.TutorialStepDone("jump", "Jump");
	}

	public void Roll()
	{
		if (GameController.instace.PlayerIsRunning())
			GameController.instace.TutorialStepDone("roll", "Roll");
	}

	// The car reaches its lane after laneChangeTime; only then may the tutorial's next lane step begin.
	IEnumerator ChangeLane(float x)
	{
		yield return new WaitForSeconds(laneChangeTime);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		if (GameController.instace.tutorialStep == 1)
			GameController.instace.BeginningStep1();
		else if (GameController.instace.tutorialStep == 2)
			GameController.instace.BeginningStep2();
	}
}
