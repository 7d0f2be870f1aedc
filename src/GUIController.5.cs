/*
 * Runs the shop and options screens. Each Open method shows one purchase panel and hides the
 * others, replays the matching tab-button and spark tweens, places 3D preview models over their UI
 * backgrounds through Set3D, and logs the screen name through Bridge. Prices and owned counts come
 * from ShopCharacter.instance and GameData, and the Set*Cost and Set*Amount helpers write them
 * into labels. The box info overlay works as a pair: OpenPanelBuyBoxInfo turns off the follow
 * camera and hides box previews, and ClosePanelBuyBoxInfo turns them back on. If the overlay was
 * opened over the reward panel, closing it reopens that panel.
 */
using UnityEngine;
using AlleTro;

public partial class GUIController : MonoBehaviour {
	
	/// <summary>
	/// Shows the bills panel. All four tab tweens are reset to their start pose first, so only the
	/// bills tab slides in; the other three are disabled and stay at their start.
	/// </summary>
	public void OpenPanelBills(){
			panelCoins.SetActive(false);
			panelBills.SetActive(true);
			panelBuyConsum.SetActive(false);
			panelBuyBox.SetActive(false);
		
			buyCoinsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBillsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyConsumBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBoxBtt.GetComponent<TweenPosition>().ResetToBeginning();
		
			buyCoinsBtt.GetComponent<TweenPosition>().enabled = false;
			buyBillsBtt.GetComponent<TweenPosition>().PlayForward();	
			buyConsumBtt.GetComponent<TweenPosition>().enabled = false;
			buyBoxBtt.GetComponent<TweenPosition>().enabled = false;
		
			// Model i is centred on background i, so buyBillsBacks needs at least as many entries
			// as bills3D or the index throws.
			for(int i = 0; i < bills3D.Length; i++){
				Set3D(buyBillsBacks[i].worldCenter, bills3D[i]);		
			}
		
			// The sparks follow the same pattern as the tabs: all are rewound, three are frozen
			// and only the bills spark plays.
			consumSpark.GetComponent<TweenPosition>().ResetToBeginning();
			boxSpark.GetComponent<TweenPosition>().ResetToBeginning();
			coinSpark.GetComponent<TweenPosition>().ResetToBeginning();
			billSpark.GetComponent<TweenPosition>().ResetToBeginning();
		
		    consumSpark.GetComponent<TweenPosition>().enabled = false;
			boxSpark.GetComponent<TweenPosition>().enabled = false;
			coinSpark.GetComponent<TweenPosition>().enabled = false;
			billSpark.GetComponent<TweenPosition>().PlayForward();
		
			Bridge.logScreenGoogleAnalytics("Buy Bills");		
	}
	
	/// <summary>
	/// activeInHierarchy is false whenever any parent is inactive, even if the panel's own active
	/// flag is set.
	/// </summary>
	public bool IsPanelBills(){
		return panelBills.activeInHierarchy;
	}
	
	/// <summary>
	/// Refreshes prices and owned counts before the panel is shown, so its labels reflect current
	/// ShopCharacter and saved GameData values.
	/// </summary>
	public void OpenPanelBuyConsum(){
			InitSingleUseItemsCost();
		
			panelCoins.SetActive(false);
			panelBills.SetActive(false);
			panelBuyConsum.SetActive(true);
			panelBuyBox.SetActive(false);
		
			buyCoinsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBillsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyConsumBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBoxBtt.GetComponent<TweenPosition>().ResetToBeginning();
		
			buyCoinsBtt.GetComponent<TweenPosition>().enabled = false;
			buyBillsBtt.GetComponent<TweenPosition>().enabled = false;
			buyConsumBtt.GetComponent<TweenPosition>().PlayForward();
			buyBoxBtt.GetComponent<TweenPosition>().enabled = false;
		
			for(int i = 0; i < consum3D.Length; i++){
				// Each consumable model is raised 0.1 world units above the centre of its
				// background; consumBacks must be at least as long as consum3D.
				Set3D(consumBacks[i].worldCenter + new Vector3(0f, 0.1f, 0f), consum3D[i]);
			}
		
			consumSpark.GetComponent<TweenPosition>().ResetToBeginning();
			boxSpark.GetComponent<TweenPosition>().ResetToBeginning();
			coinSpark.GetComponent<TweenPosition>().ResetToBeginning();
			billSpark.GetComponent<TweenPosition>().ResetToBeginning();
		
			boxSpark.GetComponent<TweenPosition>().enabled = false;
			coinSpark.GetComponent<TweenPosition>().enabled = false;
			billSpark.GetComponent<TweenPosition>().enabled = false;
			consumSpark.GetComponent<TweenPosition>().PlayForward();
		
			Bridge.logScreenGoogleAnalytics("Buy Consumibles");		
	}
	
