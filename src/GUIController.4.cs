/*
 * Drives the mission and shop panels of an NGUI interface, reading state from the Missions,
 * DailyMission, CollectMission and GameData singletons and writing it into labels, sprites,
 * progress bars and 3D reward objects. The open methods follow one pattern: rewind every tab
 * button and spark tween, play only the selected one forward and disable the rest, then refresh
 * the panel's contents. Reward amounts are hidden and shown again after half a second of unscaled
 * time by coroutines that poll on fixed updates while timeScale is 0. The GUI update methods place
 * 3D rewards over their 2D backgrounds with Set3D and refresh countdown text only while the
 * matching panel is shown.
 */
using UnityEngine;
using System.Collections;

public partial class GUIController : MonoBehaviour {

	/// <summary>
	/// MISSION COLLECT
	/// </summary>

	public void OpenPanelMissionCollect(){
		// Runs before UpdateCollectMission at the end of this method, so the refreshed panel
		// reflects whatever this check changes.
		CollectMission.instance.CheckTimeCollectMission ();
		panelMissionGP.SetActive (false);
		panelMissionDaily.SetActive (false);
		panelMissionCollect.SetActive (true);

		/* POSITION */
		buyMissionGpBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		// All three tab tweens are rewound; the two other tabs are then disabled so they stay at
		// their starting values while only the collect tab plays.
		buyMissionDailyBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyMissionCollectBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyMissionGpBtt.GetComponent<TweenPosition> ().enabled = false;
		buyMissionDailyBtt.GetComponent<TweenPosition> ().enabled = false;
		buyMissionCollectBtt.GetComponent<TweenPosition> ().PlayForward ();

		/* TWEEN SCALE */
		titleIconCL.GetComponent<TweenScale> ().ResetToBeginning ();
		titleIconCL.GetComponent<TweenScale> ().PlayForward ();
		// The scale is forced to zero right after PlayForward, so the element is not drawn at full
		// size in the frame before the tween first updates it.
		titleIconCL.GetComponent<TweenScale> ().transform.localScale = new Vector3(0f,0f,0f);

		titleTextCL.GetComponent<TweenScale> ().ResetToBeginning ();
		titleTextCL.GetComponent<TweenScale> ().PlayForward ();
		titleTextCL.GetComponent<TweenScale> ().transform.localScale = new Vector3(0f,0f,0f);

		timeCL.GetComponent<TweenScale> ().ResetToBeginning ();
		timeCL.GetComponent<TweenScale> ().PlayForward ();
		timeCL.GetComponent<TweenScale> ().transform.localScale = new Vector3(0f,0f,0f);

		titleDescCL.GetComponent<TweenScale> ().ResetToBeginning ();
		titleDescCL.GetComponent<TweenScale> ().PlayForward ();
		titleDescCL.GetComponent<TweenScale> ().transform.localScale = new Vector3(0f,0f,0f);

		// Each completion sprite's tween sits on its parent object, so the parent is reset, played
		// and zeroed.
		foreach (UISprite complete in completeCL) {
			complete.transform.parent.GetComponent<TweenScale> ().ResetToBeginning ();
			complete.transform.parent.GetComponent<TweenScale> ().PlayForward ();
			complete.transform.parent.GetComponent<TweenScale> ().transform.localScale = new Vector3(0f,0f,0f);
		}

		/* SPARKS */
		gpSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		dailySpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		weeklySpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		gpSpark.GetComponent<TweenPosition> ().enabled = false;
		dailySpark.GetComponent<TweenPosition> ().enabled = false;
		// Of the three sparks, only the weekly one plays for the collect tab.
		weeklySpark.GetComponent<TweenPosition> ().PlayForward ();

		UpdateCollectMission ();
		// Hides the reward amount labels and shows them again half a second later, while the scale
		// tweens above run.
		StartCoroutine (EnableCollectAmounts ());
		AlleTro.Bridge.logScreenGoogleAnalytics ("Collect Missions");
	}

