using UnityEngine;

// The gameplay buttons and callbacks that AppEventHandler forwards.
public class GUICallbacks : MonoBehaviour
{
	public static GUICallbacks instance;

	void Awake()
	{
		instance = this;
	}

	// The pause button: only while it can be tapped during a run.
	public void OnClickGPPause()
	{
		if (GameController.instace.IsPlaying() && GUIController.instance.pauseBtt.isEnabled)
		{
			GUIController.instance.Pause();
		}
	}

	// The app goes to the background: the run pauses (or the save-me countdown stops) until it comes back.
	public void OnClickGPSuspend()
	{
		if (GUIController.instance.IsPanelSaveMe())
		{
			GameController.instace.PauseSaveMeCountDown();
		}
		else if (GameController.instace.IsPlaying() && GUIController.instance.pauseBtt.isEnabled)
		{
			GUIController.instance.Pause();
		}
		else
		{
			return;
		}
		GameAttribute.gameAttribute.suspended = true;
	}

	public void OnClickGPResumeSuspend()
	{
		GameAttribute.gameAttribute.suspended = false;
		if (GUIController.instance.IsPanelSaveMe())
		{
			GameController.instace.ResumeSaveMeCountDown();
		}
		else
		{
			GUIController.instance.Resume(GameController.instace.resumeTime);
		}
	}

	// The rewarded video on the save-me panel has been watched: the run goes on without paying.
	public void OnGPSaveMeVideoComplete()
	{
		GUIController.instance.SaveMeOff();
		GameController.instace.ResetSaveMe();
		GameController.instace.SaveMe();
	}

	// The save-me button: pays its cost in bills (the saved ones first, then the run's) and the run
	// goes on; refused without enough bills, so the countdown goes on.
	public void OnClickGPSaveMe()
	{
		int cost = GameController.instace.GetSaveMeCost();
		int saved = Mathf.Min(cost, GameData.LoadBill());
		if (saved + GameAttribute.gameAttribute.bill < cost)
		{
			return;
		}
		GameData.SaveBill(GameData.LoadBill() - saved);
		GameAttribute.gameAttribute.bill -= cost - saved;
		OnGPSaveMeVideoComplete();
	}
}