	/// <summary>
	/// Rewinding before PlayForward makes every call restart the slide from the beginning, even if
	/// the previous one is still running.
	/// </summary>
	public void ImpulseSpark(){
			impulseSpark.GetComponent<TweenPosition>().ResetToBeginning();
			impulseSpark.GetComponent<TweenPosition>().PlayForward();
	}

	public void ShieldSpark(){
			shieldSpark.GetComponent<TweenPosition>().ResetToBeginning();
			shieldSpark.GetComponent<TweenPosition>().PlayForward();	
	}

	public void FullMultSpark(){
			fullmultSpark.GetComponent<TweenPosition>().ResetToBeginning();
			fullmultSpark.GetComponent<TweenPosition>().PlayForward();	
	}
	
	public bool IsPanelBuyConsum(){
		return panelBuyConsum.activeInHierarchy;
	}
	
	/// <summary>
	/// Shows the box shop panel with its price, animated title, 3D box preview and spark.
	/// </summary>
	public void OpenPanelBuyBox(){
	
			// Closing the info overlay first turns the follow camera back on and resets the box
			// animation. It also reopens the reward panel if lastPanelIsReward is set. At this
			// point panelBuyBox is still inactive unless it was already open, so box3D is not
			// reactivated here.
			ClosePanelBuyBoxInfo();
		
			// The price and currency icon come from the current ShopCharacter box entry.
			SetBoxCost(ShopCharacter.instance.box.price, ShopCharacter.instance.box.priceType);
		
			panelCoins.SetActive(false);
			panelBills.SetActive(false);
			panelBuyConsum.SetActive(false);
			panelBuyBox.SetActive(true);
		
			buyCoinsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBillsBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyConsumBtt.GetComponent<TweenPosition>().ResetToBeginning();
			buyBoxBtt.GetComponent<TweenPosition>().ResetToBeginning();
		
			buyCoinsBtt.GetComponent<TweenPosition>().enabled = false;
			buyBillsBtt.GetComponent<TweenPosition>().enabled = false;
			buyConsumBtt.GetComponent<TweenPosition>().enabled = false;
			buyBoxBtt.GetComponent<TweenPosition>().PlayForward();	
		
			boxTitle.GetComponent<TweenScale>().ResetToBeginning();
			boxTitle.GetComponent<TweenScale>().PlayForward();
			// The scale is forced to zero after the tween starts, so the title begins hidden until
			// the tween's next update writes its own scale.
			boxTitle.transform.localScale = new Vector3(0f, 0f, 0f);
		
			boxTitleText.GetComponent<TweenScale>().ResetToBeginning();
			boxTitleText.GetComponent<TweenScale>().PlayForward();
			boxTitleText.transform.localScale = new Vector3(0f, 0f, 0f);		
		
			Set3D(boxBack.worldCenter + new Vector3(0f, 0.1f, 0f), box3D);		

			// Scale depends on the device name. Two named cases use 300 and 400, and every other
			// case, including an unknown name, uses 250.
			GUIResolution.Device device = GUIResolution.instance.GetDevice();
		
			// If no device is reported, the box uses the same 250 scale as the default case.
			if(device != null){
				switch(device.name){
					  case "iPad2x":	
						  box3D.transform.localScale = new Vector3(250f, 250f, 250f); 
						  break;
					  case "iPad":		
						  box3D.transform.localScale = new Vector3(250f, 250f, 250f); 
						  break;
					  case "iPhone4":	
						  box3D.transform.localScale = new Vector3(300f, 300f, 300f);
						  break;
				      case "iPhone5":	
						  box3D.transform.localScale = new Vector3(400f, 400f, 400f); 
						  break;
				      case "Nexus7":	
						  box3D.transform.localScale = new Vector3(250f, 250f, 250f); 
						  break;	
					  default:
						  box3D.transform.localScale = new Vector3(250f, 250f, 250f); 
						  break;
				}
			}else
				box3D.transform.localScale = new Vector3(250f, 250f, 250f); 			
		
			consumSpark.GetComponent<TweenPosition>().ResetToBeginning();
			boxSpark.GetComponent<TweenPosition>().ResetToBeginning();
			coinSpark.GetComponent<TweenPosition>().ResetToBeginning();
			billSpark.GetComponent<TweenPosition>().ResetToBeginning();
		
		    consumSpark.GetComponent<TweenPosition>().enabled = false;
			coinSpark.GetComponent<TweenPosition>().enabled = false;
			billSpark.GetComponent<TweenPosition>().enabled = false;
			boxSpark.GetComponent<TweenPosition>().PlayForward();	
		
			Bridge.logScreenGoogleAnalytics("Buy Box");
	}
	
