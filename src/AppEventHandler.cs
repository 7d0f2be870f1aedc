/*
 * Connects the game to its mobile services: interstitial, video and rewarded ads, the leaderboard
 * and achievements, in-app purchases, local notifications and push. All ad state is held in static
 * fields, and one shared canShowAd flag keeps the three ad kinds from overlapping. Awake registers
 * the billing, leaderboard and push handlers and requests the video and rewarded ads. The static
 * interstitial is requested only once level loading completes. Purchases go through a two-step
 * path: consumable packs are consumed first and granted only when the consume callback succeeds,
 * while one-time products are granted at once. The pause and quit paths save game data and
 * schedule re-engagement notifications from the localized texts that Start builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using System.Linq;
using Parse;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using AlleTro;

/// <summary>
/// A MonoBehaviour whose ad, timer and billing state is static. Every instance and every static
/// caller therefore shares one set of ad objects and flags.
/// </summary>
public class AppEventHandler : MonoBehaviour
{
	public const string LeaderboardId = "YOUR_LEADERBOARD_ID";

	/// <summary>
	/// PRODUCT IDENTIFIERS IOS
	/// </summary>
	public const string DoubleCoinsId = "com.alletro.cartoonhorseriding.doublecoins";
	/// <summary>
	/// NoAdsId and DoubleCoinsId are granted as soon as a purchase succeeds and are never consumed.
	/// UpdateStoreData grants them again or refunds them to match what the store reports.
	/// </summary>
	public const string NoAdsId = "com.alletro.cartoonhorseriding.noads";
	/// <summary>
	/// The coin and nut pack ids are consumables: a successful purchase only triggers
	/// Bridge.Consume, and the currency is added in OnProcessingConsumeProduct after the consume
	/// succeeds. These strings must match the store listing exactly, because every handler routes
	/// on string equality.
	/// </summary>
	public const string StackOfCoinsId = "com.alletro.cartoonhorseriding.stackofcoins";
	public const string PileOfCoinsId = "com.alletro.cartonhorseriding.pileofcoins";
	public const string VaultOfCoinsId = "com.alletro.cartoonhorseriding.vaultofcoins";
	public const string SafeOfCoinsId = "com.alletro.cartoonhorseriding.mountainofcoins";
	public const string BunchOfNutsId = "com.alletro.cartoonhorseriding.bunchofhorseshoes";
	public const string HeapOfNutsId = "com.alletro.cartoonhorseriding.heapofhorseshoes";
	public const string CrateOfNutsId = "com.alletro.cartoonhorseriding.crateofhorseshoes";
	public const string SafeOfNutsId = "com.alletro.cartoonhorseriding.mountainofbills";
	/// <summary>
	/// The number spelled in each player id is one more than the index GetPlayerIndex returns for
	/// it. For example, Player03Id maps to index 2 and Player24Id maps to index 23.
	/// </summary>
	public const string Player03Id = "com.alletro.cartoonhorseridng.thirdplayer";
	public const string Player04Id = "com.alletro.cartoonhorseridng.fourthplayer";
	public const string Player05Id = "com.alletro.cartoonhorseridng.fiveplayer";
	public const string Player06Id = "com.alletro.cartoonhorseridng.sixplayer";
	public const string Player07Id = "com.alletro.cartoonhorseridng.sevenplayer";
	public const string Player08Id = "com.alletro.cartoonhorseridng.eightplayer";
	public const string Player09Id = "com.alletro.cartoonhorseridng.nineplayer";
	public const string Player10Id = "com.alletro.cartoonhorseridng.tenplayer";
	public const string Player11Id = "com.alletro.cartoonhorseridng.elevenplayer";
	public const string Player12Id = "com.alletro.cartoonhorseridng.twelveplayer";
	public const string Player13Id = "com.alletro.cartoonhorseridng.thirteenplayer";
	public const string Player14Id = "com.alletro.cartoonhorseridng.fourteenplayer";
	public const string Player15Id = "com.alletro.cartoonhorseridng.fifteenplayer";
	public const string Player16Id = "com.alletro.cartoonhorseridng.sixteenplayer";
	public const string Player17Id = "com.alletro.cartoonhorseridng.seventeenplayer";
	public const string Player18Id = "com.alletro.cartoonhorseridng.eighteenplayer";
	public const string Player19Id = "com.alletro.cartoonhorseridng.nineteenplayer";
	public const string Player20Id = "com.alletro.cartoonhorseridng.twentyplayer";
	public const string Player21Id = "com.alletro.cartoonhorseridng.twentyoneplayer";
	public const string Player22Id = "com.alletro.cartoonhorseridng.twentytwoplayer";
	public const string Player23Id = "com.alletro.cartoonhorseridng.twentythreeplayer";
	public const string Player24Id = "com.alletro.cartoonhorseridng.twentyfourplayer";
	/// <summary>
	/// PackIniId follows the consumable path: it is consumed first and granted with BuyPack on
	/// consume. PackCarsId is granted with BuyPack directly at purchase and is refunded by
	/// UpdateStoreData if the store no longer lists it.
	/// </summary>
	public const string PackIniId = "com.alletro.cartoonhorseriding.pack_01";
	public const string PackCarsId = "com.alletro.cartoonhorseriding.pack03";

	/// <summary>
	/// APP VERSION
	/// </summary>
	public static string bundleVersion = "2.3.0";

	/// <summary>
	/// APP NAME
	/// </summary>
	public static string gameName = "Cartoon Horse Riding";

	/// <summary>
	/// AD UNITS IDS
	/// </summary>

	private const string staticMediationAdUnit = "YOUR_ADMOB_STATIC_AD_UNIT_ID";
	private const string videoMediationAdUnit = "YOUR_ADMOB_VIDEO_AD_UNIT_ID";
	private const string rewardedMediationAdUnit = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
	/// <summary>
	/// Delays in seconds, the same unit as the free-gift delay computed from TimeSpan.TotalSeconds.
	/// They pair by index with NotificationsText, and the scheduling loops run over
	/// NotificationsTime.Length, so NotificationsText must hold at least as many entries.
	/// </summary>
	private readonly int[] NotificationsTime = { 172800, 432000, 604800, 1296000, 2074000, 2592000, 5184000 };
	private string[] NotificationsText;
	private string FreeGiftText;
	/// <summary>
	/// Parallel to AchievementPoints: the achievement at index i unlocks once the saved high score
	/// is at least AchievementPoints[i].
	/// </summary>
	public readonly static string[] Achievements = { "achievement_slow_horse", "achievement_regular_horse", "achievement_fast_horse", "achievement_faster_horse", "achievement_the_fastest_horse" };
	public readonly static int[] AchievementPoints = { 2500, 10000, 100000, 1000000, 2000000 };
	/// <summary>
	/// Seconds of main-menu time that Update accumulates into totalTime before it tries to show a
	/// video interstitial.
	/// </summary>
	public float TimeBetweenAds = 30f;
	public static int RacesBetweenAds = 2;
	/// <summary>
	/// Static, so the main-menu ad timer keeps running across scene objects. It is reset after each
	/// video attempt, by ResetAdvertisingTimer and by ShowPromotion.
	/// </summary>
	static float totalTime = 0f;
	/// <summary>
	/// Race counter that other code changes through UpdateAddRaces, RasetAddRaces and GetAddRaces.
	/// Nothing in this class reads it.
	/// </summary>
	static int addRaces = 0;
	/// <summary>
	/// Cap on the persisted number of leaderboard sign-in attempts. Once it is reached, a player
	/// whose saved connected flag is false is no longer signed in automatically.
	/// </summary>
	static int maxConnectionAttemps = 3;
	private bool isiOSorAndroid;
	/// <summary>
	/// Static guard so that products and billing handlers are registered only once per process,
	/// even if a second AppEventHandler wakes up.
	/// </summary>
	static bool listnersAddedBilling = false;
	/// <summary>
	/// Shared by all three ad kinds. Each open handler sets it false and each close handler sets it
	/// true again, so no show method starts a new ad while another is on screen.
	/// </summary>
	static bool canShowAd = true;
	/// <summary>
	/// Stays true until the first static interstitial closes or fails to load. Only during that
	/// window does a loaded static ad show itself automatically.
	/// </summary>
	static bool firstAd = true;

	//Inicializacion del sdk de GoogleMobileAds.
	private static InterstitialAd adMobStaticAd;

	/// <summary>
	/// When the first static ad of the session loads, it is shown at once, unless the tutorial flag
	/// is set or ads were bought off. Later loads are only cached for showAdMobStaticAd.
	/// </summary>
	private static void HandleOnAdLoadedStatic(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdLoadedStatic event received.");
		if (firstAd && !GameData.LoadTutorial () && !GameData.LoadNoAds ()) {
			showAdMobStaticAd ();
			AlleTro.Bridge.logEventGoogleAnalytics ("Ads", "Show Static", "main-menu");
		}
	}
		
	/// <summary>
	/// If the first static ad fails to load, the leaderboard sign-in is tried here instead, still
	/// under the attempt cap. Clearing firstAd stops any later load from auto-showing.
	/// </summary>
	private static void HandleOnAdFailedLoadedStatic(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Anuncio: OnAdFailedLoadedStatic event received.");
		if (firstAd && !GameData.LoadTutorial ()) {
			int connectionAttemps = GameData.LoadPlayerConnectionAttemps ();
			if (GameData.LoadPlayerConnected () || connectionAttemps < maxConnectionAttemps) {
				connectionAttemps++;
				GameData.SavePlayerConnectionAttemps (connectionAttemps);
				AlleTro.Bridge.initGameCenterManager ();
			}
		}
		firstAd = false;
	}

	/// <summary>
	/// Sets canShowAd false so the video and rewarded show methods refuse while this ad is up.
	/// </summary>
	private static void HandleOnAdOpenedStatic(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdOpenedStatic event received.");
		canShowAd = false;
	}

	/// <summary>
	/// The same sign-in attempt as on failure runs after the first ad is dismissed, so the sign-in
	/// UI does not appear on top of the ad.
	/// </summary>
	private static void HandleOnAdClosedStatic(object sender, EventArgs args)
	{
		if (firstAd && !GameData.LoadTutorial ()) {
			int connectionAttemps = GameData.LoadPlayerConnectionAttemps ();
			if (GameData.LoadPlayerConnected () || connectionAttemps < maxConnectionAttemps) {
				connectionAttemps++;
				GameData.SavePlayerConnectionAttemps (connectionAttemps);
				AlleTro.Bridge.initGameCenterManager ();
			}
		}
		firstAd = false;
		Debug.Log ("Anuncio: OnAdClosedStatic event received.");
		// Handlers are removed before Destroy because requestAdMobStaticMediation builds a new
		// InterstitialAd and subscribes again. This keeps each event bound to exactly one live
		// object.
		adMobStaticAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedStatic;
		adMobStaticAd.OnAdLoaded -= HandleOnAdLoadedStatic;
		adMobStaticAd.OnAdOpening -= HandleOnAdOpenedStatic;
		adMobStaticAd.OnAdClosed -= HandleOnAdClosedStatic;
		adMobStaticAd.Destroy ();
		// A replacement is requested before canShowAd is set true again, so the next
		// showAdMobStaticAd call finds either a loading ad or a loaded one.
		requestAdMobStaticMediation ();
		canShowAd = true;
	}

	/// <summary>
	/// Replaces adMobStaticAd with a fresh interstitial, wires all four handlers, then starts
	/// loading. Callers must first unsubscribe from and destroy any previous instance.
	/// </summary>
	private static void requestAdMobStaticMediation()
	{
		Debug.Log ("Anuncio: Request admobstaticmediation");
		// Create an interstitial
		adMobStaticAd = new InterstitialAd (staticMediationAdUnit);

		// Register for ad events.
		adMobStaticAd.OnAdFailedToLoad += HandleOnAdFailedLoadedStatic;
		adMobStaticAd.OnAdLoaded += HandleOnAdLoadedStatic;
		adMobStaticAd.OnAdOpening += HandleOnAdOpenedStatic;
		adMobStaticAd.OnAdClosed += HandleOnAdClosedStatic;

		fetchAdMobStaticInterstitial ();
	}

	/// <summary>
	/// Builds a default request with no targeting and starts the asynchronous load. The result
	/// arrives through the OnAdLoaded or OnAdFailedToLoad handler.
	/// </summary>
	private static void fetchAdMobStaticInterstitial()
	{
		Debug.Log ("Anuncio: Fetcheando un static");
		AdRequest requestStatic = new AdRequest.Builder ().Build ();
		adMobStaticAd.LoadAd (requestStatic);
	}

	/// <summary>
	/// adMobStaticAd stays null until FirstAd has called requestAdMobStaticMediation, so this must
	/// not be called before level loading completes.
	/// </summary>
	public static bool isStaticAdmobAvailable()
	{
		return adMobStaticAd.IsLoaded ();
	}

	/// <summary>
	/// Returns true only when an ad was actually shown. It returns false when another ad is on
	/// screen, or when no ad was loaded, in which case it starts a new request.
	/// </summary>
	public static bool showAdMobStaticAd()
	{
		if (canShowAd)
		{
			if (isStaticAdmobAvailable())
			{
				adMobStaticAd.Show ();
				return true;
			}
			else
			{
				// An ad that is not loaded is discarded and a new one is requested. The caller
				// gets false, and a later call can succeed once the new load finishes.
				Debug.Log ("Anuncio: El anuncio no está cargado (static),  se destruye y fetchea de nuevo");
				adMobStaticAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedStatic;
				adMobStaticAd.OnAdLoaded -= HandleOnAdLoadedStatic;
				adMobStaticAd.OnAdOpening -= HandleOnAdOpenedStatic;
				adMobStaticAd.OnAdClosed -= HandleOnAdClosedStatic;
				adMobStaticAd.Destroy ();
				requestAdMobStaticMediation ();
				return false;
			}
		} else
		{
			Debug.Log ("Anuncio: Otro anuncio se está mostrando");
			return false;
		}
	}

	/// <summary>
	/// The video interstitial has the same create, load, show and destroy lifecycle as the static
	/// one, but no first-ad or sign-in logic. Update drives it from the main-menu timer.
	/// </summary>
	private static InterstitialAd adMobVideoAd;

	private static void HandleOnAdLoadedVideo(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdLoadedVideo event received.");
	}

	private static void HandleOnAdFailedLoadedVideo(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Anuncio: OnAdFailedLoadedVideo event received.");
	}

	private static void HandleOnAdOpenedVideo(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdOpenedVideo event received.");
		canShowAd = false;
	}

	/// <summary>
	/// As with the static ad, the handlers are removed before Destroy, and the replacement request
	/// runs before canShowAd is reopened.
	/// </summary>
	private static void HandleOnAdClosedVideo(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdClosedVideo event received.");
		adMobVideoAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedVideo;
		adMobVideoAd.OnAdLoaded -= HandleOnAdLoadedVideo;
		adMobVideoAd.OnAdOpening -= HandleOnAdOpenedVideo;
		adMobVideoAd.OnAdClosed -= HandleOnAdClosedVideo;
		adMobVideoAd.Destroy ();
		requestAdMobVideoMediation ();
		canShowAd = true;
	}

	private static void requestAdMobVideoMediation()
	{
		Debug.Log ("Anuncio: Request admobvideomediation");
		// Create an interstitial
		adMobVideoAd = new InterstitialAd (videoMediationAdUnit);

		// Register for ad events.
		adMobVideoAd.OnAdFailedToLoad += HandleOnAdFailedLoadedVideo;
		adMobVideoAd.OnAdLoaded += HandleOnAdLoadedVideo;
		adMobVideoAd.OnAdOpening += HandleOnAdOpenedVideo;
		adMobVideoAd.OnAdClosed += HandleOnAdClosedVideo;

		fetchAdMobVideoInterstitial ();
	}

	private static void fetchAdMobVideoInterstitial()
	{
		Debug.Log ("Anuncio: Fetcheando un video");
		AdRequest requestVideo = new AdRequest.Builder ().Build ();
		adMobVideoAd.LoadAd (requestVideo);
	}

	private static bool isVideoAdmobAvailable()
	{
		return adMobVideoAd.IsLoaded ();
	}

	/// <summary>
	/// Returns true only if a loaded video was shown. If the ad is not loaded, the current one is
	/// destroyed and a fresh one is requested, returning false.
	/// </summary>
	public static bool showAdMobVideoAd()
	{
		if (canShowAd)
		{
			if (isVideoAdmobAvailable())
			{
				adMobVideoAd.Show (); 
				return true;
			}
			else
			{
				Debug.Log ("Anuncio: El anuncio no está cargado (video), se destruye y fetchea de nuevo");
				adMobVideoAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedVideo;
				adMobVideoAd.OnAdLoaded -= HandleOnAdLoadedVideo;
				adMobVideoAd.OnAdOpening -= HandleOnAdOpenedVideo;
				adMobVideoAd.OnAdClosed -= HandleOnAdClosedVideo;
				adMobVideoAd.Destroy ();
				requestAdMobVideoMediation ();
				return false;
			}
		} else
		{
			Debug.Log ("Anuncio: Otro anuncio se está mostrando");
			return false;
		}
	}

	/// <summary>
	/// RewardBasedVideoAd.Instance is a singleton, so this field always refers to the same object.
	/// It is never destroyed; only its handlers are detached and reattached.
	/// </summary>
	private static RewardBasedVideoAd adMobRewardedAd;
	/// <summary>
	/// Set by HandleOnAdRewarded and read and cleared on close. The grant therefore depends on the
	/// reward event arriving before the close event.
	/// </summary>
	private static bool adMobRewarded;

	private static void HandleOnAdLoadedRewarded(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdLoadedRewarded event received.");
	}

	private static void HandleOnAdFailedLoadedRewarded(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log ("Anuncio: OnAdFailedLoadedRewarded event received.");
	}

	private static void HandleOnAdOpenedRewarded(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdOpenedRewarded event received.");
		canShowAd = false;
	}

	/// <summary>
	/// The handlers must be removed before requestAdMobRewardMediation adds them again. Otherwise
	/// the singleton would fire each handler once more after every close.
	/// </summary>
	private static void HandleOnAdClosedRewarded(object sender, EventArgs args)
	{
		Debug.Log ("Anuncio: OnAdClosedRewarded event received.");
		adMobRewardedAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedRewarded;
		adMobRewardedAd.OnAdLoaded -= HandleOnAdLoadedRewarded;
		adMobRewardedAd.OnAdOpening -= HandleOnAdOpenedRewarded;
		adMobRewardedAd.OnAdClosed -= HandleOnAdClosedRewarded;
		adMobRewardedAd.OnAdRewarded -= HandleOnAdRewarded;
		requestAdMobRewardMediation();
		canShowAd = true;
		// A video closed before its reward event gives nothing.
		if (!adMobRewarded)
			return;
		adMobRewarded = false;
		// The reward goes to whichever panel is open when the video closes. On the start panel it
		// opens a free box, and on the save-me panel it continues the run. On any other panel the
		// reward is dropped, although the flag is already cleared.
		bool isPanelIni = GUIController.instance.IsPanelIni();
		Debug.Log ("Anuncio: " + isPanelIni);
		if (isPanelIni) 
		{
			Debug.Log ("Anuncio: IF");
			ShopCharacter.instance.UseFreeBox ();
		} else if (GUIController.instance.IsPanelSaveMe()) {
			Debug.Log ("Anuncio: ELSE");
			GUICallbacks.instance.OnGPSaveMeVideoComplete();
			Debug.Log ("Anuncio: OnGPSaveMeVideoComplete called");
		}
	}

	/// <summary>
	/// Only records that a reward was earned. The grant itself waits for the close event, so game
	/// UI is not changed while the video is still on screen.
	/// </summary>
	private static void HandleOnAdRewarded(object sender, Reward e)
	{
		Debug.Log ("Anuncio: HandleOnAdRewarded rewarded recibido");
		adMobRewarded = true;
	}

	/// <summary>
	/// Subscribes all five handlers to the singleton and then loads. Each call adds a full set, so
	/// every path that calls this must detach the previous set first, as the close and not-loaded
	/// paths do.
	/// </summary>
	private static void requestAdMobRewardMediation()
	{
		Debug.Log ("Anuncio: Request admobrewardedmediation");
		adMobRewardedAd = RewardBasedVideoAd.Instance;
		// Called when an ad request failed to load.
		adMobRewardedAd.OnAdFailedToLoad += HandleOnAdFailedLoadedRewarded;
		// Called when an ad is loaded.
		adMobRewardedAd.OnAdLoaded += HandleOnAdLoadedRewarded;
		// Called when an ad request opened the ad view.
		adMobRewardedAd.OnAdOpening += HandleOnAdOpenedRewarded;
		// Called when the user returned from the browser.
		adMobRewardedAd.OnAdClosed += HandleOnAdClosedRewarded;
		// Called when an ad rewarded
		adMobRewardedAd.OnAdRewarded += HandleOnAdRewarded;

		fetchAdMobRewarded ();
	}

	/// <summary>
	/// Unlike the interstitials, the rewarded singleton takes the ad unit id with each load
	/// request, not at construction.
	/// </summary>
	private static void fetchAdMobRewarded()
	{
		AdRequest requestRewarded = new AdRequest.Builder ().Build ();
		adMobRewardedAd.LoadAd (requestRewarded, rewardedMediationAdUnit);
		Debug.Log ("Anuncio: Rewarded fetcheado");
	}

	public static bool isRewardedAdmobAvailable()
	{
		return adMobRewardedAd.IsLoaded ();
	}

	/// <summary>
	/// Returns false without showing if another ad is up. If no rewarded ad is loaded, it also
	/// returns false and starts a reload, so a UI button should read isRewardedAdmobAvailable
	/// first.
	/// </summary>
	public static bool showAdMobRewardedAd()
	{
		if (canShowAd) 
		{
			if (isRewardedAdmobAvailable ()) 
			{
				adMobRewardedAd.Show ();
				return true;
			} 
			else 
			{
				// The singleton is not destroyed here. Detaching the handlers first means the
				// request below adds exactly one new set.
				Debug.Log ("Anuncio: El anuncio no está cargado (rewarded), se destruye y fetchea de nuevo");
				adMobRewardedAd.OnAdFailedToLoad -= HandleOnAdFailedLoadedRewarded;
				adMobRewardedAd.OnAdLoaded -= HandleOnAdLoadedRewarded;
				adMobRewardedAd.OnAdOpening -= HandleOnAdOpenedRewarded;
				adMobRewardedAd.OnAdClosed -= HandleOnAdClosedRewarded;
				adMobRewardedAd.OnAdRewarded -= HandleOnAdRewarded;
				requestAdMobRewardMediation ();
				return false;
			}
		}
		else 
		{
			Debug.Log ("Anuncio: Otro anuncio se está mostrando");
			return false;
		}
	}
		
	/// <summary>
	/// Runs once, when PatternSystem reports that loading is complete. It starts the first static
	/// interstitial and may try the leaderboard sign-in.
	/// </summary>
	void FirstAd()
	{
		Debug.Log ("Anuncio: loadingComplete a true");
		requestAdMobStaticMediation ();
		int connectionAttemps = GameData.LoadPlayerConnectionAttemps ();
		// Because && binds tighter than ||, this condition reads as: saved connected, or (attempts
		// below the cap and the tutorial flag set).
		if (GameData.LoadPlayerConnected () || connectionAttemps < maxConnectionAttemps && GameData.LoadTutorial ()) {
			connectionAttemps++;
			GameData.SavePlayerConnectionAttemps (connectionAttemps);
			AlleTro.Bridge.initGameCenterManager ();
		}
		// Unsubscribing itself makes FirstAd a one-shot handler, even if the loading-complete
		// event fires again.
		PatternSystem.instance.OnLoadingCompleteEvent -= FirstAd;
		Debug.Log ("Anuncio: delegado del firstAd quitado");
	}

	/// <summary>
	/// The order matters: sign-in listeners and video and rewarded requests come first, and the
	/// static ad waits for FirstAd. PatternSystem.instance must already exist here, because its
	/// event is subscribed during Awake.
	/// </summary>
	private void Awake()
	{
		InitIOS ();
		InitAndroid ();
		requestAdMobVideoMediation();
		requestAdMobRewardMediation ();
		PatternSystem.instance.OnLoadingCompleteEvent += FirstAd;

		// Cached once, because the notification and ad code only runs on Android or iPhone
		// players.
		isiOSorAndroid = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);
		InitBilling ();
		Bridge.RegisterForRemoteNotifications ();
		// On push receipt, the payload is passed to the Java helper with the current Unity
		// activity, using AndroidJavaClass, which only works on Android.
		ParsePush.ParsePushNotificationReceived += (object sender, ParsePushNotificationEventArgs args) => {
			// Ensure that push receipts have been tracked.
			AndroidJavaClass hClass = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity");
			hClass.CallStatic("handleParsePushNotificationReceived", context, args.StringPayload);
		};

	}

	// Use this for initialization
	void Start () 
	{
		//Ad initializer
		AppLovin.InitializeSdk ();
		// The other ad SDKs are initialized in Start, after the AdMob requests made in Awake.
		AdColony.Configure("1.0", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_ZONE_ID_2" });
		// Notification texts come from the first I2 localization source, in the language that is
		// active at Start. They are not rebuilt if the language changes later.
		LanguageSource language_source = LocalizationManager.Sources[0];
		NotificationsText = new string[7];
		NotificationsText[0] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_01");
		NotificationsText[1] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_02");
		NotificationsText[2] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_03");
		NotificationsText[3] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_04");
		NotificationsText[4] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_05");
		NotificationsText[5] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_06");
		NotificationsText[6] = language_source.GetTermTranslation ("NOTIFICACIONES/NOTIFICACION_07");
		string emoji = "⛽";
		// The free-gift text is the translated term with the same emoji placed on both sides.
		FreeGiftText = emoji + " " + language_source.GetTermTranslation ("NOTIFICACIONES/FREE_GIFT") + " " + emoji;
		AlleTro.Bridge.StartSessionGoogleAnalytics (GetComponent<GoogleAnalyticsV3> ());
		Bridge.EnableAdvertisingIdCollection (true);
		// On mobile, any notifications scheduled during the last pause or quit are cancelled and
		// the badge is cleared when the game starts.
		if (isiOSorAndroid)
		{
			Bridge.RequestNotificationPermissions ();
			Bridge.CancelAllLocalNotifications ();
			Bridge.ApplicationIconBadgeNumber (0);
		}
	}

	void InitIOS()
	{
		
	}

	/// <summary>
	/// Registers the leaderboard events with Bridge and subscribes the handlers. If Bridge already
	/// reports a connected player, the success path runs immediately without waiting for the event.
	/// </summary>
	void InitAndroid()
	{
		Bridge.addEventListener("GAME_CENTER_PLAYER_AUTHENTICATED");
		Bridge.addEventListener("GAME_CENTER_LEADERBOARD_SCORE_LOADED");
		Bridge.addEventListener("PLAYER_DISCONNECTED");

		Bridge.OnGameCenterAuth += OnGameCenterAuth;	//player is connect/disconnect
		Bridge.OnScoreLoaded += OnScoreLoaded;		

		Bridge.OnPlayerDisconnected += OnPlayerDisconnected;

		if (AlleTro.Bridge.IsPlayerConnected) 
		{
			OnGameCenterAuth (true);
		}


		// Each sign-in attempt increments the saved counter, even when the player was already
		// connected. After maxConnectionAttemps attempts without a saved connection, automatic
		// sign-in stops.
		int connectionAttemps = GameData.LoadPlayerConnectionAttemps ();
		if (GameData.LoadPlayerConnected () || connectionAttemps < maxConnectionAttemps) 
		{
			connectionAttemps++;
			GameData.SavePlayerConnectionAttemps (connectionAttemps);
			AlleTro.Bridge.initGameCenterManager ();
		}
	}

	/// <summary>
	/// Registers every product id, subscribes the purchase, consume and setup handlers, subscribes
	/// to purchases and then loads the store. The chain continues in OnBillingConnected.
	/// </summary>
	void InitBilling()
	{
		if (listnersAddedBilling) 
		{
			return;
		}

		Bridge.addProduct(DoubleCoinsId);
		Bridge.addProduct(NoAdsId);
		Bridge.addProduct(StackOfCoinsId);
		Bridge.addProduct(PileOfCoinsId);
		Bridge.addProduct(VaultOfCoinsId);
		Bridge.addProduct(SafeOfCoinsId);
		Bridge.addProduct(BunchOfNutsId);
		Bridge.addProduct(HeapOfNutsId);
		Bridge.addProduct(CrateOfNutsId);
		Bridge.addProduct(SafeOfNutsId);
		Bridge.addProduct(Player03Id);
		Bridge.addProduct(Player04Id);
		Bridge.addProduct(Player05Id);
		Bridge.addProduct(Player06Id);
		Bridge.addProduct(Player07Id);
		Bridge.addProduct(Player08Id);
		Bridge.addProduct(Player09Id);
		Bridge.addProduct(Player10Id);
		Bridge.addProduct(Player11Id);
		Bridge.addProduct(Player12Id);
		Bridge.addProduct(Player13Id);
		Bridge.addProduct(Player14Id);
		Bridge.addProduct(Player15Id);
		Bridge.addProduct(Player16Id);
		Bridge.addProduct(Player17Id);
		Bridge.addProduct(Player18Id);
		Bridge.addProduct(Player19Id);
		Bridge.addProduct(Player20Id);
		Bridge.addProduct(Player21Id);
		Bridge.addProduct(Player22Id);
		Bridge.addProduct(Player23Id);
		Bridge.addProduct(Player24Id);
		Bridge.addProduct(PackIniId);
		Bridge.addProduct(PackCarsId);
		// Purchase results arrive through OnTransactionComplete, and consume results through
		// OnProductConsumed.
		Bridge.addEventListener("ON_PRODUCT_PURCHASED");	//player bought/purchased
		Bridge.addEventListener("ON_PRODUCT_CONSUMED");
		Bridge.OnProductConsumed += OnProductConsumed;

		Bridge.addEventListener("ON_BILLING_SETUP_FINISHED");
		Bridge.OnBillingConnected += OnBillingConnected;
		Bridge.OnTransactionComplete += OnTransactionComplete;
		Bridge.SubscribeInAppPurchases();


		// loadStore comes last, so every product and handler is already registered when billing
		// setup finishes.
		Bridge.loadStore ();
		listnersAddedBilling = true;
	}

	/// <summary>
	/// Saves data on quit and unsubscribes this device from the "Test" push channel.
	/// </summary>
	void OnApplicationQuit() 
	{
		GameData.SaveToDisk ();
		ParsePush.UnsubscribeAsync("Test");
	}

    private void OnApplicationPause(bool paused)
    {
        // On pause, missions and data are saved before notifications are scheduled. This way
        // progress is stored even if the app is killed while in the background.
        if (paused)
        {
            GameData.SaveMissionsAttributes();
            SoundManager.Instance.PauseAllSounds();
            GameData.SaveToDisk();
            // The null check covers a pause that arrives before Start has filled
            // NotificationsText.
            if (isiOSorAndroid && NotificationsText != null)
            {
                for (int i = 0; i < NotificationsTime.Length; i++)
                {
                    Bridge.ScheduleNotification(NotificationsTime[i], NotificationsText[i], true, 1);
                }
                if (!ShopCharacter.instance.IsFreeBoxAvailable())
                {
                    // Seconds until the next free box and until the free-box reset, from the
                    // difference in ticks against UTC now. The value is negative if that moment
                    // has already passed.
                    int totalSeconds = (int)(new TimeSpan(ShopCharacter.instance.GetNextFreeBoxTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
                    int secondsReset = (int)(new TimeSpan(ShopCharacter.instance.GetNextFreeBoxResetTime().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
                    // At the box limit, only the reset matters. Otherwise the earlier of the two
                    // times wins: next box in 600 s and reset in 3600 s gives a 600 s
                    // notification.
                    if (ShopCharacter.instance.MaxFreeBoxes())
                    {
                        Bridge.ScheduleNotification(secondsReset, FreeGiftText, true, 1);
                    }
                    else
                    {
                        Bridge.ScheduleNotification(totalSeconds < secondsReset ? totalSeconds : secondsReset, FreeGiftText, true, 1);
                    }
                }
            }
            // A pause during play, or while resuming, goes through the suspend callback, so the
            // game comes back suspended rather than running.
            if (GameAttribute.gameAttribute != null && GUIController.instance != null)
            {
                if (!GameAttribute.gameAttribute.pause || GUIController.instance.IsResuming())
                {
                    GUICallbacks.instance.OnClickGPSuspend();
                }
            }
        }
        else
        {
            // On resume, the free-box state is refreshed and pending notifications and the badge
            // are cleared. A social-network reward flagged before leaving is paid out once, after
            // which the flag is cleared.
            SoundManager.Instance.ResumeAllSounds();
            GUIController.instance.FreeBox();
            if (isiOSorAndroid)
            {
                Bridge.CancelAllLocalNotifications();
                Bridge.ApplicationIconBadgeNumber(0);
            }
            if (GUIController.instance.socialNetworkReward)
            {
                SoundManager.Instance.Play("BuyClick");
                ShopCharacter.instance.AddCoins(ShopCharacter.instance.coinsSocialRw, "SocialReward");
                GUIController.instance.socialNetworkReward = false;
            }
            // A game suspended by the pause branch is resumed here through the matching resume
            // callback.
            if (GameAttribute.gameAttribute != null)
            {
                if (GameAttribute.gameAttribute.suspended)
                {
                    GUICallbacks.instance.OnClickGPResumeSuspend();
                }
            }
        }
    }

    /// <summary>
    /// Shows the promotion after a five-second wait. Coroutines run only while this component is
    /// enabled and its GameObject is active.
    /// </summary>
    IEnumerator DelayedShowPromotion()
	{
		yield return new WaitForSeconds(5);
		ShowPromotion();
	}

	// Update is called once per frame
	void Update () {
		// The video timer only advances on mobile, after loading completes and the tutorial is
		// done, and when the gameplay attribute exists and no race is running.
		if (isiOSorAndroid && PatternSystem.instance.GetLoadingComplete () && !GameData.LoadTutorial () && GameAttribute.gameAttribute != null && !GameAttribute.gameAttribute.isPlaying) {
			if (GUIController.instance.IsPanelIni ()) {
				totalTime += Time.deltaTime;
				// With TimeBetweenAds at 30, 30 seconds on the start panel trigger one video
				// attempt. The timer resets whether or not the ad actually showed.
				if (totalTime >= TimeBetweenAds && GUIController.instance.IsPanelIni() && !GameController.instace.noAds) {
					showAdMobVideoAd ();
					AlleTro.Bridge.logEventGoogleAnalytics ("Ads", "Show Video", "main-menu");
					totalTime = 0f;
				}
			}
		}
		// Escape first pauses the game, unless the pause or consumables panel is already open. It
		// then always opens the quit confirmation dialog.
		if (Input.GetKeyUp (KeyCode.Escape))
		{
			if (!GUIController.instance.IsPanelPause() && !GUIController.instance.IsPanelConsumibles())
			{
				GUICallbacks.instance.OnClickGPPause ();
			}
			Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_48"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_49"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_50"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_51"));
			dialog.OnComplete += OnQuitDialogComplete;		//Delegated event: gets called when player is done selecting result		

		}
	}

	/// <summary>
	/// Confirming quit schedules the same notifications as the pause path before Application.Quit,
	/// because the app may close without a later pause callback.
	/// </summary>
	void OnQuitDialogComplete(bool result)	//result true = quit
	{
		if (result) 
		{
			if (isiOSorAndroid)
			{
				for (int i = 0; i < NotificationsTime.Length; i++) 
				{
					Bridge.ScheduleNotification (NotificationsTime[i], NotificationsText[i], true, 1);
				}
				if (!ShopCharacter.instance.IsFreeBoxAvailable ()) 
				{
					int totalSeconds = (int)(new TimeSpan (ShopCharacter.instance.GetNextFreeBoxTime ().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					int secondsReset = (int)(new TimeSpan (ShopCharacter.instance.GetNextFreeBoxResetTime ().Ticks - DateTime.UtcNow.Ticks)).TotalSeconds;
					if (ShopCharacter.instance.MaxFreeBoxes ()) 
					{
						Bridge.ScheduleNotification (secondsReset, FreeGiftText, true, 1);
					} 
					else 
					{
						Bridge.ScheduleNotification (totalSeconds < secondsReset ? totalSeconds : secondsReset, FreeGiftText, true, 1);
					}
				}
			}
			Application.Quit();	//close game
		}
				
	}

	void OnApplicationDidBecomeActive()
	{
		
	}

	/// <summary>
	/// Reports the saved connection flag, not a live check with the service.
	/// </summary>
	public static bool IsPlayerGameCenterAuthenticated()
	{
		return GameData.LoadPlayerConnected();
	}

	/// <summary>
	/// GOOGLE PLAY GAMES
	/// </summary>

	public void OnGameCenterAuth(bool resultIsSucceeded)
	{
		// On successful sign-in, the connected flag is saved and any leaderboard the player asked
		// for before signing in is opened. The leaderboard score is then requested, which leads to
		// OnScoreLoaded.
		if (resultIsSucceeded)
		{
			GameData.SavePlayerConnected(true);
			if (GameData.LoadShowingLeaderboard())
			{
				GameData.SaveShowingLeaderboard(false);
				AlleTro.Bridge.showLeaderboard(AppEventHandler.LeaderboardId);
			}
			Bridge.loadCurrentPlayerScore(AppEventHandler.LeaderboardId);
			// Each achievement whose threshold the high score has reached is unlocked. For
			// example, a high score of 150000 unlocks the first three (2500, 10000 and 100000).
			for (int i = 0; i < AchievementPoints.Length; i++)
			{
				if (GameData.LoadHighScore() >= AchievementPoints[i])
				{
					Bridge.UnlockAchievement(Achievements[i]);
				}
			}
		}
	}
		
	/// <summary>
	/// Syncs the local and leaderboard high scores in both directions, and only for a successful
	/// load.
	/// </summary>
	public void OnScoreLoaded(bool resultIsSucceeded, int loadedScore)
	{
		if (resultIsSucceeded)
		{
			// If the leaderboard score is higher, for example 900 against a local 800, it is saved
			// and shown. The second check then compares 900 with 900 and does not report.
			if (loadedScore > GameData.LoadHighScore())
			{
				GameData.SaveHighScore(loadedScore);
				GUIController.instance.SetHighScore(GameData.LoadHighScore());
			}
			// If the local score is higher, for example 800 against a loaded 500, 800 is reported.
			// A zero local score is never reported.
			if (GameData.LoadHighScore() > 0 && GameData.LoadHighScore() > loadedScore)
			{
				Bridge.reportScore(GameData.LoadHighScore(), AppEventHandler.LeaderboardId);
			}
		}
	}

	/// <summary>
	/// Only clears the saved flag. The next launch then attempts sign-in only while under the
	/// attempt cap.
	/// </summary>
	private void OnPlayerDisconnected()
	{
		GameData.SavePlayerConnected(false);

	}

	/// <summary>
	/// BILLING STUFF
	/// </summary>
	void OnTransactionComplete(string state, string productIdentifier, string error, bool isSuccess)
	{
		// A success goes to product routing, and a failure shows an error dialog for the
		// recognized codes. Every failure clears the shop's buying flag so the shop accepts input
		// again.
		if (isSuccess)
		{
			OnProcessingPurchasedProduct (productIdentifier);
		}
		else
		{
			// A cancel reverts a nut purchase started from the save-me screen, so the save-me
			// state is reset instead of waiting for a purchase.
			if (error == "ON_BILLING_SETUP_FINISHED" || error == "BILLINGHELPERR_USER_CANCELLED")
			{
				if (GameData.LoadBuyingNutsFromSaveMe ()) 
				{
					GameData.SaveBuyingNutsFromSaveMe (false);
					GameController.instace.ResetSaveMe ();
				}
			}
			else if (error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_37"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_38"));
				dialog.OnComplete += OnCompleteMessage;		//Delegated event: gets called when player is done selecting result
			}
			else if (error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_40"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_41"));
				dialog.OnComplete += OnCompleteMessage;
			}
			else if (error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" || error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" || error == "BILLING_RESPONSE_RESULT_ERROR" || error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_35"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_36"));
				dialog.OnComplete += OnCompleteMessage;
			}

			// Unrecognized error codes show no dialog but still reach this reset.
			ShopCharacter.instance.buying = false;
		}
	}

	/// <summary>
	/// One-time products are granted and the buying flag is cleared here. For consumables, only
	/// Consume is called, so the buying flag stays set until the consume handlers finish.
	/// </summary>
	void OnProcessingPurchasedProduct(string packId)
	{
		switch (packId) 
		{
		case DoubleCoinsId:                      
			ShopCharacter.instance.BuyCoinsx2();
			ShopCharacter.instance.buying = false;
			break;
		case NoAdsId:
			ShopCharacter.instance.BuyNoAds ();
			ShopCharacter.instance.buying = false;
			break;
		// PackIniId is consumed first. BuyPack runs later, in OnProcessingConsumeProduct.
		case PackIniId:
			Bridge.Consume (packId);
			break;
		case PackCarsId:
			ShopCharacter.instance.BuyPack (packId);
			ShopCharacter.instance.buying = false;
			break;
		case Player03Id:
		case Player04Id:
		case Player05Id:
		case Player06Id:
		case Player07Id:
		case Player08Id:
		case Player09Id:
		case Player10Id:
		case Player11Id:
		case Player12Id:
		case Player13Id:
		case Player14Id:
		case Player15Id:
		case Player16Id:
		case Player17Id:
		case Player18Id:
		case Player19Id:
		case Player20Id:
		case Player21Id:
		case Player22Id:
		case Player23Id:
		case Player24Id:
			// Purchased characters are unlocked through the index derived from the product id, for
			// example Player10Id gives 9.
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(packId), true, true);
			ShopCharacter.instance.buying = false;
			break;
		// Coin and nut packs are consumed first. Their currency is added only after a successful
		// consume, so a failed consume grants nothing.
		case StackOfCoinsId:
		case PileOfCoinsId:
		case VaultOfCoinsId:
		case SafeOfCoinsId:
		case BunchOfNutsId:
		case HeapOfNutsId:
		case CrateOfNutsId:
		case SafeOfNutsId:
			Bridge.Consume (packId);
			break;
		}
	}

	/// <summary>
	/// Mirrors OnTransactionComplete for consume results, using the same error codes, dialogs and
	/// buying-flag reset.
	/// </summary>
	public void OnProductConsumed(bool isSuccess, string productIdentifier, string error)
	{
		if (isSuccess) 
		{
			OnProcessingConsumeProduct (productIdentifier);
		}
		else
		{
			if (error == "ON_BILLING_SETUP_FINISHED" || error == "BILLINGHELPERR_USER_CANCELLED")
			{
				if (GameData.LoadBuyingNutsFromSaveMe ()) 
				{
					GameData.SaveBuyingNutsFromSaveMe (false);
					GameController.instace.ResetSaveMe ();
				}
			}
			else if (error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_37"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_38"));
				dialog.OnComplete += OnCompleteMessage;		//Delegated event: gets called when player is done selecting result
			}
			else if (error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_40"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_41"));
				dialog.OnComplete += OnCompleteMessage;
			}
			else if (error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" || error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" || error == "BILLING_RESPONSE_RESULT_ERROR" || error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED")
			{
				Dialog dialog = Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_35"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_36"));
				dialog.OnComplete += OnCompleteMessage;
			}

			ShopCharacter.instance.buying = false;
		}
	}

	/// <summary>
	/// Grants the consumables once the store confirms the consume. Ids not listed here are ignored.
	/// </summary>
	static void OnProcessingConsumeProduct(string packId)
	{
		switch (packId) 
		{
		case StackOfCoinsId:
		case PileOfCoinsId:
		case VaultOfCoinsId:
		case SafeOfCoinsId:
			ShopCharacter.instance.BuyPackCoins (packId);
			ShopCharacter.instance.buying = false;
			break;
		case BunchOfNutsId:
		case HeapOfNutsId:
		case CrateOfNutsId:
		case SafeOfNutsId:
			ShopCharacter.instance.BuyPackBills (packId);
			ShopCharacter.instance.buying = false;
			break;
		case PackIniId:
			ShopCharacter.instance.BuyPack (packId);
			ShopCharacter.instance.buying = false;
			break;
		}
	}

	/// <summary>
	/// Unsubscribes itself so that setup is handled once. On success, it requests product details,
	/// which leads to OnRetriveProductsFinised.
	/// </summary>
	void OnBillingConnected(bool isSuccess)
	{
		Bridge.OnBillingConnected -= OnBillingConnected;
		if (isSuccess)
		{
			Bridge.addEventListener ("ON_RETRIEVE_PRODUC_FINISHED");
			Bridge.OnRetrieveProductFinished += OnRetriveProductsFinised;
			Bridge.RetrieveProducDetails ();
		}  
	}

	/// <summary>
	/// Also a one-shot handler. Successful retrieval reconciles local state with the store; failure
	/// shows an error dialog with no completion handler.
	/// </summary>
	void OnRetriveProductsFinised(bool isSuccess)
	{
		Bridge.OnRetrieveProductFinished -= OnRetriveProductsFinised;
		if (isSuccess)
		{
			UpdateStoreData ();
		}
		else
		{
			Dialog.Create (Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_42"), Missions.instance.GetLanguageSource().GetTermTranslation("TEXTOS/TEXTO_43"));
		}
	}

	/// <summary>
	/// Consumables still marked as purchased, for example from a purchase interrupted before its
	/// consume, are consumed now, and the consume handlers grant them. One-time products are
	/// granted or refunded to match the store.
	/// </summary>
	static void UpdateStoreData()
	{
		//for coins and nuts
		if (Bridge.IsProductPurchased (StackOfCoinsId)) 
		{
			Bridge.Consume (StackOfCoinsId);
		}
		if (Bridge.IsProductPurchased (PileOfCoinsId)) 
		{
			Bridge.Consume (PileOfCoinsId);
		}
		if (Bridge.IsProductPurchased (VaultOfCoinsId)) 
		{
			Bridge.Consume (VaultOfCoinsId);
		}
		if (Bridge.IsProductPurchased (SafeOfCoinsId)) 
		{
			Bridge.Consume (SafeOfCoinsId);
		}

		if (Bridge.IsProductPurchased (BunchOfNutsId)) 
		{
			Bridge.Consume (BunchOfNutsId);
		}
		if (Bridge.IsProductPurchased (HeapOfNutsId)) 
		{
			Bridge.Consume (HeapOfNutsId);
		}
		if (Bridge.IsProductPurchased (CrateOfNutsId)) 
		{
			Bridge.Consume (CrateOfNutsId);
		}
		if (Bridge.IsProductPurchased (SafeOfNutsId)) 
		{
			Bridge.Consume (SafeOfNutsId);
		}
		if (Bridge.IsProductPurchased (PackIniId)) 
		{
			Bridge.Consume (PackIniId);
		}
		// Coins x2 is granted if the store lists it and it is missing locally, and refunded if it
		// is held locally but absent from the store.
		if (Bridge.IsProductPurchased(DoubleCoinsId))
		{
			if (!GameData.LoadCoinsx2())
			{
				ShopCharacter.instance.BuyCoinsx2();
			}
		}
		else
		{
			if (GameData.LoadCoinsx2())
			{
				ShopCharacter.instance.RefundCoinsx2();
			}
		}

		if (Bridge.IsProductPurchased(NoAdsId))
		{
			if (!GameData.LoadNoAds())
			{
				ShopCharacter.instance.BuyNoAds();
			}
		}
		else
		{
			if (GameData.LoadNoAds())
			{
				ShopCharacter.instance.RefundNoAds();
			}
		}

		if (Bridge.IsProductPurchased(PackCarsId))
		{
			if (!GameData.LoadUnlockAllCars())
			{
				ShopCharacter.instance.BuyPack (PackCarsId);
			}
		}
		else
		{
			if (GameData.LoadUnlockAllCars()) 
			{
				ShopCharacter.instance.RefundPack (PackCarsId);
			}
		}
		 
		// Players 05 to 12 are only unlocked when purchased and never refunded here. Player03Id
		// and Player04Id are not checked.
		if (Bridge.IsProductPurchased(Player05Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player05Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player05Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player06Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player06Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player06Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player07Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player07Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player07Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player08Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player08Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player08Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player09Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player09Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player09Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player10Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player10Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player10Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player11Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player11Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player11Id), false, false);
		}
		if (Bridge.IsProductPurchased(Player12Id) && !GameData.LoadUnlockCar (GetPlayerIndex(Player12Id))) 
		{
			ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player12Id), false, false);
		}
		// For players 13 to 24, a local unlock without a store purchase is refunded, unless
		// LoadUnlockCarBox marks it as unlocked some other way.
		if (Bridge.IsProductPurchased(Player13Id))
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player13Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player13Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player13Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player13Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player13Id));
			}
		}
		if (Bridge.IsProductPurchased(Player14Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player14Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player14Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player14Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player14Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player14Id));
			}
		}
		if (Bridge.IsProductPurchased(Player15Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player15Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player15Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player15Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player15Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player15Id));
			}
		}
		if (Bridge.IsProductPurchased(Player16Id))
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player16Id)))
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player16Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player16Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player16Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player16Id));
			}
		}
		if (Bridge.IsProductPurchased(Player17Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player17Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player17Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player17Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player17Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player17Id));
			}
		}
		if (Bridge.IsProductPurchased(Player18Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player18Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player18Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player18Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player18Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player18Id));
			}
		}
		if (Bridge.IsProductPurchased(Player19Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player19Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player19Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player19Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player19Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player19Id));
			}
		}
		if (Bridge.IsProductPurchased(Player20Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player20Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player20Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player20Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player20Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player20Id));
			}
		}
		if (Bridge.IsProductPurchased(Player21Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player21Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player21Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player21Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player21Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player21Id));
			}
		}
		if (Bridge.IsProductPurchased(Player22Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player22Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player22Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player22Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player22Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player22Id));
			}
		}
		if (Bridge.IsProductPurchased(Player23Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player23Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player23Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player23Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player23Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player23Id));
			}
		}
		if (Bridge.IsProductPurchased(Player24Id)) 
		{
			if (!GameData.LoadUnlockCar (GetPlayerIndex(Player24Id))) 
			{
				ShopCharacter.instance.UnlockCar (GetPlayerIndex(Player24Id), false, false);
			}
		}
		else
		{
			if (GameData.LoadUnlockCar (GetPlayerIndex(Player24Id)) && !GameData.LoadUnlockCarBox (GetPlayerIndex(Player24Id)))
			{
				ShopCharacter.instance.RefundCar (GetPlayerIndex(Player24Id));
			}
		}
	}
		
	/// <summary>
	/// Runs when a billing error dialog is dismissed and reverts a save-me nut purchase, like the
	/// cancel path.
	/// </summary>
	void OnCompleteMessage(bool result)
	{
		if (GameData.LoadBuyingNutsFromSaveMe ()) 
		{
			GameData.SaveBuyingNutsFromSaveMe (false);
			GameController.instace.ResetSaveMe ();
		}
	}
	//IDS STUFF

	public static string GetPlayerId(int nplayer)
	{
		// Inverse of GetPlayerIndex over indices 2 to 23. Any other index, such as 0, 1 or 24,
		// returns an empty string.
		switch (nplayer)
		{
		case 2:
			return Player03Id;
		case 3:
			return Player04Id;
		case 4:
			return Player05Id;
		case 5:
			return Player06Id;
		case 6:
			return Player07Id;
		case 7:
			return Player08Id;
		case 8:
			return Player09Id;
		case 9:
			return Player10Id;
		case 10:
			return Player11Id;
		case 11:
			return Player12Id;
		case 12:
			return Player13Id;
		case 13:
			return Player14Id;
		case 14:
			return Player15Id;
		case 15:
			return Player16Id;
		case 16:
			return Player17Id;
		case 17:
			return Player18Id;
		case 18:
			return Player19Id;
		case 19:
			return Player20Id;
		case 20:
			return Player21Id;
		case 21:
			return Player22Id;
		case 22:
			return Player23Id;
		case 23:
			return Player24Id;
		default:
			return string.Empty;
		};
	}

	/// <summary>
	/// Returns an empty string for any index.
	/// </summary>
	public static string GetSkinId(int nskin)
	{
		return string.Empty;
	}

	/// <summary>
	/// Maps a player product id to its index, for example Player05Id to 4. Unknown ids return -1,
	/// which callers such as UnlockCar pass on as received.
	/// </summary>
	public static int GetPlayerIndex(string playerId)
	{
		switch (playerId)
		{
		case Player03Id:
			return 2;
		case Player04Id:
			return 3;
		case Player05Id:
			return 4;
		case Player06Id:
			return 5;
		case Player07Id:
			return 6;
		case Player08Id:
			return 7;
		case Player09Id:
			return 8;
		case Player10Id:
			return 9;
		case Player11Id:
			return 10;
		case Player12Id:
			return 11;
		case Player13Id:
			return 12;
		case Player14Id:
			return 13;
		case Player15Id:
			return 14;
		case Player16Id:
			return 15;
		case Player17Id:
			return 16;
		case Player18Id:
			return 17;
		case Player19Id:
			return 18;
		case Player20Id:
			return 19;
		case Player21Id:
			return 20;
		case Player22Id:
			return 21;
		case Player23Id:
			return 22;
		case Player24Id:
			return 23;
		default:
			return - 1;
		};
	}

	/// <summary>
	/// Returns -1 for any id.
	/// </summary>
	public static int GetSkinIndex(string skinId)
	{
		return -1;
	}

	/// <summary>
	/// Lets other code restart the main-menu video countdown, for example after showing some other
	/// ad.
	/// </summary>
	public static void ResetAdvertisingTimer()
	{
		totalTime = 0f;
	}
	/// <summary>
	/// The counter increments without an upper bound. Only RasetAddRaces sets it back to zero.
	/// </summary>
	public static void UpdateAddRaces()
	{
		addRaces++;
	}
	public static void RasetAddRaces()
	{
		addRaces = 0;
	}
	public static int GetAddRaces()
	{
		return addRaces;
	}
	/// <summary>
	/// Shows the static interstitial on mobile once the tutorial is done and ads were not bought
	/// off. Resetting totalTime keeps a timed video from following right after it.
	/// </summary>
	void ShowPromotion()
	{
		if (isiOSorAndroid) 
		{
			if (!GameData.LoadTutorial()) 
			{
				if (!GameData.LoadNoAds ()) 
				{
					showAdMobStaticAd ();
					totalTime = 0;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when a stored version exists and differs from bundleVersion. An empty
	/// stored value, as on a fresh install, returns false, while a stored "2.2.0" against "2.3.0"
	/// returns true.
	/// </summary>
	public static bool FirstTimeNewVersion()
	{
		return bundleVersion != GameData.LoadBundleVersion () && GameData.LoadBundleVersion () != string.Empty;
	}

	/// <summary>
	/// Stores the current bundleVersion, so FirstTimeNewVersion returns false until bundleVersion
	/// changes.
	/// </summary>
	public static void UpdateToNewVersion()
	{
		GameData.SaveBundleVersion (bundleVersion);
	}

	/// <summary>
	/// Yielding 0 makes the coroutine wait one frame before it enables the mail button.
	/// </summary>
	private IEnumerator EnableMailBtt()
	{
		yield return 0;
		GUIController.instance.EnableMailBtt ();
	}
}
