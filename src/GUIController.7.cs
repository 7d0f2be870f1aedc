/*
 * Drives the in-race HUD: the timed power-up bars, the floating score/coin text, the score
 * multiplier label, the "Go" banner and the consumables panel. The timed bars use three fixed
 * widget slots. Each power-up keeps fields that point at whichever slot it occupies. When a
 * power-up ends, UpdateBars shifts the bars that sit above its slot down one place at a time
 * through RellocateBar, which copies the widget state and re-points the owning power-up's fields.
 * The floating text holds at most one queued message, which ResetTextAdd replays after the current
 * one ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUIController : MonoBehaviour {

	/// <summary>
	/// Runs the shield's bar from the player's shield state. It claims a slot on the first frame
	/// the shield is seen active, updates the fill while it lasts, and frees and compacts the slots
	/// on the first frame it is seen inactive.
	/// </summary>
	private void UpdateShield() {
		// The null check comes first, so a missing player is treated the same as an inactive
		// shield.
		if (GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsShieldActive()) {
			// shieldEnable marks whether a slot is already claimed, so the setup below runs once
			// per activation and later frames only update the fill.
			if (!shieldEnable) {
				// The starting duration is stored as the fill denominator. For example, if
				// timeShield is 5 here and later drops to 2.5, the bar shows 0.5.
				shieldTime = GameController.instace.GetPlayerController().timeShield;
				shieldEnable = true;
				// The slot is picked by how many timed items the player reports. More than two
				// gives slot 3, exactly two gives slot 2, and anything else gives slot 1.
				if (GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() > 2) {
					shieldIcon = itemIcon3;
					shieldBar = itemBar3;
					shieldBackground = itemBackground3;
					shieldForeground = itemForeground3;
					shieldNumber = itemNumber3;
					// The spark's parent mask is enabled and given the shield texture, and its
					// position tween is reset before playing, so it restarts from the beginning on
					// every activation.
					icon3Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon3Spark.SetActive(true);
					icon3Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkShield;
					icon3Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon3Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else if (GameController.instace.GetPlayerController().NumItemsWithTimeBarActive() == 2) {
					shieldIcon = itemIcon2;
					shieldBar = itemBar2;
					shieldBackground = itemBackground2;
					shieldForeground = itemForeground2;
					shieldNumber = itemNumber2;
					icon2Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon2Spark.SetActive(true);
					icon2Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkShield;
					icon2Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon2Spark.GetComponent<TweenPosition>().PlayForward();
				}
				else {
					shieldIcon = itemIcon1;
					shieldBar = itemBar1;
					shieldBackground = itemBackground1;
					shieldForeground = itemForeground1;
					shieldNumber = itemNumber1;
					icon1Spark.GetComponentInParent<SpriteMask>().enabled = true;
					icon1Spark.SetActive(true);
					icon1Spark.transform.parent.GetComponent<SpriteMask>().texture = sparkShield;
					icon1Spark.GetComponent<TweenPosition>().ResetToBeginning();
					icon1Spark.GetComponent<TweenPosition>().PlayForward();
				}
				// The shared slot widgets are restyled for the shield, and the bar starts full.
				shieldIcon.spriteName = shieldIconName;
				shieldBar.value = 1;
				shieldBackground.color = shieldColorBack;
				shieldForeground.color = shieldColorFore;
				// The owned count is shown only when it is positive; zero leaves the label empty.
				if (ShopCharacter.instance.GetShieldsOwned() > 0)
					shieldNumber.text = string.Empty + ShopCharacter.instance.GetShieldsOwned();
				else
					shieldNumber.text = string.Empty;
				// ShowItemBar does nothing if the icon is already enabled, so a slot that is
				// already visible is not re-animated.
				ShowItemBar(shieldBar.transform, shieldIcon, shieldNumber);
			}
			else
				shieldBar.value = GameController.instace.GetPlayerController().timeShield / shieldTime;
		}
		else {
			// shieldEnable is cleared before UpdateBars runs, so RellocateBar's shield branch
			// never matches. The shield's fields are moved only through the ref parameters passed
			// as the ending slot.
			if (shieldEnable) {
				shieldTime = 0;
				shieldBar.value = 0;
				shieldEnable = false;
				// On return, the shield fields point at whichever slot was left hidden.
				UpdateBars(
					itemBar1, itemBackground1, itemForeground1, itemIcon1, itemNumber1, //Primer barra a controlar
					itemBar2, itemBackground2, itemForeground2, itemIcon2, itemNumber2, //Segundo barra a controlar
					itemBar3, itemBackground3, itemForeground3, itemIcon3, itemNumber3, //Tercer barra a controlar
					ref shieldBar, ref shieldBackground, ref shieldForeground, ref shieldIcon, ref shieldNumber); //Barra de la que es necesario cambiar de tag
			}
		}
	}

	/// <summary>
	/// Compacts the timed bars after the bar in the ref "ending" slot finishes. The ref parameters
	/// always name the slot that is currently vacant, and they are rewritten as bars move into it.
	/// </summary>
	private void UpdateBars(
		UISlider bar1, UISprite back1, UISprite fore1, UISprite icon1, UILabel number1,
		UISlider bar2, UISprite back2, UISprite fore2, UISprite icon2, UILabel number2,
		UISlider bar3, UISprite back3, UISprite fore3, UISprite icon3, UILabel number3,
		ref UISlider barEnding, ref UISprite backEnding, ref UISprite foreEnding, ref UISprite iconEnding, ref UILabel numberEnding) {
		// Each slot's vertical place is read from its widget's top anchor offset, and these
		// offsets are compared to decide which bars must shift.
		float bar1Pos = bar1.GetComponent<UIWidget>().topAnchor.absolute;
		float bar2Pos = bar2.GetComponent<UIWidget>().topAnchor.absolute;
		float bar3Pos = bar3.GetComponent<UIWidget>().topAnchor.absolute;
		float barEndingPos = barEnding.GetComponent<UIWidget>().topAnchor.absolute;
		// A bar must move down only if it is a different slot, its background is visible (it is in
		// use), and its top offset is greater than the ending slot's.
		bool firstStaying = bar1 != barEnding && back1.enabled && bar1Pos > barEndingPos; // Se guarda  si cada barra está activa o no y cual es la última en activarse
		bool secondStaying = bar2 != barEnding && back2.enabled && bar2Pos > barEndingPos;
		bool thirdStaying = bar3 != barEnding && back3.enabled && bar3Pos > barEndingPos;

		// With two bars to move, OrderBars settles their order. With one, it fills the vacant slot
		// and the slot it left is hidden. With none, the ending slot itself is hidden.
		if (firstStaying && secondStaying) {
			OrderBars(bar1, back1, fore1, icon1, number1, bar2, back2, fore2, icon2, number2, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
		} else if (firstStaying && thirdStaying) {
			OrderBars(bar1, back1, fore1, icon1, number1, bar3, back3, fore3, icon3, number3, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
		} else if (secondStaying && thirdStaying) {
			OrderBars(bar2, back2, fore2, icon2, number2, bar3, back3, fore3, icon3, number3, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
		} else if (firstStaying) {
			RellocateBar(bar1, back1, fore1, icon1, number1, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		} else if (secondStaying) {
			RellocateBar(bar2, back2, fore2, icon2, number2, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		} else if (thirdStaying) {
			RellocateBar(bar3, back3, fore3, icon3, number3, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		} else {
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		}
	}

	/// <summary>
	/// The lower of the two bars moves first, so each move fills the slot just vacated. Example:
	/// ending at 10, bars at 20 and 30. The bar at 20 copies into slot 10, so the vacant slot
	/// becomes 20. The bar at 30 then copies into 20, and slot 30 is hidden.
	/// </summary>
	private void OrderBars(UISlider bar1, UISprite back1, UISprite fore1, UISprite icon1, UILabel number1, UISlider bar2, UISprite back2, UISprite fore2, UISprite icon2, UILabel number2, ref UISlider barEnding, ref UISprite backEnding, ref UISprite foreEnding, ref UISprite iconEnding, ref UILabel numberEnding) { // Se recolocan las barras para que no se superpongan
		float bar1Pos = bar1.GetComponent<UIWidget>().topAnchor.absolute;
		float bar2Pos = bar2.GetComponent<UIWidget>().topAnchor.absolute;
		if (bar1Pos < bar2Pos) { // Primer pos es menor que la segunda
			RellocateBar(bar1, back1, fore1, icon1, number1, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			RellocateBar(bar2, back2, fore2, icon2, number2, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		} else { // Primer pos es mayor que la segunda
			RellocateBar(bar2, back2, fore2, icon2, number2, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			RellocateBar(bar1, back1, fore1, icon1, number1, ref barEnding, ref backEnding, ref foreEnding, ref iconEnding, ref numberEnding);
			HideItemBar(barEnding.transform, iconEnding, numberEnding);
		}
	}

	/// <summary>
	/// Moves a bar one slot by copying its visible state into the vacant slot. Afterwards the ref
	/// ending parameters name the staying bar's old slot, which becomes the new vacancy.
	/// </summary>
	private void RellocateBar(UISlider barStaying, UISprite backStaying, UISprite foreStaying, UISprite iconStaying, UILabel numberStaying, ref UISlider barEnding, ref UISprite backEnding, ref UISprite foreEnding, ref UISprite iconEnding, ref UILabel numberEnding) { // Se recoloca una barra en el último lugar
		barEnding.value = barStaying.value;
		backEnding.color = backStaying.color;
		foreEnding.color = foreStaying.color;
		iconEnding.spriteName = iconStaying.spriteName;
		// The icon's horizontal anchor is copied along with its sprite, so the moved icon keeps
		// its position inside the bar.
		iconEnding.leftAnchor.absolute = iconStaying.leftAnchor.absolute;
		numberEnding.text = numberStaying.text;
		// The staying widgets are saved before the field re-pointing below, because the ending
		// slot may alias one of those fields through ref.
		UISlider auxBar = barStaying;
		UISprite auxBack = backStaying;
		UISprite auxFore = foreStaying;
		UISprite auxIcon = iconStaying;
		UILabel auxNumber = numberStaying;
		// Only the power-up that currently owns the staying widgets, and is active, is re-pointed
		// to the ending slot. This keeps its later fill updates landing on the right widgets.
		if (barStaying == nitroBar && nitroEnable) {
			nitroBar = barEnding;
			nitroBackground = backEnding;
			nitroForeground = foreEnding;
			nitroIcon = iconEnding;
			nitroNumber = numberEnding;
		} else if (barStaying == magnetBar && magnetEnable) {
			magnetBar = barEnding;
			magnetBackground = backEnding;
			magnetForeground = foreEnding;
			magnetIcon = iconEnding;
			magnetNumber = numberEnding;
		} else if (barStaying == multScoreBar && multScoreEnable) {
			multScoreBar = barEnding;
			multScoreBackground = backEnding;
			multScoreForeground = foreEnding;
			multScoreIcon = iconEnding;
			multScoreNumber = numberEnding;
		} else if (barStaying == impulseBar && impulseEnable) {
			impulseBar = barEnding;
			impulseBackground = backEnding;
			impulseForeground = foreEnding;
			impulseIcon = iconEnding;
			impulseNumber = numberEnding;
		} else if (barStaying == shieldBar && shieldEnable) {
			shieldBar = barEnding;
			shieldBackground = backEnding;
			shieldForeground = foreEnding;
			shieldIcon = iconEnding;
			shieldNumber = numberEnding;
		}
		// The caller's ending references now name the slot that was just vacated.
		barEnding = auxBar;
		backEnding = auxBack;
		foreEnding = auxFore;
		iconEnding = auxIcon;
		numberEnding = auxNumber;
	}

	/// <summary>
	/// Enables every UISprite child of the bar, plus the icon and label, then replays the icon's
	/// scale tween from the start. The icon's enabled flag acts as the visible state, so repeated
	/// calls are harmless.
	/// </summary>
	private void ShowItemBar(Transform item, UISprite itemIcon, UILabel itemLabel) {
		if (!itemIcon.enabled) {
			foreach (Transform child in item.transform) {
				UISprite sprite = child.gameObject.GetComponent<UISprite>();
				if (sprite != null)
					sprite.enabled = true;
			}
			itemIcon.enabled = true;
			itemLabel.enabled = true;
			itemIcon.GetComponent<TweenScale>().ResetToBeginning();
			itemIcon.GetComponent<TweenScale>().PlayForward();
		}
	}

	/// <summary>
	/// Mirror of ShowItemBar without an animation. It skips bars whose icon is already hidden.
	/// </summary>
	private void HideItemBar(Transform item, UISprite itemIcon, UILabel itemLabel) {
		if (itemIcon.enabled) {
			foreach (Transform child in item.transform) {
				UISprite sprite = child.gameObject.GetComponent<UISprite>();
				if (sprite != null)
					sprite.enabled = false;
			}
			itemIcon.enabled = false;
			itemLabel.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows a rising, fading message, or queues it if one is already on screen.
	/// </summary>
	public void TextAdd(string text, bool addCoins) {
		if (textAdd.gameObject.activeInHierarchy) {
			// Only one message is queued; a newer call overwrites any earlier queued text.
			nextTextAdd = text;
			nextTextAddCoins = addCoins;
			float time = 0.2f; // Programar animación de Score
			if (addCoins)
				time = 0.5f; // Programar animación de Coins
			// The running message is cut short so it ends a fixed time from now. Example: it
			// started at t=3 and now t=3.4, so scCountDown becomes 0.4+0.2=0.6 and it expires at
			// t=3.6 (or t=3.9 for coins).
			scCountDown = Time.time - textAddTime + time;
			// The queued case fades faster so the shortened message still reaches transparency.
			incAlpha = 0.1f;
		}
		else {
			// A fresh message lasts one second and fades in small steps.
			textAdding = true;
			textAddTime = Time.time;
			scCountDown = 1;
			incAlpha = 0.04f;
			textAdd.gameObject.SetActive(true);
			textAdd.text = text;
			if (addCoins)
				textAdd.color = coinsAddColor;
			else
				textAdd.color = scoreAddColor;
			// The chosen colour keeps its RGB, but its alpha is replaced by the configured
			// starting alpha.
			textAdd.color = new Color(textAdd.color.r, textAdd.color.g, textAdd.color.b, textAddAlpha);
			textAdd.topAnchor.absolute = textAddIniTop;
			textAdd.bottomAnchor.absolute = textAddIniBottom;
		}
	}
	
	/// <summary>
	/// Advances the message once per call. It moves both anchors up 4 units, starts fading after
	/// 40% of the countdown (0.4 s of a 1 s countdown), and clamps alpha at zero.
	/// </summary>
	private void WaitForTextAdd() {
		if (textAdding) {
			textAdd.topAnchor.absolute += 4;
			textAdd.bottomAnchor.absolute += 4;
			if (Time.time - textAddTime > scCountDown / 2.5f) {
				if (textAdd.color.a - incAlpha > 0)
					textAdd.color = new Color(textAdd.color.r, textAdd.color.g, textAdd.color.b, textAdd.color.a - incAlpha);
				else
					textAdd.color = new Color(textAdd.color.r, textAdd.color.g, textAdd.color.b, 0);
			}
			if (Time.time - textAddTime > scCountDown) {
				// ResetTextAdd clears textAdding before its first yield, so later calls stop
				// entering this block and the coroutine is started only once.
				StartCoroutine(ResetTextAdd());
			}
		}
	}
	
	/// <summary>
	/// Ends the current message, then replays the queued one, if any.
	/// </summary>
	private IEnumerator ResetTextAdd(){
		textAdd.text = string.Empty;
		textAddTime = 0;
		scCountDown = 0;
		textAdding = false;
		textAdd.topAnchor.absolute = textAddIniTop;
		textAdd.bottomAnchor.absolute = textAddIniBottom;
		// It yields a WaitForFixedUpdate when time is paused and a plain frame yield otherwise,
		// before deactivating the text.
		if (Time.timeScale == 0)
			yield return new WaitForFixedUpdate();
		else
			yield return 0;
		textAdd.gameObject.SetActive(false);
		// The queued message is started only after the text object is inactive, so TextAdd takes
		// its fresh-start branch. The queue is cleared after that call.
		if (nextTextAdd != string.Empty) {
			if (Time.timeScale == 0)
				yield return new WaitForFixedUpdate();
			else
				yield return 0;
			TextAdd(nextTextAdd, nextTextAddCoins);
			nextTextAdd = string.Empty;
			nextTextAddCoins = false;
		}
	}

	/// <summary>
	/// The label is activated only when no other multiplier is in effect; otherwise only its text
	/// and colour change.
	/// </summary>
	public void StartScoreX2() {
		if (Missions.instance.GetScoreMultiplyReward() <= 1 && (GameController.instace.GetPlayerController () == null || !GameController.instace.GetPlayerController().IsFullMultiplyActive()))
			x2score.gameObject.SetActive (true);
		// The reward multiplier is doubled, then multiplied by the full-multiply factor if active.
		// For example, a reward of 1 with a factor of 3 shows X6.
		int multiply = Missions.instance.GetScoreMultiplyReward() * 2;
		if (GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsFullMultiplyActive())
			multiply *= GameController.instace.fullMultiplyValue;
		x2score.text = "X" + multiply;
		x2score.color = Color.white;
		// Resets the blink timer used by UpdateScoreX2.
		x2ColorTime = Time.time;
	}

	/// <summary>
	/// While the multiplier is active, the label toggles between white and yellow once more than
	/// 0.2 s have passed since the last toggle.
	/// </summary>
	public void UpdateScoreX2(){
		if (GameController.instace.GetPlayerController ().IsMultiplyActive () && Time.time - x2ColorTime > 0.2f) {
			if (x2score.color == Color.white)
				x2score.color = Color.yellow;
			else
				x2score.color = Color.white;
			x2ColorTime = Time.time;
		}
	}
	
	/// <summary>
	/// When the doubling ends, the label is hidden if no other multiplier remains. Otherwise it
	/// shows the remaining value without the doubling, for example X2 for a reward of 2.
	/// </summary>
	public void EndScoreX2(){
		if (Missions.instance.GetScoreMultiplyReward() <= 1 && (GameController.instace.GetPlayerController () == null || !GameController.instace.GetPlayerController().IsFullMultiplyActive()))
			x2score.gameObject.SetActive(false);
		else {
			int multiply = Missions.instance.GetScoreMultiplyReward();
			if (GameController.instace.GetPlayerController() != null && GameController.instace.GetPlayerController().IsFullMultiplyActive())
				multiply *= GameController.instace.fullMultiplyValue;
			x2score.text = "X" + multiply;
			x2score.color = Color.white;
		}
	}

	public void EnableGo () {
		SoundManager.Instance.Play ("Go");
		goAnim.SetActive (true);
		StartCoroutine (DisableGo ());
	}

	/// <summary>
	/// Hides the "Go" animation after a two-second WaitForSeconds, with an extra WaitForFixedUpdate
	/// before and after it while time is paused.
	/// </summary>
	public IEnumerator DisableGo () {
		if (Time.timeScale == 0) yield return new WaitForFixedUpdate();
		yield return new WaitForSeconds (2);
		if (Time.timeScale == 0) yield return new WaitForFixedUpdate();
		goAnim.SetActive (false);
	}

	/// <summary>
	/// The button is never shown during the tutorial, and its display window is measured in race
	/// time from this moment.
	/// </summary>
	public void ShowConsumiblesBtt () {
		if (!GameController.instace.IsDoingTutorial ()) {
			showConsumibles.SetActive (true);
			showConsumiblesTime = GameController.instace.raceTime;
		}
	}

	public bool IsShowingConsumiblesBtt () {
		return showConsumibles.activeInHierarchy;
	}

	/// <summary>
	/// Keeps the button greyed and disabled while the game is paused.
	/// </summary>
	private void UpdateConsumiblesBtt () {
		if (IsShowingConsumiblesBtt ()) {
			if (GameAttribute.gameAttribute.pause) {
				showConsumiblesBtt.enabled = false;
				showConsumiblesBtt.defaultColor = Color.gray;
				showConsumiblesLabel.color = Color.gray;
			} else {
				showConsumiblesBtt.enabled = true;
				showConsumiblesBtt.defaultColor = Color.white;
				showConsumiblesLabel.color = Color.white;
			}
			// Because && binds tighter than ||, the button hides when its window has expired, or
			// when the game is playing and life has reached zero.
			if (GameController.instace.raceTime > showConsumiblesTime + showConsumiblesDuration || GameController.instace.IsPlaying () && GameAttribute.gameAttribute.life <= 0) {
				HideConsumiblesBtt ();
			}
		}
	}

	private void HideConsumiblesBtt () {
		showConsumibles.SetActive (false);
	}

	/// <summary>
	/// The pause button and the show-button are removed first so they can't be used while the panel
	/// is open, and the game is paused last.
	/// </summary>
	public void OpenPanelConsumibles () {
		DisablePauseBtt ();
		HideConsumiblesBtt ();
		// The done marks are cleared before the update shows those in use.
		for (int i = 0; i < useConsumDones.Length; i++)
			useConsumDones [i].gameObject.SetActive (false);
		UpdatePanelConsumibles ();
		panelConsumibles.SetActive (true);
		// The 3D models are placed at their backs' world centres after the panel is activated. The
		// loop indexes useConsumBacks with useConsum3D's length, so both arrays must be at least
		// as long.
		for (int i = 0; i < useConsum3D.Length; i++)
			Set3D (useConsumBacks [i].worldCenter, useConsum3D [i]);
		GameAttribute.gameAttribute.Pause ();
	}

	/// <summary>
	/// Reverses OpenPanelConsumibles: it hides the panel, restores the pause button, and resumes
	/// the game.
	/// </summary>
	public void ClosePanelConsumibles () {
		panelConsumibles.SetActive (false);
		EnablePauseBtt ();
		GameAttribute.gameAttribute.Resume ();
	}

	public bool IsPanelConsumibles () {
		return panelConsumibles.activeInHierarchy;
	}

	/// <summary>
	/// Refreshes the three consumable slots. Each slot shows one of three states: in use, owned, or
	/// for sale.
	/// </summary>
	private void UpdatePanelConsumibles () {
		UpdatePanelConsumiblesImpulse ();
		UpdatePanelConsumiblesShield ();
		UpdatePanelConsumiblesFullMultiply ();
	}

	private void UpdatePanelConsumiblesImpulse () {
		// In use, the slot shows the used icon and its done mark, and hides the count and circle.
		if (ShopCharacter.instance.IsUsingImpulse ()) {
			consumibleIconUsed1.enabled = true;
			consumibleIconAvailable1.enabled = false;
			consumibleIconBuy1.enabled = false;
			consumibleIconBuyText1.enabled = false;
			consumibleNumber1.text = string.Empty;
			consumibleCircle1.enabled = false;
			useConsumDones [0].gameObject.SetActive (true);
		} else if (ShopCharacter.instance.GetImpulsesOwned () > 0) {
			consumibleIconUsed1.enabled = false;
			consumibleIconAvailable1.enabled = true;
			consumibleIconBuy1.enabled = false;
			consumibleIconBuyText1.enabled = false;
			consumibleNumber1.text = string.Empty + ShopCharacter.instance.GetImpulsesOwned ();
			consumibleCircle1.enabled = true;
			useConsumDones [0].gameObject.SetActive (false);
		} else {
			consumibleIconUsed1.enabled = false;
			consumibleIconAvailable1.enabled = false;
			consumibleIconBuy1.enabled = true;
			consumibleIconBuyText1.enabled = true;
			consumibleIconBuyText1.text = string.Empty + ShopCharacter.instance.impulse.price;
			consumibleNumber1.text = string.Empty;
			consumibleCircle1.enabled = false;
			useConsumDones [0].gameObject.SetActive (false);
		}
		// The coin total is reloaded from saved data on each slot refresh, so it reflects any
		// purchase just made.
		consTotalCoins.text = string.Empty + GameData.LoadCoin ();
	}

	/// <summary>
	/// Same three-state layout for slot 2, using the shield's counts, price and done mark 1.
	/// </summary>
	private void UpdatePanelConsumiblesShield () {
		if (ShopCharacter.instance.IsUsingShield ()) {
			consumibleIconUsed2.enabled = true;
			consumibleIconAvailable2.enabled = false;
			consumibleIconBuy2.enabled = false;
			consumibleIconBuyText2.enabled = false;
			consumibleNumber2.text = string.Empty;
			consumibleCircle2.enabled = false;
			useConsumDones [1].gameObject.SetActive (true);
		} else if (ShopCharacter.instance.GetShieldsOwned () > 0) {
			consumibleIconUsed2.enabled = false;
			consumibleIconAvailable2.enabled = true;
			consumibleIconBuy2.enabled = false;
			consumibleIconBuyText2.enabled = false;
			consumibleNumber2.text = string.Empty + ShopCharacter.instance.GetShieldsOwned ();
			consumibleCircle2.enabled = true;
			useConsumDones [1].gameObject.SetActive (false);
		} else {
			consumibleIconUsed2.enabled = false;
			consumibleIconAvailable2.enabled = false;
			consumibleIconBuy2.enabled = true;
			consumibleIconBuyText2.enabled = true;
			consumibleIconBuyText2.text = string.Empty + ShopCharacter.instance.shield.price;
			consumibleNumber2.text = string.Empty;
			consumibleCircle2.enabled = false;
			useConsumDones [1].gameObject.SetActive (false);
		}
		consTotalCoins.text = string.Empty + GameData.LoadCoin ();
	}

	/// <summary>
	/// Same three-state layout for slot 3, using the full multiplier's counts, price and done mark
	/// 2.
	/// </summary>
	private void UpdatePanelConsumiblesFullMultiply () {
		if (ShopCharacter.instance.IsUsingFullMultiply ()) {
			consumibleIconUsed3.enabled = true;
			consumibleIconAvailable3.enabled = false;
			consumibleIconBuy3.enabled = false;
			consumibleIconBuyText3.enabled = false;
			consumibleNumber3.text = string.Empty;
			consumibleCircle3.enabled = false;
			useConsumDones [2].gameObject.SetActive (true);
		} else if (ShopCharacter.instance.GetFullMultiplysOwned () > 0) {
			consumibleIconUsed3.enabled = false;
			consumibleIconAvailable3.enabled = true;
			consumibleIconBuy3.enabled = false;
			consumibleIconBuyText3.enabled = false;
			consumibleNumber3.text = string.Empty + ShopCharacter.instance.GetFullMultiplysOwned ();
			consumibleCircle3.enabled = true;
			useConsumDones [2].gameObject.SetActive (false);
		} else {
			consumibleIconUsed3.enabled = false;
			consumibleIconAvailable3.enabled = false;
			consumibleIconBuy3.enabled = true;
			consumibleIconBuyText3.enabled = true;
			consumibleIconBuyText3.text = string.Empty + ShopCharacter.instance.fullMultiply.price;
			consumibleNumber3.text = string.Empty;
			consumibleCircle3.enabled = false;
			useConsumDones [2].gameObject.SetActive (false);
		}
		consTotalCoins.text = string.Empty + GameData.LoadCoin ();
	}

	/// <summary>
	/// A click does nothing while the impulse is in use. It consumes one if any are owned;
	/// otherwise it tries to buy one, then refreshes the slot either way.
	/// </summary>
	public void UseImpulse () {
		if (ShopCharacter.instance.IsUsingImpulse ())
			return;
		if (ShopCharacter.instance.GetImpulsesOwned () > 0) {
			// The coroutine is started on ShopCharacter rather than on this component, so it runs
			// on that object.
			ShopCharacter.instance.StartCoroutine (ShopCharacter.instance.UseImpulse ());
			SoundManager.Instance.Play ("UseItem");
			UpdatePanelConsumiblesImpulse ();
		} else {
			ShopCharacter.instance.BuyImpulse ();
			UpdatePanelConsumiblesImpulse ();
		}
	}

	/// <summary>
	/// A shield can't be started while another shield is running. Purchase happens only from the
	/// open panel; with none owned and the panel closed, the click does nothing.
	/// </summary>
	public void UseShield () {
		if (ShopCharacter.instance.IsUsingShield () || GameController.instace.GetPlayerController ().IsShieldActive ())
			return;
		if (ShopCharacter.instance.GetShieldsOwned () > 0) {
			ShopCharacter.instance.StartCoroutine (ShopCharacter.instance.UseShield ());
			SoundManager.Instance.Play ("UseItem");
			UpdatePanelConsumiblesShield ();
		} else if (IsPanelConsumibles()) {
			ShopCharacter.instance.BuyShield ();
			UpdatePanelConsumiblesShield ();
		}
	}

	/// <summary>
	/// Follows the same use-or-buy flow as UseImpulse for the full multiplier.
	/// </summary>
	public void UseFullMultiply () {
		if (ShopCharacter.instance.IsUsingFullMultiply ())
			return;
		if (ShopCharacter.instance.GetFullMultiplysOwned () > 0) {
			ShopCharacter.instance.StartCoroutine (ShopCharacter.instance.UseFullMultiply ());
			SoundManager.Instance.Play ("UseItem");
			UpdatePanelConsumiblesFullMultiply ();
		} else {
			ShopCharacter.instance.BuyFullMultiply ();
			UpdatePanelConsumiblesFullMultiply ();
		}
	}
}