	/// <summary>
	/// True only while the collect panel and all its parents are active.
	/// </summary>
	public bool IsPanelMissionCollect(){
		return panelMissionCollect.activeInHierarchy;
	}

	/// <summary>
	/// Hides both daily reward objects, then shows them again after half a second of unscaled time.
	/// </summary>
	public IEnumerator EnableDMRewards(){
		rewardDM1.SetActive(false);
		rewardDM2.SetActive(false);
		float t = Time.unscaledTime;
		// The wait runs half a second of unscaled time, so it also ends while timeScale is 0, when
		// it yields on fixed updates instead of frames.
		while(Time.unscaledTime - t < 0.5f){
			if(Time.timeScale == 0f){
				yield return new WaitForFixedUpdate();
			}else{
				yield return 0;
			}
		}
		rewardDM1.SetActive(true);
		rewardDM2.SetActive(true);
	}

	/// <summary>
	/// Same half-second wait as EnableDMRewards, but it toggles the UILabel components of
	/// amountRewardCL instead of whole objects.
	/// </summary>
	public IEnumerator EnableCollectAmounts(){
		for (int i = 0; i < amountRewardCL.Length; i++)
			amountRewardCL [i].enabled = false;
		float t = Time.unscaledTime;
		while(Time.unscaledTime - t < 0.5f){
			if(Time.timeScale == 0f){
				yield return new WaitForFixedUpdate();
			}else{
				yield return 0;
			}
		}
		for (int i = 0; i < amountRewardCL.Length; i++)
			amountRewardCL [i].enabled = true;
	}

	/****** MISSIONS *******/
	public IEnumerator ChangeMissionGroup(){
		// Every sprite in backMissionMM takes the scale of the first one and shrinks with it.
		Vector3 scaleIni = backMissionMM [0].transform.localScale;
		Vector3 scale = scaleIni;
		// Each step subtracts 0.2 on every axis, so a start scale of 1 takes about five steps.
		float dif = 0.2f;

		// The check comes before the subtraction, so the last scale applied is zero or slightly
		// below it; only then does the GP panel open.
		while(scale.x > 0) {
			if(Time.timeScale == 0f){
				yield return new WaitForFixedUpdate();
			}else{
				yield return 0;
			}
			// One step per frame, or per fixed update while paused, after the yield above.
			scale -= new Vector3 (dif, dif, dif);
			foreach(UISprite sp in backMissionMM){
				sp.transform.localScale = scale;
			}
		}
		OpenPanelMissionGP ();
	}

