/*
 * Persistent controller that boots services, drives scene changes and tracks game flow through a
 * private state enum. The first instance survives scene loads. Instances arriving with each new
 * scene hand over their scene references and destroy themselves, which is how GoToScene finds
 * fresh HUD, level and menu controllers after a load. Start initializes services, then GDPR
 * handling leads to ads setup and the first scene. During play, HUD and level callbacks move the
 * state through won, next level or package change, while rate, interstitial and IAP windows appear
 * on level transitions, focus regain and ad close.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Purchasing;

public class GameManager : MonoBehaviour {
    public HUDManager m_hudManager;
    public LevelManager m_levelManager;
    public LevelMenuController m_levelMenuController;
    public HomePageController m_homeMenuController;
    public PlayerSave m_save;
    public List<PackageObjectContainer> m_packageContainers;
    
    public SoundService m_soundService;
    public SoundController m_soundController;
    public GameConfig m_gameConfig;
    public DynamicLinksHandler m_dynamicLinkHandler;
    public CrossPromoModel m_crossPromo;
    public NotificationService m_notificationService;
    public MainAdsService m_adsService;
    public HintRewardManager m_hintRewardController;
    public FacebookService m_facebookService;
    public SocialServices m_socialService;
    /// <summary>
    /// Set by the first Awake and returned by GetInstance, which is how other classes reach the
    /// services held here.
    /// </summary>
    private static GameManager s_gameManager;
    /// <summary>
    /// Set by the ad-close callback and consumed once in the next Update, where the auto IAP window
    /// may open.
    /// </summary>
    private bool m_bAfterInterstitalClosed;
    private eGameState m_gameState;

	// Use this for initialization
    void Awake(){
        Input.multiTouchEnabled = false;
        // A manager from a newly loaded scene passes its scene-bound references to the persistent
        // instance, then is destroyed so only one manager remains.
        if (s_gameManager != null) {
            s_gameManager.m_hudManager = m_hudManager;
            s_gameManager.m_levelManager = m_levelManager;
            s_gameManager.m_levelMenuController = m_levelMenuController;
            s_gameManager.m_homeMenuController = m_homeMenuController;
            s_gameManager.m_hintRewardController = m_hintRewardController;
            Destroy(gameObject);
        }
        else {
            // First instance: localization starts before any service, and the object survives
            // later scene loads.
            s_gameManager = this;
            LocalizationService.Initialize();
            m_gameState = eGameState.eNotInitialized;
            DontDestroyOnLoad(gameObject);
        }
    }
    void InitializeSingletonServices() {
        // The save is loaded first because later steps read its flags, such as auto authentication
        // here and GDPR consent in ads setup.
        m_save.Initialize(new PlayerPrefsService("PLAYER_PREFS_KEY_PLACEHOLDER"));
        m_soundService.Initialize();
        m_soundController.Initialize();
        m_socialService = new SocialServices(); 
        if (m_save.m_bGPSAutoAuthenticate)  m_socialService.Authenticate();
        // The new analytics instance is not stored here; the next line reports through a static
        // method.
        new MainAnalyticsService(new List<IAnalyticsService>() { new FirebaseAnalyticsService(), new UnityAnalyticsService() });
        MainAnalyticsService.StaticReportEvent("appStart");
        m_gameConfig.Initialize();
        m_dynamicLinkHandler.Initialize();
        m_crossPromo = new CrossPromoModel();
        m_crossPromo.Initialize();
        // Starts the endless remote-config polling for the manager's lifetime.
        StartCoroutine(ActivateFetch());
        m_facebookService.Initialize();
        m_notificationService.Initialize();
    }

    /// <summary>
    /// Builds the ad stack with Appodeal as its only network, applies the configured ad rate and
    /// passes the saved GDPR consent; it is called only from OnGDPRClosed.
    /// </summary>
    void InitializeAdsService() {
        List<IAdService> lstServices = new List<IAdService>();
        lstServices.Add(new AppodealAdsService(m_gameConfig.APPODEAL_ANDROID_APP_ID, m_gameConfig.APPODEAL_IOS_APP_ID));
        m_adsService = new MainAdsService(lstServices);
        m_adsService.SetAdRate(m_gameConfig.m_nAdRate);
        string[] recQuota = new string[] { "startapp" }; // Adnetwork quota map
        m_adsService.Initialize(recQuota, m_save.m_bIsGDPRAccepted);
        RemoteConfig.ActivateFetched();
    }

    /// <summary>
    /// Fetches remote config every 6 seconds for as long as the persistent object lives.
    /// </summary>
    IEnumerator ActivateFetch() {
        while (true) {
            yield return new WaitForSeconds(6);
            RemoteConfig.Fetch();
        }
    }
    void Start(){
        StartCoroutine(WaitStart());
    }

    IEnumerator WaitStart() {
        
        // Waiting for the end of the frame lets every Start in that frame run before services
        // initialize.
        yield return new WaitForEndOfFrame();
        switch (m_gameState) {
            case eGameState.eNotInitialized:
                InitializeSingletonServices();
                // A HUD in the starting scene means play begins at once, without the GDPR window
                // or ads setup.
                if (m_hudManager != null)
                {
                    InitializeAfterLoad();
                }
                else if(!m_save.m_bIsGDPRShown){
                    WindowFactory.CreateAndShowGDPPR(OnGDPRClosed);
                } else {
                    OnGDPRClosed();
                }
                break;
        }
    }

    public void OnGDPRClosed() {
        InitializeAdsService();
        // Players who finished the hint tutorial open scene 1; new players go straight to scene 3
        // at level 0 of the first package in the configured container.
        if (m_save.IsHintTutorialCompleted())
        {
            m_gameState = eGameState.eLoadingPackageMenu;
            StartCoroutine(GoToScene(1));
        } else {
            m_gameState = eGameState.eLoadingGame;
            StartCoroutine(GoToScene(3, m_packageContainers[m_gameConfig.m_nCurrentPackageContainer].m_packages[0], 0));
        }
    }
    void InitializeAfterLoad()
    {
        // GoToScene calls this after m_levelManager.Initialize(lvl, n); it wires HUD callbacks,
        // hint rewards and win and map events before the level loads.
        m_levelManager.Initialize(m_hudManager.GetComponent<RectTransform>());
        m_hintRewardController.Initialize(m_levelManager, m_save, m_packageContainers[m_gameConfig.m_nCurrentPackageContainer].m_packages);
        m_hudManager.RegisterOnNextLevelClicked(OnLoadNextLevel);
        m_hudManager.Initialize(OnGameMenuOpened,ReloadLevel,NextLevel,ShowHints);
        m_levelManager.m_mapView.RegisterOnGameplayWon(OnGameplayWon);
        m_levelManager.RegisterOnMapLoaded(OnMapLoaded);
        m_gameState = eGameState.ePlaying;
        HintModel.s_onReloadToInitial = ReloadLevel;
        m_levelManager.LoadLevel();
    }
    public static GameManager GetInstance(){
            return s_gameManager;
    }
    /// <summary>
    /// Resetting to ePlaying lets OnGameplayWon accept a win again after a reload.
    /// </summary>
    void ReloadLevel()
    {
        m_gameState = eGameState.ePlaying;
        m_levelManager.ReloadLevel();
        m_hudManager.ReloadLevel();
    }

    void NextLevel()
    {

    }

    /// <summary>
    /// Unsubscribes itself so each shown interstitial produces one callback; the flag defers the
    /// IAP check to Update.
    /// </summary>
    void OnInterstitialAdClosed() {
        m_adsService.m_onAdClose -= OnInterstitialAdClosed;
        m_bAfterInterstitalClosed = true;
    }
    void ShowHints() {
        m_levelManager.ShowHints();
    }


    #region delegates
    /// <summary>
    /// The default branch covers every state except eReturnToHomePage, such as eWon after a level
    /// with a successor, and loads the next level of the current package.
    /// </summary>
    void Proceed() {
        switch (m_gameState) {
            default:
                {
                    m_gameState = eGameState.eTransitionGame;
                    m_levelManager.LoadNextLevel();
                    m_hudManager.OnGameplayStart();
                    MainAnalyticsService.StaticReportLevelStarted(m_levelManager.GetLevelIDx() + 1);
                }
                break;
            case eGameState.eReturnToHomePage: {
                    int nMaxPackages = m_packageContainers[m_gameConfig.m_nCurrentPackageContainer].m_packages.Count;
                    // Example: with 4 packages, last played 2 advances to 3, while last played 3
                    // ends the game; the end message appears only the first time, then the player
                    // goes straight to the package menu.
                    if (m_save.m_nLastPackagePlayed >= nMaxPackages - 1) {
                        if (!m_save.m_bGameplayFinished) {
                            WindowFactory.CreateAndShowMessageWindow("END_GAME",false,true,null, GoBackToPackageMenu);
                            m_save.m_bGameplayFinished = true;
                        }
                        else {
                            GoBackToPackageMenu();
                        }
                        // Returning here skips the tooltip because no new level was loaded.
                        return;
                    }
                    else {
                        
                        m_save.m_nLastPackagePlayed++;
                        // The next package always starts at level 0.
                        m_levelManager.Initialize(m_packageContainers[m_gameConfig.m_nCurrentPackageContainer].m_packages[m_save.m_nLastPackagePlayed], 0);
                        m_levelManager.LoadNextLevel();
                        m_hudManager.OnGameplayStart();
                        MainAnalyticsService.StaticReportLevelStarted(m_levelManager.GetLevelIDx() + 1);
                    }
                }break;
        }
        if (m_gameConfig.m_bEnableTooltip)
        {
            m_hudManager.ShowTooltip(m_levelManager.GetCurrentLevel().m_introducesRing);
        }
    }

    /// <summary>
    /// Blocked by the no-ads purchase, by the ad-free period (with the default 10, no interstitial
    /// until 10 levels are played) and by ad readiness; returns true only when an ad was actually
    /// shown.
    /// </summary>
    bool TryShowInterstital() {
        if (m_save.m_bNoAds || m_save.GetLevelsPlayed() < m_gameConfig.m_nAdFreeMaxLevel || !m_adsService.IsInterstialAdReady()) return false;
        if (m_adsService.ShowIntestitialAd()) {
            MainAnalyticsService.StaticReportEvent("interstitialShown");
            m_adsService.m_onAdClose += OnInterstitialAdClosed;
            return true;
        }
        return false;
    }

    void OnLoadNextLevel() {
        // CheckShowPuzzle receives the continuation; when it returns false, proceeding is left to
        // that callback instead of happening here.
        if (m_hintRewardController.CheckShowPuzzle(OnLoadNextLevelDelayed)) {
            OnLoadNextLevelDelayed();
        }
    }
    void OnLoadNextLevelDelayed() {
        // Any interstitial opens before the next level loads, and its result is ignored, so play
        // continues either way.
        TryShowInterstital();
        Proceed();
    }
    void OnGameplayWon()
    {
        // Only a win in ePlaying counts; repeated win events after the state changes are ignored.
        switch (m_gameState) {
            case eGameState.ePlaying:
                m_hudManager.OnGameplayWon();
                m_hintRewardController.OnGameplayWon();
                // True leads Proceed to the next level in this package; false makes it move to the
                // next package or end the game.
                if (m_levelManager.OnGameplayWon()) {
                    m_gameState = eGameState.eWon;
                }
                else{
                    m_gameState = eGameState.eReturnToHomePage;
                }
                // The leaderboard score is the total number of levels played.
                m_socialService.ReportScore(m_save.GetLevelsPlayed(), SocialServicesConfig.GetLeaderboardID());
                if (!m_save.IsHintTutorialCompleted())
                {
                    m_save.SetHintTutorialCompleted();
                }
                break;
        }
    }
    void OnGameMenuOpened(bool bOpened)
    {
        if (bOpened)
        {
            m_gameState = eGameState.eGameMenu;
        }
        else {
            m_gameState = eGameState.ePlaying;
        }
        m_levelManager.OnGameMenuOpened(bOpened);
    }
    #endregion

    public void LoadLevelMenu(LevelObjectContainer lvl)
    {
        // A repeated request while the level menu is already loading is dropped, so double taps
        // start only one scene load.
        switch (m_gameState) {
            case eGameState.eLoadingLevelMenu:
                break;
            default:
                m_gameState = eGameState.eLoadingLevelMenu;
                StartCoroutine(GoToScene(2,lvl));
                break;
        }
    }
    
    public void LoadGame(LevelObjectContainer lvl,int nLvl) {
        // Same guard for gameplay loads.
        switch (m_gameState)
        {
            case eGameState.eLoadingGame:
                break;
            default:
                m_gameState = eGameState.eLoadingGame;
                StartCoroutine(GoToScene(3,lvl,nLvl));
                break;
        }
    }
    public void GoBackToPackageMenu() {
        m_gameState = eGameState.eLoadingPackageMenu;
        StartCoroutine(GoToScene(1));
    }
    public void GoBackToLevelMenu() {
        m_gameState = eGameState.eLoadingLevelMenu;
        StartCoroutine(GoToScene(2,m_levelManager.GetCurrentLevelContainer()));
    }

    enum eGameState
    {
        eNotInitialized,
        eLoadingGame,
        ePlaying,
        eGameMenu,
        eTransitionGame,
        eInterstitialClosed,
        eWon,
        eReturnToHomePage,
        eLoadingPackageMenu,
        ePackageMenu,
        eLoadingLevelMenu,
        eLevelMenu,
    }
    /// <summary>
    /// Waits 0.2 s and loads the scene, then sets it up by state: scene 3 initializes the level and
    /// HUD, 2 the level menu, and 1 the package menu plus cross-promo 1.5 s later; the controllers
    /// used arrive from the new scene's manager in Awake.
    /// </summary>
    IEnumerator GoToScene(int nScene,LevelObjectContainer lvl = null, int nLVL = -1)
    {
        yield return new WaitForSeconds(0.2f);
        yield return SceneManager.LoadSceneAsync(nScene);
        switch (m_gameState) {
            case eGameState.eLoadingGame:
                m_gameState = eGameState.ePlaying;
                m_levelManager.Initialize(lvl, nLVL);
                InitializeAfterLoad();
                if (m_gameConfig.m_bEnableTooltip)
                {
                    // nLVL indexes m_levelObjects here, so gameplay loads pass a real level index
                    // rather than the default -1.
                    m_hudManager.ShowTooltip(lvl.m_levelObjects[nLVL].m_introducesRing);
                }
                MainAnalyticsService.StaticReportLevelStarted(m_levelManager.GetLevelIDx() + 1);
                break;
            case eGameState.eLoadingLevelMenu:
                m_gameState = eGameState.eLevelMenu;
                m_levelMenuController.Initialize(lvl);
                break;
            case eGameState.eLoadingPackageMenu:
                m_gameState = eGameState.ePackageMenu;
                m_homeMenuController.Initialize();
                yield return new WaitForSeconds(1.5f);
                m_crossPromo.OnGamePlayStarted();
                break;
        }
    }

    /// <summary>
    /// Sets ePlaying and registers OnGameplayWon again on the level manager's current map view.
    /// </summary>
    void OnMapLoaded() {
        m_gameState = eGameState.ePlaying;
        m_levelManager.m_mapView.RegisterOnGameplayWon(OnGameplayWon);
    }

    /// <summary>
    /// The day key Year*1000+DayOfYear is unique per day, since DayOfYear is at most 366; e.g. day
    /// 45 of year Y gives Y*1000+45. The rate window shows at most once per day while rating is
    /// enabled.
    /// </summary>
    public bool TryShowRate() {
        if (m_save.m_bRateEnabled) {
            if (m_save.m_nLastRateShown != System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear) {
                m_save.m_nLastRateShown = System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear;
                WindowFactory.CreateAndShowRateWindow();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Ignored before initialization; on regaining focus, unless IsHintFree holds, a due rate
    /// window takes priority over an interstitial.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        switch (m_gameState) {
            case eGameState.eNotInitialized: return;
        }
        if (focus && m_gameConfig.m_adsOnFocusRegained && !m_save.IsHintFree()) {
            if (TryShowRate()) return;
            TryShowInterstital();
        }
    }

    void Update() {
        // Back key: a quit prompt in the package menu, a prompt to return to the level menu while
        // playing, and a direct return from the level menu.
        if (Input.GetKeyUp(KeyCode.Escape)) {
            switch (m_gameState) {
                case eGameState.ePackageMenu:
                    {
                        WindowFactory.CreateAndShowMessageWindow("QUIT_MESSAGE", true, true, Application.Quit, null);
                        break;
                    }
                case eGameState.ePlaying:
                    {
                        WindowFactory.CreateAndShowMessageWindow("QUIT_MESSAGE", true, true, GoBackToLevelMenu, null);
                        break;
                    }
                case eGameState.eLevelMenu:
                    {
                        GoBackToPackageMenu();
                        break;
                    }
            }
        }
        // After an interstitial closes, the auto IAP window opens at most once per day, keyed like
        // TryShowRate, when enabled in both save and config and the player has reached the
        // IAP-free level count.
        if (m_bAfterInterstitalClosed) {
            m_bAfterInterstitalClosed = false;
            if (m_save.m_bIAPEnabled) {
                if (m_save.m_nLastIAPShown != System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear && m_save.GetLevelsPlayed() >= m_gameConfig.m_nIAPWindowFreeLevel && m_gameConfig.m_bIapWindowEnabled) {
                    m_save.m_nLastIAPShown = System.DateTime.Now.Year * 1000 + System.DateTime.Now.DayOfYear;
                    WindowFactory.CreateAndShowIAPWindow("auto");
                }
            }
        }
    }


    /*--------------------InApp Stuff-----------------------*/

    public void OnPurchaseComplete(Product product) {
        Debug.Log("REgistered a product " + product.definition.id);
        // Each bundle product removes ads, grants hints and unlocks all remaining packages; each
        // pN product unlocks package index N-1.
        switch (product.definition.id)
        {
            case "decipher_iap_3":
            case "decipher_iap_4":
            case "decipher_iap_5":
            case "decipher_iap_2":
            case "decipher_iap_1":
                {
                    m_save.m_bNoAds = true;
                    m_save.SetHintBought();
                    m_save.UnlockRemainingPackages();
                    // The HUD may be absent, so it is refreshed only when present.
                    if (m_hudManager)
                    {
                        m_hudManager.OnPurchaseCompleted();
                    }

                }
                break;
            case "decipher_iap_p2":
                {
                    m_save.SetPackageUnlocked(1);
                }
                break;
            case "decipher_iap_p3":
                {
                    m_save.SetPackageUnlocked(2);
                }
                break;
            case "decipher_iap_p4":
                {
                    m_save.SetPackageUnlocked(3);
                }
                break;
            case "decipher_iap_p5":
                {
                    m_save.SetPackageUnlocked(4);
                }
                break;
            case "decipher_iap_p6":
                {
                    m_save.SetPackageUnlocked(5);
                }
                break;
            case "decipher_iap_p7":
                {
                    m_save.SetPackageUnlocked(6);
                }
                break;
        }
        // The purchase window closes for every product id, including ids not listed above.
        WindowManager.HideWindow<IAPWindow>();
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        WindowManager.HideWindow<IAPWindow>();
        WindowManager.HideWindow<MessageWindow>();
        // A user cancellation closes the windows silently; any other failure shows an error
        // message.
        if (reason != PurchaseFailureReason.UserCancelled) WindowFactory.CreateAndShowMessageWindow("ERROR_MSG", true, false, null,null);
    }
} 