	public bool IsPanelBuyBox(){
		return panelBuyBox.activeInHierarchy;
	}
	
	/// <summary>
	/// While the info overlay is up, the follow camera's Camera component is switched off;
	/// ClosePanelBuyBoxInfo switches it back on.
	/// </summary>
	public void OpenPanelBuyBoxInfo(){
		
			CameraFollow.instace.gameObject.GetComponent<Camera>().enabled = false;
		
			// Records that the overlay replaced the reward panel, so closing it can bring that
			// panel back.
			if(panelReward.activeInHierarchy){
				lastPanelIsReward = true;
				ClosePanelRewardBox();
			}
			
			// Hides only the preview of the screen underneath: the shop box when the buy box panel
			// is open, otherwise the free box model and its text on the initial panel.
			if(IsPanelBuyBox())
				box3D.SetActive(false);
		else if(IsPanelIni()) {		
			freeBox3D.SetActive(false);
			freeBoxParentText.SetActive(false);
		}
		
			panelBuyBoxInfo.SetActive(true);
		
			GUIResolution.Device device = GUIResolution.instance.GetDevice();		
		
			// Every branch places the two reward-4 models mirrored about their background on x.
			// The four reward-1 models sit at the corners of a small rectangle around theirs. With
			// the 0.3 offset the reward-4 pair sits 0.6 world units apart; two device cases narrow
			// this to 0.54 and 0.5 and use 0.08 for the reward-1 x offset.
			if(device != null){	 
					switch(device.name){
						  case "iPad2x":	
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.3f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.3f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(190f, 190f, 190f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(190f, 190f, 190f);
							  break;
						  case "iPad":		
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.3f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.3f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(190f, 190f, 190f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(190f, 190f, 190f);	
							  break;
						  case "iPhone4":	
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.27f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.27f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.08f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.08f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.08f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.08f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(220f, 220f, 220f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(200f, 200f, 200f);
							  break;
					      case "iPhone5":	
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.25f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.25f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.08f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.08f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.08f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.08f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(240f, 240f, 240f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(140f, 140f, 140f);
							  boxInfoReward23D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(200f, 200f, 200f);
							  break;	
				      case "Nexus7":		
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.3f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.3f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(190f, 190f, 190f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(190f, 190f, 190f);
							  break;	
					  default:		
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.3f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.3f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(190f, 190f, 190f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(190f, 190f, 190f);	
							  break;
					}
			}else{
							  Set3D(boxInfoReward4Back.worldCenter + new Vector3(0.3f, 0f, 0f), boxInfoReward43D);
		  				  Set3D(boxInfoReward4Back.worldCenter + new Vector3(-0.3f, 0f, 0f), boxInfoReward43D_2);
							  Set3D(boxInfoReward3Back.worldCenter, boxInfoReward33D);
							  Set3D(boxInfoReward2Back.worldCenter, boxInfoReward23D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, 0.1f, 0f), boxInfoReward13D);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, 0.1f, 0f), boxInfoReward13D_2);
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(0.1f, -0.1f, 0f), boxInfoReward13D_3);		  		  
							  Set3D(boxInfoReward1Back.worldCenter + new Vector3(-0.1f, -0.1f, 0f), boxInfoReward13D_4);
							  boxInfoReward13D.transform.localScale = new Vector3(190f, 190f, 190f);
							  boxInfoReward13D_2.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_3.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward13D_4.transform.localScale = new Vector3(130f, 130f, 130f);
							  boxInfoReward23D.transform.localScale = new Vector3(220f, 200f, 220f);
							  boxInfoReward33D.transform.localScale = new Vector3(120f, 120f, 120f);
							  boxInfoReward43D.transform.localScale = new Vector3(200f, 200f, 200f);
							  boxInfoReward43D_2.transform.localScale = new Vector3(190f, 190f, 190f);	
			}
		
		
			Bridge.logScreenGoogleAnalytics("Buy Box Info");
	}
	
	/// <summary>
	/// Undoes OpenPanelBuyBoxInfo. OpenPanelBuyBox also calls it, so it must work even when the
	/// overlay is not open.
	/// </summary>
	public void ClosePanelBuyBoxInfo(){
			CameraFollow.instace.gameObject.GetComponent<Camera>().enabled = true;
		
			// lastPanelIsReward is read here but not cleared in this method, so every call while
			// it stays true reopens the reward panel for a box.
			if(lastPanelIsReward)
				OpenPanelReward(RewardType.Box);
		
			box.SetActive(true);		
			// The shop preview returns only when the buy box panel is visible and the reward panel
			// is not.
			if(IsPanelBuyBox() && !IsPanelReward())
				box3D.SetActive(true);
		
			// Setting the Open clip to time zero, playing, sampling and stopping it poses the box
			// at the first frame of Open. Idle then starts from that closed pose.
			Animation anim = box.GetComponent<Animation>();
			anim["Open"].normalizedTime = 0;
			anim.Play("Open");
			anim.Sample();
			anim.Stop();
			anim.Play("Idle");
		
			panelBuyBoxInfo.SetActive(false);
	}
	
	public bool IsPanelBuyBoxInfo(){
		return panelBuyBoxInfo.activeInHierarchy;
	}
	
	/// <summary>
	/// Fills the four coin and four bill price labels with store-localized prices. This happens
	/// only on iPhone or Android players; other platforms leave the labels unchanged.
	/// </summary>
	public void SetCoinsAndBills(){
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
				   // Prices are read only when the store is loaded and the device is connected;
				   // otherwise the labels are left as they are.
				   if(Bridge.IsStoreLoaded && Bridge.IsConnected){
						      buyCoinsPrice[0].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.stackofcoins");   
						      buyCoinsPrice[1].text = Bridge.getProductLocalizedPrice("com.alletro.cartonhorseriding.pileofcoins");
						      buyCoinsPrice[2].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.vaultofcoins");
						      buyCoinsPrice[3].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.mountainofcoins");
						      buyBillsPrice[0].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.bunchofhorseshoes");   
					          buyBillsPrice[1].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.heapofhorseshoes");
					          buyBillsPrice[2].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.crateofhorseshoes");
					          buyBillsPrice[3].text = Bridge.getProductLocalizedPrice("com.alletro.cartoonhorseriding.mountainofbills");
			   }else{
						// Asks Bridge to load the store. The labels are not updated in this call,
						// so SetCoinsAndBills has to be called again to show prices.
						Bridge.loadStore();					
					}
			}
	}
	
	/// <summary>
	/// Sets the cost and owned-count labels for the three consumables. Costs come from
	/// ShopCharacter.instance and counts from GameData.
	/// </summary>
	public void InitSingleUseItemsCost(){
			SetImpulseCost(ShopCharacter.instance.impulse.price, ShopCharacter.instance.impulse.priceType);
			SetShieldCost(ShopCharacter.instance.shield.price, ShopCharacter.instance.shield.priceType);
			SetFullMultiplyCost(ShopCharacter.instance.fullMultiply.price, ShopCharacter.instance.fullMultiply.priceType);
		
			SetImpulseAmount(GameData.LoadImpulses());
			SetShieldAmount(GameData.LoadShields());
			SetFullMultiplyAmount(GameData.LoadFullMultiplys());
	}
	
	/// <summary>
	/// Re-enables the buy button, which is the label's parent, and writes the price as plain text
	/// (150 becomes "150").
	/// </summary>
	public void SetImpulseCost(int amount, ShopCharacter.PriceType priceType){
			impulsePrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			impulsePrice.text = string.Empty + amount;
		
			// Exactly one currency icon is shown for Coins or Bill. Any other price type leaves
			// both icons as they were.
			if(priceType == ShopCharacter.PriceType.Coins){
				impulseCoinPrice.gameObject.SetActive(true);
				impulseBillPrice.gameObject.SetActive(false);
			}else if(priceType == ShopCharacter.PriceType.Bill){
				impulseCoinPrice.gameObject.SetActive(false);
				impulseBillPrice.gameObject.SetActive(true);			
			}
	}
	
	public void SetShieldCost(int amount, ShopCharacter.PriceType priceType){
			shieldPrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			shieldPrice.text = string.Empty + amount;
		
			if(priceType == ShopCharacter.PriceType.Coins){
				shieldCoinPrice.gameObject.SetActive(true);
				shieldBillPrice.gameObject.SetActive(false);
			}else if(priceType == ShopCharacter.PriceType.Bill){
				shieldCoinPrice.gameObject.SetActive(false);
				shieldBillPrice.gameObject.SetActive(true);			
			}
	}
	
	public void SetFullMultiplyCost(int amount, ShopCharacter.PriceType priceType){
			fullMultiplyPrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			fullMultiplyPrice.text = string.Empty + amount;
		
			if(priceType == ShopCharacter.PriceType.Coins){
				fullMultiplyCoinPrice.gameObject.SetActive(true);
				fullMultiplyBillPrice.gameObject.SetActive(false);
			}else if(priceType == ShopCharacter.PriceType.Bill){
				fullMultiplyCoinPrice.gameObject.SetActive(false);
				fullMultiplyBillPrice.gameObject.SetActive(true);			
			}
	}
	
	/// <summary>
	/// Writes the owned count as plain text, so 0 shows as "0".
	/// </summary>
	public void SetImpulseAmount(int amount){
			impulseAmount.text = string.Empty + amount;
	}
	
	public void SetShieldAmount(int amount){
			shieldAmount.text = string.Empty + amount;      
	}
	
	public void SetFullMultiplyAmount(int amount){
			fullMultiplyAmount.text = string.Empty + amount;       
	}
	
	/// <summary>
	/// Follows the same steps as the consumable cost setters, for the box price label and its coin
	/// and bill icons.
	/// </summary>
	public void SetBoxCost(int amount, ShopCharacter.PriceType priceType){
			boxPrice.transform.parent.GetComponent<UIButton>().isEnabled = true;
			boxPrice.text = string.Empty + amount;
		
			if(priceType == ShopCharacter.PriceType.Coins){
				boxCoinPrice.gameObject.SetActive(true);
				boxBillPrice.gameObject.SetActive(false);
			}else if(priceType == ShopCharacter.PriceType.Bill){
				boxCoinPrice.gameObject.SetActive(false);
				boxBillPrice.gameObject.SetActive(true);			
			}
	}
		
	/// <summary>
	/// HideAll runs first so the options panel is the only one shown. Each of the four option
	/// buttons is then rewound and slid in again.
	/// </summary>
	public void OpenPanelOptions(){
			HideAll();
			panelOptions.SetActive(true);
		
			// Syncs the sound toggle icons with the saved setting before the panel becomes
			// visible.
			UpdateSoundBtt();
		
			soundOptions.GetComponent<TweenPosition>().ResetToBeginning();
			soundOptions.GetComponent<TweenPosition>().PlayForward();
		
			rankingOptions.GetComponent<TweenPosition>().ResetToBeginning();
			rankingOptions.GetComponent<TweenPosition>().PlayForward();
		
			rateUsOptions.GetComponent<TweenPosition>().ResetToBeginning();
			rateUsOptions.GetComponent<TweenPosition>().PlayForward();
			
			restoreOptions.GetComponent<TweenPosition>().ResetToBeginning();
			restoreOptions.GetComponent<TweenPosition>().PlayForward();
		
			Bridge.logScreenGoogleAnalytics("Options");
		
			// Stores the opening moment in Time.time seconds since startup.
			openOptionsTime = Time.time;
	}

	public bool IsPanelOptions(){
			return panelOptions.activeInHierarchy;
	}
	
	/// <summary>
	/// Updates two sound buttons the same way. Each must have direct children named exactly ON and
	/// OFF, or Find returns null and the .gameObject access throws.
	/// </summary>
	public void UpdateSoundBtt(){
			GameObject on, off;
		
			on = soundBttMM.transform.Find("ON").gameObject;
			off = soundBttMM.transform.Find("OFF").gameObject;		
		
			// A saved true shows ON and hides OFF; false does the reverse, so exactly one icon is
			// visible.
			if(GameData.LoadSound()){
				on.SetActive(true);
				off.SetActive(false);			
			}else{
				on.SetActive(false);
				off.SetActive(true);
			}
		
			// Repeats the same toggle for the second sound button, re-reading the saved sound
			// setting.
			on = soundBttGP.transform.Find("ON").gameObject;
			off = soundBttGP.transform.Find("OFF").gameObject;		
		
			if(GameData.LoadSound()){
				on.SetActive(true);
				off.SetActive(false);			
			}else{
				on.SetActive(false);
				off.SetActive(true);
			}
		
	}
}
