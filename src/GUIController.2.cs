/*
 * Part of the GUIController behaviour: it covers the startup of the menus, the in-game HUD
 * refresh, showing and hiding panels, position-tween setup, the main menu and the car/skin shop
 * panels. Start caches camera, anchor and colour values and then launches WaitLoading, which polls
 * PatternSystem until loading finishes, sets up tweens and opens the main menu. Update refreshes
 * the HUD while a run is playing, and otherwise drives the shop panels through UpdatePanelPlayer,
 * UpdatePanelSkin and UpdatePanelCar. OpenPanelIni and OpenPanelPlayer call HideAll before
 * enabling their own panel. The rotation parameter t is advanced only in UpdatePanelPlayer and is
 * also read by UpdatePanelCar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;
using Parse;
using Parse.Unity;
using AlleTro;

public partial class GUIController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		//log install analytic event
		if (GameData.IsFirstLoad()) {
			// The install event is sent only when GameData reports a first load; the LoadScreen
			// event below is sent on every start.
			AlleTro.Bridge.logEventGoogleAnalytics ("Install", "-", "-");
		}
		//log loadscreen analytics
		AlleTro.Bridge.logScreenGoogleAnalytics ("LoadScreen");
		// The event label is "Start1stTime" on a first load and plain "Start" otherwise.
		AlleTro.Bridge.logEventGoogleAnalytics ("LoadScreen", "Start", "Start" + (GameData.IsFirstLoad () ? "1stTime" 
		                                                                                               : string.Empty));
		// These cameras stay off until a panel turns them on, and HideAll turns the shop camera
		// off again.
		cameraScore.SetActive (false);
		cameraShop.SetActive (false);
		cameraItemBox.SetActive (false);
		// This home position is where OpenPanelPlayer puts the shop camera and where
		// UpdatePanelPlayer moves it back once the skin panel is closed.
		cameraShopIniPos = cameraShop.transform.position;
		blurNGUI = cameraGUI.GetComponent<Blur> ();
		blurNGUI3D = cameraGUI3D.GetComponent<Blur> ();

		DisableBlur ();

		// These are the parent sprite's absolute anchor offsets as set when the scene loads, read
		// once here.
		dialogYesAnchorLeft = dialogYes.parent.GetComponent<UISprite> ().leftAnchor.absolute;
		dialogYesAnchorRight = dialogYes.parent.GetComponent<UISprite> ().rightAnchor.absolute;

		// The stored totals are shown before any run starts.
		SetTotalCoins (GameData.LoadCoin ());
		SetTotalBills (GameData.LoadBill ());

		defHighScoreColor = highScore.color;

		// Each loop runs to the length of the label array, so the matching ShopCharacter array
		// needs at least that many entries. Adding string.Empty turns each amount into text.
		for (int i = 0; i < buyCoinsAmount.Length; i++) {
			buyCoinsAmount [i].text = string.Empty + ShopCharacter.instance.buyCoinsAmount [i];
		}
		
		for (int i = 0; i < buyBillsAmount.Length; i++) {
			buyBillsAmount [i].text = string.Empty + ShopCharacter.instance.buyBillsAmount [i];
		}

		// Every price label starts out showing the textBuy string.
		for (int i = 0; i < buyCoinsPrice.Length; i++) {
			buyCoinsPrice [i].text = textBuy;
		}
		
		for (int i = 0; i < buyBillsPrice.Length; i++) {
			buyBillsPrice [i].text = textBuy;
		}

		// The textAdd anchor offsets and alpha are kept as starting values.
		textAddIniTop = textAdd.topAnchor.absolute;
		textAddIniBottom = textAdd.bottomAnchor.absolute;
		textAddAlpha = textAdd.color.a;

		nitroPriceLeft = nitroPrice.leftAnchor.absolute;
		nitroPriceRight = nitroPrice.rightAnchor.absolute;
		
		magnetPriceLeft = magnetPrice.leftAnchor.absolute;
		magnetPriceRight = magnetPrice.rightAnchor.absolute;

		multScorePriceLeft = multScorePrice.leftAnchor.absolute;
		multScorePriceRight = multScorePrice.rightAnchor.absolute;

		// Only the first car and skin price labels are read, so both arrays must be non-empty.
		carPriceAnchorLeft = carPrices [0].leftAnchor.absolute;
		carPriceAnchorRight = carPrices [0].rightAnchor.absolute;

		skinPriceAnchorLeft = skinPrices [0].leftAnchor.absolute;
		skinPriceAnchorRight = skinPrices [0].rightAnchor.absolute;

		nitroPriceColor = nitroPrice.color;
		magnetPriceColor = magnetPrice.color;
		multScorePriceColor = multScorePrice.color;
		
		// Adding the same 150 to both the top and bottom anchors moves the free box button without
		// changing its height.
		if (GUIResolution.instance.GetDevice ().name == "iPad" || GUIResolution.instance.GetDevice ().name == "iPad2x") {
			UISprite spriteFreeBox = freeBoxButton.GetComponent<UISprite> ();
			spriteFreeBox.bottomAnchor.absolute += 150;
			spriteFreeBox.topAnchor.absolute += 150;
		}
		
		// WaitLoading runs over many frames while Start returns right away. The main menu opens
		// only when the coroutine finishes.
		StartCoroutine (WaitLoading ());
		
		EnableSocialNetworksButtons ();
		
		changeLanguageButton.SetActive (false);
	}

	// Update is called once per frame
	void Update ()
	{

		if (PatternSystem.instance.GetLoadingComplete ()) {

			// The news timer counts only after loading completes and is not reset here. Once it
			// passes waitNews, the news panel opens on any frame where the main panel is showing.
			timeNews += Time.deltaTime;

			if (timeNews > waitNews && IsPanelIni ()) {
				OpenPanelNews ();
			}
		}
		
		// The 0.01 s throttle only limits very high frame rates. At 60 fps a frame is about 0.0167
		// s, so this branch runs on every frame.
		if (GameController.instace.IsPlaying () && Time.time - updateTime > 0.01f) {
			//update every 0.01 seconds
			updateTime = Time.time;
			
			//update score
			score.text = string.Empty + (int)GameAttribute.gameAttribute.distance;
			// Casting distance to int drops the fraction, so 123.9 shows as "123".
			coins.text = string.Empty + GameAttribute.gameAttribute.coin;
			bills.text = string.Empty + GameAttribute.gameAttribute.bill;
			// The label reads current/target, for example "3/10".
			collects.text = CollectMission.instance.GetCurrentAmount () + "/" + CollectMission.instance.GetMissionAmount ();
			
			//update consumibles
			UpdateNitro ();
			UpdateMagnet ();
			UpdateMultScore ();
			UpdateImpulse ();
			UpdateShield ();
			UpdateScoreX2 ();
			
			UpdateHud ();
			
			UpdateConsumiblesBtt ();
			
			WaitForResume ();
			WaitForTextAdd ();
			
			// This time builds up only on frames where a run is playing but paused.
			if (GameAttribute.gameAttribute.pause) {
				showConsumiblesTime += Time.deltaTime;
			}

		} else {
			// This branch also runs on playing frames that fall inside the 0.01 s window. Each
			// updater checks itself whether its panel is active.
			UpdatePanelPlayer ();
			UpdatePanelSkin ();
			UpdatePanelCar ();
		}
		
		// These updaters run every frame whatever the game state.
		UpdateBoxScreen ();
		UpdateDailyMissionGUI ();
		UpdateCollectMissionGUI ();
		UpdateInfoMissionScreen ();
		UpdateInfoRecordScreen ();
		UpdateBanner ();
	}

	//enable GUI elements when platform is Android
	public void EnableAndroidGUI ()
	{
		// Android hides the restore and leaderboard elements, and EnableiOSGUI below shows the
		// same three.
		restoreButton.SetActive (false);
		restoreLabel.SetActive (false);
		leaderboardText.SetActive (false);
	}

	//enable GUI elements when platform is iOS
	public void EnableiOSGUI ()
	{
		restoreButton.SetActive (true);
		restoreLabel.SetActive (true);
		leaderboardText.SetActive (true);
	}

	/// <summary>
	/// The 3D GUI camera stays off for the whole load and is turned back on only after the menu is
	/// set up.
	/// </summary>
	IEnumerator WaitLoading ()
	{
		cameraGUI3D.SetActive (false);
		
		//wait for PatternSystem to instatiate
		if (PatternSystem.instance == null) {
			// If PatternSystem has no instance yet, the coroutine waits one frame and then reads
			// it in the loop below. The kind of wait depends on whether time is frozen.
			if (Time.timeScale == 0) {
				yield return new WaitForFixedUpdate ();
			} else {
				yield return 0;
			}
		}
		
		while (!PatternSystem.instance.GetLoadingComplete()) {
			// The loading percent (0–100) is scaled to the 0–1 bar value, so 45 becomes 0.45.
			loadingBar.value = PatternSystem.instance.GetLoadingPercent () / 100f;

			if (Time.timeScale == 0) {
				yield return new WaitForFixedUpdate ();
			} else {
				yield return 0;
			}
		}
		
		// This runs once loading has finished, so the tween endpoints are taken from the widgets'
		// local positions at that moment.
		InitTweens ();
		
		//start localization
		language.text = I2.Loc.LocalizationManager.CurrentLanguage;
		
		//update high score label from GameData
		SetHighScore (GameData.LoadHighScore ());			//refreshs high score label by passed value
		
		// All banners start hidden.
		for(int i = 0; i < banners.Length; i++){
			banners[i].SetActive (false);
		}
		
		// Every panel is hidden first, so the main menu is the only one showing when loading ends.
		HideAll ();			//disable all panels
		OpenPanelIni ();
		cameraGUI3D.SetActive (true);
	}

	/** ALL PANELS MANAGEMENT - BEGIN */
	
	//enable all panels
	void ShowAll ()
	{
		panelLoad.SetActive (true);
		panelIni.SetActive (true);
		panelPlayer.SetActive (true);
		panelMission.SetActive (true);
		panelShop.SetActive (true);
		panelPlay.SetActive (true);
		panelSaveMe.SetActive (true);
		panelPause.SetActive (true);
		panelScore.SetActive (true);
		panelOptions.SetActive (true);
		panelReward.SetActive (true);
		panelInfoMission.SetActive (true);
		panelInfoRecord.SetActive (true);
		panelNews.SetActive (true);
		panelDialog.SetActive (true);
		// Unlike HideAll, ShowAll does not touch the shop camera, the 3D high score objects or the
		// blur.
		guiWait.Enable ();
		
		//player menu
		panelSkin.SetActive (true);
		panelCar.SetActive (true);
		panelUpgrades.SetActive (true);
		
		//shop menu
		panelMissionGP.SetActive (true);
		panelMissionDaily.SetActive (true);
		panelMissionCollect.SetActive (true);
		panelCoins.SetActive (true);
		panelBills.SetActive (true);
		panelBuyConsum.SetActive (true);
		panelBuyBox.SetActive (true);
		panelBuyBoxInfo.SetActive (true);
		panelConsumibles.SetActive (true);
	}

	//disable all panels
	void HideAll ()
	{
		// HideAll is the common reset before a full-screen panel opens. Besides the panels, it
		// turns off the shop camera, the 3D high score objects and the blur.
		panelLoad.SetActive (false);
		panelIni.SetActive (false);
		panelPlayer.SetActive (false);
		panelMission.SetActive (false);
		panelShop.SetActive (false);
		panelPlay.SetActive (false);
		panelSaveMe.SetActive (false);
		panelPause.SetActive (false);
		panelScore.SetActive (false);
		panelOptions.SetActive (false);
		panelReward.SetActive (false);
		panelInfoMission.SetActive (false);
		panelInfoRecord.SetActive (false);
		panelNews.SetActive (false);
		panelDialog.SetActive (false);
		guiWait.Disable ();
		
		//player menu
		panelSkin.SetActive (false);
		panelCar.SetActive (false);
		panelUpgrades.SetActive (false);
		
		//shop menu
		panelMissionGP.SetActive (false);
		panelMissionDaily.SetActive (false);
		panelMissionCollect.SetActive (false);
		panelCoins.SetActive (false);
		panelBills.SetActive (false);
		panelBuyConsum.SetActive (false);
		panelBuyBox.SetActive (false);
		panelBuyBoxInfo.SetActive (false);
		panelConsumibles.SetActive (false);
		
		cameraShop.SetActive (false);
		
		highscore3D.gameObject.SetActive (false);
		highscore3D_back.gameObject.SetActive (false);

		DisableBlur ();
	}

	/** ALL PANELS MANAGEMENT - END */

	//disable all tweens that were enable on script
	void DisableTweens ()
	{
		// Each object here must carry a TweenPosition, because DisableTween sets its enabled flag
		// directly.
		DisableTween (buySkinBtt.GetComponent<TweenPosition> ());
		DisableTween (buyCarBtt.GetComponent<TweenPosition> ());
		DisableTween (buyUpgradeBtt.GetComponent<TweenPosition> ());
		DisableTween (buyMissionGpBtt.GetComponent<TweenPosition> ());
		DisableTween (buyMissionDailyBtt.GetComponent<TweenPosition> ());
		DisableTween (buyMissionCollectBtt.GetComponent<TweenPosition> ());
		DisableTween (buyCoinsBtt.GetComponent<TweenPosition> ());
		DisableTween (buyBillsBtt.GetComponent<TweenPosition> ());
		DisableTween (buyConsumBtt.GetComponent<TweenPosition> ());
		DisableTween (buyBoxBtt.GetComponent<TweenPosition> ());
		DisableTween (mailButton.GetComponent<TweenPosition> ());
		DisableTween (facebookButton.GetComponent<TweenPosition> ());
		DisableTween (twitterButton.GetComponent<TweenPosition> ());
		DisableTween (googlePlusButton.GetComponent<TweenPosition> ());
		DisableTween (freeBoxButton.GetComponent<TweenPosition> ());
		DisableTween (freeBoxParentButton.GetComponent<TweenPosition> ());
		DisableTween (freeBoxParentText.GetComponent<TweenPosition> ());
		DisableTween (playLabel.GetComponent<TweenPosition> ());
		DisableTween (textBoxOpen.GetComponent<TweenPosition> ());
		DisableTween (finalScore.transform.parent.GetComponent<TweenPosition> ());
		DisableTween (finalCoins.transform.parent.GetComponent<TweenPosition> ());
		DisableTween (finalBills.transform.parent.GetComponent<TweenPosition> ());
		DisableTween (highScore.transform.parent.GetComponent<TweenPosition> ());
		DisableTween (soundOptions.GetComponent<TweenPosition> ());
		DisableTween (rankingOptions.GetComponent<TweenPosition> ());
		DisableTween (rateUsOptions.GetComponent<TweenPosition> ());
		DisableTween (restoreOptions.GetComponent<TweenPosition> ());
		
		DisableTween (carSpark.GetComponent<TweenPosition> ());
		DisableTween (skinSpark.GetComponent<TweenPosition> ());
		DisableTween (upgradeSpark.GetComponent<TweenPosition> ());
		
		DisableTween (gpSpark.GetComponent<TweenPosition> ());
		DisableTween (dailySpark.GetComponent<TweenPosition> ());
		DisableTween (weeklySpark.GetComponent<TweenPosition> ());
		DisableTween (consumSpark.GetComponent<TweenPosition> ());
		DisableTween (boxSpark.GetComponent<TweenPosition> ());
		DisableTween (coinSpark.GetComponent<TweenPosition> ());
		DisableTween (billSpark.GetComponent<TweenPosition> ());
		
		DisableTween (dailyHubSpark.GetComponent<TweenPosition> ());
		DisableTween (rewardHubSpark.GetComponent<TweenPosition> ());
		DisableTween (billIconSpark.GetComponent<TweenPosition> ());
		DisableTween (collectIconSpark.GetComponent<TweenPosition> ());
		DisableTween (icon1Spark.GetComponent<TweenPosition> ());
		DisableTween (icon2Spark.GetComponent<TweenPosition> ());
		DisableTween (icon3Spark.GetComponent<TweenPosition> ());
		
		DisableTween (nitroSpark.GetComponent<TweenPosition> ());
		DisableTween (magnetSpark.GetComponent<TweenPosition> ());
		DisableTween (multSpark.GetComponent<TweenPosition> ());
		DisableTween (shieldSpark.GetComponent<TweenPosition> ());
		DisableTween (fullmultSpark.GetComponent<TweenPosition> ());
		DisableTween (impulseSpark.GetComponent<TweenPosition> ());
	}

	//disable tween from parameter
	void DisableTween (TweenPosition tween)
	{
		// Turning the component off stops the tween where it is; it does not reset its position.
		tween.enabled = false;
		
	}

	//initiate position tweens
	void InitTweens ()
	{
		//from
		InitTweenFrom (buySkinBtt.GetComponent<TweenPosition> ());
		// The "from" tweens are for elements whose current spot is where the animation starts.
		InitTweenFrom (buyCarBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyUpgradeBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyMissionGpBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyMissionDailyBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyMissionCollectBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyCoinsBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyBillsBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyConsumBtt.GetComponent<TweenPosition> ());
		InitTweenFrom (buyBoxBtt.GetComponent<TweenPosition> ());
		
		//to
		InitTweenTo (mailButton.GetComponent<TweenPosition> ());
		// The "to" tweens are for elements whose current spot is where the animation ends.
		InitTweenTo (facebookButton.GetComponent<TweenPosition> ());
		InitTweenTo (twitterButton.GetComponent<TweenPosition> ());
		InitTweenTo (googlePlusButton.GetComponent<TweenPosition> ());
		InitTweenTo (freeBoxButton.GetComponent<TweenPosition> ());
		
		// The free box parent button and text use the start point, while the free box button
		// itself uses the end point.
		InitTweenFrom (freeBoxParentButton.GetComponent<TweenPosition> ());
		InitTweenFrom (freeBoxParentText.GetComponent<TweenPosition> ());
		
		InitTweenFrom (playLabel.GetComponent<TweenPosition> ());
		InitTweenFrom (textBoxOpen.GetComponent<TweenPosition> ());
		
		InitTweenTo (finalScore.transform.parent.GetComponent<TweenPosition> ());
		InitTweenTo (finalCoins.transform.parent.GetComponent<TweenPosition> ());
		InitTweenTo (finalBills.transform.parent.GetComponent<TweenPosition> ());
		InitTweenTo (highScore.transform.parent.GetComponent<TweenPosition> ());
		
		InitTweenTo (soundOptions.GetComponent<TweenPosition> ());
		InitTweenTo (rankingOptions.GetComponent<TweenPosition> ());
		InitTweenTo (rateUsOptions.GetComponent<TweenPosition> ());
		InitTweenTo (restoreOptions.GetComponent<TweenPosition> ());
	}

	//start tween from value
	void InitTweenFrom (TweenPosition tween)
	{
		// The from point is moved to the current local position, and the to point is shifted by
		// the same amount, which keeps the tween's travel the same. Example: from (0,0,0), to
		// (0,100,0) and position (10,20,0) give from (10,20,0) and to (10,120,0).
		Vector3 lastFrom = tween.from;
		tween.from = tween.transform.localPosition;
		tween.to = tween.to + tween.from - lastFrom;
	}

	//start tween from to value
	void InitTweenTo (TweenPosition tween)
	{
		// This is the mirror of InitTweenFrom. Example: to (0,0,0), from (-200,0,0) and position
		// (30,5,0) give to (30,5,0) and from (-170,5,0).
		Vector3 lastTo = tween.to;
		tween.to = tween.transform.localPosition;
		tween.from = tween.from + tween.to - lastTo;
	}

	//scale and center 3D model to match screen position
	void Set3D (Vector3 elem2Dpos, GameObject elem3D)
	{
		// The 2D widget's world point is projected to screen pixels with the GUI camera. It is
		// then placed at that pixel through the 3D camera, 2 units past that camera's near clip
		// plane; with a 0.3 near plane the depth is 2.3.
		Vector3 screenPos = cameraGUI.GetComponent<Camera> ().WorldToScreenPoint (elem2Dpos);
		screenPos.z = cameraGUI3D.GetComponent<Camera> ().nearClipPlane + 2;
					
		elem3D.transform.position = cameraGUI3D.GetComponent<Camera> ().ScreenToWorldPoint (screenPos);
	}

	//enable 3D GUI camera
	void EnableCameraGUI3D ()
	{
		cameraGUI3D.SetActive (true);
	}

	/** PANEL INI - BEGIN */
	
	public void OpenPanelIni ()
	{
		// If the options panel is active and was opened less than 0.1 s ago, the call is ignored
		// and nothing is hidden or reopened.
		if (IsPanelOptions () && Time.time - openOptionsTime < 0.1f) {
			return;
		}
		
		HideAll ();
		EnableMailBtt ();				//check buttons active
		FreeBox ();
		
		// A selected car or skin that is not unlocked is replaced through BuyCar(0) or BuySkin(0),
		// so the menu always shows an unlocked selection or the first entry.
		if (ShopCharacter.instance.IsPlayerUnlocked (ShopCharacter.instance.GetSelectedCar ())) {
			ShopCharacter.instance.SelectCar (ShopCharacter.instance.GetSelectedCar ());
		} else {
			ShopCharacter.instance.BuyCar (0);
		}
		
		if (ShopCharacter.instance.IsSkinUnlocked (ShopCharacter.instance.GetSelectedSkin ())) {
			ShopCharacter.instance.SelectSkin (ShopCharacter.instance.GetSelectedSkin ());
		} else {
			ShopCharacter.instance.BuySkin (0);
		}
		
		// Player positions are reset before the idle animation starts on the current player.
		ShopCharacter.instance.InitPlayersPos ();
		ShopCharacter.instance.GetPlayer ().GetComponent<AnimatorController> ().PlayerIdle ();
		
		SetHighScore (GameData.LoadHighScore ());
		highscore3D.gameObject.SetActive (true);
		highscore3D_back.gameObject.SetActive (true);
		
		panelIni.SetActive (true);

		// Only the first opening plays the entry tweens for the mail, free box and social buttons.
		// Later openings only clear the delay on the free box parent tweens.
		if (!animIniDone) {
			animIniDone = true;
			
			mailButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			mailButton.GetComponent<TweenPosition> ().PlayForward ();
			
			freeBoxButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			freeBoxButton.GetComponent<TweenPosition> ().PlayForward ();
			
			freeBoxParentButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			freeBoxParentButton.GetComponent<TweenPosition> ().PlayForward ();
			
			freeBoxParentText.GetComponent<TweenPosition> ().ResetToBeginning ();
			freeBoxParentText.GetComponent<TweenPosition> ().PlayForward ();
			
			facebookButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			facebookButton.GetComponent<TweenPosition> ().PlayForward ();
			
			twitterButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			twitterButton.GetComponent<TweenPosition> ().PlayForward ();
			
			googlePlusButton.GetComponent<TweenPosition> ().ResetToBeginning ();
			googlePlusButton.GetComponent<TweenPosition> ().PlayForward ();
		} else {
			freeBoxParentButton.GetComponent<TweenPosition> ().delay = 0f;
			freeBoxParentText.GetComponent<TweenPosition> ().delay = 0f;
		}
		
		// The play label animates in on every opening.
		playLabel.GetComponent<TweenPosition> ().ResetToBeginning ();
		playLabel.GetComponent<TweenPosition> ().PlayForward ();
		
		SettingMaterial.instance.SnowNormal ();
		SettingMaterial.instance.StartCoroutine (SettingMaterial.instance.SmoothStartWeather ());
		
		//login scren analytyc log
		AlleTro.Bridge.logScreenGoogleAnalytics ("Main Menu");
		// This label uses IsFirstLaunch, while Start uses IsFirstLoad.
		AlleTro.Bridge.logEventGoogleAnalytics ("HomeScreen", "Start", "Start" + (GameData.IsFirstLaunch () ? "1stTime" : string.Empty));

		freeBox3D.SetActive (true);
		freeBoxParentText.SetActive (true);
		
	}

	public bool IsPanelIni ()
	{		
		// activeInHierarchy is false when any parent is inactive, not only when this panel is off.
		return panelIni.activeInHierarchy;
	}

	public void EnableMailBtt ()
	{
		mailButton.GetComponent<UIButton> ().enabled = true;
	}

	public void DisableMailBtt ()
	{
		mailButton.GetComponent<UIButton> ().enabled = false;
	}
	
	public void EnableFreeBoxBtt ()
	{
		freeBoxButton.GetComponent<UIButton> ().enabled = true;
		// The button component and the free box text are switched on and off together.
		freeBoxText.enabled = true;
	}

	public void DisableFreeBoxBtt ()
	{
		freeBoxButton.GetComponent<UIButton> ().enabled = false;
		freeBoxText.enabled = false;
	}

	public void FreeBox ()
	{
		// The reset check runs before the availability check, so a reset done here already counts
		// when the button state is chosen.
		if (ShopCharacter.instance.IsFreeBoxResetTime ()) {
			ShopCharacter.instance.ResetFreeBox ();
		}
		
		if (ShopCharacter.instance.IsFreeBoxAvailable ()) {
			EnableFreeBoxBtt ();
		} else {
			DisableFreeBoxBtt ();
		}
	}

	//designed to enable the Mail, Twitter, Facebook and G+
	public void EnableSocialNetworksButtons ()
	{
		//saves current device
		GUIResolution.Device currentDevice = GUIResolution.instance.GetDevice ();
		
		// On iPhone5, each social button grows 100 units taller at the bottom and 50 wider on the
		// left. Twitter is also shifted down 100 and Google+ down 200.
		int sizeY = 100;
		int sizeX = 50;
		
		//check if the device is iphone5
		if (currentDevice.name == "iPhone5") {
			//move up by sizeY
			facebookButton.GetComponent<UISprite> ().bottomAnchor.absolute -= sizeY;
			facebookButton.GetComponent<UISprite> ().leftAnchor.absolute -= sizeX;
			
			twitterButton.GetComponent<UISprite> ().topAnchor.absolute -= sizeY;
			twitterButton.GetComponent<UISprite> ().bottomAnchor.absolute -= sizeY * 2;
			twitterButton.GetComponent<UISprite> ().leftAnchor.absolute -= sizeX;
			
			googlePlusButton.GetComponent<UISprite> ().topAnchor.absolute -= sizeY * 2;
			googlePlusButton.GetComponent<UISprite> ().bottomAnchor.absolute -= sizeY * 3;
			googlePlusButton.GetComponent<UISprite> ().leftAnchor.absolute -= sizeX;
		}
		
		// The listener is registered before the package queries below, so their answers reach
		// checkPackageInstalled. Each call to this method adds one more handler.
		AlleTro.Bridge.addEventListener ("PACKAGE_INSTALLED");
		AlleTro.Bridge.OnPackageInstalled += checkPackageInstalled;
		
		//if the facebook button wasn't clicked yet
		if (!GameData.LoadFacebookButton ()) {
			//set the reward, activates the button and query if the app is installed
			facebookRw.text = ShopCharacter.instance.coinsSocialRw.ToString ();
			facebookButton.SetActive (true);
			AlleTro.Bridge.CheckIsPackageInstalled ("com.facebook.katana");
		} else {
			//disable the facebook button
			facebookButton.SetActive (false);
		}
		
		//repeat previous code but for Twitter
		if (!GameData.LoadTwitterButton ()) {
			twitterRw.text = ShopCharacter.instance.coinsSocialRw.ToString ();
			twitterButton.SetActive (true);
			AlleTro.Bridge.CheckIsPackageInstalled ("com.twitter.android");
		} else {
			twitterButton.SetActive (false);
		}
		
		//and again for google plus
		if (!GameData.LoadGooglePlusButton ()) {
			googlePlusRw.text = ShopCharacter.instance.coinsSocialRw.ToString ();
			googlePlusButton.SetActive (true);
			AlleTro.Bridge.CheckIsPackageInstalled ("com.google.android.apps.plus");
		} else {
			googlePlusButton.SetActive (false);
		}
				
	}

	//returns the result of AlleTro.Bridge.CheckIsPackageInstalled
	void checkPackageInstalled (string packageName, bool result)
	{
		// The package name from the bridge is matched against the three stored identifiers. A name
		// that matches none of them is ignored.
		if (packageName == facebookURL) {
			facebookInstalled = result;
		} else if (packageName == twitterURL) {
			twitterInstalled = result;
		} else if (packageName == googlePlusURL) {
			googlePlusInstalled = result;
		}
	}
	
	//used after the facebook button is clicked to disable it and save the result
	public void DisableFacebookButton ()
	{
		// The flag is written to disk straight away, so EnableSocialNetworksButtons keeps the
		// button hidden on the next launch.
		facebookButton.SetActive (false);
		GameData.SaveFacebookButton (true);
		GameData.SaveToDisk ();
	}

	//same previous method but for twitter
	public void DisableTwitterButton ()
	{
		twitterButton.SetActive (false);
		GameData.SaveTwitterButton (true);
		GameData.SaveToDisk ();
	}

	//same previous method but for google plus
	public void DisableGooglePlusButton ()
	{
		googlePlusButton.SetActive (false);
		GameData.SaveGooglePlusButton (true);
		GameData.SaveToDisk ();
	}
	
	/** PANEL INI - END */

	
	/** PANEL PLAYER - BEGIN */
	public void OpenPanelPlayer ()
	{
		// HideAll switches the shop camera off, so it is turned back on here and moved to its home
		// position.
		HideAll ();
		
		panelPlayer.SetActive (true);
		cameraShop.SetActive (true);
		cameraShop.transform.position = cameraShopIniPos;
		pedestal3D.SetActive (true);
		ShopCharacter.instance.EnablePilots ();
		
		//open default panel
		OpenPanelCar ();
		
		SettingMaterial.instance.DisableWeather ();
	}

	public bool IsPanelPlayer ()
	{
		return panelPlayer.activeInHierarchy;
	}

	void UpdatePanelPlayer ()
	{
		if (IsPanelPlayer () && PatternSystem.instance.GetLoadingComplete ()) {
			//update player position
			if (t < 1) {
				t += tSpeed;
			} else {
				t = 0;
			}
			
			// t maps to 0–360 degrees of yaw on the pedestal. The same t also turns the cars in
			// UpdatePanelCar.
			playerRotation = Vector3.Lerp (new Vector3 (0, 0, 0), new Vector3 (0, 360, 0), t);
			pedestal3D.transform.localRotation = Quaternion.Euler (playerRotation);
			ShopCharacter.instance.ShopPlayersPos ();
			
			//move camera to panel
			float cameraMovement = 0.2f;
			
			if (IsPanelSkin ()) {		//open skin panel
				//zoom the skin in a little bit
				
				Vector2 zoom = skinZoom [0];

				// The zoom entry is chosen by the selected car index, and skinZoom[0] is used when
				// the index is past the array. Its x is an offset along the camera's up axis and
				// its y along its forward axis.
				if (ShopCharacter.instance.GetSelectedCar () < skinZoom.Length) {
					zoom = skinZoom [ShopCharacter.instance.GetSelectedCar ()];
				}

				Vector3 to = cameraShopIniPos + cameraShop.transform.up * zoom.x + cameraShop.transform.forward * zoom.y;
				
				if ((to - cameraShop.transform.position).magnitude > cameraMovement) {
					cameraShop.transform.position += (to - cameraShop.transform.position).normalized * cameraMovement;
				} else {
					cameraShop.transform.position = to;
				}
				
				// For one second after the panel opens, the grid can settle on the current
				// selection. After that, the focused element is selected on every frame.
				if (Time.time - openSkinTime > 1) {						//wait for open and then select
					ShopCharacter.instance.SelectSkin (gridSkin.GetFocusedElement ());
				}
			} else {
				if ((cameraShopIniPos - cameraShop.transform.position).magnitude > cameraMovement) {
					cameraShop.transform.position += (cameraShopIniPos - cameraShop.transform.position).normalized * cameraMovement;
				} else {
					cameraShop.transform.position = cameraShopIniPos;
				}
				
				if (Time.time - openCarTime > 1) {						//wait for open and then select
					ShopCharacter.instance.SelectCar (gridCar.GetFocusedElement ());
				}				
			}				
		}
	}
	/** PANEL PLAYER - END */

	/** PANEL SKIN - BEGIN */
	public void OpenPanelSkin ()
	{
		panelSkin.SetActive (true);
		panelCar.SetActive (false);
		panelUpgrades.SetActive (false);
		
		gridSkin.FocusOn (ShopCharacter.instance.GetSelectedSkin ());
		// The current car is selected again so the skins are shown on it.
		ShopCharacter.instance.SelectCar (ShopCharacter.instance.GetSelectedCar ());
		
		GetSkinPrices ();
		ShowSkinPrices ();
		ShowSkinNames ();
		
		// All three buy buttons are rewound, but only the skin button plays; the other two are
		// left disabled. The sparks below work the same way.
		buySkinBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyCarBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyUpgradeBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		
		buySkinBtt.GetComponent<TweenPosition> ().PlayForward ();
		buyCarBtt.GetComponent<TweenPosition> ().enabled = false;
		buyUpgradeBtt.GetComponent<TweenPosition> ().enabled = false;
		
		skinSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		carSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		upgradeSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		
		carSpark.GetComponent<TweenPosition> ().enabled = false;
		upgradeSpark.GetComponent<TweenPosition> ().enabled = false;
		skinSpark.GetComponent<TweenPosition> ().PlayForward ();
		
		for (int i = 0; i < skins3D.Length; i++) {
			// Each model starts its Shop animation at normalized time (i % 10) / 10, so model 13
			// starts at 0.3 and the offsets repeat every ten models.
			float size = (float)(i % 10) / 10f;
			skins3D [i].GetComponentInChildren<Animator> ().Play ("Shop", -1, size);
		}
		
		// This timestamp starts the one-second delay that UpdatePanelPlayer waits before selecting
		// skins.
		openSkinTime = Time.time;
		
		//log Skins screen
		AlleTro.Bridge.logScreenGoogleAnalytics ("Skins");
	}

	public bool IsPanelSkin ()
	{
		return panelSkin.activeInHierarchy;
	}

	void UpdatePanelSkin ()
	{
		if (IsPanelSkin ()) {
			//move 3D models according to images on screen
			for (int i = 0; i < skins3D.Length; i++) {
				// skinsBacks must have at least as many entries as skins3D, because each 3D model
				// follows the back image with the same index.
				Set3D (skinsBacks [i].worldCenter, skins3D [i]);
			}
		}
	}
	
	/** PANEL SKIN - END */
	
	/** PANEL CAR - BEGIN */
	public void OpenPanelCar ()
	{
		panelSkin.SetActive (false);
		panelCar.SetActive (true);
		panelUpgrades.SetActive (false);
		
		// The grid is centred on the stored car before the prices and names are shown.
		gridCar.FocusOn (ShopCharacter.instance.GetSelectedCar ());
		
		GetCarPrices ();
		ShowCarPrices ();
		ShowCarNames ();
		
		// This matches OpenPanelSkin, except that only the car buy button and car spark play.
		buySkinBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyCarBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyUpgradeBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		
		buySkinBtt.GetComponent<TweenPosition> ().enabled = false;
		buyCarBtt.GetComponent<TweenPosition> ().PlayForward ();
		buyUpgradeBtt.GetComponent<TweenPosition> ().enabled = false;
		
		skinSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		carSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		upgradeSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		
		skinSpark.GetComponent<TweenPosition> ().enabled = false;
		upgradeSpark.GetComponent<TweenPosition> ().enabled = false;
		carSpark.GetComponent<TweenPosition> ().PlayForward ();
		
		// This timestamp starts the one-second delay before UpdatePanelPlayer selects the focused
		// car.
		openCarTime = Time.time;
		
		//log cars screen
		AlleTro.Bridge.logScreenGoogleAnalytics ("Cars");
	}

	public bool IsPanelCar ()
	{
		return panelCar.activeInHierarchy;
	}

	void UpdatePanelCar ()
	{
		if (IsPanelCar ()) {
			//move 3D models according to images on screen
			Vector3 cars3Dup = Vector3.Lerp (new Vector3 (-90f, 0, 0), new Vector3 (-90f, 360f, 0), t);
			
			for (int i = 0; i < cars3D.Length; i++) {
				// carsBacks must have at least as many entries as cars3D. Each car is positioned
				// over its back image, then rotated.
				Set3D (carsBacks [i].worldCenter, cars3D [i]);
				cars3D [i].transform.localRotation = Quaternion.Euler (cars3Dup);
			}
		}
	}
	/** PANEL CAR - END */
}
