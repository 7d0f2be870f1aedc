using UnityEngine;

// The state of the current run, read and written by GameController and GUIController.
public class GameAttribute : MonoBehaviour
{
	public static GameAttribute gameAttribute;

	// Start values of a run.
	public float starterSpeed = 10f;
	public float starterLife = 1f;
	public float starterMultiplyValue = 2f;

	public float speed;
	public float distance;
	public int coin;
	public int bill;
	public float life;
	public bool isPlaying;
	public bool pause;
	public bool suspended;
	public float multiplyValue;
	public int saveMeCount;

	// Speed taken away by a side hit (0 once restored) and speed added by power-ups (sprint,
	// impulse); the player's driving that would set them is not rebuilt, so nothing sets them.
	public float sideHitSpeedLoss;
	public float effectSpeed;

	void Awake()
	{
		gameAttribute = this;
		Clear();
	}

	void Clear()
	{
		speed = starterSpeed;
		distance = 0;
		coin = 0;
		bill = 0;
		life = starterLife;
		pause = false;
		suspended = false;
		multiplyValue = starterMultiplyValue;
		saveMeCount = 0;
		sideHitSpeedLoss = 0;
		effectSpeed = 0;
	}

	// Start of a run.
	public void Init()
	{
		Clear();
		isPlaying = true;
	}

	// End of a run.
	public void Reset()
	{
		Clear();
		isPlaying = false;
	}

	public void Pause()
	{
		pause = true;
		if (GameController.instace != null)
			GameController.instace.OnPause();
	}

	public void Resume()
	{
		pause = false;
		if (GameController.instace != null)
			GameController.instace.OnPause();
	}

	// After a save-me the player has a life again.
	public void ResetAttributesSaveMe()
	{
		life = starterLife;
	}

	// The level around the player is a gameplay stand-in: no run value changes here.
	public void ResetSceneElements()
	{
	}

	// The player is back in its normal state: no side-hit slowdown and no speed power-up.
	public void ResetController()
	{
		speed = GetSpeedWithoutEffects();
		sideHitSpeedLoss = 0;
		effectSpeed = 0;
	}

	public bool SideHitRestored()
	{
		return sideHitSpeedLoss <= 0;
	}

	public float GetSpeedWithoutEffects()
	{
		return speed + sideHitSpeedLoss - effectSpeed;
	}
}