	/// <summary>
	/// Fills the two mission lists (the MM and GP sets) slot by slot and sets both progress bars to
	/// the share of missions done in the group.
	/// </summary>
	public void UpdateMissions(){
		// Kept as a float so the division at the end is not integer division.
		float numMissisonsDone = 0f;
		if (Missions.instance.AllMissionsDone ()) {
			// With every mission done, the current multiplier is shown; otherwise one more than it
			// is shown, e.g. 2 shows X3.
			rewardMissionsMM.text = "X" + Missions.instance.GetScoreMultiplyReward ();
			rewardMissionsGP.text = "X" + Missions.instance.GetScoreMultiplyReward ();
			for (int i = 0; i < Missions.instance.GetNumMissionsInGroup (); i++) {
				// Here GetFirstMissionInGroup is offset back by the group size, e.g. first 6 and
				// size 3 give indices 3, 4 and 5.
				int index = Missions.instance.GetFirstMissionInGroup () - Missions.instance.GetNumMissionsInGroup () + i;
				buyMissionLabelsMM [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
				buyMissionLabelsMM [i].color = new Color (0.8f, 0.8f, 0.8f, 1f);
				buyMissionButtons [i].gameObject.SetActive (false);
				arrowMissionsMM [i].spriteName = arrowCompleteSprite;
				numberArrowMissionsMM [i].text = "" + (i + 1);
				completeMissionsMM [i].gameObject.SetActive (true);
				backMissionMM [i].color = new Color(0.2f, 0.2f, 0.2f, 1f);

				missionLabelsGP [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
				// The GP label is two-thirds the width of its background, e.g. 300 gives 200, and
				// takes the background's full height.
				missionLabelsGP [i].width = (int)(backMissionGP [i].width / 1.5f);
				missionLabelsGP [i].height = backMissionGP [i].height;
				missionLabelsGP [i].color = new Color(0.8f, 0.8f, 0.8f, 0.2f);
				arrowMissionsGP [i].spriteName = arrowCompleteSprite;
				numberArrowMissionsGP [i].text = "" + (i + 1);
				completeMissionsGP [i].gameObject.SetActive (true);
				backMissionGP [i].color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
			}
			// Counts every slot as done, which fills both bars.
			numMissisonsDone = Missions.instance.GetNumMissionsInGroup ();
		} else {
			rewardMissionsMM.text = "X" + (Missions.instance.GetScoreMultiplyReward () + 1);
			rewardMissionsGP.text = "X" + (Missions.instance.GetScoreMultiplyReward () + 1);
			for (int i = 0; i < Missions.instance.GetNumMissionsInGroup (); i++) {
				// Slots map to consecutive missions starting at the group's first index.
				int index = Missions.instance.GetFirstMissionInGroup () + i;
				// Completion is read per mission from GameData; done slots get the grey, ticked
				// style and lose their buy button.
				if (GameData.LoadMissionDone (index)) {
					buyMissionLabelsMM [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
					buyMissionLabelsMM [i].color = new Color (0.8f, 0.8f, 0.8f, 1f);
					buyMissionButtons [i].gameObject.SetActive (false);
					arrowMissionsMM [i].spriteName = arrowCompleteSprite;
					numberArrowMissionsMM [i].text = "" + (i + 1);
					completeMissionsMM [i].gameObject.SetActive (true);
					backMissionMM [i].color = new Color(0.2f, 0.2f, 0.2f, 1f);

					missionLabelsGP [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
					missionLabelsGP [i].width = (int)(backMissionGP [i].width / 1.5f);
					missionLabelsGP [i].height = backMissionGP [i].height;
					missionLabelsGP [i].color = new Color(0.8f, 0.8f, 0.8f, 0.2f);
					arrowMissionsGP [i].spriteName = arrowCompleteSprite;
					numberArrowMissionsGP [i].text = "" + (i + 1);
					completeMissionsGP [i].gameObject.SetActive (true);
					backMissionGP [i].color = new Color(0.2f, 0.2f, 0.2f, 0.6f);
					numMissisonsDone += 1f;
				} else {
					// Prices are looked up by the global mission index, not by the slot number.
					buyMissionPrices [i].text = "" + ShopCharacter.instance.missionPrice [index];
					buyMissionPrices [i].color = Color.white;
					buyMissionLabelsMM [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
					buyMissionLabelsMM [i].color = Color.white;
					buyMissionButtons [i].gameObject.SetActive (true);
					buyMissionIconsMM [i].color = Color.white;
					arrowMissionsMM [i].spriteName = arrowIncompleteSprite;
					numberArrowMissionsMM [i].text = "" + (i + 1);
					completeMissionsMM [i].gameObject.SetActive (false);
					backMissionMM [i].color = new Color(0.6f, 0.6f, 0.6f, 1f);

					missionLabelsGP [i].GetComponent<I2.Loc.Localize> ().SetTerm (Missions.instance.GetKey (index), "");
					missionLabelsGP [i].width = (int)(backMissionGP [i].width / 1.5f);
					missionLabelsGP [i].height = backMissionGP [i].height;
					missionLabelsGP [i].color = Color.white;
					arrowMissionsGP [i].spriteName = arrowIncompleteSprite;
					numberArrowMissionsGP [i].text = "" + (i + 1);
					completeMissionsGP [i].gameObject.SetActive (false);
					backMissionGP [i].color = new Color(0.6f, 0.6f, 0.6f, 1f);
				}
			}
		}
		// Done divided by group size, e.g. 2 of 3 gives about 0.667; a group size of 0 would give
		// NaN here.
		progressBarMissionsMM.value = numMissisonsDone / Missions.instance.GetNumMissionsInGroup ();
		progressBarMissionsGP.value = numMissisonsDone / Missions.instance.GetNumMissionsInGroup ();
	}

	/// <summary>
	/// Keeps two mirrored symbol sets in step: the DM set and the DM2 set, whose timer
	/// UpdateDailyMissionGUI refreshes on the pause panel.
	/// </summary>
	public void UpdateDailyMission(){
		// Three states: done and claimed shows zeros, grey labels, no ticks and the timer; done
		// but unclaimed shows the symbols with every tick and hides the timer; not done shows each
		// symbol's own tick and the timer.
		if (DailyMission.instance.IsDailyMissionDone ()) {
			if (DailyMission.instance.IsDailyMissionRewardDone ()) {
				symbolDMLabel1.text = "0";
				symbolDMLabel2.text = "0";
				symbolDMLabel3.text = "0";
				symbolDMLabel4.text = "0";
				symbolDMLabel1.color = Color.gray;
				symbolDMLabel2.color = Color.gray;
				symbolDMLabel3.color = Color.gray;
				symbolDMLabel4.color = Color.gray;
				symbolDMComplete1.enabled = false;
				symbolDMComplete2.enabled = false;
				symbolDMComplete3.enabled = false;
				symbolDMComplete4.enabled = false;
				timeDM.gameObject.SetActive (true);

				symbolDM2Label1.text = "0";
				symbolDM2Label2.text = "0";
				symbolDM2Label3.text = "0";
				symbolDM2Label4.text = "0";
				symbolDM2Label1.color = Color.gray;
				symbolDM2Label2.color = Color.gray;
				symbolDM2Label3.color = Color.gray;
				symbolDM2Label4.color = Color.gray;
				symbolDM2Complete1.enabled = false;
				symbolDM2Complete2.enabled = false;
				symbolDM2Complete3.enabled = false;
				symbolDM2Complete4.enabled = false;
				timeDM2.gameObject.SetActive (true);
			} else {
				symbolDMLabel1.text = DailyMission.instance.GetSymbol1 ();
				symbolDMLabel2.text = DailyMission.instance.GetSymbol2 ();
				symbolDMLabel3.text = DailyMission.instance.GetSymbol3 ();
				symbolDMLabel4.text = DailyMission.instance.GetSymbol4 ();
				symbolDMLabel1.color = Color.white;
				symbolDMLabel2.color = Color.white;
				symbolDMLabel3.color = Color.white;
				symbolDMLabel4.color = Color.white;
				symbolDMComplete1.enabled = true;
				symbolDMComplete2.enabled = true;
				symbolDMComplete3.enabled = true;
				symbolDMComplete4.enabled = true;
				timeDM.gameObject.SetActive (false);

				symbolDM2Label1.text = DailyMission.instance.GetSymbol1 ();
				symbolDM2Label2.text = DailyMission.instance.GetSymbol2 ();
				symbolDM2Label3.text = DailyMission.instance.GetSymbol3 ();
				symbolDM2Label4.text = DailyMission.instance.GetSymbol4 ();
				symbolDM2Label1.color = Color.white;
				symbolDM2Label2.color = Color.white;
				symbolDM2Label3.color = Color.white;
				symbolDM2Label4.color = Color.white;
				symbolDM2Complete1.enabled = true;
				symbolDM2Complete2.enabled = true;
				symbolDM2Complete3.enabled = true;
				symbolDM2Complete4.enabled = true;
				timeDM2.gameObject.SetActive (false);
			}
		} else {
			symbolDMLabel1.text = DailyMission.instance.GetSymbol1 ();
			symbolDMLabel2.text = DailyMission.instance.GetSymbol2 ();
			symbolDMLabel3.text = DailyMission.instance.GetSymbol3 ();
			symbolDMLabel4.text = DailyMission.instance.GetSymbol4 ();
			symbolDMLabel1.color = Color.white;
			symbolDMLabel2.color = Color.white;
			symbolDMLabel3.color = Color.white;
			symbolDMLabel4.color = Color.white;

			symbolDM2Label1.text = DailyMission.instance.GetSymbol1 ();
			symbolDM2Label2.text = DailyMission.instance.GetSymbol2 ();
			symbolDM2Label3.text = DailyMission.instance.GetSymbol3 ();
			symbolDM2Label4.text = DailyMission.instance.GetSymbol4 ();
			symbolDM2Label1.color = Color.white;
			symbolDM2Label2.color = Color.white;
			symbolDM2Label3.color = Color.white;
			symbolDM2Label4.color = Color.white;

			// Each symbol's tick follows its own done flag and is set the same way in both sets.
			if (DailyMission.instance.GetSymbolDone1 ()) {
				symbolDMComplete1.enabled = true;
				symbolDM2Complete1.enabled = true;
			} else {
				symbolDMComplete1.enabled = false;
				symbolDM2Complete1.enabled = false;
			}

			if (DailyMission.instance.GetSymbolDone2 ()) {
				symbolDMComplete2.enabled = true;
				symbolDM2Complete2.enabled = true;
			} else {
				symbolDMComplete2.enabled = false;
				symbolDM2Complete2.enabled = false;
			}

			if (DailyMission.instance.GetSymbolDone3 ()) {
				symbolDMComplete3.enabled = true;
				symbolDM2Complete3.enabled = true;
			} else {
				symbolDMComplete3.enabled = false;
				symbolDM2Complete3.enabled = false;
			}

			if (DailyMission.instance.GetSymbolDone4 ()) {
				symbolDMComplete4.enabled = true;
				symbolDM2Complete4.enabled = true;
			} else {
				symbolDMComplete4.enabled = false;
				symbolDM2Complete4.enabled = false;
			}
			timeDM.gameObject.SetActive (true);
			timeDM2.gameObject.SetActive (true);
		}
		// Refreshes the reward strip and the pause preview after the symbols.
		UpdateDailyMissionReward ();
	}

	public void UpdateDailyMissionReward(){
		UpdateDailyMissionRewardMM ();
		UpdateDailyMissionRewardPause ();
	}

	/// <summary>
	/// Colours and labels the daily reward strip by comparing each slot index to the saved reward
	/// day: earlier slots are past, the saved day is today, and later slots are still to come.
	/// </summary>
	public void UpdateDailyMissionRewardMM(){
		int day = GameData.LoadDailyMissionReward ();

		/* COLORES */
		for (int i = 0; i < DailyMission.instance.rewards.Length; i++) {
			// Full white marks days still to come or today before it is claimed; half grey marks
			// past days and today once claimed.
			Color iconDark = new Color(1f, 1f, 1f, 1f);
			Color iconLight = new Color(0.5f, 0.5f, 0.5f, 1f);

			// Every day label except the last reads either the TEXTO_85 term (today) or the
			// TEXTO_86 term with the day number and a colon; the last one ends in "+".
			if (i < dayDM.Length - 1) {
				UILabel dayDMtemp = dayDM [i];
				if (i == day) {
					dayDMtemp.text = Missions.instance.GetLanguageSource ().GetTermTranslation ("TEXTOS/TEXTO_85");
				} else {
					dayDMtemp.text = Missions.instance.GetLanguageSource ().GetTermTranslation ("TEXTOS/TEXTO_86") + " " + (i + 1) + ":";
				}
			} else {
				dayDM [i].text = Missions.instance.GetLanguageSource ().GetTermTranslation ("TEXTOS/TEXTO_86") + " " + (i + 1) + "+";
			}

			if (i < rewardDM.Length) {
				UILabel rewardDMtemp = rewardDM [i];
				// The last reward label shows the TEXTO_95 term instead of an amount.
				if (i < rewardDM.Length - 1) {
					rewardDMtemp.text = DailyMission.instance.rewards [i].amount.ToString ();
				} else {
					rewardDMtemp.text = Missions.instance.GetLanguageSource ().GetTermTranslation ("TEXTOS/TEXTO_95");
				}
			}
				
			if (i < iconDM.Length) {
				UISprite iconDMtemp = iconDM [i];
				if (i == day) {
					// Today only counts as passed once the mission is both done and its reward
					// claimed.
					if (DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone ()) {
						iconDMtemp.color = iconLight;
					} else {
						iconDMtemp.color = iconDark;
					}
				} else if (i > day) {
					iconDMtemp.color = iconDark;
				} else {
					iconDMtemp.color = iconLight;
				}
			}

			if (i < completeDM.Length) {
				UISprite completeDMtemp = completeDM [i];
				if (i == day) {
					if (DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone ()) {
						completeDMtemp.gameObject.SetActive (true);
					} else {
						completeDMtemp.gameObject.SetActive (false);
					}
				} else if (i > day) {
					completeDMtemp.gameObject.SetActive (false);
				} else {
					completeDMtemp.gameObject.SetActive (true);
				}
			}

			if (i < currentDM.Length) {
				UISprite currentDMtemp = currentDM [i];
				// The current-day marker shows only on today while its reward is not yet claimed.
				if (i == day && !(DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone ())) {
					currentDMtemp.gameObject.SetActive (true);
				} else {
					currentDMtemp.gameObject.SetActive (false);
				}
			}
				
			// Done marks cover every earlier day, plus today once it is claimed.
			if (i < doneDM.Length) {
				UISprite doneDMtemp = doneDM [i];
				if (i == day) {
					if (DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone ()) {
						doneDMtemp.gameObject.SetActive (true);
					} else {
						doneDMtemp.gameObject.SetActive (false);
					}
				} else if (i < day) {
					doneDMtemp.gameObject.SetActive (true);
				} else {
					doneDMtemp.gameObject.SetActive (false);
				}
			}

		}
	}

	/// <summary>
	/// Chooses which reward the pause panel previews: the second sprite and 3D object, or the first
	/// sprite with an amount.
	/// </summary>
	public void UpdateDailyMissionRewardPause(){
		int day = GameData.LoadDailyMissionReward ();

		// The && binds tighter than ||: the second reward shows when day is the last slot, or when
		// today is claimed and day is the second-last, e.g. with 7 slots day 6, or day 5 claimed.
		if (day == rewardDM.Length - 1 || (DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone ()) && day == rewardDM.Length - 2) {
			amountDMpause.text = "";
			rewardDMpause.spriteName = spriteRewardName2;
			reward3D.SetActive (false);
			reward23D.SetActive (true);
		} else {
			// Once today is claimed, the next day's amount is previewed; the bound on day keeps
			// day + 1 inside rewards.
			if (DailyMission.instance.IsDailyMissionDone () && DailyMission.instance.IsDailyMissionRewardDone () && day < DailyMission.instance.rewards.Length - 1) {
				amountDMpause.text = DailyMission.instance.rewards[day + 1].amount.ToString();
				rewardDMpause.spriteName = spriteRewardName1;
				reward3D.SetActive (true);
				reward23D.SetActive (false);
			}else{
				// Otherwise today's own amount is shown.
				amountDMpause.text = DailyMission.instance.rewards[day].amount.ToString();
				rewardDMpause.spriteName = spriteRewardName1;
				reward3D.SetActive (true);
				reward23D.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Only one panel is refreshed per call: the daily panel's timer and 3D rewards, or else the
	/// pause panel's timer.
	/// </summary>
	public void UpdateDailyMissionGUI(){
		if (IsPanelMissionDaily ()) {
			// The countdown is only written while its label is active, which UpdateDailyMission
			// decides.
			if (timeDM.gameObject.activeInHierarchy)
				timeDM.text = DailyMission.instance.GetTimeLeftStr ();
			Set3D (rewardDM1_Back.worldCenter, rewardDM1);
			Set3D (rewardDM2_Back.worldCenter, rewardDM2);
		} else {
			if (IsPanelPause () && timeDM2.gameObject.activeInHierarchy) {
				timeDM2.text = DailyMission.instance.GetTimeLeftStr ();
			}
		}
	}

	public void UpdateCollectMissionGUI(){
		if (IsPanelMissionCollect ()) {
			// Keeps each 3D object over its 2D background, for the title icon and each reward
			// slot.
			Set3D (titleIconCL_Back.worldCenter, titleIconCL_3D);
			for (int i = 0; i < rewardCL_3D.Length; i++)
				Set3D (rewardCL_Back [i].worldCenter, rewardCL_3D [i]);
		}
	}

	/// <summary>
	/// Sets each collect slot by its position relative to the current mission: current (done or
	/// not), earlier, or later.
	/// </summary>
	public void UpdateCollectMission(){
		/* TIME LEFT */
		timeCL.text = CollectMission.instance.GetTimeLeftStr();

		// The loop runs over CollectMission.instance.missions, and every per-slot array is indexed
		// in parallel with it.
		for (int i = 0; i < CollectMission.instance.missions.Length; i++) {

			/* MISSION INDICATORS */
			if(Missions.instance.GetLanguageSource() != null)
				indCL [i].text = Missions.instance.GetLanguageSource ().GetTermTranslation ("TEXTOS/TEXTO_91") + " " + (i + 1);


			if (i == CollectMission.instance.GetCurrentMission ()) {
				arrowCL [i].spriteName = arrowCLgreen;
				if (CollectMission.instance.IsCollectMissionDone ()) {
					//CURRENT MISSION (DONE)
					doneCL [i].gameObject.SetActive (true);

					// Only the current mission shows real progress, e.g. 4/10; earlier and later
					// slots show 0 over their target.
					amountCL [i].text = "" + CollectMission.instance.GetCurrentAmount () + "/" + CollectMission.instance.missions [i].amount;
					amountCL [i].color = Color.white;
					iconCL [i].color = Color.gray;

					rewardCL[i].color = Color.gray;
					rewardCL_3D [i].SetActive (false);
					amountRewardCL [i].text = "";
					rayosCL [i].gameObject.SetActive (false);

					// A finished slot shows either the complete or the incomplete mark, based on
					// IsMissionSucceed.
					if (CollectMission.instance.IsMissionSucceed (i)) {
						completeCL [i].gameObject.SetActive (true);
						incompleteCL [i].gameObject.SetActive (false);
					} else {
						completeCL [i].gameObject.SetActive (false);
						incompleteCL [i].gameObject.SetActive (true);
					}
				} else {
					//CURRENT MISSION (NOT DONE)
					doneCL [i].gameObject.SetActive (false);

					amountCL [i].text = "" + CollectMission.instance.GetCurrentAmount () + "/" + CollectMission.instance.missions [i].amount;
					amountCL [i].color = amountCLcolor;
					iconCL [i].color = Color.white;

					rewardCL [i].color = Color.white;
					// The reward object, amount and rays stay visible only on slots not yet
					// finished.
					rewardCL_3D [i].SetActive (true);
					amountRewardCL [i].text = "X" + CollectMission.instance.missions [i].reward.amount.ToString ();
					rayosCL [i].gameObject.SetActive (true);

					completeCL [i].gameObject.SetActive (false);
					incompleteCL [i].gameObject.SetActive (false);
				}
			} else if (i < CollectMission.instance.GetCurrentMission ()) {
				arrowCL [i].spriteName = arrowCLgray;
				//PREVIOUS MISSION (DONE)
				doneCL [i].gameObject.SetActive (true);

				amountCL [i].text = "0/" + CollectMission.instance.missions [i].amount;
				amountCL [i].color = Color.white;
				iconCL [i].color = Color.gray;

				rewardCL[i].color = Color.gray;
				rewardCL_3D [i].SetActive (false);
				amountRewardCL [i].text = "";
				rayosCL [i].gameObject.SetActive (false);

				if (CollectMission.instance.IsMissionSucceed (i)) {
					completeCL [i].gameObject.SetActive (true);
					incompleteCL [i].gameObject.SetActive (false);
				} else {
					completeCL [i].gameObject.SetActive (false);
					incompleteCL [i].gameObject.SetActive (true);
				}
			} else {
				arrowCL [i].spriteName = arrowCLgray;
				//FUTURE MISSION
				doneCL [i].gameObject.SetActive (false);

				amountCL [i].text = "0/" + CollectMission.instance.missions [i].amount;
				amountCL [i].color = amountCLcolor;
				iconCL [i].color = Color.white;

				rewardCL[i].color = Color.white;
				rewardCL_3D [i].SetActive (true);
				amountRewardCL [i].text = "X" + CollectMission.instance.missions [i].reward.amount.ToString ();
				rayosCL [i].gameObject.SetActive (true);

				completeCL [i].gameObject.SetActive (false);
				incompleteCL [i].gameObject.SetActive (false);
			}
		}
	}

	/**** PANEL SHOP ****/
	public void OpenPanelShop(bool openCoins){
		// Leaving a running game hides the score camera and ends play before the shop opens.
		if (GameController.instace.IsPlaying ()) {
			cameraScore.SetActive (false);
			GameController.instace.EndPlaying ();
		}
		// Hides the other panels before showing the shop, then opens one tab.
		HideAll ();
		panelShop.SetActive (true);
		// True opens the coins tab; false opens the consumables tab.
		if(openCoins)
			OpenPanelCoins ();
		else
			OpenPanelBuyConsum ();
	}

	public bool IsPanelShop(){
		return panelShop.activeInHierarchy;
	}

	public void OpenPanelCoins(){
		// Coin and bill values are set before the panel is shown.
		SetCoinsAndBills ();
		panelCoins.SetActive (true);
		panelBills.SetActive (false);
		panelBuyConsum.SetActive (false);
		panelBuyBox.SetActive (false);
		buyCoinsBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyBillsBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyConsumBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyBoxBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyCoinsBtt.GetComponent<TweenPosition> ().PlayForward ();
		buyBillsBtt.GetComponent<TweenPosition> ().enabled = false;
		buyConsumBtt.GetComponent<TweenPosition> ().enabled = false;
		buyBoxBtt.GetComponent<TweenPosition> ().enabled = false;
		// The loop runs over coins3D, and buyCoinsBacks is indexed in parallel with it, placing
		// each 3D coin over its button background.
		for (int i = 0; i < coins3D.Length; i++) {
			Set3D (buyCoinsBacks [i].worldCenter, coins3D [i]);
		}

		consumSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		boxSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		coinSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		billSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		consumSpark.GetComponent<TweenPosition> ().enabled = false;
		boxSpark.GetComponent<TweenPosition> ().enabled = false;
		billSpark.GetComponent<TweenPosition> ().enabled = false;
		// Only the coin spark plays; the other three are rewound and disabled.
		coinSpark.GetComponent<TweenPosition> ().PlayForward ();

		// Logs the screen name to Google Analytics through the bridge.
		AlleTro.Bridge.logScreenGoogleAnalytics ("Buy Coins");
	}
	/// <summary>
	/// True only while the coins panel and all its parents are active.
	/// </summary>
	public bool IsPanelCoins(){
		return panelCoins.activeInHierarchy;
	}
}
