/*
 * Holds the scene references and screen state for one GUI controller MonoBehaviour. The references
 * cover cameras, NGUI panels, labels, sprites, sliders and 3D preview objects, grouped into
 * Inspector sections with HeaderAttribute and SpaceAttribute. Public fields are wired in the Unity
 * Inspector and saved with the scene. Private fields such as the item timers, enable flags, anchor
 * offsets and colors are never serialized, so each starts at its declared value or the type
 * default until code writes it. Awake runs when Unity loads the component: it publishes the
 * component through the static instance field, runs EnableAndroidGUI, DisableTweens and ShowAll in
 * that order, hides the countdown and go animation objects, and records the first collect-amount
 * label's color.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using AlleTro;
using System.Xml.Serialization;
using System.Collections.Generic;
using ArabicSupport;
using UnityStandardAssets.ImageEffects;
using Parse;

public partial class GUIController : MonoBehaviour
{
	#region VARIABLES

	/// <summary>
	/// A const is implicitly static and its value is compiled into every place that reads it. Unity
	/// never serializes const fields, so this value cannot be changed from the Inspector or per
	/// scene; changing it means editing this line.
	/// </summary>
	[SpaceAttribute(30f)]
	public const string textBuy = "BUY";
	
	#region Cameras
	
	/// <summary>
	/// SpaceAttribute with order 0 and HeaderAttribute with order 1 make Unity draw the gap first
	/// and the title under it. Most later groups repeat this pair, giving each screen its own
	/// spaced, titled block in the Inspector.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Cameras",order = 1)]
	
	public GameObject cameraScore;

	public GameObject cameraShop;

	public GameObject cameraItemBox;

	public GameObject cameraGUI;

	public GameObject cameraGUI3D;

	/// <summary>
	/// Private and unserialized, so it is Vector3.zero until code stores a position in it.
	/// </summary>
	Vector3 cameraShopIniPos;
	
	#endregion
	
	#region UI Elements
	
	#endregion
	
	#region Time
	
	#endregion
	
	#region Anims
	
	#endregion

	#region Panels
	
	/// <summary>
	/// Each panel is a GameObject dragged in from the scene hierarchy. A slot left empty in the
	/// Inspector stays null, and any call on it fails at run time.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panels",order = 1)]

	public GameObject panelLoad;

	public GameObject panelIni;

	public GameObject panelPlayer;

	public GameObject panelMission;

	public GameObject panelShop;

	public GameObject panelPlay;

	public GameObject panelSaveMe;

	public GameObject panelPause;

	public GameObject panelScore;

	public GameObject panelOptions;

	public GameObject panelReward;

	public GameObject panelInfoMission;

	public GameObject panelInfoRecord;

	public GameObject panelNews;

	public GameObject panelDialog;

	#endregion
	
	#region Panel Load

	/// <summary>
	/// An NGUI UISlider, whose value runs from 0 for empty to 1 for full.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Load",order = 1)]

	public UISlider loadingBar;

	#endregion

	#region Panel Ini
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Ini",order = 1)]

	public GameObject mailButton;

	public GameObject freeBoxButton;
	
	public GameObject freeBoxParentButton;
	
	public GameObject freeBoxParentText;
	
	/// <summary>
	/// Its length and each Vector4 come entirely from the Inspector; nothing in this class fixes
	/// how many entries there are.
	/// </summary>
	public Vector4[] freeBoxParentTextAnchor;

	public UILabel freeBoxText;

	public UILabel playLabel;
	
	public TextMesh highscore3D;

	public TextMesh highscore3D_back;
	
	public GameObject freeBox3D;

	/// <summary>
	/// These three fields are private working state that starts at defaults: a zero vector, false
	/// and 0.
	/// </summary>
	Vector3 playerRotation;
	
	bool animIniDone;
	
	float t;

	/// <summary>
	/// Because the field is private, the Inspector cannot override it. The 0.0015 written here is
	/// the only value it has unless code changes it.
	/// </summary>
	float tSpeed = 0.0015f;
	
	[SpaceAttribute(10f,order = 0)]
	public GameObject facebookButton;
	
	public UILabel facebookRw;	
	
	/// <summary>
	/// The string has the dotted form of an Android package identifier, not a web address. The
	/// twitterURL and googlePlusURL strings below have the same form.
	/// </summary>
	string facebookURL = "com.facebook.katana";
	
	public GameObject twitterButton;
	
	public UILabel twitterRw;	
	
	string twitterURL = "com.twitter.android";
	
	public GameObject googlePlusButton;
	
	public UILabel googlePlusRw;	
	
	string googlePlusURL = "com.google.android.apps.plus";
	
	/// <summary>
	/// HideInInspector keeps these public bools out of the Inspector. Unity still serializes them,
	/// and other scripts can still read and write them.
	/// </summary>
	[HideInInspector]
	public bool
	 socialNetworkReward;

	[HideInInspector]
	public bool
	 twitterInstalled;

	[HideInInspector]
	public bool
	 facebookInstalled;
	
	[HideInInspector]
	public bool
	 googlePlusInstalled;
	
	
	#endregion
	
	#region Panel Player
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Player",order = 1)]

	public GameObject panelSkin;

	public GameObject panelCar;

	public GameObject panelUpgrades;

	/// <summary>
	/// The Inspector sets the length of each of these arrays separately. Code that walks several of
	/// them with one shared index needs them all filled to matching lengths, or it reads past the
	/// end of the shorter ones.
	/// </summary>
	public UILabel[] carPrices;

	public UILabel[] carNames;
	
	public UISprite[] carCoinPrices;
	public UISprite[] carBillPrices;
	
	public UILabel[] skinPrices;
	
	public UILabel[] skinNames;
	
	public UISprite[] skinCoinPrices;
	public UISprite[] skinBillPrices;
	
	public UISprite[] skinsBacks;
	
	public UISprite[] carsBacks;

	/// <summary>
	/// Each entry is an Inspector-set Vector2; the array's length comes only from the scene data.
	/// </summary>
	public Vector2[] skinZoom;

	public GUIGrid gridSkin;

	public GUIGrid gridCar;

	public GameObject carSpark;

	public GameObject skinSpark;

	public GameObject upgradeSpark;

	public GameObject nitroSpark;

	public GameObject magnetSpark;

	public GameObject multSpark;

	[SpaceAttribute(10f,order = 0)]
	public UISprite missionRewardHub;

	public UISprite missionRewardDM;

	public UISprite missionRewardM;

	public UISprite missionRewardCL;

	public UISprite dailyMissionHub;
	
	public UILabel dailyMissionHubText1;
	
	public UISprite dailyMissionHubDone1;
	
	public UILabel dailyMissionHubText2;
	
	public UISprite dailyMissionHubDone2;
	
	public UILabel dailyMissionHubText3;
	
	public UISprite dailyMissionHubDone3;
	
	public UILabel dailyMissionHubText4;
	
	public UISprite dailyMissionHubDone4;

	/// <summary>
	/// Starts null; it refers to a sprite only after code assigns one.
	/// </summary>
	UISprite showingHud;

	float hubTime;
	
	/// <summary>
	/// These anchor limits are plain private ints: 250 at the top and -50 at the bottom, 300 apart,
	/// with hubDeltaAnchor set to 20. They can only be retuned by editing the code.
	/// </summary>
	int hubMaxAnchorTop = 250;

	int hubMinAnchorTop = -50;

	/// <summary>
	/// It has no initializer, so it starts at 0 until code stores a height.
	/// </summary>
	int hubHeightAnchor;

	int hubDeltaAnchor = 20;

	public GameObject rewardHubSpark;

	public GameObject dailyHubSpark;

	/// <summary>
	/// The four price anchor ints start at 0 and are never serialized, so their values do not
	/// survive a scene reload.
	/// </summary>
	int carPriceAnchorLeft;
	
	int carPriceAnchorRight;

	int skinPriceAnchorLeft;

	int skinPriceAnchorRight;
	
	public string playerBttSpriteYou;

	public string playerBttSpriteLock;

	public string playerBttSpriteUnlock;
	
	/// <summary>
	/// Both open times start at 0, like the other private timers in this class.
	/// </summary>
	float openSkinTime;

	float openCarTime;
	
	#region Upgrades
	
	/// <summary>
	/// Three separate bar arrays, one per upgrade kind, each filled to its own length in the
	/// Inspector.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	public GameObject[] nitroBars;
	
	public GameObject[] magnetBars;

	public GameObject[] multBars;
	
	
	[SpaceAttribute(10f,order = 0)]
	public UIButton nitroButton;

	public UILabel nitroPrice;

	/// <summary>
	/// The left and right ints start at 0. The Color field defaults to all zero components, which
	/// is transparent black, until code stores a label color here. The same applies to
	/// magnetPriceColor and multScorePriceColor below.
	/// </summary>
	int nitroPriceLeft;
	
	int nitroPriceRight;
	
	Color nitroPriceColor;
	
	public UISprite nitroCoinPrice;
	public UISprite nitroBillPrice;
	
	public UIButton magnetButton;

	public UILabel magnetPrice;

	int magnetPriceLeft;
	
	int magnetPriceRight;
	
	Color magnetPriceColor;
	
	public UISprite magnetCoinPrice;
	public UISprite magnetBillPrice;
	
	public UIButton multScoreButton;

	public UILabel multScorePrice;

	int multScorePriceLeft;
	
	int multScorePriceRight;
	
	Color multScorePriceColor;
	
	public UISprite multScoreCoinPrice;
	public UISprite multScoreBillPrice;

	/// <summary>
	/// Like the other back-sprite arrays in this class, its length is set only in the Inspector.
	/// </summary>
	public UISprite[] itemBacks;
	
	[SpaceAttribute(10f,order = 0)]
	public GameObject[] items3D;

	[SpaceAttribute(10f,order = 0)]
	public GameObject[] skins3D;

	[SpaceAttribute(10f,order = 0)]
	public GameObject[] cars3D;

	[SpaceAttribute(10f,order = 0)]
	public GameObject pedestal3D;
	
	#endregion

	#endregion

	#region Panel Mission
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Mission",order = 1)]

	public GameObject panelMissionGP;

	public GameObject panelMissionDaily;

	public GameObject panelMissionCollect;
	
	[SpaceAttribute(10f,order = 0)]
	public UISprite[] alertMission;

	public GameObject gpSpark;

	public GameObject dailySpark;

	public GameObject weeklySpark;

	[SpaceAttribute(10f,order = 0)]
	public GameObject changeLanguageButton;
	
	#region MISSIONS COLLECT

	[HeaderAttribute("Missions Collect",order = 1)]
	[SpaceAttribute(10f,order = 0)]

	public UILabel timeCL;
	
	public UISprite[] arrowCL;

	public string arrowCLgray;

	public string arrowCLgreen;

	public UISprite[] doneCL;

	public UISprite[] completeCL;

	public UISprite[] incompleteCL;
	
	public UILabel[] amountCL;

	/// <summary>
	/// Awake fills this from amountCL[0].color. It therefore holds the color the first
	/// collect-amount label had when the scene loaded, before any later code recolors it.
	/// </summary>
	Color amountCLcolor;

	public UISprite[] iconCL;

	public UISprite[] rewardCL;

	public UILabel[] amountRewardCL;

	public UISprite titleIconCL;

	public UILabel titleTextCL;

	public UILabel titleDescCL;

	/// <summary>
	/// An Inspector-sized label array that sits alongside the other collect arrays above.
	/// </summary>
	public UILabel[] indCL;
	
	public UISprite[] rayosCL;
	
	public GameObject titleIconCL_3D;

	public UISprite titleIconCL_Back;
	
	public GameObject[] rewardCL_3D;
	
	public UISprite[] rewardCL_Back;
	
	#region From Panel Player
	
	#region 3DReward
	
	#endregion
	#endregion
	#endregion
	
	#region MISSIONS DAILY
	
	#region Main Menu
	
	[HeaderAttribute("Missions Daily Main Menu",order = 1)]
	[SpaceAttribute(10f,order = 0)]

	public UILabel symbolDMLabel1;
	public UILabel symbolDMLabel2;
	public UILabel symbolDMLabel3;
	public UILabel symbolDMLabel4;

	[SpaceAttribute(10f,order = 0)]
	public UISprite symbolDMComplete1;
	public UISprite symbolDMComplete2;
	public UISprite symbolDMComplete3;
	public UISprite symbolDMComplete4;

	[SpaceAttribute(10f,order = 0)]
	public Transform titleParentDM;

	public UILabel titleDMText;

	public Transform daysParentDM;

	public UILabel timeDM;

	[SpaceAttribute(10f,order = 0)]
	public UILabel[] dayDM;

	public UILabel[] rewardDM;

	public UISprite[] iconDM;

	public UISprite[] completeDM;

	public UISprite[] currentDM;
	
	public UISprite[] doneDM;

	/// <summary>
	/// The two reward objects and their back sprites are single references, not arrays.
	/// </summary>
	public GameObject rewardDM1;

	public UISprite rewardDM1_Back;

	public GameObject rewardDM2;

	public UISprite rewardDM2_Back;

	#region From Panel Player
	
	#region 3DReward
	
	#endregion
	#endregion	

	#endregion
	
	#region Pause
	
	[HeaderAttribute("Missions Daily Pause",order = 1)]
	[SpaceAttribute(10f,order = 0)]

	public UILabel separatorDM2;

	public UILabel titleDM2Text;

	[SpaceAttribute(10f,order = 0)]
	public UILabel symbolDM2Label1;
	public UILabel symbolDM2Label2;
	public UILabel symbolDM2Label3;
	public UILabel symbolDM2Label4;

	[SpaceAttribute(10f,order = 0)]
	public UISprite symbolDM2Complete1;
	public UISprite symbolDM2Complete2;
	public UISprite symbolDM2Complete3;
	public UISprite symbolDM2Complete4;

	[SpaceAttribute(10f,order = 0)]
	public UILabel timeDM2;
	
	[SpaceAttribute(10f,order = 0)]
	public UILabel amountDMpause;

	public UISprite rewardDMpause;

	/// <summary>
	/// Plain strings set in the Inspector. They are stored with the scene, not computed.
	/// </summary>
	public string spriteRewardName1;

	public string spriteRewardName2;
	
	public GameObject reward3D;

	public GameObject reward23D;
	
	#endregion

	#endregion
	
	#region MISSIONS GP
	
	#region Main Menu
	
	[HeaderAttribute("Missions GP Main Menu",order = 1)]
	[SpaceAttribute(10f,order = 0)]

	public UIButton[] buyMissionButtons;
	
	public UISprite[] buyMissionIconsMM;

	public UILabel[] buyMissionPrices;

	public UILabel[] buyMissionLabelsMM;
	
	public UISlider progressBarMissionsMM;
	
	public UISprite[] arrowMissionsMM;

	public UILabel[] numberArrowMissionsMM;

	public UISprite[] completeMissionsMM;

	public UILabel rewardMissionsMM;

	public UISprite[] backMissionMM;
	
	public UISprite missionTitleMM;

	public UILabel missionTitleTextMM;

	public UILabel missionTitleText2MM;

	public UISprite[] missionStarsMM;
	
	/// <summary>
	/// These two sprite-name strings are Inspector data; code only reads back whatever text was
	/// entered.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]

	public string arrowCompleteSprite;

	public string arrowIncompleteSprite;

	#endregion

	#region Pause
	
	[HeaderAttribute("Missions GP Pause",order = 1)]
	[SpaceAttribute(10f,order = 0)]

	public UILabel[] missionLabelsGP;
	
	public UISlider progressBarMissionsGP;
	
	public UISprite[] arrowMissionsGP;

	public UILabel[] numberArrowMissionsGP;

	public UISprite[] completeMissionsGP;

	public UILabel rewardMissionsGP;

	public UISprite[] backMissionGP;

	public UILabel missionTitleTextGP;
	
	public UILabel missionTitleText2GP;

	#endregion
	
	#endregion

	#endregion

	#region Panel Shop
	
	/// <summary>
	/// Shop sub-panels are separate GameObjects. Each can be shown or hidden on its own.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Shop",order = 1)]

	public GameObject panelCoins;

	public GameObject panelBills;
	
	public GameObject panelBuyConsum;
	
	public GameObject panelBuyBox;
	
	public GameObject panelBuyBoxInfo;
	
	[SpaceAttribute(10f,order = 0)]
	public GameObject consumSpark;

	public GameObject boxSpark;

	public GameObject coinSpark;

	public GameObject billSpark;
	
	public GameObject impulseSpark;
	
	public GameObject shieldSpark;
	
	public GameObject fullmultSpark;

	#region Panel Buy Box Info
	
	/// <summary>
	/// The numbered 3D fields are single scene references. The reward 1 and reward 4 groups carry
	/// extra _2, _3 and _4 objects, while the others have one each.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Buy Box Info",order = 1)]

	public GameObject boxInfoReward13D;
	
	public GameObject boxInfoReward13D_2;

	public GameObject boxInfoReward13D_3;

	public GameObject boxInfoReward13D_4;
	
	public UISprite boxInfoReward1Back;

	public GameObject boxInfoReward23D;
	
	public UISprite boxInfoReward2Back;
	
	public GameObject boxInfoReward33D;
	
	public UISprite boxInfoReward3Back;
	
	public GameObject boxInfoReward43D;
	
	public GameObject boxInfoReward43D_2;

	public UISprite boxInfoReward4Back;
	
	#endregion
	
	#region Coins/Bills
	
	/// <summary>
	/// Price and amount labels come in parallel arrays for coins and for bills. Each array gets its
	/// own Inspector length.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]

	public UILabel[] buyCoinsPrice;
	public UILabel[] buyCoinsAmount;

	public UILabel[] buyBillsPrice;
	public UILabel[] buyBillsAmount;
	
	public GameObject[] buyCoinsButtons;
	public GameObject[] buyBillsButtons;

	public UISprite[] buyCoinsBacks;
	public UISprite[] buyBillsBacks;
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject[] coins3D;

	public GameObject[] bills3D;
	#endregion
	
	#region Consumibles
	
	[SpaceAttribute(10f,order = 0)]

	public UILabel impulsePrice;

	public UILabel impulseAmount;
	
	public UISprite impulseCoinPrice;
	public UISprite impulseBillPrice;

	public UILabel shieldPrice;

	public UILabel shieldAmount;
	
	public UISprite shieldCoinPrice;
	public UISprite shieldBillPrice;

	public UILabel fullMultiplyPrice;
	
	public UILabel fullMultiplyAmount;
	
	public UISprite fullMultiplyCoinPrice;
	public UISprite fullMultiplyBillPrice;

	public UISprite[] consumBacks;
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject[] consum3D;
	#endregion
	
	#region Box
	
	/// <summary>
	/// The box uses a UITexture for its back, while most other backs in this class are UISprites.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	public UILabel boxPrice;

	public UISprite boxCoinPrice;

	public UISprite boxBillPrice;

	public UITexture boxBack;

	public UISprite boxTitle;

	public UILabel boxTitleText;
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject box3D;
	#endregion
	
	#region Buttons
	
	/// <summary>
	/// Each buy button is an NGUI UIButton reference assigned in the Inspector.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]

	public UIButton buySkinBtt;

	public UIButton buyCarBtt;
	
	public UIButton buyUpgradeBtt;
	
	[SpaceAttribute(10f,order = 0)]

	public UIButton buyMissionGpBtt;

	public UIButton buyMissionDailyBtt;

	public UIButton buyMissionCollectBtt;
	
	[SpaceAttribute(10f,order = 0)]

	public UIButton buyCoinsBtt;
	
	public UIButton buyBillsBtt;
	
	public UIButton buyConsumBtt;
	
	public UIButton buyBoxBtt;
	#endregion

	#endregion
	#endregion
	#region Panel Options
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Options",order = 1)]
	public GameObject soundBttMM;

	public GameObject restoreButton;
	public GameObject restoreLabel;
	
	public GameObject soundOptions;
	public GameObject rankingOptions;
	public GameObject rateUsOptions;
	public GameObject restoreOptions;

	public GameObject leaderboardText;
	
	/// <summary>
	/// Unlike the other fields whose names end in Time, which all start at 0, this one starts at
	/// -1.
	/// </summary>
	float openOptionsTime = -1;
	#endregion

	#region Panel Play
	/// <summary>
	/// Here HeaderAttribute is written before SpaceAttribute, but the order values still make the
	/// space draw first.
	/// </summary>
	[HeaderAttribute("Panel Play",order = 1)]
	
	[SpaceAttribute(10f,order = 0)]

	public UIButton pauseBtt;

	public UILabel x2score;
	
	public UILabel score;
	
	public UILabel coins;
	
	public UILabel bills;

	public UILabel collects;

	public GameObject billIconSpark;

	public GameObject collectIconSpark;
	
	[SpaceAttribute(10f,order = 0)]

	public UISprite coinIcon;

	public UISprite billIcon;
	
	public UISprite collectIcon;

	#region Textos
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject tutorial;

	public UISprite tutorialBack;

	public UILabel tutorialText;
	
	string nextTextAdd = string.Empty;
	
	#endregion
	
	#region Items
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject panelConsumibles;

	public UILabel consTotalCoins;

	public GameObject showConsumibles;

	public UIButton showConsumiblesBtt;
	
	public UILabel showConsumiblesLabel;

	/// <summary>
	/// The 5 is only the default for newly added components. A value saved in the scene or typed in
	/// the Inspector replaces it.
	/// </summary>
	public float showConsumiblesDuration = 5f;

	/// <summary>
	/// Private and starts at 0.
	/// </summary>
	float showConsumiblesTime;
	
	/// <summary>
	/// The three consumable slots repeat the same seven fields with suffixes 1 to 3, not arrays, so
	/// changes to one slot's layout must be repeated for the others.
	/// </summary>
	public UIButton consumible1;

	public UISprite consumibleCircle1;

	public UILabel consumibleNumber1;

	public UISprite consumibleIconUsed1;
	
	public UISprite consumibleIconAvailable1;

	public UISprite consumibleIconBuy1;

	public UILabel consumibleIconBuyText1;

	public UIButton consumible2;
	
	public UISprite consumibleCircle2;

	public UILabel consumibleNumber2;

	public UISprite consumibleIconUsed2;
	
	public UISprite consumibleIconAvailable2;

	public UISprite consumibleIconBuy2;

	public UILabel consumibleIconBuyText2;

	public UIButton consumible3;
	
	public UISprite consumibleCircle3;

	public UILabel consumibleNumber3;

	public UISprite consumibleIconUsed3;

	public UISprite consumibleIconAvailable3;
	
	public UISprite consumibleIconBuy3;

	public UILabel consumibleIconBuyText3;
	
	/// <summary>
	/// These arrays have Inspector-set lengths, separate from the three numbered consumable slots
	/// above.
	/// </summary>
	public UISprite[] useConsumBacks;

	public UISprite[] useConsumDones;
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject[] useConsum3D;

	#endregion

	#region Item Bar
	/// <summary>
	/// Three public bar slots, numbered 1 to 3, each with its slider, foreground, background, icon
	/// and number label.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]
	public UISlider itemBar1;
	
	public UISprite itemForeground1;
	
	public UISprite itemBackground1;
	
	public UISprite itemIcon1;
	
	public UILabel itemNumber1;
	
	public UISlider itemBar2;
	
	public UISprite itemForeground2;
	
	public UISprite itemBackground2;
	
	public UISprite itemIcon2;
	
	public UILabel itemNumber2;
	
	public UISlider itemBar3;
	
	public UISprite itemForeground3;
	
	public UISprite itemBackground3;
	
	public UISprite itemIcon3;
	
	public UILabel itemNumber3;

	/// <summary>
	/// Five icon-name strings, one each for nitro, magnet, multScore, impulse and shield.
	/// </summary>
	public string nitroIconName;

	public string magnetIconName;

	public string multScoreIconName;

	public string impulseIconName;

	public string shieldIconName;

	public GameObject icon1Spark;
	
	public GameObject icon2Spark;

	public GameObject icon3Spark;

	public Texture2D sparkShield;

	public Texture2D sparkImpulse;

	public Texture2D sparkNitro;

	public Texture2D sparkMagnet;

	public Texture2D sparkMult;

	/// <summary>
	/// Each enable flag is written as false, the same as the bool default, and each paired time
	/// starts at 0.
	/// </summary>
	bool nitroEnable = false;

	float nitroTime;

	bool magnetEnable = false;

	float magnetTime;

	bool multScoreEnable = false;

	float multScoreTime;

	bool impulseEnable = false;

	float impulseTime;

	bool shieldEnable = false;

	float shieldTime;

	/// <summary>
	/// There are five private slider references, one per item kind, against only three public bar
	/// slots. They are unserialized and start null until code assigns them.
	/// </summary>
	UISlider nitroBar;
	
	UISlider magnetBar;

	UISlider multScoreBar;

	UISlider impulseBar;

	UISlider shieldBar;

	/// <summary>
	/// The private foreground, background, icon and number references follow the same five-kind
	/// pattern. All of them start null.
	/// </summary>
	UISprite nitroForeground;
	
	UISprite magnetForeground;

	UISprite multScoreForeground;

	UISprite impulseForeground;

	UISprite shieldForeground;

	UISprite nitroBackground;
	
	UISprite magnetBackground;

	UISprite multScoreBackground;

	UISprite impulseBackground;

	UISprite shieldBackground;

	UISprite nitroIcon;
	
	UISprite magnetIcon;

	UISprite multScoreIcon;

	UISprite impulseIcon;

	UISprite shieldIcon;

	UILabel nitroNumber;
	
	UILabel magnetNumber;

	UILabel multScoreNumber;
	
	UILabel impulseNumber;

	UILabel shieldNumber;
	#endregion
	
	#region Colors
	
	/// <summary>
	/// Color32 stores each channel as a byte from 0 to 255, unlike Color's 0 to 1 floats. These ten
	/// fore and back colors come from the Inspector.
	/// </summary>
	[SpaceAttribute(10f,order = 0)]

	public Color32 nitroColorFore;

	public Color32 nitroColorBack;

	public Color32 magnetColorFore;

	public Color32 magnetColorBack;

	public Color32 multScoreColorFore;

	public Color32 multScoreColorBack;

	public Color32 impulseColorFore;

	public Color32 impulseColorBack;

	public Color32 shieldColorFore;

	public Color32 shieldColorBack;

	/// <summary>
	/// Private and unserialized, so all four channels are 0 until code copies a color in.
	/// </summary>
	Color32 defHighScoreColor;

	public Color32 newHighScoreColor;

	public Color32 scoreAddColor;

	public Color32 coinsAddColor;

	[SpaceAttribute(10f,order = 0)]

	public UILabel textAdd;
	
	/// <summary>
	/// textAddTime starts at 0 and textAdding starts false. The two anchor ints and the alpha that
	/// follow start at their type defaults.
	/// </summary>
	float textAddTime = 0;

	bool textAdding = false;

	int textAddIniTop;

	int textAddIniBottom;

	float textAddAlpha;

	float scCountDown;

	float incAlpha;

	/// <summary>
	/// Starts false, the same as the bool default.
	/// </summary>
	bool nextTextAddCoins = false;
	#region X2 Color
	
	[SpaceAttribute(10f,order = 0)]

	float x2ColorTime = 0f;
	#endregion
	#endregion
	
	#endregion

	#region Panel Save Me
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Save Me",order = 1)]

	public UISprite saveMeCountDown;

	/// <summary>
	/// Save-me labels and the video button are single Inspector references.
	/// </summary>
	public UILabel saveMeTotalBills;
	
	public UILabel saveMeCostBills;
	
	public UILabel saveMeVideoCostBills;
	
	public UILabel saveMeHighscore;

	public UIButton saveMeVideo;

	#endregion

	#region Panel Pause

	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Pause",order = 1)]

	public GameObject soundBttGP;

	/// <summary>
	/// Starts null, since a string field without an initializer has no text.
	/// </summary>
	string resumeText;

	float resumeTime = 0;

	bool resuming = false;

	/// <summary>
	/// A private value of 4, fixed in code and not editable from the Inspector.
	/// </summary>
	float countDown = 4;

	#endregion

	#region Panel Score

	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Score",order = 1)]

	public UILabel highScore;

	public UILabel finalScore;

	public UILabel finalCoins;

	public UILabel finalBills;
	#region Banners
	
	/// <summary>
	/// Banner arrays, with their lengths set in the Inspector.
	/// </summary>
	public GameObject[] banners;
	#region Consumibles

	public GameObject[] bannersBtt;

	public UILabel[] bannerPrice;
	
	public UILabel[] bannerPricePrev;

	public UILabel[] banner1Amounts;
	
	public GameObject[] bannerConsumibles3D;

	public UISprite[] bannerConsumiblesBack;
	#endregion

	#region Player
	
	[SpaceAttribute(10f,order = 0)]

	public GameObject bannerSkin3D;
	
	public GameObject bannerCar3D;

	public UISprite[] bannerBack;
	
	/// <summary>
	/// Private and unserialized; it stays null until code assigns an object.
	/// </summary>
	GameObject playerScore;
	[SpaceAttribute(10f,order = 0)]

	public GameObject skinScore3D;

	public UISprite skinScoreBack;
	
	[SpaceAttribute(10f,order = 0)]

	#endregion
	#endregion
	
	#endregion

	#region Panel Reward
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Reward",order = 1)]

	public UILabel textBoxItem;

	public UILabel textBoxOpen;

	public UILabel textBoxClose;

	public UILabel textRewardClItem;

	public UILabel textRewardClDesc;

	public UILabel textRewardClNum;
	#region Box

	public GameObject boxInfoBtt;

	public GameObject box;

	public GameObject boxParticles;

	public GameObject boxInParticles;

	public GameObject boxItemBack;

	public GameObject boxItemBack2;

	public GameObject boxImpulse;

	public GameObject boxShield;

	public GameObject boxFullMultiply;

	public GameObject boxCoin;

	public GameObject boxBill;

	public GameObject boxPackCoin;

	public GameObject boxPackBill;

	public GameObject[] boxCar;

	public GameObject[] boxSkin;
	
	/// <summary>
	/// The box-opening waits are fixed in code. The item sound wait of 1.15 is 0.15 more than
	/// boxOpenWaitItem's 1, and boxEndWait is 12.
	/// </summary>
	float boxOpenTime = 0;

	float boxOpenWaitSound = 0;

	float boxOpenWaitItem = 1;

	float boxOpenWaitSoundItem = 1.15f;

	float boxEndWait = 12;

	/// <summary>
	/// These five progress flags all start false, so a newly loaded component begins with none of
	/// them set.
	/// </summary>
	bool boxOpenSoundDone = false;

	bool boxOpenSoundItemDone = false;

	bool boxOpened = false;

	bool boxEnded = false;

	bool boxItemsGiven = false;
	#endregion
	
	#endregion

	#region Panel Info Mission

	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Info Mission",order = 1)]

	public UILabel[] infoMissionLabels;
	
	public UISlider progressBarInfoMissions;
	
	public UISprite[] arrowInfoMissions;
	
	public UILabel[] numberArrowInfoMissions;

	public UISprite[] completeInfoMissions;

	public UILabel rewardInfoMissions;

	public UISprite[] backInfoMission;

	public UILabel infoMissionTitleText;
	
	public UILabel infoMissionTitleText2;

	/// <summary>
	/// changeInfoMissionGroupTime starts at 0 and closingPanelInfoMission starts false.
	/// </summary>
	float changeInfoMissionGroupTime = 0;

	bool closingPanelInfoMission = false;

	#endregion

	#region Panel Info Record

	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Info Record",order = 1)]

	public GameObject skinRecord3D;
	
	public UISprite skinRecordBack;

	public UILabel recordLb;
	/// <summary>
	/// Private and starts null.
	/// </summary>
	GameObject playerInfoRecord;

	#endregion

	#region Panel Dialog
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Panel Dialog",order = 1)]
	public UILabel dialogTitle;
	
	public UILabel dialogMessage;
	
	public UILabel dialogYes;
	
	public UILabel dialogNo;

	/// <summary>
	/// Both anchor ints start at 0.
	/// </summary>
	int dialogYesAnchorLeft;

	int dialogYesAnchorRight;
	#endregion

	#region Panel Wait Buying

	[HeaderAttribute("Panel Wait Buying",order = 1)]

	[SpaceAttribute(10f,order = 0)]
	public GUIWait guiWait;
	#endregion
	#region Labels
	
	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Miscelaneus",order = 1)]	

	public UILabel[] totalCoins;
	public UILabel[] totalBills;
	
	#endregion
	#region Language
	
	[HeaderAttribute("Language",order = 1)]

	[SpaceAttribute(10f,order = 0)]

	public UILabel language;
	#endregion
	#region News
	
	#region Timers
	
	#endregion
	#region Sprites
	
	#endregion
	#region Booleans
	
	#endregion
	#region Animations
	
	[HeaderAttribute("Animations",order = 1)]

	[SpaceAttribute(10f,order = 0)]

	public GameObject countDownAnim;
	
	public GameObject goAnim;

	/// <summary>
	/// timeNews starts at 0, while waitNews below is 3.
	/// </summary>
	float timeNews;

	[HeaderAttribute("Panel News",order = 1)]
	[SpaceAttribute(10f,order = 0)]
	float waitNews = 3;

	#endregion
	#endregion

	#region Other

	
	#region Blur
	
	/// <summary>
	/// Both Blur components are private and unserialized. They hold only what code assigns at run
	/// time and are null before that.
	/// </summary>
	Blur blurNGUI;

	Blur blurNGUI3D;
	#endregion
	
	#region Texts
	
	#endregion
	#region Footprints

	#endregion

	/// <summary>
	/// Private and starts at 0.
	/// </summary>
	float updateTime;

	#endregion
	
	#region public
	/// <summary>
	/// Static, so it is shared by every GUIController. Each Awake overwrites it, so if several
	/// instances load, it refers to the last one that awoke.
	/// </summary>
	public static GUIController instance;
	#endregion
	#region bridge
	[HeaderAttribute("Test",order = 1)]
	[SpaceAttribute(10f,order = 0)]
	public GameObject languagesBtt;

	[SpaceAttribute(10f,order = 0)]
	[HeaderAttribute("Bridge",order = 1)]
	public Bridge bridge;
	#endregion

	/// <summary>
	/// Starts false.
	/// </summary>
	bool lastPanelIsReward;
	#region Methods

	/// <summary>
	/// Unity calls Awake once when the component loads, before Start. The steps run in a fixed
	/// order, and the amountCL read comes last.
	/// </summary>
	void Awake(){
		// Set before the calls below, so anything they reach through GUIController.instance
		// already finds this component.
		instance = this;

EnableAndroidGUI();
		DisableTweens();
		ShowAll();

		// Done after ShowAll, so these two objects end up inactive whatever ShowAll did to them.
		countDownAnim.SetActive(false);
		goAnim.SetActive(false);

		// Needs amountCL to have at least one non-null element. With an empty array this line
		// throws IndexOutOfRangeException and amountCLcolor stays at its default.
		amountCLcolor = amountCL[0].color;
	}

	static Dictionary<string,int> gh;

	static Dictionary<string,int> gi;
	#endregion

}
