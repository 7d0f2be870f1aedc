/*
 * Runs one endless-race session from a single scene-wide controller, reachable through the static
 * instace field. Play drives the intro cutscene, moving the selected car and the chasing enemy
 * along z until the camera faces forward, then calls StartPlaying, which prepares the tutorial,
 * resets spawn timers and starts the UpdateGame coroutine. While gameplay is true, that coroutine
 * runs each unpaused, loaded, alive frame: it adds distance, raises speed in steps, schedules
 * random and XL enemies and animates tutorial hints. SaveMe revives the player mid-run, while
 * EndPlaying and ResetGame end the run, raise OnGameFinished and store progress through GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlleTro;

/// <summary>
/// Because of this attribute, Unity also calls Awake, Start and Update in the editor; StartPlaying
/// checks Application.isPlaying, so gameplay and the race loop only start in play mode.
/// </summary>
[ExecuteInEditMode]
public class GameController : MonoBehaviour {

    /// <summary>
    /// When a run begins through Play, OnPlay is raised twice: once at the start of Play and again
    /// from InitGame via StartPlaying.
    /// </summary>
    public delegate void StartRaceEventHandler();
    public delegate void PlayerUsedSaveMeEventHandler();
    public delegate void GameFinishedEventHandler();
    
    /// <summary>
    /// Raised first in both EndPlaying and ResetGame, before any state of the run is torn down.
    /// </summary>
    public event GameFinishedEventHandler OnGameFinished;
    public event StartRaceEventHandler OnPlay;
    /// <summary>
    /// Raised at the very end of SaveMe, after enemies are parked and the player and chaser
    /// coroutines are restarted.
    /// </summary>
    public event PlayerUsedSaveMeEventHandler OnPlayerUsedSaveMe;

    public CameraFollow cameraFol;

    [Space(10)]
    public int selectPlayer;
    public Vector3 posStart;
    public Vector3 posStartSaveMe;

    /// <summary>
    /// UpdateSpeed adds raw speed times frame time to distanceCheck and tries one speedAdd step
    /// each time it reaches this value; with 300, 0.5 and 20, speed grows by 0.5 every 300 units
    /// until one more step would pass 20.
    /// </summary>
    public float speedAddEveryDistance = 300; // Increases speed every XX distance units
    public float speedAdd = 0.5f; // Increases XX units speed each period of distance
    public float speedMax = 20; // Maximum speed
    public float speedLessSideHit = 2.7f; // Initial speed decrease for each police car hit

    [Space(10)]
    public float nitroTimeFactor = 1.0f; // Factor for increase duration in seconds (when purchasing consumable)
    public float magnetTimeFactor = 1.0f;
    public float multScoreTimeFactor = 1.0f;

    [Space(10)]
    public int impulseSpeed = 7; // In kmh
    public int impulseTime = 10; // In seconds
    
    public int shieldHits = 1;
    public int shieldTime = 30; // In seconds
    
    public int fullMultiplyValue = 5;

    [Space(10)]
    public float saveMeTime = 3.0f; // In seconds
    public float resumeTime = 3.0f; // In seconds

    /// <summary>
    /// Upper bound for GameAttribute distance; UpdateDistance drops a frame's whole increment,
    /// rather than clamping it, when adding it would reach this value.
    /// </summary>
    public float scoreMax = 1000000000;
    public int consumibleItemsMax = 9999;
    
    [Space(10)]
    public float scoreAddObs = 50;
    public float scoreAddEnemy = 500;
    public float scoreAddEnemyXL = 1000;
    public float scoreAddItem = 100;
    public float scoreAddRamp = 50;
    public float scoreAddRampBus = 100;
    public float scoreAddFall = 100;

    [Space(10)]
    public int coinsAddEnemy = 5;
    public int coinsAddEnemyXL = 20;
    
    [Space(10)]
    [HideInInspector] public float raceTime;
    /// <summary>
    /// Number of speedAdd steps actually applied this run, read by GetSpeedTotalInc and reset to 0
    /// in EndPlaying.
    /// </summary>
    [HideInInspector] public int countAddSpeed;
    
    /// <summary>
    /// Parking spot for random and XL enemies when they are set up or reset: 100 units up and 100
    /// back from the origin.
    /// </summary>
    Vector3 posStartEnemies = new Vector3(0, 100, -100);

    [HideInInspector] public Controller player;    
    [HideInInspector] public ControllerEnemyFollow enemyFollow;
    [HideInInspector] public List<ControllerEnemyRandom> enemyRandom;
    [HideInInspector] public ControllerEnemyRandom enemyRandomXL;

    /// <summary>
    /// Spawn timestamps in raceTime seconds that other code reads and writes; this class only seeds
    /// them in InitTimes.
    /// </summary>
    [HideInInspector] public float missionSymbolTime;
    [HideInInspector] public float magicBoxTime;
    [HideInInspector] public float collectTime;
    [HideInInspector] public int magicBoxCount;
    [HideInInspector] public float billTime;
    [HideInInspector] public float powerupTime;
    [HideInInspector] public float nitroTime;
    [HideInInspector] public float magnetTime;
    [HideInInspector] public float multTime;
    [HideInInspector] public float jumpTime;
    [HideInInspector] public float verticalObstacleTime;
    [HideInInspector] public float verticalCoinsTime;

    /// <summary>
    /// Compared against Random.Range(0, 100), which returns an int from 0 to 99, so 4 means about a
    /// 4% chance on each eligible UpdateEnemies call.
    /// </summary>
    public float newEnemyOdds = 4.0f; // Odds of a new enemy, each frame
    public float enemyXLtimeMin = 45.0f;
    public float enemyXLtimeMax = 60.0f;
    public float enemyXLodds = 5.0f;          // Odds of a enemy XL, if in enemyXLtinc > interval

    [Space(10)]
    public float waveEnemiesDurationMin = 30.0f;
    public float waveEnemiesDurationMax = 60.0f;
    public float enemyStayDuration = 1.0f;
    public float enemyStayTime = 60.0f; // Time (in seconds) in which enemies are slower when player leaves screen
    
    [Space(10)]
    public bool nearCrossStop = true;
    public float nearCrossDistBefore = 15.0f;
    public float nearCrossDistAfter = 15.0f;

    /// <summary>
    /// InitGame picks one of these two, depending on whether the selected car has cameraNearer set;
    /// GetEnemyFollowDistance returns the choice.
    /// </summary>
    public float enemyFollowDistanceDefault;
    public float enemyFollowDistanceSmall;
    private float enemyFollowDistance;

    // In seconds, max 5 enemies
    [Space(10)]
    public float[] moreEnemiesTimeMin;
    public float[] moreEnemiesTimeMax;
    /// <summary>
    /// Absolute raceTime at which the ramp-up phase next raises numEnemies.
    /// </summary>
    private float moreEnemiesTime;
    /// <summary>
    /// Absolute raceTime at which the wave phase next changes numEnemies.
    /// </summary>
    private float waveEnemiesTime;
    /// <summary>
    /// False during the first ramp-up; set the first time UpdateEnemies takes the wave branch, and
    /// cleared again only by InitGame.
    /// </summary>
    private bool enemyWaves;
    /// <summary>
    /// How many entries of enemyRandom, counting from index 0, UpdateEnemies may try to launch.
    /// </summary>
    private int numEnemies;

    /// <summary>
    /// Seconds of raceTime before random enemies are set up; UpdateEnemies then waits a further 0.1
    /// s before launching any.
    /// </summary>
    float initEnemyRandomTime = 2;
    public float missionSymbolMinTime = 15;

    public float magicBoxMinTime = 60;
    public float magicBoxOdds = 5;

    public float collectMinTime = 60;
    public float collectOdds = 5;

    public float billMinTime = 60;
    public float billOdds = 5;

    public float powerupMinTime = 10;

    public float nitroMinTime = 60;
    public float magnetMinTime = 45;
    public float multMinTime = 45;
    [HideInInspector] public float jumpMinTime = 60;

    public float verticalObstacleMinTime = 15;
    public float verticalObstacleIniTime = 60;
    public float verticalObstacleMoreTime = 180;

    public float verticalCoinsMinTime = 60;
    public float verticalCoinsIniTime = 60;

    /// <summary>
    /// Set by StartPlaying and cleared by EndPlaying; UpdateGame's loop ends on the first check
    /// after it turns false.
    /// </summary>
    private bool gameplay;

    /// <summary>
    /// True from the end of InitGame until EndPlaying; IsInitialized returns it.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// Time.time of the last successful launch; UpdateEnemies launches nothing until more than 2
    /// seconds have passed since it.
    /// </summary>
    private float newEnemyTime;
    /// <summary>
    /// Time.time of the last XL launch, or of the last InitEnemyRandom if none has launched since.
    /// </summary>
    private float enemyXLtime;

    private float percentCount;
    /// <summary>
    /// Units travelled since the last speed check; reset to 0 after each check and in EndPlaying.
    /// </summary>
    private float distanceCheck;

    /// <summary>
    /// These flags are loaded from GameData in Start; firstPlay is cleared by EndTutorial and
    /// saveMeUsed is set by the first SaveMe.
    /// </summary>
    [HideInInspector] public bool firstPlay;
    [HideInInspector] public bool saveMeUsed;
    [HideInInspector] public bool coinsx2;
    [HideInInspector] public bool noAds;

    [Space(10)]
    public static GameController instace;
        
    [Space(10)]
    bool tutorial;
    /// <summary>
    /// raceTime when the last step was completed; the next hint waits 0.5 s after it, and the first
    /// random enemy more than 1 s.
    /// </summary>
    float tutorialStepDoneTime;   
    /// <summary>
    /// Index of the next step to complete. TutorialInit sets it to 9999999 when no tutorial runs,
    /// so every check of tutorialStep &lt; tutorialSteps.Length fails.
    /// </summary>
    [HideInInspector] public int tutorialStep;
    public TutorialStep[] tutorialSteps;
    /// <summary>
    /// One tutorial hint. Steps are completed strictly in array order and matched by id.
    /// </summary>
    [System.Serializable] public class TutorialStep {
        /// <summary>
        /// Compared as a string with ids such as "enemy", "nitro", "left", "right", "jump",
        /// "shield" and "roll" in TutorialGUIStep and GetTutorialStepInd.
        /// </summary>
        public string id_NeverChange;
        public GameObject gui;
        public string text;
        /// <summary>
        /// Private, so Unity does not serialize it; it is runtime progress only and is cleared by
        /// TutorialInit.
        /// </summary>
        bool done;

        public string GetId() { return id_NeverChange; }
        public void SetDone(bool d) { done = d; }
        public bool IsDone() { return done; }
    }
    /// <summary>
    /// Anchor offsets for the moving hint sprites: horizontal arrows loop between minus and plus
    /// this value, and vertical ones start at minus the vertical value.
    /// </summary>
    [HideInInspector] public int tutorialGUIoffsetHorizontal=350;
    public int tutorialGUIoffsetVertical=180;
    /// <summary>
    /// Shield-hint blink: starting from 0, the counter rises 0.08 per frame to at least 1 while
    /// shown, then falls 0.2 per frame below 0 while hidden, which gives about 14 frames on and 7
    /// off.
    /// </summary>
    float tutorialBlinkCont;
    bool tutorialBlink=true;
    /// <summary>
    /// Its children are enabled when a tutorial starts and disabled when none runs.
    /// </summary>
    public GameObject tutorialColliders;
    /// <summary>
    /// Whether InitEnemyRandom has run in the current run. InitGame clears it, and UpdateEnemies
    /// does nothing until it is true.
    /// </summary>
    bool enemyRandInitialized;
    bool inStep1; // All this vars to control the begining of each step, so fast players won't be able to jump to next step (and skip feedback gui)
    bool inStep2;
    /// <summary>
    /// During a tutorial, UpdateEnemies launches enemies only while Missions.PoliceHits still
    /// equals this value.
    /// </summary>
    int policeHitsBeforeTutorialStart; // Step of enemy is different each time, so i have to store its hits before the startup of ti and then use it when checking...
    
    bool wasUpdatedLastFrame;
    /// <summary>
    /// Makes ResetGame alternate between a static ad and a video ad, starting with the static one.
    /// </summary>
    bool isVideoAd;

    [Space(10)]
    public CrossStop[] crossStops;
    /// <summary>
    /// Four x boundaries of the three lanes, built once in Start by InitCrossBorders.
    /// </summary>
    float[] crossBorders;

    /// <summary>
    /// A Time.time deadline set by SetWaitTimeSaveMe. While the countdown is paused, Update adds
    /// frame time to it, so the scaled time spent paused is added to the deadline.
    /// </summary>
    float waitTimeSM;
    bool pauseSaveMe;
    [Space(10)]
    public AnimationClip itemBwClip;
    public AnimationClip itemFwClip;
    
    [Space(10)]
    public GameObject cloudParticles;
    public GameObject billParticles;
    public GameObject roadParticles;
    public GameObject newspaperParticles;
    public GameObject dustParticles;
    public GameObject rainParticles;
    public GameObject snowParticles;
    public GameObject lightningParticles;
    
    [Space(10)]
    public Bridge bridge;

    [System.Serializable]
    public class CrossStop {
        public int[] stop = new int[2];
    }

    /// <summary>
    /// Registers the singleton and hides three particle objects; at this point instace is this
    /// object, so those calls act on this controller's own fields.
    /// </summary>
    void Awake() {
        instace = this;
        instace.billParticles.SetActive(false);
        instace.roadParticles.SetActive(false);
        instace.dustParticles.SetActive(false);
    }

    // Use this for initialization
    void Start() {
        // Reads the persistent flags once per scene load; later runs reuse them, and only SaveMe,
        // EndTutorial and TutorialReset change them.
        firstPlay = GameData.LoadFirstPlay();

        saveMeUsed = GameData.LoadUsedSaveMe();

        tutorial = GameData.LoadTutorial();

        // Default chase distance until InitGame chooses one for the selected car.
        enemyFollowDistance = enemyFollowDistanceDefault;

        cloudParticles.SetActive(false);

        // While firstPlay stays true, every Start overwrites the saved impulse, shield and
        // full-multiply counts with 3; only EndTutorial clears firstPlay.
        if (firstPlay) {
            GameData.SaveImpulses(3);
            GameData.SaveShields(3);
            GameData.SaveFullMultiplys(3);
        }

        coinsx2 = GameData.LoadCoinsx2();
        
        noAds = GameData.LoadNoAds();

        // Lane positions are constants, so the borders are computed once here.
        InitCrossBorders();
    }

    /// <summary>
    /// Order matters: TutorialInit must set tutorialStep before InitGame starts UpdateGame, whose
    /// first pass runs right away and reads it.
    /// </summary>
    public void StartPlaying() {
        if (Application.isPlaying) {
            gameplay = true;
            TutorialInit();
            InitGame();
        }
    }

    /// <summary>
    /// Reads GameAttribute's pause flag instead of taking a parameter, so the flag must be set
    /// before this is called; snow and rain emitters stop while paused, and gameplay sounds pause
    /// or resume with it.
    /// </summary>
    public void OnPause() {
        if (snowParticles != null) {
            snowParticles.GetComponent<EllipsoidParticleEmitter>().emit = !GameAttribute.gameAttribute.pause;
        }
        if (rainParticles != null) {
            rainParticles.GetComponent<EllipsoidParticleEmitter>().emit = !GameAttribute.gameAttribute.pause;
        }

        if (GameAttribute.gameAttribute.pause) {
            SoundManager.Instance.PauseGameplaySounds();
        } else {
            SoundManager.Instance.ResumeGameplaySounds();
        }
    }

    /// <summary>
    /// Subscribers hear OnGameFinished first. Then gameplay is cleared so UpdateGame exits, timers
    /// and shared attributes are reset, enemies are disabled, the GUI is stopped and the speed ramp
    /// restarts from zero.
    /// </summary>
    public void EndPlaying() {
        if (OnGameFinished != null)
            OnGameFinished();

        gameplay = false;

        initialized = false;
        InitTimes();
        GameAttribute.gameAttribute.Reset();
        GameAttribute.gameAttribute.pause = false;    
        DisableEnemies();
        GUIController.instance.StopPlaying();
        countAddSpeed = 0;
        distanceCheck = 0;
        cloudParticles.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (gameplay)
            raceTime += Time.deltaTime;

        // Moving the deadline forward by the same frame time that Time.time advances keeps the
        // remaining save-me time fixed while paused.
        if (pauseSaveMe) {
            waitTimeSM += Time.deltaTime;
        }
    }

    public bool IsInitialized() {
        return initialized;
    }

    /// <summary>
    /// Sets up a run in this order: timers, enemy ramp, camera distance, particles, player, chaser,
    /// XL reference, attributes, then the UpdateGame loop, which needs all of these in place.
    /// </summary>
    void InitGame() {
        if (OnPlay != null)
            OnPlay();

        InitTimes();
        moreEnemiesTime = Random.Range(moreEnemiesTimeMin[0], moreEnemiesTimeMax[0]);
        // With no random enemies in the pattern, enemyRandInitialized never becomes true, so
        // UpdateEnemies launches nothing in that run.
        if(PatternSystem.instance.amountEnemyRandom > 0)
            numEnemies = 1;
        else
            numEnemies = 0;

        enemyWaves = false;
        
        // Cars flagged cameraNearer get the close camera and the small chase distance; all others
        // get the defaults.
        if (ShopCharacter.instance.players[ShopCharacter.instance.GetSelectedCar()].cameraNearer) {
            CameraFollow.instace.SetDistance(CameraFollow.instace.distanceSmall);
            enemyFollowDistance = enemyFollowDistanceSmall;
        } else {
            CameraFollow.instace.SetDistance(CameraFollow.instace.distanceDefault);
            enemyFollowDistance = enemyFollowDistanceDefault;
        }

        InitParticles();
        InitPlayer();
        InitEnemyFollow();

        // Resolved here too, so SaveMe and StopRandomEnemies have an XL reference even before
        // InitEnemyRandom runs.
        enemyRandomXL = PatternSystem.instance.GetEnemyRandomXL().GetComponent<ControllerEnemyRandom>();

        // When GameAttribute already holds bills at run start, logs them together with the saved
        // total, before GameAttribute.Init runs.
        if (GameAttribute.gameAttribute.bill > 0) {
            Bridge.logEventGoogleAnalytics("BucksBalanceChange",
                                       "Gameplay-" + GameAttribute.gameAttribute.bill,
                                       (GameData.LoadBill() + GameAttribute.gameAttribute.bill).ToString());
        }

        GameAttribute.gameAttribute.Init();
        initialized = true;
        enemyRandInitialized = false;
        // The coroutine keeps yielding each frame until gameplay turns false.
        StartCoroutine(UpdateGame());
    }

    /// <summary>
    /// Each spawn timer starts at minus its MinTime divided by 1.5; for example, billMinTime 60
    /// gives billTime -40, so raceTime - billTime is already 40 when the run starts.
    /// </summary>
    void InitTimes() {
        raceTime = 0;
        billTime = -billMinTime / 1.5f;
        magnetTime = -magnetMinTime / 1.5f;
        multTime = -multMinTime / 1.5f;
        jumpTime = -jumpMinTime / 1.5f;
        powerupTime = -powerupMinTime / 1.5f;
        nitroTime = -nitroMinTime / 1.5f;
        missionSymbolTime = -missionSymbolMinTime / 1.5f;
        magicBoxTime = -magicBoxMinTime / 1.5f;
        collectTime = -collectMinTime / 1.5f;
        magicBoxCount = 0;
        verticalObstacleTime = -verticalObstacleMinTime / 1.5f;
        verticalCoinsTime = -verticalCoinsMinTime / 1.5f;
    }
        
    void InitParticles() {
        cloudParticles.SetActive(false);
        billParticles.SetActive(false);
        roadParticles.SetActive(false);
        dustParticles.SetActive(false);
    }
    
    /// <summary>
    /// Resolves the selected car's Controller and registers it with the spawn checker before
    /// initialising it; GetPlayerController returns the player field set just above.
    /// </summary>
    void InitPlayer() {
        selectPlayer = GameData.LoadSelectPlayer();
        player = ShopCharacter.instance.GetPlayer().GetComponent<Controller>();
        ColliderSpawnCheck.instance.SetPlayer(player.gameObject);

        GetPlayerController().InitPlayer();
    }

    /// <summary>
    /// Called from Play once the intro animations end, so the camera follows the selected car.
    /// </summary>
    void InitCamera() {
        cameraFol.Init(ShopCharacter.instance.GetPlayer().transform);
    }

    /// <summary>
    /// The Run coroutine is started on this GameController, so it belongs to this component, not to
    /// the enemy.
    /// </summary>
    void InitEnemyFollow() {
        enemyFollow = PatternSystem.instance.GetEnemyFollow().GetComponent<ControllerEnemyFollow>();
        enemyFollow.Enable();
        StartCoroutine(enemyFollow.Run());
    }

    /// <summary>
    /// Rebuilds enemyRandom in pattern order, parking and enabling each enemy; resetting
    /// enemyXLtime means the first XL launch waits at least enemyXLtimeMin seconds.
    /// </summary>
    void InitEnemyRandom() {
        enemyRandom.Clear();
        foreach (GameObject item in PatternSystem.instance.GetEnemyRandom()) {
            ControllerEnemyRandom en = (ControllerEnemyRandom)item.GetComponent<ControllerEnemyRandom>();
            enemyRandom.Add(en);
            en.transform.position = posStartEnemies;
            en.Enable();
        }

        enemyRandomXL = PatternSystem.instance.GetEnemyRandomXL().GetComponent<ControllerEnemyRandom>();
        enemyRandomXL.transform.position = posStartEnemies;
        enemyRandomXL.Enable();

        //store current time in which an XL enemy spawned
        enemyXLtime = Time.time;
    }

    /// <summary>
    /// Used by SaveMe: moves the chaser far off and parks the random enemies as InitEnemyRandom
    /// does, but without calling Enable and without touching enemyXLtime.
    /// </summary>
    void ResetEnemies() {
        enemyFollow.transform.position = new Vector3(100, 1000, 100);
        enemyFollow.GetComponent<AnimatorController>().CharacterRun();
        
        enemyRandom.Clear();
        foreach (GameObject item in PatternSystem.instance.GetEnemyRandom()) {
            ControllerEnemyRandom en = (ControllerEnemyRandom)item.GetComponent<ControllerEnemyRandom>();
            enemyRandom.Add(en);
            en.transform.position = posStartEnemies;
        }

        enemyRandomXL = PatternSystem.instance.GetEnemyRandomXL().GetComponent<ControllerEnemyRandom>();
        enemyRandomXL.transform.position = posStartEnemies;
    }

    /// <summary>
    /// Adds num to the count held by ShopCharacter and writes it to disk at once; GotShield and
    /// GotFullMultiply follow the same steps.
    /// </summary>
    public void GotImpulse(int num) {
        ShopCharacter.instance.SetImpulsesOwned(ShopCharacter.instance.GetImpulsesOwned() + num);        
        GameData.SaveImpulses(ShopCharacter.instance.GetImpulsesOwned());
        GameData.SaveToDisk();
    }

    public void GotShield(int num) {
        ShopCharacter.instance.SetShieldsOwned(ShopCharacter.instance.GetShieldsOwned() + num);        
        GameData.SaveShields(ShopCharacter.instance.GetShieldsOwned());
        GameData.SaveToDisk();
    }

    public void GotFullMultiply(int num) {
        ShopCharacter.instance.SetFullMultiplysOwned(ShopCharacter.instance.GetFullMultiplysOwned() + num);        
        GameData.SaveFullMultiplys(ShopCharacter.instance.GetFullMultiplysOwned());
        GameData.SaveToDisk();
    }

    /// <summary>
    /// Per-frame loop. All work is skipped while patterns are loading, the game is paused, not
    /// playing, or life is 0, but the loop keeps yielding until gameplay is false.
    /// </summary>
    IEnumerator UpdateGame() {
        while (gameplay) {
            if (PatternSystem.instance.GetLoadingComplete() && !GameAttribute.gameAttribute.pause && GameAttribute.gameAttribute.isPlaying && GameAttribute.gameAttribute.life > 0) {
                
                // Random enemies start after initEnemyRandomTime seconds. During a tutorial they
                // wait for the "enemy" step and for more than 1 s after the previous step; if no
                // step has that id, the index is -1 and the step test always passes.
                if (!enemyRandInitialized && PatternSystem.instance.amountEnemyRandom > 0) {
                    if (instace.raceTime > initEnemyRandomTime) {
                        if (!IsDoingTutorial() || (tutorialStep >= GetTutorialStepInd("enemy") && (raceTime - tutorialStepDoneTime) > 1)) {
                            InitEnemyRandom();
                            enemyRandInitialized = true;
                        }
                    }
                }

                // Tutorial hints are refreshed before distance, speed and enemies, so a step just
                // finished hides its hint in the same frame.
                TutorialUpdateGUI();
                UpdateDistance();
                UpdateSpeed();
                UpdateEnemies();
                UpdateParticles();
            }
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Frame distance is speed times frame time, scaled by the multiply power-up, the full multiply
    /// and the missions reward; speed 10, 0.02 s, multiplyValue 2 and reward 1 give 0.4 units.
    /// </summary>
    void UpdateDistance() {
        float distFactor = 1;

        if (instace.GetPlayerController().IsMultiplyActive()) {
            distFactor *= GameAttribute.gameAttribute.multiplyValue;
        }

        if (instace.GetPlayerController().IsFullMultiplyActive()) {
            distFactor *= instace.fullMultiplyValue;
        }

        Missions mi = Missions.instance;
        float dist = GameAttribute.gameAttribute.speed * Time.deltaTime * distFactor * mi.GetScoreMultiplyReward();

        // Mission distance is credited only when the total is, so both stop together at scoreMax.
        if (GameAttribute.gameAttribute.distance + dist < scoreMax) {
            GameAttribute.gameAttribute.distance += dist;
            mi.AddDistance(dist);
        }

        // Scans achievement points from the saved index up and saves i + 1 for each one reached,
        // so each point is handled once; a point passed while the player isn't authenticated is
        // still saved as done.
        int lastPointUnlocked = GameData.LoadPlayerAchievements();

        for (int i = lastPointUnlocked; i < AppEventHandler.AchievementPoints.Length; i++) {
            if (GameAttribute.gameAttribute.distance >= AppEventHandler.AchievementPoints[i]) {
                if (AppEventHandler.IsPlayerGameCenterAuthenticated()) {
                    Bridge.UnlockAchievement(AppEventHandler.Achievements[i]);
                }
                GameData.SavePlayerAchievements(i + 1);
            }
        }

        wasUpdatedLastFrame = !wasUpdatedLastFrame;
    }
    
    /// <summary>
    /// distanceCheck grows with raw speed and ignores multipliers, so score boosts don't speed up
    /// the ramp.
    /// </summary>
    void UpdateSpeed() {
        
        distanceCheck += GameAttribute.gameAttribute.speed * Time.deltaTime;

        if (distanceCheck >= speedAddEveryDistance) {
            
            // A step is skipped, not delayed, while side-hit recovery isn't done or a tutorial
            // runs, because distanceCheck resets either way.
            if (GameAttribute.gameAttribute.speed + speedAdd <= speedMax &&  GameAttribute.gameAttribute.SideHitRestored() && !IsDoingTutorial()) {
                GameAttribute.gameAttribute.speed += speedAdd;
                countAddSpeed++;
            }

            // Pulls speed back to speedMax unless sprint or impulse is active; this only runs on
            // check frames, so speed above the cap after a boost ends stays until the next check.
            if (GameAttribute.gameAttribute.speed >= speedMax && !instace.GetPlayerController().IsSprintActive() && !instace.GetPlayerController().IsImpulseActive()) {
                GameAttribute.gameAttribute.speed = speedMax;
            }

            distanceCheck = 0;
        }

    }    

    /// <summary>
    /// Launches at most one enemy per call: the XL enemy first, otherwise the first available of
    /// enemyRandom[0] to [numEnemies-1]. Each call needs random enemies set up, no boss, more than
    /// 0.1 s past initEnemyRandomTime, more than 2 s since the last launch, and a successful
    /// newEnemyOdds roll.
    /// </summary>
    void UpdateEnemies() {
        if (enemyRandInitialized && !BossManager.Instance.BossIsOnScene  && instace.raceTime > (initEnemyRandomTime + 0.1f) && //Adding not starting enemies directly after initEnemyRandom
             Time.time - newEnemyTime > 2 && Random.Range(0, 100) < newEnemyOdds) {
            
            // During a tutorial, any police hit since TutorialInit stops further launches.
            if (!instace.IsDoingTutorial() || Missions.instance.PoliceHits == policeHitsBeforeTutorialStart) {
                //time for new enemies control
                int i = 0;
                bool en = false;
                // Ramp-up phase: while numEnemies is within the time arrays' length and below
                // amountEnemyRandom, each passed threshold adds one enemy. Once the last threshold
                // passes, numEnemies goes one past the array length and the wave phase begins.
                if (numEnemies <= moreEnemiesTimeMin.Length && numEnemies < PatternSystem.instance.amountEnemyRandom && !enemyWaves) {
                    //adding more enemies
                    if (raceTime > moreEnemiesTime) {
                        if (numEnemies < moreEnemiesTimeMin.Length)
                            moreEnemiesTime = Random.Range(moreEnemiesTimeMin[numEnemies], moreEnemiesTimeMax[numEnemies]);
                        numEnemies++;
                    }
                } else {

                    // The first wave window opens the first time this branch runs.
                    if (!enemyWaves) {
                        //time for starting enemy waves
                        enemyWaves = true;
                        waveEnemiesTime = raceTime + Random.Range(waveEnemiesDurationMin, waveEnemiesDurationMax);
                    }

                    //time for more numEnemies in waves or less
                    if (raceTime > waveEnemiesTime) {
                        // Waves move between two counts: at amountEnemyRandom the count drops by
                        // one for a half-length window, then climbs back. With 4 enemies and the
                        // defaults, it holds 3 for 15 to 30 s and then 4 for 30 to 60 s.
                        if (numEnemies >= PatternSystem.instance.amountEnemyRandom) {
                            numEnemies = PatternSystem.instance.amountEnemyRandom - 1; //method run() run all below else rotation
                            waveEnemiesTime = raceTime + Random.Range(waveEnemiesDurationMin / 2.0f, waveEnemiesDurationMax / 2.0f);
                        } else {
                            numEnemies++;
                            waveEnemiesTime = raceTime + Random.Range(waveEnemiesDurationMin, waveEnemiesDurationMax);
                        }
                    }
                }

                // Forced after enemyXLtimeMax seconds since the last XL, otherwise rolled with
                // enemyXLodds after enemyXLtimeMin; with 45, 60 and 5, each eligible call between
                // 45 and 60 s has about a 5% chance.
                if (Time.time - enemyXLtime > enemyXLtimeMax ||
                   (Time.time - enemyXLtime > enemyXLtimeMin && Random.Range(0, 100) < enemyXLodds)) {
                    // A failed Run leaves enemyXLtime as it was, so the XL is tried again on a
                    // later eligible call.
                    if (enemyRandomXL.isAvailable() && enemyRandomXL.Run()) {
                        en = true;
                        newEnemyTime = Time.time;
                        enemyXLtime = Time.time;
                    }
                }

                // Skipped entirely when the XL launched; otherwise it stops at the first enemy
                // whose Run succeeds.
                for (; i < numEnemies && !en; i++) {
                    //run rotation
                    ControllerEnemyRandom e = enemyRandom[i];
                    if (e.isAvailable() && e.Run()) {
                        en = true;
                        newEnemyTime = Time.time;
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Keeps the cloud effect 90 units past the camera on z while leaving its x and y unchanged.
    /// </summary>
    void UpdateParticles() {
        cloudParticles.transform.position = new Vector3(cloudParticles.transform.position.x, cloudParticles.transform.position.y, CameraFollow.instace.transform.position.z + 90);
    }

    /// <summary>
    /// Stores an absolute deadline; at Time.time 100 with saveMeTime 3 it is 103.
    /// </summary>
    public void SetWaitTimeSaveMe() {
        waitTimeSM = Time.time + instace.saveMeTime;
    }

    public float GetWaitTimeSaveMe() {
        return waitTimeSM;
    }

    /// <summary>
    /// Clears the deadline and the paused flag and stops the countdown sound.
    /// </summary>
    public void ResetSaveMe() {
        waitTimeSM = 0;
        pauseSaveMe = false;

        SoundManager.Instance.Stop("SaveMe");
    }

    public void PauseSaveMeCountDown() {
        pauseSaveMe = true;

        SoundManager.Instance.Pause("SaveMe");
    }

    public void ResumeSaveMeCountDown() {
        pauseSaveMe = false;
        SoundManager.Instance.Play("SaveMe");
    }

    /// <summary>
    /// During a tutorial, a revive restarts the tutorial and costs nothing. Otherwise the first
    /// revive ever only marks saveMeUsed, and each later one raises saveMeCount, which
    /// GetSaveMeCost uses for the next price.
    /// </summary>
    public void SaveMe() {
        GUIController.instance.EnablePauseBtt();

        // Stopping by name only affects a coroutine that was started with the string "Dead".
        instace.GetPlayerController().StopCoroutine("Dead");

        if (IsDoingTutorial()) {
            TutorialInit();
        } else {
            if (!saveMeUsed) {
                saveMeUsed = true;
                GameData.SaveUsedSaveMe(saveMeUsed);
                GameData.SaveToDisk();
            } else {
                GameAttribute.gameAttribute.saveMeCount++;
            }

            Missions.instance.OnPlayerUsesSaveMe();
            SoundManager.Instance.Play("BuyClick");
        }

        // Attributes and scene elements are reset before enemies are stopped and parked, and speed
        // is restored without effects before the player's coroutines restart.
        GameAttribute.gameAttribute.ResetAttributesSaveMe();
        GameAttribute.gameAttribute.ResetSceneElements();

        CameraFollow.instace.Reset();

        StopRandomEnemies();
        ResetEnemies();

        GameAttribute.gameAttribute.ResetController();
        GameAttribute.gameAttribute.speed = GameAttribute.gameAttribute.GetSpeedWithoutEffects();

        instace.GetPlayerController().UpdateAnimationSpeed(1f);

        // UpdateAction and Flashing run on the player component, so ResetGame's StopAllCoroutines
        // on the player ends them.
        instace.GetPlayerController().StartCoroutine(instace.GetPlayerController().UpdateAction());
        instace.GetPlayerController().StartCoroutine(instace.GetPlayerController().Flashing());

        GetEnemyFollowController().StartCoroutine(GetEnemyFollowController().UpdateAction());

        if (OnPlayerUsedSaveMe != null)
            OnPlayerUsedSaveMe();
    }

    /// <summary>
    /// Returns 0 until the free revive is used, then saveMeCount + 1; after two paid revives
    /// saveMeCount is 2 and the next one costs 3.
    /// </summary>
    public int GetSaveMeCost() {
        if (saveMeUsed)
            return GameAttribute.gameAttribute.saveMeCount + 1;
        return 0;
    }

    /// <summary>
    /// End-of-race coroutine: it stops player control, saves the race and starts the GUI end
    /// sequence. After every RacesBetweenAds races on Android or iOS, unless noAds is set, it waits
    /// half a second and shows an ad.
    /// </summary>
    public IEnumerator ResetGame() {
        if (OnGameFinished != null)
            OnGameFinished();

        GameAttribute.gameAttribute.isPlaying = false;

        SettingMaterial.instance.ResetCurve();

        // Also ends the UpdateAction and Flashing coroutines that SaveMe started on the player.
        GetPlayerController().StopAllCoroutines();
        GetPlayerController().enabled = false;

        GameData.SaveRace();
        GameData.SaveToDisk();

        GUIController.instance.StartCoroutine(GUIController.instance.EndRace());

        pauseSaveMe = false;
        
        AppEventHandler.UpdateAddRaces();

        // The race counter is reset only when an ad is actually shown, so without one it keeps
        // meeting this threshold on later races.
        if (AppEventHandler.GetAddRaces() >= AppEventHandler.RacesBetweenAds) {
            if ((Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)) {
                if (!instace.noAds) {
                    if (Time.timeScale == 0) {
                        yield return new WaitForFixedUpdate();
                    }

                    yield return new WaitForSeconds(0.5f);

                    if (Time.timeScale == 0) {
                        yield return new WaitForFixedUpdate();
                    }

                    if (!isVideoAd) {
                        AppEventHandler.showAdMobStaticAd();
                    } else {
                        AppEventHandler.showAdMobVideoAd();
                    }

                    Bridge.logEventGoogleAnalytics("Ads", "Show Video", "score-menu");

                    AppEventHandler.ResetAdvertisingTimer();
                    AppEventHandler.RasetAddRaces();

                    isVideoAd = !isVideoAd;
                }
            }
        }
    }

    public void DisableEnemies() {
        if (GetEnemyFollowController()) { // When returning from tutorial you haven't run normal game, enemies doesn't exist
            GetEnemyFollowController().Disable();
        }
        DisableRandomEnemies();
    }

    public void DisableRandomEnemies() {
        for (int i = 0; i < enemyRandom.Count; i++) {
            enemyRandom[i].Disable();
        }

        if (enemyRandomXL != null) {
            enemyRandomXL.Disable();
        }
    }

    /// <summary>
    /// Stops each enemy with a zero vector; enemyRandomXL must already be set, which InitGame does.
    /// </summary>
    public void StopRandomEnemies() {
        for (int i = 0; i < enemyRandom.Count; i++) {
            enemyRandom[i].Stop(new Vector3());
        }

        enemyRandomXL.Stop(new Vector3());
    }

    public List<ControllerEnemyRandom> GetEnemyRandomController() {
        return enemyRandom;
    }

    public ControllerEnemyRandom GetEnemyRandomControllerXL() {
        return enemyRandomXL;
    }

    public ControllerEnemyFollow GetEnemyFollowController() {
        return enemyFollow;
    }

    public Controller GetPlayerController() {
        return player;
    }

    /// <summary>
    /// With a tutorial on, resets all steps, hides their GUI and enables the tutorial colliders;
    /// with none, it sets tutorialStep past any real index, hides the tutorial and disables the
    /// colliders.
    /// </summary>
    public void TutorialInit() {
        if (tutorial) {            
            GUIController.instance.EnableTutorial();
            GUIController.instance.DisableTutorialBack();
            GUIController.instance.DisableTutorialText();
            // Save police hits, this value could have been changed, step of enemy is different each time and it could have been hitted by police
            policeHitsBeforeTutorialStart = GameData.LoadTotalPoliceHits(); 
            tutorialStep = 0;
            tutorialStepDoneTime = 0;
            foreach (TutorialStep step in tutorialSteps) {
                step.SetDone(false);
                if (step.gui != null)
                    step.gui.SetActive(false);
            }
            inStep1 = false;
            inStep2 = false;
            foreach (Transform img in tutorialColliders.transform) {
                img.gameObject.SetActive(true);
            }
        } else {
            tutorialStep = 9999999;
            GUIController.instance.DisableTutorial();
            foreach (Transform img in tutorialColliders.transform) {
                img.gameObject.SetActive(false);
            }
            Bridge.logEventGoogleAnalytics("Game", "Level1", "Start");
        }
    }

    /// <summary>
    /// Hides every hint without changing progress, unlike TutorialInit.
    /// </summary>
    public void TutorialHide() {
        foreach (TutorialStep step in tutorialSteps) {
            if (step.gui != null)
                step.gui.SetActive(false);
        }
        GUIController.instance.DisableTutorialBack();
        GUIController.instance.DisableTutorialText();
    }

    /// <summary>
    /// Only the first unfinished step gets TutorialGUIStep; finished steps and every later step are
    /// hidden, and the background and text are hidden when no step is left.
    /// </summary>
    private void TutorialUpdateGUI() {
        if (tutorialStep < tutorialSteps.Length) {
            bool found = false;
            foreach (TutorialStep step in tutorialSteps) {
                if (step.IsDone()) {
                    if (step.gui != null)
                        step.gui.SetActive(false);
                } else {
                    if (found) {
                        if (step.gui != null)
                            step.gui.SetActive(false);
                    } else {
                        found = true;
                        TutorialGUIStep(step);
                    }
                }
            }
            if (!found) {
                GUIController.instance.DisableTutorialBack();
                GUIController.instance.DisableTutorialText();
            }
        } else {
            GUIController.instance.DisableTutorialBack();
            GUIController.instance.DisableTutorialText();
        }
    }
        
    public enum TutorialGuiMovementDirection { Up, Down, Left, Right };

    /// <summary>
    /// Decides each frame whether a hint shows and how it moves: enemy and nitro hints point at
    /// enemyRandom[0] while it runs and isn't reaching the player, steps 1 and 2 stay hidden until
    /// their beginning flag is set, and other steps appear 0.5 s after the previous step finished.
    /// </summary>
    void TutorialGUIStep(TutorialStep step) {
        bool moving = false;
        bool blinking = false;
        TutorialGuiMovementDirection direction = TutorialGuiMovementDirection.Up;
        if (step.GetId() == "enemy" || step.GetId() == "nitro") {
            if (enemyRandInitialized && enemyRandom[0].IsRunning() && !enemyRandom[0].IsReachingPlayer() && step.gui != null) {
                UISprite sprite = step.gui.GetComponent<UISprite>();
                // The arrow side follows the enemy's x compared with the player's; the start
                // position is only set while the GUI is hidden, so a visible arrow keeps its
                // animation.
                if (enemyRandom[0].transform.position.x > GetPlayerController().transform.position.x) {
                    if (!step.gui.activeSelf) {
                        sprite.leftAnchor.absolute = -tutorialGUIoffsetHorizontal;
                        sprite.rightAnchor.absolute = -tutorialGUIoffsetHorizontal + sprite.width;
                    }
                    sprite.flip = UIBasicSprite.Flip.Horizontally;
                    direction = TutorialGuiMovementDirection.Right;
                } else {
                    if (!step.gui.activeSelf) {
                        sprite.leftAnchor.absolute = tutorialGUIoffsetHorizontal - sprite.width;
                        sprite.rightAnchor.absolute = tutorialGUIoffsetHorizontal;
                    }
                    sprite.flip = UIBasicSprite.Flip.Nothing;
                    direction = TutorialGuiMovementDirection.Left;
                }
                step.gui.SetActive(true);
                GUIController.instance.EnableTutorialBack();
                GUIController.instance.EnableTutorialText(step.text);
                moving = true;
            } else {
                step.gui.SetActive(false);
                GUIController.instance.DisableTutorialBack();
                GUIController.instance.DisableTutorialText();
            }
        } else if ((tutorialStep == 1 && !inStep1) || (tutorialStep == 2 && !inStep2)) {
            step.gui.SetActive(false);
            GUIController.instance.DisableTutorialBack();
            GUIController.instance.DisableTutorialText();
        } else if ((instace.raceTime - tutorialStepDoneTime) > 0.5f && step.gui != null) {
            UISprite sprite = step.gui.GetComponent<UISprite>();
            if (step.GetId() == "left") {
                if (!step.gui.activeSelf) {
                    sprite.leftAnchor.absolute = tutorialGUIoffsetHorizontal - sprite.width;
                    sprite.rightAnchor.absolute = tutorialGUIoffsetHorizontal;
                }
                direction = TutorialGuiMovementDirection.Left;
                moving = true;
            } else if (step.GetId() == "right") {
                if (!step.gui.activeSelf) {
                    sprite.leftAnchor.absolute = -tutorialGUIoffsetHorizontal;
                    sprite.rightAnchor.absolute = -tutorialGUIoffsetHorizontal + sprite.width;
                }
                direction = TutorialGuiMovementDirection.Right;
                moving = true;
            } else if (step.GetId() == "jump") {
                if (!step.gui.activeSelf) {
                    sprite.bottomAnchor.absolute = -tutorialGUIoffsetVertical;
                    sprite.topAnchor.absolute = -tutorialGUIoffsetVertical + sprite.height;
                }
                direction = TutorialGuiMovementDirection.Up;
                moving = true;
            } else if (step.GetId() == "shield") {
                blinking = true;
            } else if (step.GetId() == "roll") {
                direction = TutorialGuiMovementDirection.Down;
                moving = true;
            }
            step.gui.SetActive(true);
            GUIController.instance.EnableTutorialBack();
            GUIController.instance.EnableTutorialText(step.text);
        } else {
            GUIController.instance.DisableTutorialBack();
            GUIController.instance.DisableTutorialText();
        }
        // Arrows move 5 units per frame sideways and 2 vertically, then jump back to their start
        // past the far bound; with offset 350, a left arrow starts with its left anchor at 350 -
        // width and restarts once that anchor drops below -350.
        if (moving && step.gui != null) {
            UISprite sprite = step.gui.GetComponent<UISprite>();
            if (direction == TutorialGuiMovementDirection.Left) {
                if (sprite.leftAnchor.absolute < -tutorialGUIoffsetHorizontal) {
                    sprite.leftAnchor.absolute = tutorialGUIoffsetHorizontal - sprite.width;
                    sprite.rightAnchor.absolute = tutorialGUIoffsetHorizontal;
                } else {
                    sprite.leftAnchor.absolute -= 5;
                    sprite.rightAnchor.absolute -= 5;
                }
            } else if (direction == TutorialGuiMovementDirection.Right) {
                if (sprite.leftAnchor.absolute > tutorialGUIoffsetHorizontal - sprite.width) {
                    sprite.leftAnchor.absolute = -tutorialGUIoffsetHorizontal;
                    sprite.rightAnchor.absolute = -tutorialGUIoffsetHorizontal + sprite.width;
                } else {
                    sprite.leftAnchor.absolute += 5;
                    sprite.rightAnchor.absolute += 5;
                }
            } else if (direction == TutorialGuiMovementDirection.Up) {
                // Up arrows rise from -tutorialGUIoffsetVertical until the bottom anchor passes
                // -105; Down arrows run the same range in reverse.
                if (sprite.bottomAnchor.absolute > -105) {
                    sprite.bottomAnchor.absolute = -tutorialGUIoffsetVertical;
                    sprite.topAnchor.absolute = -tutorialGUIoffsetVertical + sprite.height;
                } else {
                    sprite.bottomAnchor.absolute += 2;
                    sprite.topAnchor.absolute += 2;
                }
            } else if (direction == TutorialGuiMovementDirection.Down) {
                if (sprite.bottomAnchor.absolute < -tutorialGUIoffsetVertical) {
                    sprite.bottomAnchor.absolute = -105;
                    sprite.topAnchor.absolute = -105 + sprite.height;
                } else {
                    sprite.bottomAnchor.absolute -= 2;
                    sprite.topAnchor.absolute -= 2;
                }
            }
        }
        // Drives the shield hint's on and off cycle with tutorialBlink and tutorialBlinkCont.
        if (blinking && step.gui != null) {
            if (tutorialBlink) {
                step.gui.SetActive(true);
                if (tutorialBlinkCont < 1) {
                    tutorialBlinkCont += 0.08f;
                } else {
                    tutorialBlink = false;
                }
            } else {
                step.gui.SetActive(false);
                if (tutorialBlinkCont > 0) {
                    tutorialBlinkCont -= 0.2f;
                } else {
                    tutorialBlink = true;
                }
            }
        }
    }
        
    /// <summary>
    /// Completes idStepDone only if it is the first unfinished step, because the scan returns on
    /// any earlier unfinished step with another id; steps 1 and 2 are also ignored until their
    /// beginning flags are set. Finishing index 2 sets tutorialStep to 3, and finishing the last
    /// step starts EndTutorial.
    /// </summary>
    public void TutorialStepDone(string idStepDone, string label) {

        if (tutorialStep < tutorialSteps.Length) {//This control avoids bad execution of the last step
            for (int ind = 0, act = -1; ind < tutorialSteps.Length && act == -1; ind++) {
                if (tutorialSteps[ind].GetId() == idStepDone && !tutorialSteps[ind].IsDone()) {

                    if ((tutorialStep == 1 && !inStep1) || (tutorialStep == 2 && !inStep2)) {
                        return;
                    }
                    act = ind;
                    tutorialSteps[act].SetDone(true);
                    tutorialStep = act + 1;
                    tutorialStepDoneTime = instace.raceTime;
                    Bridge.logEventGoogleAnalytics("Tutorial", "Step" + tutorialStep, label);
                } else if (tutorialSteps[ind].GetId() != idStepDone && !tutorialSteps[ind].IsDone()) {
                    return;
                }
            }

            // Starting EndTutorial by name means StopCoroutine("EndTutorial") can stop it.
            if (tutorialStep >= tutorialSteps.Length) {
                StartCoroutine("EndTutorial");   
            }
        }
    }

    /// <summary>
    /// Hides every hint, waits 3 seconds and then for any pause to end, then clears tutorial and
    /// firstPlay in GameData, saves to disk and hands over to normal play.
    /// </summary>
    public IEnumerator EndTutorial() {
        foreach (TutorialStep step in tutorialSteps) {
            if (step.gui != null)
                step.gui.SetActive(false);
        }
        if (Time.timeScale == 0) {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(3);

        if (Time.timeScale == 0) {
            yield return new WaitForFixedUpdate();
        }

        while (GameAttribute.gameAttribute.pause) {
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }
        }
        
        tutorial = false;
        GameData.SaveTutorial(tutorial);

        firstPlay = false;
        GameData.SaveFirstPlay(firstPlay);

        GameData.SaveToDisk();

        PatternSystem.instance.TutorialDone();
        GUIController.instance.DisableTutorial();
        GUIController.instance.EnableGo();
        Bridge.logEventGoogleAnalytics("Tutorial", "End");
        Bridge.logEventGoogleAnalytics("Game", "Level1", "Start1stTime");
    }

    /// <summary>
    /// Returns -1 when no step has the id, which callers comparing with tutorialStep treat as
    /// always reached.
    /// </summary>
    public int GetTutorialStepInd(string id) {
        for (int i=0; i<tutorialSteps.Length; i++) {
            if (tutorialSteps[i].id_NeverChange == id) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Public flags marking that step 1 or step 2 has really begun; until then TutorialGUIStep
    /// hides those steps and TutorialStepDone ignores them.
    /// </summary>
    public void BeginningStep1() {
        inStep1 = true;
    }

    public void BeginningStep2() {
        inStep2 = true;
    }

    public bool PassedBeginningStep1() {
        return inStep1;
    }

    public bool PassedBeginningStep2() {
        return inStep2;
    }

    public void TutorialReset() {
        tutorial = true;
        GameData.SaveTutorial(tutorial);
    }

    public bool IsDoingTutorial() {
        return tutorial;
    }

    public bool IsPlaying() {
        return gameplay;
    }

    /// <summary>
    /// Total speed gained from steps; 6 steps of 0.5 give 3.
    /// </summary>
    public float GetSpeedTotalInc() {
        return speedAdd * countAddSpeed;
    }

    /// <summary>
    /// Lanes are fixed x positions 1.8 apart, with the middle lane at 0.
    /// </summary>
    public float GetLeftLaneX() {
        return -1.8f;
    }

    public float GetMiddleLaneX() {
        return 0f;
    }

    public float GetRightLaneX() {
        return 1.8f;
    }

    public float GetSizeLaneX() {
        return 1.8f;
    }

    /// <summary>
    /// The borders are -2.7, -0.9, 0.9 and 2.7, so each lane centre sits halfway between two
    /// neighbouring borders.
    /// </summary>
    void InitCrossBorders() {
        crossBorders = new float[4];

        crossBorders[0] = GetLeftLaneX() - GetSizeLaneX() / 2;
        crossBorders[1] = crossBorders[0] + GetSizeLaneX();
        crossBorders[2] = crossBorders[1] + GetSizeLaneX();
        crossBorders[3] = crossBorders[2] + GetSizeLaneX();
    }

    public float[] GetCrossBorders() {
        return crossBorders;
    }
        
    public Bridge GetBridge() {
        return bridge;
    }

    public float GetEnemyFollowDistance() {
        return enemyFollowDistance;
    }

    /// <summary>
    /// Intro coroutine. It hides the unselected cars and waits for the first 1/2.5 of the camera
    /// clip "Ini 2". It then moves the chaser until it is within 8 units of the player on z, moves
    /// both until the clip ends and the camera faces forward, and finally calls StartPlaying.
    /// </summary>
    public IEnumerator Play() {
        if (OnPlay != null)
            OnPlay();

        if (Time.timeScale == 0) {
            yield return new WaitForFixedUpdate();
        } else {
            yield return 0;
        }

        SettingMaterial.instance.SnowMoving();
        SettingMaterial.instance.StartCoroutine(SettingMaterial.instance.SmoothStartWeather());

        GUIController.instance.StartPlaying();
        ShopCharacter.instance.StartAnimation();
        SoundManager.Instance.Play("EnemyIntro");

        float animIniTime = Time.time;
        float animLength = CameraFollow.instace.transform.GetComponent<Animation>().GetClip("Ini 2").length;

        // A fixed step is used instead of Time.deltaTime, so the intro moves the same distance per
        // frame at any frame rate.
        float delta = 0.017f;

        //Hide every car
        ShopCharacter.CharacterData[] players = ShopCharacter.instance.players;
        for (int i = 0; i < players.Length; i++) {
            GameObject car = players[i].player;
            if (i != ShopCharacter.instance.GetSelectedCar())
                car.SetActive(false);
        }

        ShopCharacter.instance.ShowBuildingsBehind();
        //Wait for first camera movement
        while (Time.time - animIniTime < (animLength / 2.5f)) {
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }
        }

        ShopCharacter.instance.StartEnemyAnimation();

        GameObject pl = players[ShopCharacter.instance.GetSelectedCar()].player;
        GameObject en = ShopCharacter.instance.enemyFollow;
        // Per-frame move; a starterSpeed of 10 gives 0.17 units.
        float dist = delta * GameAttribute.gameAttribute.starterSpeed;

        float diffPos = 8;

        pl.GetComponent<Controller>().EnablePilot();

        // Only the enemy moves in this loop, by dist each frame, until the z gap is at most
        // diffPos.
        while (Mathf.Abs(pl.transform.position.z - en.transform.position.z) > diffPos) {
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }

            //Adjust player pos/rot but not enemy
            en.transform.position += new Vector3(0, 0, dist);
        }

        //Wait...
        while (Time.time - animIniTime < (animLength - 0.01f)) {
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }

            // While the gap is over 4, the player moves by td = (8 - gap) / 8 of a step; a gap of
            // 6 gives td 0.25, so the player moves a quarter step while the enemy moves a full
            // one. Lerp clamps td, so a gap over 8 leaves the player in place.
            if (Mathf.Abs(pl.transform.position.z - en.transform.position.z) > (diffPos / 2)) {
                float td = (diffPos - Mathf.Abs(pl.transform.position.z - en.transform.position.z)) / diffPos;
                pl.transform.position += new Vector3(0, 0, Mathf.Lerp(0, dist, td));
            } else {
                pl.transform.position += new Vector3(0, 0, dist);
            }
            en.transform.position += new Vector3(0, 0, dist);
        }

        //Play skid
        SoundManager.Instance.Play("InitSkid");
        SoundManager.Instance.Play("InitSkidBang");

        // The camera is handed to the player only after the shop intro animations end.
        ShopCharacter.instance.EndEnemyAnimation();
        ShopCharacter.instance.EndAnimation();
        InitCamera();

        //Wait for the camera is on player
        while (!CameraFollow.instace.IsLookingForward()) {
            if (Time.timeScale == 0) {
                yield return new WaitForFixedUpdate();
            } else {
                yield return 0;
            }

            if (Mathf.Abs(pl.transform.position.z - en.transform.position.z) > (diffPos / 2)) {
                float td = (diffPos - Mathf.Abs(pl.transform.position.z - en.transform.position.z)) / diffPos;
                pl.transform.position += new Vector3(0, 0, Mathf.Lerp(0, dist, td));
            } else {
                pl.transform.position += new Vector3(0, 0, dist);
            }

            en.transform.position += new Vector3(0, 0, dist);
        }

        GUIController.instance.EnablePauseBtt();
        GUIController.instance.ShowConsumiblesBtt();
        // The race loop starts only after the camera faces forward and the pause and consumable
        // buttons are shown.
        StartPlaying();
    }

    /// <summary>
    /// PlayerIsOnGameplay repeats UpdateGame's gate without the life check; PlayerIsRunning adds
    /// life &gt; 0, which matches the full gate.
    /// </summary>
    public bool PlayerIsRunning() {
        return GameAttribute.gameAttribute.life > 0 && PlayerIsOnGameplay();
    }

    public bool PlayerIsOnGameplay() {
        return !GameAttribute.gameAttribute.pause && GameAttribute.gameAttribute.isPlaying && PatternSystem.instance.GetLoadingComplete();
    }
}
