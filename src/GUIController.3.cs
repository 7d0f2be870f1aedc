/*
 * Drives the garage and mission menus: opening a panel or tab switches the matching GameObjects on
 * and off, restarts the intro tweens on its tab button, highlight spark and child widgets, then
 * logs the screen name through Bridge. The shop code copies prices and unlock state from the
 * ShopCharacter singleton into UI labels and sprites. It first turns numeric prices into text and
 * fills store-priced entries with localized prices or a fallback, then picks the layout for each
 * entry. The upgrade code reads each power-up level of the selected car from GameData to draw the
 * level bars and the price, or a disabled button once the level is maxed.
 */
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using ArabicSupport;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using AlleTro;
using Parse;

public partial class GUIController : MonoBehaviour
{

	/// <summary>
	/// Bars and costs are refreshed from saved data before the panel is shown, so they match the
	/// car selected now rather than when the panel was last open.
	/// </summary>
	public void OpenPanelUpgrades()
	{
		UpdateUpgradeBars ();
		SetUpgradeItemsCost ();

		panelSkin.SetActive (false);
		panelCar.SetActive (false);
		panelUpgrades.SetActive (true);

		// All three tab tweens are rewound before two of them are disabled, so the inactive tabs
		// rest at their start pose and only the upgrades tab slides forward.
		buySkinBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyCarBtt.GetComponent<TweenPosition> ().ResetToBeginning ();
		buyUpgradeBtt.GetComponent<TweenPosition> ().ResetToBeginning ();

		buySkinBtt.GetComponent<TweenPosition> ().enabled = false;
		buyCarBtt.GetComponent<TweenPosition> ().enabled = false;
		buyUpgradeBtt.GetComponent<TweenPosition> ().PlayForward ();

		// Each 3D item is placed 0.05 units above the centre of its matching background, so
		// itemBacks needs at least as many entries as items3D.
		for (int i=0; i<items3D.Length; i++) {
			Set3D (itemBacks[i].worldCenter + new Vector3 (0, 0.05f, 0), items3D [i]);
		}
		
		// Same rewind-then-disable pattern as the tab buttons: only the upgrades spark animates.
		skinSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		carSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		upgradeSpark.GetComponent<TweenPosition> ().ResetToBeginning ();
		
		skinSpark.GetComponent<TweenPosition> ().enabled = false;
		carSpark.GetComponent<TweenPosition> ().enabled = false;
		upgradeSpark.GetComponent<TweenPosition> ().PlayForward ();
		
		Bridge.logScreenGoogleAnalytics ("Upgrades");
	}

	/// <summary>
	/// activeInHierarchy is also false while any parent is inactive, so this reports whether the
	/// panel is really visible, not just its own flag.
	/// </summary>
	public bool IsPanelUpgrades()
	{
		return panelUpgrades.activeInHierarchy;
	}
	
	/// <summary>
	/// Rewinding before playing restarts the spark from its start even if a previous play is still
	/// running; the two methods below work the same way.
	/// </summary>
	public void NitroSpark()
	{
		nitroSpark.GetComponent<TweenPosition>().ResetToBeginning();
		nitroSpark.GetComponent<TweenPosition>().PlayForward();
	}
	
	public void MagnetSpark()
	{
		magnetSpark.GetComponent<TweenPosition>().ResetToBeginning();
		magnetSpark.GetComponent<TweenPosition>().PlayForward();
	}
	
