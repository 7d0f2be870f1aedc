/*
 * Runs the gameplay side of the UI. It opens and resets the play panel, starts and leaves a run,
 * and plays the end-of-race sequence of modal panels followed by a count-up of score, coins and
 * bills. It also drives the pause button, the total labels, the tutorial elements, the icon
 * highlight tweens, the score multiplier label, a sliding mission HUD and the timer bars of four
 * power-ups. The HUD shares showingHud, hubTime and hubHeightAnchor between the Show methods and
 * UpdateHud. Each power-up keeps an enable flag, a starting duration and references to one of
 * three item slots. UpdateHud and the Update power-up methods move one step per call, so they have
 * to be called repeatedly to animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlleTro;
using ArabicSupport;

public partial class GUIController : MonoBehaviour 
{
	/// <summary>
	/// Puts the play panel into its idle look. The icon scale tweens are disabled, and every spark
	/// has its position tween rewound and is hidden. The sprite masks over the three item-slot
	/// sparks are turned off; the power-up update methods turn a mask back on when they claim that
	/// slot.
	/// </summary>
	public void OpenPanelPlay()
	{
		HideAll();
		panelPlay.SetActive(true);

		coinIcon.GetComponent<TweenScale>().enabled = false;
		billIcon.GetComponent<TweenScale>().enabled = false;
		collectIcon.GetComponent<TweenScale>().enabled = false;

		billIconSpark.GetComponent<TweenPosition>().ResetToBeginning();
		billIconSpark.SetActive(false);
		
		collectIconSpark.GetComponent<TweenPosition>().ResetToBeginning();
		collectIconSpark.SetActive(false);

		icon3Spark.GetComponentInParent<SpriteMask>().enabled = false;
		icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
		icon3Spark.SetActive(false);

		icon2Spark.GetComponentInParent<SpriteMask>().enabled = false;
		icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
		icon2Spark.SetActive(false);

		icon1Spark.GetComponentInParent<SpriteMask>().enabled = false;
		icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
		icon1Spark.SetActive(false);
		
		AlleTro.Bridge.logScreenGoogleAnalytics("Gameplay");
	}

	/// <summary>
	/// Uses activeInHierarchy, so this reports false while any parent of the panel is inactive,
	/// even if the panel itself is set active.
	/// </summary>
	public bool IsPanelPlay()
	{
		return panelPlay.activeInHierarchy;
	}

	public void Play()
	{
		HideAll();
		// The current run is ended on GameController before the Play coroutine is restarted below.
		GameController.instace.EndPlaying();
		// Any running Play coroutine is stopped before a fresh one starts, so a retry never leaves
		// two Play loops running at once. Only a coroutine started by name can be stopped by name.
		GameController.instace.StopCoroutine("Play");
		GameController.instace.StartCoroutine("Play");
	}

	/// <summary>
	/// Prepares the HUD for a new run. It opens the play panel, hides the consumables, both mission
	/// HUDs and the three item bars, and refreshes the multiplier label. The pause button stays
	/// disabled here, so something else must call EnablePauseBtt. Score, coin and bill counters
	/// start at 0, the collect counter starts at "0/0", and the daily and collect missions then
	/// check their timers.
	/// </summary>
	public void StartPlaying()
	{
		OpenPanelPlay();
		HideConsumiblesBtt();
		panelConsumibles.SetActive(false);
		missionRewardHub.gameObject.SetActive(false);
		dailyMissionHub.gameObject.SetActive(false);
		DisablePauseBtt();
		ShowScoreReward();
		HideHud();
		GameController.instace.TutorialHide();
		
		textAdd.gameObject.SetActive(false);
		
		HideItemBar(itemBar1.transform, itemIcon1, itemNumber1);
		HideItemBar(itemBar2.transform, itemIcon2, itemNumber2);
		HideItemBar(itemBar3.transform, itemIcon3, itemNumber3);
		
		score.text = string.Empty + 0;
		coins.text = string.Empty + 0;
		bills.text = string.Empty + 0;
		collects.text = "0/0";
		
		DailyMission.instance.CheckTimeDailyMission();
		CollectMission.instance.CheckTimeCollectMission();
	}

	/// <summary>
	/// The countdown is aborted only when one is running. Stopping "Score" silences the looping
	/// count-up sound that EndRace plays, in case the run is stopped mid-count.
	/// </summary>
	public void StopPlaying()
	{
		if (IsCountDownEnabled())
		{
			AbortCountDown();
		}

		SoundManager.Instance.Stop("Score");
		
		ShopCharacter.instance.Init();
	}

	public void Home()
	{
		// Volume is restored to 1 on every return home, whatever value it had been given
		// elsewhere.
		AudioListener.volume = 1.0f;

		// During the tutorial, the EndTutorial coroutine is stopped by name on GameController and
		// the tutorial is reinitialised, so it starts over next time.
		if(GameController.instace.IsDoingTutorial())
		{
			GameController.instace.StopCoroutine("EndTutorial");
			GameController.instace.TutorialInit();
			
			goAnim.SetActive(false);
		}
		GameAttribute.gameAttribute.isPlaying = false;
		OpenPanelIni();
		GameController.instace.EndPlaying();
		SettingMaterial.instance.ResetCurve();
		// The bill totals are reloaded from saved data rather than from the run counters, and
		// mission attributes are saved before the pending daily reward check below.
		SetTotalBills(GameData.LoadBill());
		GameData.SaveMissionsAttributes();
		
		// The reward is handed out only once: when the daily mission is done but its reward has
		// not yet been given. EndRace uses the same test.
		if(DailyMission.instance.IsDailyMissionDone() && !DailyMission.instance.IsDailyMissionRewardDone())
		{
			DailyMission.instance.GiveReward();
		}
	}

	/// <summary>
	/// A coroutine that shows a fixed chain of modal steps, each held until its panel closes: the
	/// record panel, the box reward, the daily reward, the collect reward and the mission-group
	/// info. Then it opens the score panel and counts the run's totals up. Every wait yields
	/// WaitForFixedUpdate while timeScale is 0, and otherwise yields 0, which waits one frame.
	/// </summary>
	public IEnumerator EndRace()
	{
		HideAll();
		
		// Distance is truncated to int. The record panel appears only when this equals the stored
		// high score, and the same test later picks the high-score label colour.
		int score = (int)GameAttribute.gameAttribute.distance;
		if (score == GameData.LoadHighScore())
		{
			OpenPanelInfoRecord();
			while(IsPanelInfoRecord())
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
				}
				else
				{
					yield return 0;
				}
			}
		}
		
		// The loop also waits on the buy-box info panel, so opening it from the reward panel keeps
		// the sequence paused until both are closed.
		if (GameController.instace.magicBoxCount > 0)
		{
			OpenPanelReward(RewardType.Box);
			while(IsPanelReward() || IsPanelBuyBoxInfo())
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
				}
				else
				{
					yield return 0;
				}
			}
		}
		
		if(DailyMission.instance.IsDailyMissionDone() && !DailyMission.instance.IsDailyMissionRewardDone())
		{
			DailyMission.instance.GiveReward();
			// After GiveReward, the wait holds as long as a reward panel is open.
			while(IsPanelReward())
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
				}
				else
				{
					yield return 0;
				}
			}
		}
		
		if(CollectMission.instance.IsCollectMissionDone() && !CollectMission.instance.IsCollectMissionRewardDone())
		{
			CollectMission.instance.GiveReward();
			while(IsPanelReward())
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
				}
				else
				{
					yield return 0;
				}
			}
		}
		
		// The mission-group info appears when the current group differs from the race's group.
		// ChangeInfoMissionGroup runs as a separate coroutine on this component while this loop
		// waits for the panel to close.
		if(Missions.instance.GetMissionGroup() != Missions.instance.GetMissionGroupRace())
		{
			OpenPanelInfoMission();
			StartCoroutine(ChangeInfoMissionGroup());
			while(IsPanelInfoMission())
			{
				if (Time.timeScale == 0)
				{
					yield return new WaitForFixedUpdate();
				}
				else
				{
					yield return 0;
				}
			}
		}
		
		OpenPanelScore();

		if(score == GameData.LoadHighScore())
		{
			highScore.color = newHighScoreColor;
		}
		else
		{
			highScore.color = defHighScoreColor;
		}

		// The count-up runs only once per call. The outer loop then just keeps the coroutine alive
		// until GameController stops reporting playing.
		bool labelsUpdated = false;
		
		while(GameController.instace.IsPlaying())
		{			
			if(!labelsUpdated)
			{
				int ncoin = 0;
				int nbill = 0;
				int nscore = 0;
				// The starting totals are the saved balances minus this run's earnings, so the
				// total labels count from the pre-run balance up to the saved one. For example,
				// 1,250 saved and 250 earned starts the count at 1,000.
				int prevTotalCoins = GameData.LoadCoin() - GameAttribute.gameAttribute.coin;
				int prevTotalBills = GameData.LoadBill() - GameAttribute.gameAttribute.bill;

				// Each step is the value divided by 100, rounded up, so each counter needs about
				// 100 frames whatever its size. For example, 250 coins gives a step of 3 and 84
				// steps. A value of 0 gives a step of 0, but its condition is already false, so it
				// never keeps the loop going.
				int incScore = (int)Mathf.Ceil((float)GameAttribute.gameAttribute.distance / 100.0f);
				int incCoin = (int)Mathf.Ceil((float)GameAttribute.gameAttribute.coin / 100.0f);
				int incBill = (int)Mathf.Ceil((float)GameAttribute.gameAttribute.bill / 100.0f);

				SoundManager.Instance.Play("Score");

				// The count also stops as soon as GameController stops playing, and the exact
				// values are written afterwards.
				while((ncoin < GameAttribute.gameAttribute.coin || nbill < GameAttribute.gameAttribute.bill || nscore < GameAttribute.gameAttribute.distance) 
				       && GameController.instace.IsPlaying())
				{
					finalScore.text = string.Empty + nscore;
					finalCoins.text = string.Empty + ncoin;
					finalBills.text = string.Empty + nbill;

					SetTotalCoins(prevTotalCoins + ncoin);
					SetTotalBills(prevTotalBills + nbill);

					// Each counter steps while it is below its target. Otherwise it is pinned to
					// the target, so counters that finish early hold while the others keep going.
					if(nscore < GameAttribute.gameAttribute.distance)
					{
						nscore += incScore;
					}
					else
					{
						nscore = (int)GameAttribute.gameAttribute.distance;
					}

					if(ncoin < GameAttribute.gameAttribute.coin)
					{
						ncoin += incCoin;
					}
					else
					{
						ncoin = GameAttribute.gameAttribute.coin;
					}
					
					if(nbill < GameAttribute.gameAttribute.bill)
					{
						nbill += incBill;
					}
					else
					{
						nbill = GameAttribute.gameAttribute.bill;
					}
					
					if (Time.timeScale == 0)
					{
						yield return new WaitForFixedUpdate();
					}
					else
					{
						yield return 0;
					}
				}

				// The exact run values and saved totals are written after the loop, so the labels
				// are correct whether the count finished or was cut short.
				SoundManager.Instance.Stop("Score");

				finalScore.text = string.Empty + (int)GameAttribute.gameAttribute.distance;
				finalCoins.text = string.Empty + GameAttribute.gameAttribute.coin;
				finalBills.text = string.Empty + GameAttribute.gameAttribute.bill;

				SetTotalCoins(GameData.LoadCoin());
				SetTotalBills(GameData.LoadBill());

				// Logs the coins earned this run together with the new saved coin balance.
				AlleTro.Bridge.logEventGoogleAnalytics("CoinsBalanceChange", "Gameplay+" + GameAttribute.gameAttribute.coin.ToString(), GameData.LoadCoin().ToString());

				labelsUpdated = true;
			}

			if (Time.timeScale == 0)
			{
				yield return new WaitForFixedUpdate();
			}
			else
			{
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Besides enabling the button, every child UISprite is recoloured to the button's default
	/// colour; GetComponentsInChildren also includes the button's own object.
	/// </summary>
	public void EnablePauseBtt()
	{
		pauseBtt.isEnabled = true;
		foreach (UISprite sprite in pauseBtt.GetComponentsInChildren<UISprite>())
		{
			sprite.color = pauseBtt.defaultColor;
		}
	}

	/// <summary>
	/// Every child UISprite is recoloured to the button's disabled colour, mirroring
	/// EnablePauseBtt.
	/// </summary>
	public void DisablePauseBtt()
	{
		pauseBtt.isEnabled = false;
		foreach (UISprite sprite in pauseBtt.GetComponentsInChildren<UISprite>())
		{
			sprite.color = pauseBtt.disabledColor;
		}
	}

	/// <summary>
	/// Coins are written to every label in totalCoins and also to consTotalCoins; SetTotalBills has
	/// no such extra label.
	/// </summary>
	public void SetTotalCoins(int amount)
	{
		foreach (UILabel label in totalCoins)
		{
			label.text = string.Empty + amount;
		}
		
		consTotalCoins.text = string.Empty + amount;
	}

	public void SetTotalBills(int amount)
	{
		foreach (UILabel label in totalBills)
		{
			label.text = string.Empty + amount;
		}
	}

	public void EnableTutorial()
	{
		tutorial.SetActive(true);
	}

	public void DisableTutorial()
	{
		tutorial.SetActive(false);
	}
	
	public void EnableTutorialBack()
	{
		tutorialBack.enabled = true;
	}

	public void DisableTutorialBack()
	{
		tutorialBack.enabled = false;
	}

	public void EnableTutorialText(string text)
	{
		tutorialText.enabled = true;
		tutorialText.text = text;
	}

	public void DisableTutorialText()
	{
		tutorialText.enabled = false;
	}

	/// <summary>
	/// The tween is enabled first, because OpenPanelPlay disables it. It is then rewound, so
	/// repeated highlights restart from the beginning.
	/// </summary>
	public void HighlightCoinIcon()
	{
		coinIcon.GetComponent<TweenScale>().enabled = true;
		coinIcon.GetComponent<TweenScale>().ResetToBeginning();
		coinIcon.GetComponent<TweenScale>().PlayForward();
	}
	
	public void HighlightBillIcon()
	{
		billIcon.GetComponent<TweenScale>().enabled = true;
		billIcon.GetComponent<TweenScale>().ResetToBeginning();
		billIcon.GetComponent<TweenScale>().PlayForward();
		
		billIconSpark.SetActive(true);
		billIconSpark.GetComponent<TweenPosition>().ResetToBeginning();
		billIconSpark.GetComponent<TweenPosition>().PlayForward();
	}
	
	public void HighlightCollectIcon()
	{
		collectIcon.GetComponent<TweenScale>().enabled = true;
		collectIcon.GetComponent<TweenScale>().ResetToBeginning();
		collectIcon.GetComponent<TweenScale>().PlayForward();
		
		collectIconSpark.SetActive(true);
		collectIconSpark.GetComponent<TweenPosition>().ResetToBeginning();
		collectIconSpark.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// The label is hidden when the mission multiplier is at most 1 and no full multiply is active,
	/// or there is no player. A plain multiply alone does not show it while the mission multiplier
	/// is 1. Otherwise the value is the mission multiplier, doubled when multiply is active and
	/// multiplied by fullMultiplyValue under full multiply. For example, 3 × 2 × 5 shows "X30".
	/// </summary>
	public void ShowScoreReward()
	{
		if(Missions.instance.GetScoreMultiplyReward() <= 1 && (GameController.instace.GetPlayerController() == null || !GameController.instace.GetPlayerController().IsFullMultiplyActive()))
		{
			x2score.gameObject.SetActive(false);
		}
		else
		{
			x2score.gameObject.SetActive(true);
			
			int mult = Missions.instance.GetScoreMultiplyReward();
			
			if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsMultiplyActive())
			{
				mult *= 2;
			}
			
			if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsFullMultiplyActive())
			{
				mult *= GameController.instace.fullMultiplyValue;
			}
			
			x2score.text = "X" + mult;
			x2score.color = Color.white;
		}
	}

	/// <summary>
	/// Any HUD already showing is hidden. The reward HUD's height is taken from its current
	/// anchors, and it is placed with its top at hubMaxAnchorTop, keeping that height. hubTime is
	/// then stamped so UpdateHud can slide it in and later out. Each of the three markers shows
	/// only when its mission kind applies.
	/// </summary>
	public void ShowRewardHud(bool isDailyMission, bool isGPMission, bool isCollectMission)
	{
		HideHud();

		showingHud = missionRewardHub;
		hubHeightAnchor = showingHud.topAnchor.absolute - showingHud.bottomAnchor.absolute;
		
		showingHud.topAnchor.absolute = hubMaxAnchorTop;
		showingHud.bottomAnchor.absolute = hubMaxAnchorTop - hubHeightAnchor;
		
		showingHud.gameObject.SetActive(true);
		hubTime = Time.time;
		
		missionRewardDM.gameObject.SetActive(isDailyMission);
		missionRewardM.gameObject.SetActive(isGPMission);
		missionRewardCL.gameObject.SetActive(isCollectMission);
		
		rewardHubSpark.GetComponent<TweenPosition>().ResetToBeginning();
		rewardHubSpark.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// Uses the same placement and timing as ShowRewardHud, but on the daily mission HUD. It fills
	/// the four symbol texts and shows each done mark only for a symbol that is already collected.
	/// </summary>
	public void ShowSymbolsHud()
	{
		HideHud();
		
		showingHud = dailyMissionHub;
		hubHeightAnchor = showingHud.topAnchor.absolute - showingHud.bottomAnchor.absolute;
		
		showingHud.topAnchor.absolute = hubMaxAnchorTop;
		showingHud.bottomAnchor.absolute = hubMaxAnchorTop - hubHeightAnchor;
		
		showingHud.gameObject.SetActive(true);
		hubTime = Time.time;
		
		dailyMissionHubText1.text = DailyMission.instance.GetSymbol1();
		dailyMissionHubText2.text = DailyMission.instance.GetSymbol2();
		dailyMissionHubText3.text = DailyMission.instance.GetSymbol3();
		dailyMissionHubText4.text = DailyMission.instance.GetSymbol4();
		
		if(DailyMission.instance.GetSymbolDone1())
		{
			dailyMissionHubDone1.enabled = true;
		}
		else
		{
			dailyMissionHubDone1.enabled = false;
		}
		
		if(DailyMission.instance.GetSymbolDone2())
		{
			dailyMissionHubDone2.enabled = true;
		}
		else
		{
			dailyMissionHubDone2.enabled = false;
		}
		
		if(DailyMission.instance.GetSymbolDone3())
		{
			dailyMissionHubDone3.enabled = true;
		}
		else
		{
			dailyMissionHubDone3.enabled = false;
		}
		
		if(DailyMission.instance.GetSymbolDone4())
		{
			dailyMissionHubDone4.enabled = true;
		}
		else
		{
			dailyMissionHubDone4.enabled = false;
		}
		
		dailyHubSpark.GetComponent<TweenPosition>().ResetToBeginning();
		dailyHubSpark.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// Moves the shown HUD by hubDeltaAnchor per call. For the first 4 seconds after hubTime it
	/// moves down, clamping its top at hubMinAnchorTop; after that it moves up and hides once the
	/// top reaches hubMaxAnchorTop. With max 100, min 20 and delta 10, the top goes 90, 80 … 30,
	/// then clamps to 20. Later it climbs back to 100 and hides on the next call. Height is kept in
	/// every case.
	/// </summary>
	public void UpdateHud()
	{
		if(showingHud != null && showingHud.gameObject.activeInHierarchy)
		{
			if(Time.time - hubTime > 4.0f)
			{
				if(showingHud.topAnchor.absolute < hubMaxAnchorTop)
				{
					showingHud.topAnchor.absolute += hubDeltaAnchor;
					showingHud.bottomAnchor.absolute += hubDeltaAnchor;
				}
				else
				{
					HideHud();
				}
			}
			else
			{
				if((showingHud.topAnchor.absolute - hubDeltaAnchor) > hubMinAnchorTop)
				{
					showingHud.topAnchor.absolute -= hubDeltaAnchor;
					showingHud.bottomAnchor.absolute -= hubDeltaAnchor;
				}
				else
				{
					showingHud.topAnchor.absolute = hubMinAnchorTop;
					showingHud.bottomAnchor.absolute = hubMinAnchorTop - hubHeightAnchor;
				}
			}
		}
	}

	public void HideHud()
	{
		if(showingHud != null)
		{
			showingHud.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reacts on state change. On the first call with sprint active, the current timeSprint is
	/// stored as the full duration and a slot is picked from NumItemsWithTimeBarActive: more than 2
	/// gives slot 3, exactly 2 gives slot 2, and anything else gives slot 1. That slot gets the
	/// nitro icon, colours, spark texture and a full bar. Later calls show the remaining share, so
	/// 1.5 left of 6 gives 0.25. When sprint ends, the bar empties and the slot references go to
	/// UpdateBars by ref, so it can reassign which slot they point at.
	/// </summary>
	private void UpdateNitro()
	{
		if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsSprintActive())
		{
			if(!nitroEnable)
			{
				nitroTime = GameController.instace.GetPlayerController().timeSprint;
				nitroEnable = true;
				
				if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() > 2)
				{
					nitroIcon = itemIcon3;
					nitroBar = itemBar3;
					nitroBackground = itemBackground3;
					nitroForeground = itemForeground3;
					nitroNumber = itemNumber3;
					
					icon3Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon3Spark.SetActive(true);
					icon3Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkNitro;
					icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon3Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() == 2)
				{
					nitroIcon = itemIcon2;
					nitroBar = itemBar2;
					nitroBackground = itemBackground2;
					nitroForeground = itemForeground2;
					nitroNumber = itemNumber2;
					
					icon2Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon2Spark.SetActive(true);
					icon2Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkNitro;
					icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon2Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else
				{
					nitroIcon = itemIcon1;
					nitroBar = itemBar1;
					nitroBackground = itemBackground1;
					nitroForeground = itemForeground1;
					nitroNumber = itemNumber1;
					
					icon1Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon1Spark.SetActive(true);
					icon1Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkNitro;
					icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon1Spark.GetComponent<TweenPosition>().PlayForward();
				}
				
				// The icon, colours and empty number are set on whichever slot was picked above
				// before the bar is shown.
				nitroIcon.spriteName = nitroIconName;
				
				nitroBar.value = 1.0f;
				nitroBackground.color = nitroColorBack;
				nitroForeground.color = nitroColorFore;
				nitroNumber.text = string.Empty;
				ShowItemBar(nitroBar.transform, nitroIcon, nitroNumber);
			}
			else
			{
				nitroBar.value = GameController.instace.GetPlayerController().timeSprint / nitroTime;
			}
		}
		else if(nitroEnable)
		{
			nitroTime = 0.0f;
			nitroBar.value = 0.0f;
			nitroEnable = false;
			
			UpdateBars(itemBar1, itemBackground1, itemForeground1, itemIcon1, itemNumber1,
			           itemBar2, itemBackground2, itemForeground2, itemIcon2, itemNumber2,
			           itemBar3, itemBackground3, itemForeground3, itemIcon3, itemNumber3,
			           ref nitroBar, ref nitroBackground, ref nitroForeground, ref nitroIcon, ref nitroNumber);
		}
	}

	/// <summary>
	/// Follows the same slot pattern as UpdateNitro, but magnet counts as active whenever
	/// timeMagnet is above 0, rather than through a query method on the player.
	/// </summary>
	private void UpdateMagnet()
	{
		if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().timeMagnet > 0)
		{
			if(!magnetEnable)
			{
				magnetTime = GameController.instace.GetPlayerController().timeMagnet;
				magnetEnable = true;
				
				if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() > 2)
				{
					magnetIcon = itemIcon3;
					magnetBar = itemBar3;
					magnetBackground = itemBackground3;
					magnetForeground = itemForeground3;
					magnetNumber = itemNumber3;
					
					icon3Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon3Spark.SetActive(true);
					icon3Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMagnet;
					icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon3Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() == 2)
				{
					magnetIcon = itemIcon2;
					magnetBar = itemBar2;
					magnetBackground = itemBackground2;
					magnetForeground = itemForeground2;
					magnetNumber = itemNumber2;
					
					icon2Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon2Spark.SetActive(true);
					icon2Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMagnet;
					icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon2Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else
				{
					magnetIcon = itemIcon1;
					magnetBar = itemBar1;
					magnetBackground = itemBackground1;
					magnetForeground = itemForeground1;
					magnetNumber = itemNumber1;
					
					icon1Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon1Spark.SetActive(true);
					icon1Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMagnet;
					icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon1Spark.GetComponent<TweenPosition>().PlayForward();
				}
				
				magnetIcon.spriteName = magnetIconName;
				
				magnetBar.value = 1.0f;
				magnetBackground.color = magnetColorBack;
				magnetForeground.color = magnetColorFore;
				magnetNumber.text = string.Empty;
				ShowItemBar(magnetBar.transform, magnetIcon, magnetNumber);
			}
			else
			{
				// The bar is the remaining magnet time over the time recorded when it started. For
				// example, 2 of 8 shows a quarter bar.
				magnetBar.value = GameController.instace.GetPlayerController().timeMagnet / magnetTime;
			}
		}
		else if(magnetEnable)
		{
			magnetTime = 0.0f;
			magnetBar.value = 0.0f;
			magnetEnable = false;
			
			UpdateBars(itemBar1, itemBackground1, itemForeground1, itemIcon1, itemNumber1,
			           itemBar2, itemBackground2, itemForeground2, itemIcon2, itemNumber2,
			           itemBar3, itemBackground3, itemForeground3, itemIcon3, itemNumber3,
			           ref magnetBar, ref magnetBackground, ref magnetForeground, ref magnetIcon, ref magnetNumber);
		}
	}

	/// <summary>
	/// Follows the same slot pattern as UpdateNitro for the score multiply, timed by timeMultiply.
	/// ShowScoreReward reads the same IsMultiplyActive state for the multiplier label.
	/// </summary>
	private void UpdateMultScore()
	{
		if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsMultiplyActive())
		{
			if(!multScoreEnable)
			{
				multScoreTime = GameController.instace.GetPlayerController().timeMultiply;
				multScoreEnable = true;
				
				if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() > 2)
				{
					multScoreIcon = itemIcon3;
					multScoreBar = itemBar3;
					multScoreBackground = itemBackground3;
					multScoreForeground = itemForeground3;
					multScoreNumber = itemNumber3;
					
					icon3Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon3Spark.SetActive(true);
					icon3Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMult;
					icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon3Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() == 2)
				{
					multScoreIcon = itemIcon2;
					multScoreBar = itemBar2;
					multScoreBackground = itemBackground2;
					multScoreForeground = itemForeground2;
					multScoreNumber = itemNumber2;
					
					icon2Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon2Spark.SetActive(true);
					icon2Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMult;
					icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon2Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else
				{
					multScoreIcon = itemIcon1;
					multScoreBar = itemBar1;
					multScoreBackground = itemBackground1;
					multScoreForeground = itemForeground1;
					multScoreNumber = itemNumber1;
					
					icon1Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon1Spark.SetActive(true);
					icon1Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkMult;
					icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon1Spark.GetComponent<TweenPosition>().PlayForward();
				}
				
				multScoreIcon.spriteName = multScoreIconName;
				
				multScoreBar.value = 1.0f;
				multScoreBackground.color = multScoreColorBack;
				multScoreForeground.color = multScoreColorFore;
				multScoreNumber.text = string.Empty;
				ShowItemBar(multScoreBar.transform, multScoreIcon, multScoreNumber);
			}
			else
			{
				multScoreBar.value = GameController.instace.GetPlayerController().timeMultiply / multScoreTime;
			}
		}
		else if(multScoreEnable)
		{
			multScoreTime = 0.0f;
			multScoreBar.value = 0.0f;
			multScoreEnable = false;
			
			UpdateBars(itemBar1, itemBackground1, itemForeground1, itemIcon1, itemNumber1,
			           itemBar2, itemBackground2, itemForeground2, itemIcon2, itemNumber2,
			           itemBar3, itemBackground3, itemForeground3, itemIcon3, itemNumber3,
			           ref multScoreBar, ref multScoreBackground, ref multScoreForeground, ref multScoreIcon, ref multScoreNumber);
		}
	}

	/// <summary>
	/// Follows the same slot pattern as UpdateNitro for impulse, timed by timeImpulse. Unlike the
	/// other power-ups, its slot number shows how many impulses are owned.
	/// </summary>
	private void UpdateImpulse()
	{
		if(GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsImpulseActive())
		{
			if(!impulseEnable)
			{
				impulseTime = GameController.instace.GetPlayerController().timeImpulse;
				impulseEnable = true;
				
				if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() > 2)
				{
					impulseIcon = itemIcon3;
					impulseBar = itemBar3;
					impulseBackground = itemBackground3;
					impulseForeground = itemForeground3;
					impulseNumber = itemNumber3;
					
					icon3Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon3Spark.SetActive(true);
					icon3Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkImpulse;
					icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon3Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else if(GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() == 2)
				{
					impulseIcon = itemIcon2;
					impulseBar = itemBar2;
					impulseBackground = itemBackground2;
					impulseForeground = itemForeground2;
					impulseNumber = itemNumber2;
					
					icon2Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon2Spark.SetActive(true);
					icon2Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkImpulse;
					icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon2Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else
				{
					impulseIcon = itemIcon1;
					impulseBar = itemBar1;
					impulseBackground = itemBackground1;
					impulseForeground = itemForeground1;
					impulseNumber = itemNumber1;
					
					icon1Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon1Spark.SetActive(true);
					icon1Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkImpulse;
					icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon1Spark.GetComponent<TweenPosition>().PlayForward();
				}
				
				impulseIcon.spriteName = impulseIconName;
				
				impulseBar.value = 1.0f;
				impulseBackground.color = impulseColorBack;
				impulseForeground.color = impulseColorFore;

				
				// The owned count is shown only when above 0; at 0 the number label is left empty,
				// as for the other power-ups.
				if(ShopCharacter.instance.GetImpulsesOwned() > 0)
				{
					impulseNumber.text = string.Empty + ShopCharacter.instance.GetImpulsesOwned();
				}
				else
				{
					impulseNumber.text = string.Empty;
				}
				
				ShowItemBar(impulseBar.transform, impulseIcon, impulseNumber);
			}
			else
			{
				// The bar is the remaining impulse time over the time captured when impulse began,
				// so it falls from 1 toward 0.
				impulseBar.value = GameController.instace.GetPlayerController().timeImpulse / impulseTime;
			}
		}
		else if(impulseEnable)
		{
			impulseTime = 0.0f;
			impulseBar.value = 0.0f;
			impulseEnable = false;
			
			UpdateBars(itemBar1, itemBackground1, itemForeground1, itemIcon1, itemNumber1,
			           itemBar2, itemBackground2, itemForeground2, itemIcon2, itemNumber2,
			           itemBar3, itemBackground3, itemForeground3, itemIcon3, itemNumber3,
			           ref impulseBar, ref impulseBackground, ref impulseForeground, ref impulseIcon, ref impulseNumber);
		}
	}
}
