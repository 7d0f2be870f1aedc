/*
 * Drives the reward box screen, plus the news and dialog panels, the wait panel and the blur
 * effects. A collect-mission reward is shown at once in its finished state. A purchased box plays
 * in stages. A tap calls CheckOpenBoxAnim, which starts the "Open" animation and stamps
 * boxOpenTime. Each UpdateBoxScreen call then hides the box when the animation stops and plays two
 * sounds after their delays. After boxOpenWaitItem it takes one item from the shop and shows it,
 * and after boxEndWait it closes. The boxOpened, boxEnded and boxItemsGiven flags order these
 * stages, and ClosePanelRewardBox clears all three for the next box.
 */
using UnityEngine; 
using Constants;

public partial class GUIController : MonoBehaviour 
{	
	public enum RewardType
	{
		Box,
		Collect,
		DailyMission
	}
	
	/// <summary>
	/// Shows the collect-mission reward with no opening sequence. Every stage flag is set true, so
	/// CheckOpenBoxAnim, CheckBoxAnimationEnded and CheckGiveItems do nothing for this reward.
	/// Setting boxOpenTime at the end starts the boxEndWait countdown that CheckCloseBoxScreen
	/// uses.
	/// </summary>
	private void OpenPanelRewardCL()
	{
		// desactivate
		boxInfoBtt.SetActive(false);
		textBoxOpen.gameObject.SetActive(false);
		textBoxClose.gameObject.SetActive(false);
		textBoxItem.gameObject.SetActive(false);
		
		// activate collect
		textRewardClItem.gameObject.SetActive(true);
				
		textRewardClDesc.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_115");
		textRewardClDesc.gameObject.SetActive(true);
		// Shows progress as current over target, for example 4 collected of 10 gives "4/10".
		textRewardClNum.text = CollectMission.instance.GetCurrentAmount() + "/" + CollectMission.instance.GetMissionAmount();
		textRewardClNum.gameObject.SetActive(true);
		
		cameraItemBox.SetActive(true);
		
		// Marking the box as opened, ended and given lets a tap or the timer close the panel
		// straight away. The sound flags keep the delayed box sounds from playing.
		boxOpened = true;
		boxEnded = true;
		boxItemsGiven = true;
		boxOpenSoundDone = true;
		boxOpenSoundItemDone = true;
		
		// box animation
		box.SetActive(false);
		
		// particles 
		boxParticles.SetActive(true);
		boxInParticles.SetActive(false);
		
		// item background
		boxItemBack.SetActive(true);
		boxItemBack2.SetActive(true);
		
		// objects
		boxImpulse.SetActive(false);
		boxShield.SetActive(false);
		boxFullMultiply.SetActive(false);
		boxCoin.SetActive(false);
		boxBill.SetActive(false);
		boxPackCoin.SetActive(false);
		boxPackBill.SetActive(false);		
		
		// Exactly one reward object is switched back on, after all of them were switched off
		// above.
		CollectMission.Reward reward = CollectMission.instance.GetReward();
		switch (reward.item)
		{
			case CollectMission.RewardType.Impulse:			
				boxImpulse.SetActive(true);				
				// An amount of exactly 1 uses the singular term, and any other amount uses the
				// plural one. For example, 3 impulses gives "3 " followed by the TEXTO_55
				// translation.
				if (reward.amount == 1)
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_54");
				}
				else
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_55");
				}				
				break;				
			case CollectMission.RewardType.Shield:				
				boxShield.SetActive(true);	
				if (reward.amount == 1)
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_56");
				}
				else
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_57");
				}
				break;				
			// Coins have a single term, used for every amount.
			case CollectMission.RewardType.Coin:
				boxCoin.SetActive(true);
				textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_59");
				break;				
			case CollectMission.RewardType.Bill:
				boxBill.SetActive(true);				
				if (reward.amount == 1)
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_60");
				}
				else
				{
					textRewardClItem.text = reward.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_61");
				}
				break;
			// An unmatched reward type shows no object and leaves textRewardClItem holding its
			// previous text.
			default:
				break;
		}
		for (int i = 0; i < boxCar.Length; i++)
		{
			boxCar[i].SetActive(false);
		}
		for (int i = 0; i < boxSkin.Length; i++)
		{
			boxSkin[i].SetActive(false);
		}
		
		// timers
		boxOpenTime = Time.time;
	}
	
	/// <summary>
	/// Clearing the three stage flags lets the next box start again from CheckOpenBoxAnim. The two
	/// sound flags are not touched here.
	/// </summary>
	public void ClosePanelRewardBox()
	{
		panelReward.SetActive(false);
		cameraItemBox.SetActive(false);
		
		// open/close
		boxOpened = false;
		boxEnded = false;
		boxItemsGiven = false;
		
		// Brings back the 3D box model that belongs to whichever panel is still open under the
		// reward panel.
		if (IsPanelBuyBox())
		{
			box3D.SetActive(true);
		}
		if (IsPanelIni())
		{
			freeBox3D.SetActive(true);
			freeBoxParentText.SetActive(true);
		}
	}
	
	/// <summary>
	/// The order matters: the end of the animation is checked first, then the item is handed out,
	/// then the close. A frame can therefore move through several stages once their conditions
	/// hold.
	/// </summary>
	public void UpdateBoxScreen()
	{
		CheckBoxAnimationEnded();
		CheckGiveItems();
		CheckCloseBoxScreen();
	}
	
	/// <summary>
	/// On the first tap the box is not yet given, so the tap only starts the animation. A later tap
	/// closes the panel once the item has been given. Only this tap path clears lastPanelIsReward,
	/// while the timed close leaves it as it is.
	/// </summary>
	public void OnPlayerTapsBoxRewardPanel()
	{
		CheckOpenBoxAnim();	
		if (boxItemsGiven && textBoxClose.enabled)
		{
			ClosePanelRewardBox();
			lastPanelIsReward = false;
		}
	}
	
	/// <summary>
	/// Runs only while the box camera is shown and the box is still closed, so repeated taps do not
	/// restart the animation or the timer.
	/// </summary>
	private void CheckOpenBoxAnim()
	{
		if (cameraItemBox.activeInHierarchy && !boxOpened)
		{
			boxInfoBtt.SetActive(false);
		
			// item back
			boxItemBack.SetActive(true);	
			boxItemBack2.SetActive(true);

			// particles
			boxInParticles.SetActive(true);
			
			// text
			textBoxOpen.gameObject.SetActive(false);
						
			// animation
			box.GetComponent<Animation>().CrossFade("Open");
			boxOpenTime = Time.time;
			boxOpened = true;
		}
	}
	
	private void CheckBoxAnimationEnded()
	{
		// Waits until the Open animation has stopped playing, then hides the box and shows the
		// closing text. Setting boxEnded keeps this block from running again.
		if (cameraItemBox.activeInHierarchy && boxOpened && !boxEnded && !box.GetComponent<Animation>().isPlaying)
		{
			// disable box
			box.SetActive(false);
			
			// texts
			textBoxClose.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_63");
			textBoxClose.gameObject.SetActive(true);
			textBoxItem.gameObject.SetActive(true);
			
			boxEnded = true;
		}
		if (cameraItemBox.activeInHierarchy && boxOpened)
		{
			// Both delays count from boxOpenTime. Because of the else-if, at most one sound starts
			// per call. If both delays have already passed, "BoxOpen" plays on one call and
			// "BoxReward" on the next.
			if (Time.time - boxOpenTime > boxOpenWaitSound && !boxOpenSoundDone)
			{
				SoundManager.Instance.Play("BoxOpen");
				boxOpenSoundDone = true;
			}
			else if (Time.time - boxOpenTime > boxOpenWaitSoundItem && !boxOpenSoundItemDone)
			{
				SoundManager.Instance.Play("BoxReward");
				boxOpenSoundItemDone = true;
			}
		}
	}

	private void CheckGiveItems()
	{
		// Items are handed out once boxOpenWaitItem seconds have passed since opening. Setting
		// boxItemsGiven at the end means UseBox is called only once per box.
		if (cameraItemBox.activeInHierarchy && boxOpened && !boxItemsGiven && Time.time - boxOpenTime > boxOpenWaitItem)
		{
			// get actual item
			ShopCharacter.BoxItemInfo item = ShopCharacter.instance.UseBox();
			switch (item.item)
			{
				case ShopCharacter.BoxItem.Impulse:
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "SpeedBoost", "Amount: " + item.amount);
					// object
					boxImpulse.SetActive(true);
					
					// text
					if(item.amount == 1)
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_54");
					}
					else
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_55");						
					}
					break;					
				case ShopCharacter.BoxItem.Shield:			
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Shield", "Amount: " + item.amount);
					// object
					boxShield.SetActive(true);
					
					// text
					if(item.amount == 1)
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_56");		
					}
					else
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_57");						
					}
					break;
				case ShopCharacter.BoxItem.FullMultiply:
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Multiplier", "Amount: " + item.amount);
					// object
					boxFullMultiply.SetActive(true);
					
					// text
					textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_58");		
					break;
				case ShopCharacter.BoxItem.Coin:	
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Coin", "Amount: " + item.amount);
					boxCoin.SetActive(true);
					textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_59");	
					break;
				case ShopCharacter.BoxItem.Bill:
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Buck", "Amount: " + item.amount);
					boxBill.SetActive(true);
					if(item.amount == 1)
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_60");
					}
					else
					{
						textBoxItem.text = item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_61");	
					}
					break;
				case ShopCharacter.BoxItem.Car:
					// For cars and skins, amount is a zero-based index into boxCar or boxSkin. The
					// analytics event logs amount + 1.
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Car", "Amount: " + (item.amount + 1));
					// object
					boxCar[item.amount].SetActive(true);
				
					// text
					textBoxItem.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_116");
				
					break;
				case ShopCharacter.BoxItem.Skin:
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Skin", "Amount: " + (item.amount + 1));
					// object
					boxSkin[item.amount].SetActive(true);
				
					// text
					textBoxItem.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_117");
								
					break;
				// The jackpot text is built from a prefix term, the amount and the currency term,
				// joined with spaces.
				case ShopCharacter.BoxItem.Superpack_Coins:
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Jackpot Coins", "Amount: " + item.amount);
					// object
					boxPackCoin.SetActive(true);
				
					// text
					textBoxItem.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_118") + " " + item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_59");

					break;
				case ShopCharacter.BoxItem.Superpack_Bills:					
					AlleTro.Bridge.logEventGoogleAnalytics("Box Reward", "Jackpot Bucks", "Amount: " + item.amount);
					// object
					boxPackBill.SetActive(true);
				
					// text
					textBoxItem.text = Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_118") + " " + item.amount + " " + Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_61");

					break;
				default:
					break;
			}
			// enable new particles
			boxParticles.SetActive(true);
			
			// Marking the item as given makes the panel closable both by tap and by the boxEndWait
			// timer.
			boxItemsGiven = true;
		}
	}

	private void CheckCloseBoxScreen()
	{
		// boxEndWait is measured from boxOpenTime, so it should be longer than the item delay.
		if (boxItemsGiven && textBoxClose.enabled && Time.time - boxOpenTime > boxEndWait)
		{
			ClosePanelRewardBox();
		}
	}

	// ########### PANEL NEWS ###################	
	public void OpenPanelNews()
	{
	    // Shows the news panel once, on the first launch of a new version, and records that
	    // version so the panel will not show again.
	    if (AppEventHandler.FirstTimeNewVersion())
	    {
            AppEventHandler.UpdateToNewVersion();
	        panelNews.SetActive(true);
	        EnableBlur();
	        AlleTro.Bridge.logScreenGoogleAnalytics("News");
	    }
	    else if (GameData.LoadBundleVersion() == string.Empty)
	    {
            // With no saved bundle version, the version is recorded without showing the panel.
            AppEventHandler.UpdateToNewVersion();
	    }
	}
	
	public void ClosePanelNews()
	{
		DisableBlur();        
		// Closing the news panel always leads to the initial panel.
		OpenPanelIni();
	}
	
	public bool IsPanelNews()
	{
		return panelNews.activeInHierarchy;
	}
	
	// ########### PANEL DIALOG ###################	
	public void OpenPanelDialog(string title, string message, string yes, string no)
	{
		panelDialog.SetActive(true);
		
		dialogTitle.text = title;
		dialogMessage.text = message;
		dialogYes.text = yes;
		dialogNo.text = no;
		
		// With an empty "no" label, the "no" button is hidden and the "yes" button is stretched
		// almost evenly around its anchor. For example, dialogYesAnchorRight 100 gives a left of
		// -101 and a right of 100. Both anchors are set on every call, so the dialog can be reused
		// with one button or two.
		if (no == string.Empty)
		{						
			dialogYes.parent.GetComponent<UISprite>().leftAnchor.absolute = -dialogYesAnchorRight-1;
			dialogYes.parent.GetComponent<UISprite>().rightAnchor.absolute = dialogYesAnchorRight;
			
			dialogNo.transform.parent.gameObject.SetActive(false);    
		}
		else
		{			
			// Puts the "yes" button back to its two-button layout.
			dialogYes.parent.GetComponent<UISprite>().leftAnchor.absolute = dialogYesAnchorLeft;
			dialogYes.parent.GetComponent<UISprite>().rightAnchor.absolute = dialogYesAnchorRight;
			
			dialogNo.transform.parent.gameObject.SetActive(true);    
		}
				
		EnableBlur();
	}
	
	public void ClosePanelDialog()
	{
		panelDialog.SetActive(false);
		DisableBlur();		
	}
	
	public bool IsPanelDialog()
	{		
		return panelDialog.activeInHierarchy;
	}
	
	// ###### PANEL WAIT ######
	public void OpenPanelWait() {
		// The wait panel is owned by guiWait, which also handles its clock and blur.
		guiWait.OpenPanelWait();
	}
	
	public void ClosePanelWait() {
		guiWait.ClosePanelWait();
	}
	
	public bool IsPanelWait() {
		return guiWait.IsPanelWait();
	}
	
	// ################## BLUR ####################
	
	public void EnableBlur()
	{
		blurNGUI.enabled = true;
	}
	
	/// <summary>
	/// Enabling turns on only the 2D camera's blur, while disabling turns off the blur on both
	/// cameras.
	/// </summary>
	public void DisableBlur()
	{
		blurNGUI.enabled = false;
		blurNGUI3D.enabled = false;
	}
	
	public bool IsBlurEnabled()
	{
		return blurNGUI.enabled;
	}
}
