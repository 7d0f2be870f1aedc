/*
 * Runs the game's in-play and end-of-run menu panels for this partial GUIController: pause with a
 * timed countdown back into play, the save-me offer, the score screen with its rotating offer
 * banner, the mission and record info panels, and the start of each reward panel. Opening a panel
 * usually switches GameObjects on or off, rewinds and replays its NGUI tweens, and, for the score
 * and record screens, parents a fresh copy of the selected player under a 3D anchor on the "3DUI"
 * layer. Resume, WaitForResume and ResetResume share the resuming, resumeTime and countDown
 * fields, and WaitForResume only acts if it is called repeatedly. Several coroutines check
 * Time.timeScale and yield WaitForFixedUpdate when it is zero instead of a plain frame.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public partial class GUIController : MonoBehaviour {

	/// <summary>
	/// Shows the pause panel and pauses the game through GameAttribute only after every panel
	/// element has been reset, so the screen is built before play stops.
	/// </summary>
	public void Pause()
	{
		// A countdown that is still running is cancelled first; otherwise WaitForResume could
		// later resume the game while this pause panel is shown.
		if (resuming)
			ResetResume();

		UpdateDailyMission();
		HideAll();
		panelPause.SetActive(true);
		UpdateMissions();
		UpdateSoundBtt ();

		// Update Tween Animations
		missionTitleTextGP.GetComponent<TweenScale>().ResetToBeginning();
		missionTitleTextGP.GetComponent<TweenScale>().PlayForward();
		// Each element is rewound and played forward, then its scale is forced to zero so it grows
		// from nothing instead of showing at its old size until the tween next updates.
		missionTitleTextGP.transform.localScale = new Vector3(0,0,0);
		
		missionTitleText2GP.GetComponent<TweenScale>().ResetToBeginning();
		missionTitleText2GP.GetComponent<TweenScale>().PlayForward();
		missionTitleText2GP.transform.localScale = new Vector3(0,0,0);
		
		// The same rewind, play and zero-scale sequence is applied to every TweenScale under the
		// mission progress bar, whatever their number.
		foreach(TweenScale ts in progressBarMissionsGP.GetComponentsInChildren<TweenScale>())
		{
			ts.ResetToBeginning();
			ts.PlayForward();
			ts.transform.localScale = new Vector3(0,0,0);
		}
		
		foreach(UISprite sp in backMissionGP)
		{
			sp.GetComponent<TweenScale>().ResetToBeginning();
			sp.GetComponent<TweenScale>().PlayForward();
			sp.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		}
		
		separatorDM2.GetComponent<TweenScale>().ResetToBeginning();
		separatorDM2.GetComponent<TweenScale>().PlayForward();
		separatorDM2.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		titleDM2Text.GetComponent<TweenScale>().ResetToBeginning();
		titleDM2Text.GetComponent<TweenScale>().PlayForward();
		titleDM2Text.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		symbolDM2Label1.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDM2Label1.parent.GetComponent<TweenScale>().PlayForward();
		symbolDM2Label1.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		symbolDM2Label2.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDM2Label2.parent.GetComponent<TweenScale>().PlayForward();
		symbolDM2Label2.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		symbolDM2Label3.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDM2Label3.parent.GetComponent<TweenScale>().PlayForward();
		symbolDM2Label3.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		symbolDM2Label4.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDM2Label4.parent.GetComponent<TweenScale>().PlayForward();
		symbolDM2Label4.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		
		timeDM2.GetComponent<TweenScale>().ResetToBeginning();
		timeDM2.GetComponent<TweenScale>().PlayForward();
		timeDM2.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);

		// The daily mission reward is hidden here and filled in by the coroutine half a second
		// later.
		StartCoroutine(EnableDM2Rewards());

		// Both 3D reward objects are placed from the world centre of the pause reward sprite.
		Set3D(rewardDMpause.worldCenter, reward3D);
		Set3D(rewardDMpause.worldCenter, reward23D);

		GameAttribute.gameAttribute.Pause();

		AlleTro.Bridge.logScreenGoogleAnalytics("Pause");
	}

	/// <summary>
	/// Does not resume the game itself: it shows the play panel, records the start time and
	/// countdown length, and leaves WaitForResume to call GameAttribute's Resume once count + 0.8
	/// seconds of Time.time have passed, for example 3.8 s when count is 3.
	/// </summary>
	public void Resume(float count)
	{
		OpenPanelPlay();
		
		resuming = true;
		resumeTime = Time.time;
		countDown = count;

		EnableCountDown();
	}

	public bool IsPanelPause()
	{
		return panelPause.activeInHierarchy;
	}

	public bool IsResuming()
	{
		return resuming;
	}

	/// <summary>
	/// Must be polled every frame while resuming is set, because nothing else resumes the game
	/// after Resume. Example: resumeTime 10.0 and countDown 3 resume the game on the first poll
	/// where Time.time is at least 13.8.
	/// </summary>
	private void WaitForResume()
	{
		if (resuming)
		{
			if ( (Time.time - resumeTime) >= (countDown + 0.8f) )
			{
				GameAttribute.gameAttribute.Resume();
				ResetResume();
			}
		}
	}

	/// <summary>
	/// Clears all three resume fields together and stops the countdown animation and sound, so
	/// IsResuming turns false and a later Pause starts from a clean state.
	/// </summary>
	private void ResetResume()
	{
		resumeTime = 0.0f;
		countDown = 0.0f;
		resuming = false;

		AbortCountDown();
	}

    /// <summary>
    /// Waits half a second before filling in the daily mission reward, so the pause reward appears
    /// after the pause-screen scale tweens have started. While timeScale is 0 it yields
    /// WaitForFixedUpdate instead of a plain frame, and the elapsed time is measured with
    /// Time.unscaledTime, which goes on while timeScale is 0.
    /// </summary>
    public IEnumerator EnableDM2Rewards()
    {
        reward3D.SetActive(false);
		reward23D.SetActive(false);
		amountDMpause.text = string.Empty;
		
		float t = Time.unscaledTime;
		while(Time.unscaledTime-t < 0.5f)
		{
			if(Time.timeScale == 0)
			{
				yield return new WaitForFixedUpdate();
			}
			else
			{
				yield return 0;
			}
		}
		
		UpdateDailyMissionRewardPause();
    }

	/// <summary>
	/// If the countdown is already showing, it is aborted first, so an earlier DisableCountDown
	/// cannot hide the new animation before its own four seconds are up.
	/// </summary>
	public void EnableCountDown()
	{
		if (IsCountDownEnabled())
			AbortCountDown();

		SoundManager.Instance.Play("CountDown");
		countDownAnim.SetActive (true);
		// Started by name on purpose: StopCoroutine("DisableCountDown") in AbortCountDown can only
		// stop a coroutine that was started with the same string.
		StartCoroutine ("DisableCountDown");
	}

	/// <summary>
	/// Hides the countdown animation after WaitForSeconds(4), which counts scaled game time, with
	/// an extra WaitForFixedUpdate before and after whenever timeScale is 0.
	/// </summary>
	public IEnumerator DisableCountDown()
	{
		if(Time.timeScale == 0)
		{
			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForSeconds (4);

		if(Time.timeScale == 0)
		{
			yield return new WaitForFixedUpdate();
		}

		countDownAnim.SetActive (false);
	}

	/// <summary>
	/// Stops the sound, the pending hide coroutine and the animation in one step; it is safe to
	/// call when no countdown is running.
	/// </summary>
	public void AbortCountDown()
	{
		SoundManager.Instance.Stop("CountDown");
		StopCoroutine("DisableCountDown");
		countDownAnim.SetActive (false);
	}

	public bool IsCountDownEnabled ()
	{
		return countDownAnim.activeInHierarchy;
	}

	/// <summary>
	/// The total shown is the saved bills plus the bills collected in this run.
	/// </summary>
	public void SaveMeOn (float time) 
	{
		saveMeTotalBills.text = string.Empty + (GameData.LoadBill() + GameAttribute.gameAttribute.bill);
		saveMeVideoCostBills.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_102");

		// Once save-me has been used, the current cost is shown and the video option is offered
		// only while saveMeCount is 0; before that the TEXTO_102 term replaces the cost and the
		// video button stays hidden.
		if(GameController.instace.saveMeUsed)
		{
			saveMeCostBills.text = string.Empty + GameController.instace.GetSaveMeCost();

			if(GameAttribute.gameAttribute.saveMeCount == 0)
				saveMeVideo.gameObject.SetActive(true);
			else
				saveMeVideo.gameObject.SetActive(false);
		}
		else
		{
			saveMeCostBills.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_102");
			saveMeVideo.gameObject.SetActive(false);
		}

		// The new-high-score message appears only when this run's distance is strictly greater
		// than the saved high score, so a tie does not show it.
		if(GameData.LoadHighScore() < GameAttribute.gameAttribute.distance)
		{	
			saveMeHighscore.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_52") + '\n' + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_53");
			saveMeHighscore.gameObject.SetActive(true);
		}
		else
		{
			saveMeHighscore.gameObject.SetActive(false);
		}

		panelPlay.SetActive(false);
		panelSaveMe.SetActive(true);

		GameController.instace.TutorialHide ();
		SoundManager.Instance.Play("SaveMe");
	}

	/// <summary>
	/// Fills the timer image as the ratio of time to GameController's saveMeTime; for example time
	/// 2 with saveMeTime 4 gives a fill of 0.5.
	/// </summary>
	public void SaveMeUpdate (float time) 
	{
		saveMeCountDown.fillAmount = time / GameController.instace.saveMeTime;
	}

	public void SaveMeOff () 
	{
		panelPlay.SetActive(true);
		panelSaveMe.SetActive(false);

		SoundManager.Instance.Stop("SaveMe");
	}

	public bool IsPanelSaveMe()
	{
		return panelSaveMe.activeInHierarchy;
	}

	/// <summary>
	/// Builds the end-of-run screen: high score text, the next offer banner, a new player model and
	/// slide-in tweens for the four result rows.
	/// </summary>
	public void OpenPanelScore()
	{
		SetHighScore (GameData.LoadHighScore ());

		HideAll();
		panelScore.SetActive(true);
		
		ShowBanner ();

		Set3D(skinScoreBack.worldCenter + new Vector3(-0.05f,-0.2f,0), skinScore3D);

		// Any model from an earlier visit is destroyed first, so only one copy at a time sits
		// under skinScore3D.
		if(playerScore != null)
			Destroy (playerScore);
            
	    playerScore = Instantiate(ShopCharacter.instance.GetPlayer());
	    // Only the direct children of transforms tagged "PlayerModel" move to the "3DUI" layer;
	    // deeper descendants keep their layer.
	    foreach(Transform t in playerScore.transform)
	    {
	        if(t.tag == "PlayerModel")
	        {
	            foreach(Transform modelChild in t)
	            {
	                modelChild.gameObject.layer = LayerMask.NameToLayer("3DUI");
	                
	            }
	        }
	    }
	    
	    // After parenting, position, rotation and scale are reset so the model takes its placement
	    // entirely from the skinScore3D anchor.
	    playerScore.transform.parent = skinScore3D.transform;
	    playerScore.transform.localPosition = Vector3.zero;
	    playerScore.transform.localRotation = Quaternion.identity;
	    playerScore.transform.localScale = Vector3.one;
	    
	    int selectedCar = ShopCharacter.instance.GetSelectedCar();
	    // Even car indices play the Player01_Idle state and odd ones play Player02_Idle, so car 4
	    // uses Player01_Idle and car 5 uses Player02_Idle.
	    if(selectedCar%2 == 0){
	            playerScore.GetComponentInChildren<Animator>().Play("Player01_Idle");
	    }else{
	            playerScore.GetComponentInChildren<Animator>().Play("Player02_Idle");
	    }
		
		finalScore.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
		finalScore.transform.parent.GetComponent<TweenPosition>().PlayForward();

		finalCoins.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
		finalCoins.transform.parent.GetComponent<TweenPosition>().PlayForward();

		finalBills.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
		finalBills.transform.parent.GetComponent<TweenPosition>().PlayForward();

		highScore.transform.parent.GetComponent<TweenPosition>().ResetToBeginning();
		highScore.transform.parent.GetComponent<TweenPosition>().PlayForward();

		// The distance is cut to a whole number before it is logged, so 123.9 is sent as "123".
		AlleTro.Bridge.logEventGoogleAnalytics("Score", "Level", ((int)GameAttribute.gameAttribute.distance).ToString());
		AlleTro.Bridge.logScreenGoogleAnalytics("Score");
	}

	public bool IsPanelScore()
	{
		return panelScore.activeInHierarchy;
	}

	public void SetHighScore(int amount)
	{
		highScore.text = string.Empty + amount;
		highscore3D.text = "HIGH SCORE     " + amount;
		highscore3D_back.text = "HIGH SCORE     " + amount;
	}

	/// <summary>
	/// Shows the banner at the saved index and turns off every other banner. It then saves the
	/// index to use next time, wrapping to 0 after the last one and stepping past index 1 when all
	/// cars are already unlocked.
	/// </summary>
	public void ShowBanner()
	{
		SetBannerPrices ();

		int banner = GameData.LoadPack();
				
      	for(int i = 0; i < banners.Length; i++)
        {
			if(i == banner)
			{
				banners[i].SetActive(true);
			}
			else
			{
				banners[i].SetActive(false);
			}
		}
		
		if(banner == 0)
		{
			banner1Amounts[0].text = "X" + ShopCharacter.instance.buyPackIniImpulses;
			banner1Amounts[1].text = "X" + ShopCharacter.instance.buyPackIniShields;
			banner1Amounts[2].text = "X" + ShopCharacter.instance.buyPackIniFullMults;
			
			for(int i = 0; i < bannerConsumibles3D.Length; i++)
			{
				Set3D (bannerConsumiblesBack[i].worldCenter, bannerConsumibles3D[i]);
			}
		}
		else if(banner == 1)
		{
			Set3D (bannerBack[1].worldCenter, bannerCar3D);
			bannerCar3D.GetComponentInChildren<Animator>().Play("Player01_Idle");
		}

		// Example with three banners: a saved index of 0 stores 1, or 2 if the car pack is
		// skipped, and a saved index of 2 stores 0. The loop always ends, because indices 0 and 2
		// never satisfy the condition.
		do
		{
			if(banner < (banners.Length - 1) )
				banner++;
			else
				banner = 0;
		}
		while(banner == 1 && (GameData.LoadUnlockAllCars() || ShopCharacter.instance.AllPlayersUnlocked()) );
		//If unlock car pack was skipped, check the next pack.
	
		GameData.SavePack(banner);
	}

	/// <summary>
	/// Re-places the 3D banner objects on each call while the score panel is open, with the car 0.1
	/// units lower than ShowBanner puts it.
	/// </summary>
	private void UpdateBanner()
	{
		if(IsPanelScore())
		{
			for(int i = 0; i < bannerConsumibles3D.Length; i++)
			{
				Set3D (bannerConsumiblesBack[i].worldCenter, bannerConsumibles3D[i]);
			}
			
			Set3D (bannerBack[1].worldCenter + new Vector3(0,-0.1f,0), bannerCar3D);
		}
	}

	/// <summary>
	/// Only banner slots 0 and 2 receive a price; slot 1 is left unchanged.
	/// </summary>
	public void SetBannerPrices()
	{
		// Store prices are requested on iPhone and Android. On other platforms, or while the
		// store is not loaded or offline, the generic buy text is shown; on iPhone and Android a
		// store load is then also started.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(AlleTro.Bridge.IsStoreLoaded && AlleTro.Bridge.IsConnected)
			{
				bannerPrice[0].text = AlleTro.Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.pack_01");
				bannerPrice[2].text = AlleTro.Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.pack03");
			}
			else
			{
				AlleTro.Bridge.loadStore();
				bannerPrice[0].text = textBuy;
				bannerPrice[2].text = textBuy;
			}
		}
		else
		{
			bannerPrice[0].text = textBuy;
			bannerPrice[2].text = textBuy;
		}
	}

	/// <summary>
	/// Opens as an overlay without calling HideAll. Unlike the progress bar pieces and backgrounds,
	/// the two titles are not forced to zero scale.
	/// </summary>
	public void OpenPanelInfoMission()
	{
		panelInfoMission.SetActive(true);
				
		infoMissionTitleText.GetComponent<TweenScale>().ResetToBeginning();
		infoMissionTitleText.GetComponent<TweenScale>().PlayForward();
		
		infoMissionTitleText2.GetComponent<TweenScale>().ResetToBeginning();
		infoMissionTitleText2.GetComponent<TweenScale>().PlayForward();
		
		foreach(TweenScale ts in progressBarInfoMissions.GetComponentsInChildren<TweenScale>())
		{
			ts.ResetToBeginning();
			ts.PlayForward();
			ts.transform.localScale = new Vector3(0,0,0);
		}
		
		foreach(UISprite sp in backInfoMission)
		{
			sp.GetComponent<TweenScale>().ResetToBeginning();
			sp.GetComponent<TweenScale>().PlayForward();
			sp.GetComponent<TweenScale>().transform.localScale = new Vector3(0,0,0);
		}
		
		AlleTro.Bridge.logScreenGoogleAnalytics("Info Mission");
	}

	/// <summary>
	/// Shrinks every mission background by 0.2 per axis each frame, starting from the first
	/// background's scale, until x is no longer positive, then hides the panel. A scale of 1 takes
	/// about five steps, possibly six after float rounding.
	/// </summary>
	public IEnumerator ClosePanelInfoMission()
	{
		// The flag stops CheckCloseInfoMissionScreen from starting a second close while this one
		// is running.
		closingPanelInfoMission = true;

		Vector3 scaleIni = backInfoMission[0].transform.localScale;
		Vector3 scale = scaleIni;
		float dif = 0.2f;
		while(scale.x > 0.0f)
		{
			if(Time.timeScale == 0)
			{
				yield return new WaitForFixedUpdate();
			}
			else
			{
				yield return 0;
			}

			scale -= new Vector3(dif,dif,dif);
			foreach(UISprite sp in backInfoMission)
			{
				sp.transform.localScale = scale;
			}
		}

		panelInfoMission.SetActive(false);

		closingPanelInfoMission = false;
	}

	public bool IsPanelInfoMission()
	{
		return panelInfoMission.activeInHierarchy;
	}

	/// <summary>
	/// Waits two seconds of Time.time, shrinks the backgrounds as ClosePanelInfoMission does, then
	/// redraws the rows as a finished group and reopens the panel with its intro tweens.
	/// </summary>
	public IEnumerator ChangeInfoMissionGroup()
	{
		// Setting this time also restarts the 4.5-second auto-close measured in
		// CheckCloseInfoMissionScreen.
		changeInfoMissionGroupTime = Time.time;
		while( (Time.time - changeInfoMissionGroupTime) < 2.0f)
		{
			if(Time.timeScale == 0)
			{
				yield return new WaitForFixedUpdate();
			}
			else
			{
				yield return 0;
			}
		}

		Vector3 scaleIni = backInfoMission[0].transform.localScale;
		Vector3 scale = scaleIni;
		float dif = 0.2f;
		while(scale.x > 0.0f)
		{
			if(Time.timeScale == 0)
			{
				yield return new WaitForFixedUpdate();
			}
			else
			{
				yield return 0;
			}

			scale -= new Vector3(dif,dif,dif);
			foreach(UISprite sp in backInfoMission)
			{
				sp.transform.localScale = scale;
			}
		}

		UpdateInfoMissions(true);
		OpenPanelInfoMission();
	}

	public void UpdateInfoMissionScreen()
	{
		if(IsPanelInfoMission())
		{
			CheckCloseInfoMissionScreen();
		}
	}

	/// <summary>
	/// Closes the mission panel once more than 4.5 seconds of Time.time have passed since
	/// changeInfoMissionGroupTime and no close is already running.
	/// </summary>
	private void CheckCloseInfoMissionScreen()
	{
		//Force close mission screen
		if( (Time.time - changeInfoMissionGroupTime) > 4.5f && !closingPanelInfoMission)
		{
			StartCoroutine(ClosePanelInfoMission());
		}
	}

	/// <summary>
	/// Fills one row per mission in the group, with labels two thirds as wide as their backgrounds,
	/// and sets the progress bar to the fraction of rows drawn as complete.
	/// </summary>
	public void UpdateInfoMissions(bool missionGroupDone)
	{
		float missionDone = 0;

		// When every mission is done, the previous group is shown: with a first index of 6 and 3
		// missions per group, rows show missions 3, 4 and 5, all marked complete. The reward shows
		// the current multiplier instead of the next one.
		if(Missions.instance.AllMissionsDone())
		{
			rewardInfoMissions.text = "X" + Missions.instance.GetScoreMultiplyReward();
			
			for(int mIndex = 0; mIndex < Missions.instance.GetNumMissionsInGroup(); mIndex++ )
			{
				int missionI = Missions.instance.GetFirstMissionInGroup() - Missions.instance.GetNumMissionsInGroup() + mIndex;

				infoMissionLabels[mIndex].GetComponent<Localize>().SetTerm(Missions.instance.GetKey(missionI),string.Empty);
				infoMissionLabels[mIndex].width = (int)(backInfoMission[mIndex].width / 1.5f);
				infoMissionLabels[mIndex].height = backInfoMission[mIndex].height;
				infoMissionLabels[mIndex].color = new Color(0.8f,0.8f,0.8f,0.2f);
                
                arrowInfoMissions[mIndex].spriteName = arrowCompleteSprite;
				numberArrowInfoMissions[mIndex].text = string.Empty + (mIndex+1);
				
				completeInfoMissions[mIndex].gameObject.SetActive(true);
                
                backInfoMission[mIndex].color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
			}

			missionDone = Missions.instance.GetNumMissionsInGroup();
		}
		else
		{
			rewardInfoMissions.text = "X" + (Missions.instance.GetScoreMultiplyReward()+1);

			for(int mIndex = 0; mIndex < Missions.instance.GetNumMissionsInGroup(); mIndex++ )
			{
				int missionI = Missions.instance.GetFirstMissionInGroup() + mIndex;
				
				// When missionGroupDone is false, every row is drawn as complete; only when it is
				// true does each row follow the saved done flag for that mission.
				if(GameData.LoadMissionDone(missionI) || !missionGroupDone)
				{
					infoMissionLabels[mIndex].GetComponent<Localize>().SetTerm(Missions.instance.GetKey(missionI),string.Empty);
					infoMissionLabels[mIndex].width = (int)(backInfoMission[mIndex].width / 1.5f);
					infoMissionLabels[mIndex].height = backInfoMission[mIndex].height;
					infoMissionLabels[mIndex].color = new Color(0.8f,0.8f,0.8f,0.2f);


				    arrowInfoMissions[mIndex].spriteName = arrowCompleteSprite;
					numberArrowInfoMissions[mIndex].text = string.Empty + (mIndex+1);

					completeInfoMissions[mIndex].gameObject.SetActive(true);
                    
                    backInfoMission[mIndex].color = new Color(0.2f, 0.2f, 0.2f, 0.6f);

                    missionDone++;
				}
				else
				{
					infoMissionLabels[mIndex].GetComponent<Localize>().SetTerm(Missions.instance.GetKey(missionI),string.Empty);
					infoMissionLabels[mIndex].width = (int)(backInfoMission[mIndex].width / 1.5f);
					infoMissionLabels[mIndex].height = backInfoMission[mIndex].height;
					infoMissionLabels[mIndex].color = Color.white;

				    arrowInfoMissions[mIndex].spriteName = arrowIncompleteSprite;
					numberArrowInfoMissions[mIndex].text = string.Empty + (mIndex+1);

					completeInfoMissions[mIndex].gameObject.SetActive(false);
                    
                    backInfoMission[mIndex].color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
				}
			}
		}

		// missionDone is a float, so the division is not integer division; 2 of 3 done gives about
		// 0.667.
		progressBarInfoMissions.value = missionDone / Missions.instance.GetNumMissionsInGroup();
	}

	/// <summary>
	/// Shows the new-record panel with the distance cut to a whole number, and places a fresh
	/// player model exactly as OpenPanelScore does, but under skinRecord3D and 0.2 units lower.
	/// </summary>
	public void OpenPanelInfoRecord()
	{
		panelInfoRecord.SetActive(true);

		recordLb.text = string.Empty + (int)GameAttribute.gameAttribute.distance;

		// New Record Player
		Set3D(skinRecordBack.worldCenter + new Vector3(0,-0.2f,0), skinRecord3D);

		if(playerInfoRecord != null)
			Destroy (playerInfoRecord);

	    playerInfoRecord = Instantiate(ShopCharacter.instance.GetPlayer());
	    foreach(Transform t in playerInfoRecord.transform)
	    {
	        if(t.tag == "PlayerModel")
	        {
	            foreach(Transform modelChild in t)
	            {
	                modelChild.gameObject.layer = LayerMask.NameToLayer("3DUI");
	                
	            }
	        }
	    }
	    
	    playerInfoRecord.transform.parent = skinRecord3D.transform;
	    playerInfoRecord.transform.localPosition = Vector3.zero;
	    playerInfoRecord.transform.localRotation = Quaternion.identity;
	    playerInfoRecord.transform.localScale = Vector3.one;
	    
	    int selectedCar = ShopCharacter.instance.GetSelectedCar();
	    if(selectedCar%2 == 0){
	            playerInfoRecord.GetComponentInChildren<Animator>().Play("Player01_Idle");
	    }else{
	            playerInfoRecord.GetComponentInChildren<Animator>().Play("Player02_Idle");
	    }

		SoundManager.Instance.Play("NewRecord");

		AlleTro.Bridge.logScreenGoogleAnalytics("Info Record");
	}

	public void ClosePanelInfoRecord()
	{
		panelInfoRecord.SetActive(false);
	}

	public bool IsPanelInfoRecord()
	{
		return panelInfoRecord.activeInHierarchy;
	}

	public void UpdateInfoRecordScreen()
	{
		if(IsPanelInfoRecord())
		{
			CheckCloseInfoRecordScreen();
		}
	}

	/// <summary>
	/// Closes the record panel on a first touch that began this frame, or a left mouse click this
	/// frame.
	/// </summary>
	private void CheckCloseInfoRecordScreen()
	{
		if( (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0) )
		{
			ClosePanelInfoRecord();
		}
	}

	/// <summary>
	/// Activates the shared reward panel and then runs the setup for the given type; any other type
	/// only activates the panel.
	/// </summary>
	public void OpenPanelReward(RewardType type)
	{
		panelReward.SetActive(true);
		
		AlleTro.Bridge.logScreenGoogleAnalytics("Reward");
		
		if(type == RewardType.Collect)
			OpenPanelRewardCL();
		else if(type == RewardType.Box)
			OpenPanelRewardBox();
		else if(type == RewardType.DailyMission)
			OpenPanelRewardDM();
	}

	public bool IsPanelReward()
	{
		return panelReward.activeInHierarchy;
	}

	/// <summary>
	/// Prepares an unopened box: copies of the box on the buy-box or first panel are hidden so only
	/// this one shows, and all five box progress flags are cleared so the opening sequence starts
	/// fresh.
	/// </summary>
	private void OpenPanelRewardBox()
	{
		if(IsPanelBuyBox())
		{
			box3D.SetActive(false);
		}
		if(IsPanelIni())
		{
			freeBox3D.SetActive(false);
			freeBoxParentText.SetActive(false);
		}

		textBoxOpen.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_62");
		textBoxOpen.gameObject.SetActive(true);

		boxInfoBtt.SetActive(true);

		textBoxOpen.GetComponent<TweenPosition>().ResetToBeginning();
		textBoxOpen.GetComponent<TweenPosition>().PlayForward();

		textBoxClose.gameObject.SetActive(false);
		textBoxItem.gameObject.SetActive(false);

		textRewardClItem.gameObject.SetActive(false);
		textRewardClDesc.gameObject.SetActive(false);
		textRewardClNum.gameObject.SetActive(false);

		cameraItemBox.SetActive(true);

		boxOpened = false;
		boxEnded = false;
		boxItemsGiven = false;
		boxOpenSoundDone = false;
		boxOpenSoundItemDone = false;

		box.SetActive(true);
		// Playing Open, setting it to time 0, sampling and stopping applies the closed pose at
		// once before Idle starts looping.
		Animation boxAnim = box.GetComponent<Animation>();
		boxAnim["Open"].normalizedTime = 0.0f;
		boxAnim.Play ("Open");
		boxAnim.Sample();
		boxAnim.Stop();
		boxAnim.Play ("Idle");

		boxParticles.SetActive(false);
		boxInParticles.SetActive(false);

		boxItemBack.SetActive(false);
		boxItemBack2.SetActive(false);

		// Every item display is switched off, including each car and skin entry, so nothing from
		// an earlier reward stays visible.
		boxImpulse.SetActive(false);
		boxShield.SetActive(false);
		boxFullMultiply.SetActive(false);
		boxCoin.SetActive(false);
		boxBill.SetActive(false);
		boxPackCoin.SetActive(false);
		boxPackBill.SetActive(false);
		
		for(int i = 0; i < boxCar.Length; i++)
		{
			boxCar[i].SetActive(false);
		}
		
		for(int i = 0; i < boxSkin.Length; i++)
		{
			boxSkin[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows a daily mission reward directly as an already opened box: all five box flags are set
	/// to true, the box is hidden, and only the coin item and its amount text are shown.
	/// </summary>
	private void OpenPanelRewardDM()
	{
		boxInfoBtt.SetActive(false);

		textBoxOpen.gameObject.SetActive(false);
		
		textBoxClose.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_114");
		textBoxClose.gameObject.SetActive(true);

		textBoxItem.text = DailyMission.instance.GetReward().amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_59");
		textBoxItem.gameObject.SetActive(true);

		textRewardClItem.gameObject.SetActive(false);
		textRewardClDesc.gameObject.SetActive(false);
		textRewardClNum.gameObject.SetActive(false);
		
		cameraItemBox.SetActive(true);

		boxOpened = true;
		boxEnded = true;
		boxItemsGiven = true;
		boxOpenSoundDone = true;
		boxOpenSoundItemDone = true;

		box.SetActive(false);
		boxParticles.SetActive(true);
		boxInParticles.SetActive(false);

		boxItemBack.SetActive(true);
		boxItemBack2.SetActive(true);
		
		boxImpulse.SetActive(false);
		boxShield.SetActive(false);
		boxFullMultiply.SetActive(false);
		boxCoin.SetActive(true);
		boxBill.SetActive(false);
		boxPackCoin.SetActive(false);
		boxPackBill.SetActive(false);
		
		for(int i = 0; i < boxCar.Length; i++)
		{
			boxCar[i].SetActive(false);
		}
		
		for(int i = 0; i < boxSkin.Length; i++)
		{
			boxSkin[i].SetActive(false);
		}

		// Records when this reward view opened, starting from the same moment the box sequence
		// would reach after opening.
		boxOpenTime = Time.time;
	}
}