	public void MultSpark()
	{
		multSpark.GetComponent<TweenPosition>().ResetToBeginning();
		multSpark.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// Fills priceText for every car. Coin and bill prices become the number as text. For
	/// store-priced entries, the store's localized price is used when the store is ready; otherwise
	/// the entry is marked with price -1 and the generic buy label.
	/// </summary>
	public void GetCarPrices()
	{
		for (int i=0; i<ShopCharacter.instance.players.Length; i++)
		{
			ShopCharacter.CharacterData p = ShopCharacter.instance.players[i];
			if(p.priceType != ShopCharacter.PriceType.Euros)
			{
				p.priceText = string.Empty+p.price;
			}
		}

		// Only phone builds query the store; every other platform goes straight to the fallback
		// text.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(Bridge.IsStoreLoaded && Bridge.IsConnected)
			{
				// Store prices are written to fixed slots 12 to 23, so players must hold at least
				// 24 entries when this branch runs.
				ShopCharacter.instance.players[12].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.thirteenplayer");
				ShopCharacter.instance.players[13].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.fourteenplayer");
				ShopCharacter.instance.players[14].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.fifteenplayer");
				ShopCharacter.instance.players[15].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.sixteenplayer");
				ShopCharacter.instance.players[16].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.seventeenplayer");
				ShopCharacter.instance.players[17].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.eighteenplayer");
				ShopCharacter.instance.players[18].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.nineteenplayer");
				ShopCharacter.instance.players[19].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.twentyplayer");
				ShopCharacter.instance.players[20].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.twentyoneplayer");
				ShopCharacter.instance.players[21].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.twentytwoplayer");
				ShopCharacter.instance.players[22].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.twentythreeplayer");
				ShopCharacter.instance.players[23].priceText = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseridng.twentyfourplayer");
			}
			else
			{
				// The store load is requested here, while the current call still shows the
				// fallback; a later call can pick up real prices once Bridge reports the store
				// loaded and connected.
				Bridge.loadStore();
				for (int i=0; i<ShopCharacter.instance.players.Length; i++)
				{
					ShopCharacter.CharacterData p = ShopCharacter.instance.players[i];
					if(p.priceType == ShopCharacter.PriceType.Euros)
					{
						// A price of -1 together with textBuy marks a store item whose localized
						// price is not known yet.
						p.price = -1;
						p.priceText = textBuy;
					}
				}
			}
		}
		else
		{
			for (int i=0; i<ShopCharacter.instance.players.Length; i++)
			{
				ShopCharacter.CharacterData p = ShopCharacter.instance.players[i];
				if(p.priceType == ShopCharacter.PriceType.Euros)
				{
					p.price = -1;
					p.priceText = textBuy;
				}
			}
		}
	}

	/// <summary>
	/// Does the same as GetCarPrices for skins: numeric prices become text, and store-priced skins
	/// get -1 and textBuy whenever the store is not ready or the platform is not a phone.
	/// </summary>
	public void GetSkinPrices()
	{
		for (int i=0; i<ShopCharacter.instance.skins.Length; i++)
		{
			ShopCharacter.SkinData _s = ShopCharacter.instance.skins[i];
			if(_s.priceType != ShopCharacter.PriceType.Euros)
			{
				_s.priceText = string.Empty+_s.price;
			}
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(Bridge.IsStoreLoaded && Bridge.IsConnected)
			{
			}
			else
			{
				Bridge.loadStore();
				for (int i=0; i<ShopCharacter.instance.skins.Length; i++)
				{
					ShopCharacter.SkinData _s = ShopCharacter.instance.skins[i];
					if(_s.priceType == ShopCharacter.PriceType.Euros)
					{
						_s.price = -1;
						_s.priceText = textBuy;
					}
				}
			}
		}
		else
		{
			for (int i=0; i<ShopCharacter.instance.skins.Length; i++)
			{
				ShopCharacter.SkinData _s = ShopCharacter.instance.skins[i];
				if(_s.priceType == ShopCharacter.PriceType.Euros)
				{
					_s.price = -1;
					_s.priceText = textBuy;
				}
			}
		}
	}

	/// <summary>
	/// The label and sprite arrays are indexed by player index, so each must have at least
	/// players.Length entries.
	/// </summary>
	public void ShowCarPrices()
	{
		for (int i=0; i<ShopCharacter.instance.players.Length; i++)
		{
			ShowCarPrice(i, carPrices[i], carCoinPrices[i], carBillPrices[i], ShopCharacter.instance.players[i].priceText, ShopCharacter.instance.players[i].priceType, ShopCharacter.instance.players[i].isUnLock);
		}
	}
	
