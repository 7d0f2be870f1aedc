using UnityEngine;

// The buttons of the main menu and the race, and the callbacks that AppEventHandler forwards.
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

	// The save-me panel's video button: the rewarded video, whose close continues the run.
	public void OnClickGPSaveMeVideo()
	{
		AppEventHandler.showAdMobRewardedAd();
	}

	// The main menu's free gift button: while a box is available, the rewarded video, whose close opens it.
	public void OnClickFreeBox()
	{
		if (ShopCharacter.instance.IsFreeBoxAvailable())
		{
			AppEventHandler.showAdMobRewardedAd();
		}
	}

	// The social reward buttons: each hides for good; the coins come when the player is back in the app.
	public void OnClickFacebook()
	{
		GUIController.instance.socialNetworkReward = true;
		GUIController.instance.DisableFacebookButton();
	}

	public void OnClickTwitter()
	{
		GUIController.instance.socialNetworkReward = true;
		GUIController.instance.DisableTwitterButton();
	}

	public void OnClickGooglePlus()
	{
		GUIController.instance.socialNetworkReward = true;
		GUIController.instance.DisableGooglePlusButton();
	}
}