	/// <summary>
	/// Picks one of four layouts for a car's price button. Unlocked: centred text for selected or
	/// owned. Locked coins or bill: price beside the matching currency icon. Locked store item:
	/// centred price with no icon. A price type outside these three leaves the widgets as they
	/// were.
	/// </summary>
	private void ShowCarPrice(int ncar, UILabel carPrice, UISprite carCoinPrice, UISprite carBillPrice, string prize, ShopCharacter.PriceType priceType, bool isUnlock)
	{
		if(isUnlock)
		{
			// Wide -300/300 anchors centre the text across the button because no currency icon
			// sits beside it.
			carPrice.leftAnchor.absolute = -300;
			carPrice.rightAnchor.absolute = 300;
			// The selected car gets the TEXTO_72 term and the playerBttSpriteYou sprite; other
			// unlocked cars get TEXTO_78 and playerBttSpriteUnlock.
			if(ShopCharacter.instance.GetSelectedCar() == ncar)
			{
				carPrice.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_72");
				carPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteYou;
			}
			else
			{
				carPrice.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_78");
				carPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteUnlock;
			}
			carPrice.gameObject.SetActive(true);
			carCoinPrice.gameObject.SetActive(false);
			carBillPrice.gameObject.SetActive(false);
		}
		else
		{
			switch (priceType) {
			case ShopCharacter.PriceType.Coins:
				// Coin and bill layouts use the inspector anchor values, which leave room for the
				// currency icon next to the number.
				carPrice.leftAnchor.absolute = carPriceAnchorLeft;
				carPrice.rightAnchor.absolute = carPriceAnchorRight;
				carPrice.text = prize;
				carPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				carPrice.gameObject.SetActive(true);
				carCoinPrice.gameObject.SetActive(true);
				carBillPrice.gameObject.SetActive(false);
				break;
			case ShopCharacter.PriceType.Bill:
				carPrice.leftAnchor.absolute = carPriceAnchorLeft;
				carPrice.rightAnchor.absolute = carPriceAnchorRight;
				carPrice.text = prize;
				carPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				carPrice.gameObject.SetActive(true);
				carCoinPrice.gameObject.SetActive(false);
				carBillPrice.gameObject.SetActive(true);
				break;
			case ShopCharacter.PriceType.Euros:
				carPrice.leftAnchor.absolute = -300;
				carPrice.rightAnchor.absolute = 300;
				carPrice.text = prize;
				carPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				carPrice.gameObject.SetActive(true);
				carCoinPrice.gameObject.SetActive(false);
				carBillPrice.gameObject.SetActive(false);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Same per-index contract as ShowCarPrices, but over skins and the skin widget arrays.
	/// </summary>
	public void ShowSkinPrices()
	{
		for (int i=0; i<ShopCharacter.instance.skins.Length; i++)
		{
			ShowSkinPrice(i, skinPrices[i], skinCoinPrices[i], skinBillPrices[i], ShopCharacter.instance.skins[i].priceText, ShopCharacter.instance.skins[i].priceType, ShopCharacter.instance.skins[i].isUnLock);
		}
	}
	
	/// <summary>
	/// Same four layouts as ShowCarPrice, compared against the selected skin and using the skin
	/// anchor fields; it reuses the player button sprites.
	/// </summary>
	public void ShowSkinPrice(int nskin, UILabel skinPrice, UISprite skinCoinPrice, UISprite skinBillPrice, string prize, ShopCharacter.PriceType priceType, bool isUnlock)
	{
		if(isUnlock)
		{
			skinPrice.leftAnchor.absolute = -300;
			skinPrice.rightAnchor.absolute = 300;
			if(ShopCharacter.instance.GetSelectedSkin() == nskin)
			{
				skinPrice.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_72");
				skinPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteYou;
			}
			else
			{
				skinPrice.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_78");
				skinPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteUnlock;
			}
			skinPrice.gameObject.SetActive(true);
			skinCoinPrice.gameObject.SetActive(false);
			skinBillPrice.gameObject.SetActive(false);
		}
		else
		{
			switch (priceType) {
			case ShopCharacter.PriceType.Coins:
				skinPrice.leftAnchor.absolute = skinPriceAnchorLeft;
				skinPrice.rightAnchor.absolute = skinPriceAnchorRight;
				skinPrice.text = prize;
				skinPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				skinPrice.gameObject.SetActive(true);
				skinCoinPrice.gameObject.SetActive(true);
				skinBillPrice.gameObject.SetActive(false);
				break;
			case ShopCharacter.PriceType.Bill:
				skinPrice.leftAnchor.absolute = skinPriceAnchorLeft;
				skinPrice.rightAnchor.absolute = skinPriceAnchorRight;
				skinPrice.text = prize;
				skinPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				skinPrice.gameObject.SetActive(true);
				skinCoinPrice.gameObject.SetActive(false);
				skinBillPrice.gameObject.SetActive(true);
				break;
			case ShopCharacter.PriceType.Euros:
				skinPrice.leftAnchor.absolute = -300;
				skinPrice.rightAnchor.absolute = 300;
				skinPrice.text = prize;
				skinPrice.transform.parent.GetComponent<UIButton>().normalSprite = playerBttSpriteLock;
				skinPrice.gameObject.SetActive(true);
				skinCoinPrice.gameObject.SetActive(false);
				skinBillPrice.gameObject.SetActive(false);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Loops over the label array, so players must have at least carNames.Length entries; extra
	/// players get no label.
	/// </summary>
	private void ShowCarNames()
	{
		for (int i=0; i<carNames.Length; i++)
		{
			carNames[i].text = ShopCharacter.instance.players[i].name;
		}
	}
	
	/// <summary>
	/// Same bound as ShowCarNames: skins must cover every skinNames label.
	/// </summary>
	private void ShowSkinNames()
	{
		for (int i=0; i<skinNames.Length; i++)
		{
			skinNames[i].text = ShopCharacter.instance.skins[i].name;
		}
	}

	public void UpdateUpgradeBars()
	{
		UpdateUpgradeBars ("Nitro");
		UpdateUpgradeBars ("Magnet");
		UpdateUpgradeBars ("MultScore");
	}
	
	/// <summary>
	/// Shows as many bars as the selected car's level for the named power-up. For example, level 2
	/// with five bars turns bars 0 and 1 on and bars 2 to 4 off. Only "Nitro", "Magnet" and
	/// "MultScore" select a bar array and a saved level.
	/// </summary>
	public void UpdateUpgradeBars(string powerUp)
	{
		GameObject[] bars = null;
		int level = 0;
		if (powerUp == "Nitro")
		{
			level = GameData.LoadNitroLevel(ShopCharacter.instance.GetSelectedCar());
			bars = nitroBars;
		}
		else if (powerUp == "Magnet")
		{
			level = GameData.LoadMagnetLevel(ShopCharacter.instance.GetSelectedCar());
			bars = magnetBars;
		}
		else if (powerUp == "MultScore")
		{
			level = GameData.LoadMultScoreLevel(ShopCharacter.instance.GetSelectedCar());
			bars = multBars;
		}
		
		
		// A level at or above bars.Length lights every bar, and level 0 hides them all.
		for (int i=0; i<bars.Length; i++)
		{
			if (i < level)
			{
				bars[i].SetActive(true);
			}
			else
			{
				bars[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks up the price entry at the saved level of each power-up and passes it to the matching
	/// setter. Each level is first clamped to the last valid index, because the saved level can
	/// equal the table length once fully upgraded.
	/// </summary>
	public void SetUpgradeItemsCost()
	{
		int _level = GameData.LoadNitroLevel (ShopCharacter.instance.GetSelectedCar ());
		// Example: with 5 nitro levels and saved level 5, the index is clamped to 4, so the lookup
		// stays in range; SetNitroCost then sees level 5 and shows the maxed-out state anyway.
		if(_level>=ShopCharacter.instance.nitroLevels.Length)
		{
			_level = ShopCharacter.instance.nitroLevels.Length-1;
		}
		SetNitroCost (ShopCharacter.instance.nitroLevels[_level].price, ShopCharacter.instance.nitroLevels[_level].priceType);

		_level = GameData.LoadMagnetLevel (ShopCharacter.instance.GetSelectedCar ());
		if(_level>=ShopCharacter.instance.magnetLevels.Length)
		{
			_level = ShopCharacter.instance.magnetLevels.Length-1;
		}
		SetMagnetCost (ShopCharacter.instance.magnetLevels[_level].price, ShopCharacter.instance.magnetLevels[_level].priceType);

		_level = GameData.LoadMultScoreLevel (ShopCharacter.instance.GetSelectedCar ());
		if(_level>=ShopCharacter.instance.multScoreLevels.Length)
		{
			_level = ShopCharacter.instance.multScoreLevels.Length-1;
		}
		SetMultScoreCost (ShopCharacter.instance.multScoreLevels[_level].price, ShopCharacter.instance.multScoreLevels[_level].priceType);
	}

	/// <summary>
	/// Shows either the maxed-out state or the price for the selected car's nitro. The check reads
	/// the saved level again instead of trusting amount, which for a maxed power-up is the last
	/// table entry passed in by SetUpgradeItemsCost.
	/// </summary>
	public void SetNitroCost(int amount, ShopCharacter.PriceType priceType)
	{
		// Only a level exactly equal to the table length counts as maxed; any lower level takes
		// the price branch.
		if (GameData.LoadNitroLevel (ShopCharacter.instance.GetSelectedCar ()) == ShopCharacter.instance.nitroLevels.Length)
		{
			nitroButton.isEnabled = false;
			// Maxed state: button disabled, grey "---" centred on narrow -100/100 anchors, and
			// both currency icons hidden.
			nitroPrice.text = "---";
			nitroPrice.leftAnchor.absolute = -100;
			nitroPrice.rightAnchor.absolute = 100;
			nitroPrice.color = Color.grey;
			nitroCoinPrice.gameObject.SetActive (false);
			nitroBillPrice.gameObject.SetActive (false);
		}
		else
		{
			nitroButton.isEnabled = true;
			nitroPrice.text = string.Empty+amount;
			// The anchors and colour come from per-widget fields, which restore the normal layout
			// after a maxed-out display on another car changed them.
			nitroPrice.leftAnchor.absolute = nitroPriceLeft;
			nitroPrice.rightAnchor.absolute = nitroPriceRight;
			nitroPrice.color = nitroPriceColor;

			// A price type other than Coins or Bill leaves both icons as they were, possibly
			// showing an icon from the previous state.
			switch (priceType) {
			case ShopCharacter.PriceType.Coins:
				nitroCoinPrice.gameObject.SetActive (true);
				nitroBillPrice.gameObject.SetActive (false);
				break;
			case ShopCharacter.PriceType.Bill:
				nitroCoinPrice.gameObject.SetActive (false);
				nitroBillPrice.gameObject.SetActive (true);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Same maxed-or-priced logic as SetNitroCost, applied to the magnet level, table and widgets.
	/// </summary>
	public void SetMagnetCost(int amount, ShopCharacter.PriceType priceType)
	{
		if (GameData.LoadMagnetLevel (ShopCharacter.instance.GetSelectedCar ()) == ShopCharacter.instance.magnetLevels.Length)
		{
			magnetButton.isEnabled = false;
			magnetPrice.text = "---";
			magnetPrice.leftAnchor.absolute = -100;
			magnetPrice.rightAnchor.absolute = 100;
			magnetPrice.color = Color.grey;
			magnetCoinPrice.gameObject.SetActive (false);
			magnetBillPrice.gameObject.SetActive (false);
		}
		else
		{
			magnetButton.isEnabled = true;
			magnetPrice.text = string.Empty+amount;
			magnetPrice.leftAnchor.absolute = magnetPriceLeft;
			magnetPrice.rightAnchor.absolute = magnetPriceRight;
			magnetPrice.color = magnetPriceColor;
			switch (priceType) {
			case ShopCharacter.PriceType.Coins:
				magnetCoinPrice.gameObject.SetActive (true);
				magnetBillPrice.gameObject.SetActive (false);
				break;
			case ShopCharacter.PriceType.Bill:
				magnetCoinPrice.gameObject.SetActive (false);
				magnetBillPrice.gameObject.SetActive (true);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Same maxed-or-priced logic as SetNitroCost, applied to the score multiplier level, table and
	/// widgets.
	/// </summary>
	public void SetMultScoreCost(int amount, ShopCharacter.PriceType priceType)
	{
		if (GameData.LoadMultScoreLevel (ShopCharacter.instance.GetSelectedCar ()) == ShopCharacter.instance.multScoreLevels.Length)
		{
			multScoreButton.isEnabled = false;
			multScorePrice.text = "---";
			multScorePrice.leftAnchor.absolute = -100;
			multScorePrice.rightAnchor.absolute = 100;
			multScorePrice.color = Color.grey;
			multScoreCoinPrice.gameObject.SetActive (false);
			multScoreBillPrice.gameObject.SetActive (false);
		}
		else
		{
			multScoreButton.isEnabled = true;
			multScorePrice.text = string.Empty+amount;
			multScorePrice.leftAnchor.absolute = multScorePriceLeft;
			multScorePrice.rightAnchor.absolute = multScorePriceRight;
			multScorePrice.color = multScorePriceColor;
			switch (priceType) {
			case ShopCharacter.PriceType.Coins:
				multScoreCoinPrice.gameObject.SetActive (true);
				multScoreBillPrice.gameObject.SetActive (false);
				break;
			case ShopCharacter.PriceType.Bill:
				multScoreCoinPrice.gameObject.SetActive (false);
				multScoreBillPrice.gameObject.SetActive (true);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// HideAll runs first to clear any other open menu, then the gameplay missions tab opens as the
	/// default view of the mission panel.
	/// </summary>
	public void OpenPanelMission()
	{
		HideAll ();
		panelMission.SetActive (true);
		OpenPanelMissionGP ();
	}
	
	/// <summary>
	/// activeInHierarchy is also false while any parent is inactive, so this reports real
	/// visibility.
	/// </summary>
	public bool IsPanelMission()
	{
		return panelMission.activeInHierarchy;
	}
	
	/// <summary>
	/// Mission data is refreshed before the tab is shown. Then every title, star, progress bar and
	/// card scale tween is restarted, so the tab always replays its pop-in animation.
	/// </summary>
	public void OpenPanelMissionGP()
	{
		UpdateMissions();
		
		panelMissionGP.SetActive (true);
		panelMissionDaily.SetActive (false);
		panelMissionCollect.SetActive (false);
		
		buyMissionGpBtt.GetComponent<TweenPosition>().ResetToBeginning();
		buyMissionDailyBtt.GetComponent<TweenPosition>().ResetToBeginning();
		buyMissionCollectBtt.GetComponent<TweenPosition>().ResetToBeginning();
		
		buyMissionGpBtt.GetComponent<TweenPosition>().PlayForward();
		buyMissionDailyBtt.GetComponent<TweenPosition>().enabled = false;
		buyMissionCollectBtt.GetComponent<TweenPosition>().enabled = false;
		
		missionTitleMM.GetComponent<TweenScale>().ResetToBeginning();
		missionTitleMM.GetComponent<TweenScale>().PlayForward();
		missionTitleTextMM.GetComponent<TweenScale>().ResetToBeginning();
		missionTitleTextMM.GetComponent<TweenScale>().PlayForward();
		// Setting the scale to zero right after PlayForward means the element is drawn collapsed
		// until the tween next updates, rather than at its previous size.
		missionTitleTextMM.transform.localScale = new Vector3(0, 0, 0);
		
		missionTitleText2MM.GetComponent<TweenScale>().ResetToBeginning();
		missionTitleText2MM.GetComponent<TweenScale>().PlayForward();
		missionTitleText2MM.transform.localScale = new Vector3(0, 0, 0);
		foreach (UISprite mm in missionStarsMM)
		{
			mm.GetComponent<TweenScale>().ResetToBeginning();
			mm.GetComponent<TweenScale>().PlayForward();
			mm.transform.localScale = new Vector3(0, 0, 0);
		}

		// Collects every active TweenScale on the progress bar object and its children, so each
		// segment pops in without needing its own field.
		TweenScale[] _barTweens = progressBarMissionsMM.GetComponentsInChildren<TweenScale>();
		foreach (TweenScale item in _barTweens)
		{
			item.ResetToBeginning();
			item.PlayForward();
			item.transform.localScale = new Vector3(0, 0, 0);
		}
		foreach (UISprite mm in backMissionMM)
		{
			mm.GetComponent<TweenScale>().ResetToBeginning();
			mm.GetComponent<TweenScale>().PlayForward();
			mm.GetComponent<TweenScale>().transform.localScale = new Vector3(0, 0, 0);
		}

		gpSpark.GetComponent<TweenPosition>().ResetToBeginning();
		dailySpark.GetComponent<TweenPosition>().ResetToBeginning();
		weeklySpark.GetComponent<TweenPosition>().ResetToBeginning();
		
		dailySpark.GetComponent<TweenPosition>().enabled = false;
		weeklySpark.GetComponent<TweenPosition>().enabled = false;
		// Only the gameplay spark animates; the daily and weekly sparks stay rewound and disabled.
		gpSpark.GetComponent<TweenPosition>().PlayForward();

		Bridge.logScreenGoogleAnalytics ("Gameplay Missions");
	}
	
	/// <summary>
	/// activeInHierarchy makes this false whenever panelMission is hidden, even if the GP
	/// sub-panel's own flag is still set.
	/// </summary>
	public bool IsPanelMissionGP()
	{
		return panelMissionGP.activeInHierarchy;
	}
	
	/// <summary>
	/// Runs the daily mission time check before anything is shown. It then switches to the daily
	/// tab, restarts the pop-in tweens on its title, symbols, timer, day cells and reward backs,
	/// and starts EnableDMRewards.
	/// </summary>
	public void OpenPanelMissionDaily()
	{
		DailyMission.instance.CheckTimeDailyMission ();
		panelMissionGP.SetActive(false);
		panelMissionDaily.SetActive(true);
		panelMissionCollect.SetActive(false);
		
		buyMissionGpBtt.GetComponent<TweenPosition>().ResetToBeginning();
		buyMissionDailyBtt.GetComponent<TweenPosition>().ResetToBeginning();
		buyMissionCollectBtt.GetComponent<TweenPosition>().ResetToBeginning();
		
		buyMissionGpBtt.GetComponent<TweenPosition>().enabled = false;
		buyMissionDailyBtt.GetComponent<TweenPosition>().PlayForward();
		buyMissionCollectBtt.GetComponent<TweenPosition>().enabled = false;
		
		titleDMText.GetComponent<TweenScale>().ResetToBeginning();
		titleDMText.GetComponent<TweenScale>().PlayForward();
		titleDMText.transform.localScale = new Vector3(0, 0, 0);
		
		// The tweens sit on the parent of each symbol label, so the whole symbol group scales in,
		// not just its text.
		symbolDMLabel1.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDMLabel1.transform.parent.GetComponent<TweenScale>().PlayForward();
		symbolDMLabel1.transform.parent.transform.localScale = new Vector3(0, 0, 0);
		
		symbolDMLabel2.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDMLabel2.transform.parent.GetComponent<TweenScale>().PlayForward();
		symbolDMLabel2.transform.parent.transform.localScale = new Vector3(0, 0, 0);
		
		symbolDMLabel3.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDMLabel3.transform.parent.GetComponent<TweenScale>().PlayForward();
		symbolDMLabel3.transform.parent.transform.localScale = new Vector3(0, 0, 0);
		
		symbolDMLabel4.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
		symbolDMLabel4.transform.parent.GetComponent<TweenScale>().PlayForward();
		symbolDMLabel4.transform.parent.transform.localScale = new Vector3(0, 0, 0);
		
		timeDM.GetComponent<TweenScale>().ResetToBeginning();
		timeDM.GetComponent<TweenScale>().PlayForward();
		timeDM.GetComponent<TweenScale>().transform.localScale = new Vector3(0, 0, 0);
		
		// Each day label's parent carries the tween, the same pattern as the symbol labels above.
		foreach(UILabel dayLabel in dayDM){ Transform day = dayLabel.transform;
			day.parent.GetComponent<TweenScale>().ResetToBeginning();
			day.parent.GetComponent<TweenScale>().PlayForward();
			day.parent.GetComponent<TweenScale>().transform.localScale = new Vector3(0, 0, 0);
		}
		
		rewardDM1_Back.GetComponent<TweenScale>().ResetToBeginning();
		rewardDM1_Back.GetComponent<TweenScale>().PlayForward();
		rewardDM1_Back.GetComponent<TweenScale>().transform.localScale = new Vector3(0, 0, 0);
		
		rewardDM2_Back.GetComponent<TweenScale>().ResetToBeginning();
		rewardDM2_Back.GetComponent<TweenScale>().PlayForward();
		rewardDM2_Back.GetComponent<TweenScale>().transform.localScale = new Vector3(0, 0, 0);

		gpSpark.GetComponent<TweenPosition>().ResetToBeginning();
		dailySpark.GetComponent<TweenPosition>().ResetToBeginning();
		weeklySpark.GetComponent<TweenPosition>().ResetToBeginning();
		
		gpSpark.GetComponent<TweenPosition>().enabled = false;
		weeklySpark.GetComponent<TweenPosition>().enabled = false;
		dailySpark.GetComponent<TweenPosition>().PlayForward();

		// EnableDMRewards starts before UpdateDailyMission; a coroutine runs synchronously up to
		// its first yield, so any part of it before that yield sees the data as it was before the
		// update.
		StartCoroutine (EnableDMRewards());

		UpdateDailyMission ();

		Bridge.logScreenGoogleAnalytics ("Daily Missions");
	}
	
	/// <summary>
	/// activeInHierarchy makes this false whenever panelMission is hidden, even if the daily
	/// sub-panel's own flag is still set.
	/// </summary>
	public bool IsPanelMissionDaily()
	{
		return panelMissionDaily.activeInHierarchy;
	}
}
