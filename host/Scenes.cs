// The game's scenes and prefabs, built in code as the Unity player would load them from the editor's
// files: every inspector field is set before the objects awake. Art and audio are blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's object tree in code and registers one builder per scene index with
/// SceneManager, so loading index 0 to 3 runs BuildBoot, BuildPackageMenu, BuildLevelMenu or
/// BuildGame. Each builder starts from SceneGameManager, which makes a GameManager tied to the
/// shared Assets configs; the builder then fills that manager's scene-specific fields and returns
/// the root objects it made. Small helpers stack components on a RectTransform node made by Node:
/// Img, Txt, Loc, Btn and MenuBtn, then Window for hidden window prefabs. The boot scene also fills
/// a WindowFactory with window prefabs and keeps it in s_windowFactory. Objects built with a null
/// parent stay at the root and serve as prefab templates for the components that hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set only by BuildBoot, to the factory whose window prefab fields BuildWindows fills.
    /// </summary>
    static WindowFactory s_windowFactory;

    /// <summary>
    /// Every node made here is sized and placed in its parent's space; the other helpers and
    /// builders all go through it.
    /// </summary>
    static GameObject Node(string strName, Transform parent, float fWidth = 100, float fHeight = 100, float fX = 0, float fY = 0)
    {
        // The RectTransform cast below throws unless this constructor gives the object a
        // RectTransform instead of a plain Transform.
        GameObject go = new GameObject(strName, true);
        // A null parent leaves the node at the scene root, which is how the prefab templates in
        // this class are made.
        if (parent != null)
        {
            // With worldPositionStays false the node keeps its local values instead of being
            // shifted to hold its world position.
            go.transform.SetParent(parent, false);
        }
        RectTransform rect = (RectTransform)go.transform;
        // With Unity's default centre anchors, sizeDelta is the full size and anchoredPosition is
        // the offset from the parent's centre, so fX -200 and fY -300 put the node 200 left of and
        // 300 below that centre.
        rect.sizeDelta = new Vector2(fWidth, fHeight);
        rect.anchoredPosition = new Vector2(fX, fY);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object; callers reach the object through its
    /// gameObject.
    /// </summary>
    internal static T Add<T>(string strName, Transform parent, float fWidth = 100, float fHeight = 100, float fX = 0, float fY = 0) where T : Component
    {
        return Node(strName, parent, fWidth, fHeight, fX, fY).AddComponent<T>();
    }

    static Image Img(string strName, Transform parent, float fWidth = 100, float fHeight = 100, float fX = 0, float fY = 0)
    {
        Image image = Add<Image>(strName, parent, fWidth, fHeight, fX, fY);
        // Each image gets its sprite from Assets.Blank, keyed by the node's name.
        image.sprite = Assets.Blank(strName);
        return image;
    }

    static Text Txt(string strName, Transform parent, string strText = "", float fX = 0, float fY = 0)
    {
        // Every label uses the same 300 by 60 box; only its position varies.
        Text text = Add<Text>(strName, parent, 300, 60, fX, fY);
        text.text = strText;
        return text;
    }

    static TextLocalization Loc(string strName, Transform parent, string strKey, float fX = 0, float fY = 0)
    {
        TextLocalization text = Add<TextLocalization>(strName, parent, 300, 60, fX, fY);
        // The key is stored on the component; callers that need the Text read it from the same
        // object with GetComponent.
        text.m_strKey = strKey;
        return text;
    }

    /// <summary>
    /// Makes a 160 by 160 button node and returns the ButtonBase subtype T added to it.
    /// </summary>
    static T Btn<T>(string strName, Transform parent, float fX = 0, float fY = 0, string strLabelKey = null) where T : ButtonBase
    {
        GameObject go = Node(strName, parent, 160, 160, fX, fY);
        go.AddComponent<Image>().sprite = Assets.Blank(strName);
        // Image and Button are added before T, so both are already on the object when T is added.
        go.AddComponent<Button>();
        T button = go.AddComponent<T>();
        // The cast runs for every T; it gives null for any button type that is not a ButtonText.
        ButtonText buttonText = button as ButtonText;
        // A null key makes no label at all; with a key, a label child named after the button plus
        // "Label" is made.
        if (strLabelKey != null)
        {
            TextLocalization label = Loc(strName + "Label", go.transform, strLabelKey);
            // Only ButtonText keeps a reference to its label's Text; other button types get the
            // label child with no field pointing at it.
            if (buttonText != null)
            {
                buttonText.m_text = label.GetComponent<Text>();
            }
        }
        return button;
    }

    /// <summary>
    /// Adds a start-position marker to Btn's button, for the game menu's buttons.
    /// </summary>
    static T MenuBtn<T>(string strName, Transform parent, float fX, float fY) where T : GameMenuButton
    {
        T button = Btn<T>(strName, parent, fX, fY);
        // The marker is a sibling of the button, not its child, and sits at (0, -900) in the
        // parent for every menu button whatever its own fX and fY; for "FacebookButton" it is
        // named "FacebookButtonStart".
        button.m_startingPositionTransform = Node(strName + "Start", parent, 10, 10, 0, -900).transform;
        return button;
    }

    /// <summary>
    /// Sets an instance field by name through reflection, public or not, for fields that can't be
    /// assigned directly.
    /// </summary>
    internal static void SetPrivate(object target, string strField, object value)
    {
        // GetField returns null when the type has no such field, and SetValue on that null throws
        // NullReferenceException; private fields declared only on a base class are not found with
        // these flags.
        target.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// Makes a root Canvas the size of the screen.
    /// </summary>
    internal static Canvas Canvas(string strName)
    {
        Canvas canvas = Add<Canvas>(strName, null, Screen.width, Screen.height);
        // This overrides the anchored position Add set and puts the canvas centre at half the
        // screen size, so a 1080 by 1920 screen gives (540, 960).
        canvas.transform.localPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        return canvas;
    }

    /// <summary>
    /// Makes a 900 by 1200 root window with a CanvasGroup and returns the WindowBasic subtype T
    /// added to it.
    /// </summary>
    static T Window<T>(string strName) where T : WindowBasic
    {
        GameObject go = Node(strName, null, 900, 1200);
        go.AddComponent<CanvasGroup>();
        // The object is deactivated before T is added, so Unity defers T's Awake until the object
        // is activated.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Adds an IAPButton to the button's object, sets its product id and sends the purchase outcome
    /// to the given handlers.
    /// </summary>
    static void WireStore(Button button, string strProductId, UnityEngine.Events.UnityAction<Product> onComplete, UnityEngine.Events.UnityAction<Product, PurchaseFailureReason> onFailed)
    {
        IAPButton store = button.gameObject.AddComponent<IAPButton>();
        store.productId = strProductId;
        store.onPurchaseComplete.AddListener(onComplete);
        store.onPurchaseFailed.AddListener(onFailed);
    }

    /// <summary>
    /// Builders run only when their index is loaded; index 0 is the boot scene, which holds the
    /// services and window prefabs.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene(0, BuildBoot);
        SceneManager.RegisterScene(1, BuildPackageMenu);
        SceneManager.RegisterScene(2, BuildLevelMenu);
        SceneManager.RegisterScene(3, BuildGame);
    }

    /// <summary>
    /// Builds the boot scene: a GameManager object that also carries the services, and an overlay
    /// canvas with the window system.
    /// </summary>
    static GameObject[] BuildBoot()
    {
        GameObject manager;
        // The manager object from SceneGameManager is the host for every service component added
        // below.
        GameManager gameManager = SceneGameManager(out manager);
        gameManager.m_save = manager.AddComponent<PlayerSave>();
        gameManager.m_soundService = manager.AddComponent<SoundService>();
        // The four audio sources start as root objects and are placed under the manager by the
        // loop below.
        gameManager.m_soundService.m_musicSource = new GameObject("Music").AddComponent<AudioSource>();
        gameManager.m_soundService.m_ringSource = new GameObject("RingSound").AddComponent<AudioSource>();
        gameManager.m_soundService.m_winSource = new GameObject("WinSound").AddComponent<AudioSource>();
        gameManager.m_soundService.m_sfxSource = new GameObject("Effects").AddComponent<AudioSource>();
        gameManager.m_soundService.m_musicSource.clip = new AudioClip { name = "music" };
        gameManager.m_soundService.m_buttonSound = new AudioClip { name = "click" };
        gameManager.m_soundService.m_winSound = new List<AudioClip> { new AudioClip { name = "win1" }, new AudioClip { name = "win2" } };
        // The eight ring loop clips come from RingLoopSounds, which other code can also call.
        gameManager.m_soundService.m_ringLoopSounds = RingLoopSounds();
        // Each source is moved under the manager, so the manager's hierarchy holds them and the
        // returned array needs only the manager, not the sources.
        foreach (AudioSource source in new AudioSource[] { gameManager.m_soundService.m_musicSource, gameManager.m_soundService.m_ringSource, gameManager.m_soundService.m_winSource, gameManager.m_soundService.m_sfxSource })
        {
            source.transform.SetParent(manager.transform);
        }
        gameManager.m_soundController = manager.AddComponent<SoundController>();
        // The four snapshots are separate objects named after the sound states they hold.
        gameManager.m_soundController.m_both = new AudioMixerSnapshot { name = "both" };
        gameManager.m_soundController.m_sfx = new AudioMixerSnapshot { name = "effects" };
        gameManager.m_soundController.m_music = new AudioMixerSnapshot { name = "music" };
        gameManager.m_soundController.m_none = new AudioMixerSnapshot { name = "none" };
        gameManager.m_dynamicLinkHandler = manager.AddComponent<DynamicLinksHandler>();
        gameManager.m_notificationService = manager.AddComponent<NotificationService>();
        gameManager.m_notificationService.m_notificationConfig = Assets.s_notificationConfig;
        gameManager.m_facebookService = manager.AddComponent<FacebookService>();
        // The localization parameters go into m_parameters through SetPrivate, not by plain
        // assignment.
        SetPrivate(manager.AddComponent<LocalizationService>(), "m_parameters", Assets.s_localization);
        manager.AddComponent<CrossPromo>();
        ShareService share = manager.AddComponent<ShareService>();
        share.m_strTitle = "Share";
        share.m_strText = "SHARE_TEXT";
        share.m_linkToShare = "https://www.gamestudio.example/game";
        manager.AddComponent<PushNotificationService>().APP_ID = "ONESIGNAL_APP_ID_PLACEHOLDER";
        // This factory on the boot manager gets only its ring config; BuildGame makes a separate,
        // fully set-up factory.
        manager.AddComponent<GameRingFactory>().m_ringConfigContainer = Assets.s_ringConfig;

        Canvas overlay = Canvas("OverlayCanvas");
        // The window manager fills the overlay canvas, and its fade image covers the whole screen.
        WindowManager windowManager = Add<WindowManager>("WindowManager", overlay.transform, Screen.width, Screen.height);
        windowManager.m_overlayFade = Img("OverlayFade", windowManager.transform, Screen.width, Screen.height);
        // The input handler sits on the fade image itself, which spans the screen behind any
        // window.
        windowManager.m_overlayFade.gameObject.AddComponent<HideWindowOnInput>();
        // The factory must be stored before BuildWindows so the prefabs it makes land on this
        // instance.
        s_windowFactory = Add<WindowFactory>("WindowFactory", overlay.transform);
        BuildWindows(s_windowFactory);
        // Only the manager and the overlay are returned; all other boot objects are their children
        // or hang from their fields.
        return new GameObject[] { manager, overlay.gameObject };
    }

    /// <summary>
    /// Makes each window prefab through Window, so each starts inactive at the root, and assigns it
    /// to its field on the factory.
    /// </summary>
    static void BuildWindows(WindowFactory factory)
    {
        MessageWindow message = Window<MessageWindow>("MessageWindow");
        message.m_messageText = Loc("MessageText", message.transform, "ERROR_MSG", 0, 200);
        // Yes and no sit side by side, 200 left and right of centre, 300 below it.
        message.m_yesButton = Btn<ButtonText>("MessageYes", message.transform, -200, -300, "BUTTON_YES");
        message.m_closeButton = Btn<ButtonText>("MessageNo", message.transform, 200, -300, "BUTTON_NO");
        factory.m_messagePrefab = message;

        HintWindow hint = Window<HintWindow>("HintWindow");
        // The hint text is a child of the window only; no field refers to it.
        Loc("HintWindowText", hint.transform, "HINT_WINDOW_TEXT", 0, 200);
        hint.m_watchButton = Btn<ButtonText>("HintWatch", hint.transform, -200, -300, "HINT_WINDOW_WATCH");
        hint.m_closeButton = Btn<ButtonText>("HintClose", hint.transform, 200, -300, "BUTTON_CLOSE");
        factory.m_hintPrefab = hint;

        RateGameWindow rate = Window<RateGameWindow>("RateWindow");
        rate.m_rateText = Loc("RateText", rate.transform, "RATE_TEXT", 0, 200).GetComponent<Text>();
        // The three rate buttons stack 200 apart at y -100, -300 and -500.
        rate.m_rateButton = Btn<ButtonText>("RateRate", rate.transform, 0, -100, "RATE_BUTTON");
        rate.m_maybeButton = Btn<ButtonText>("RateLater", rate.transform, 0, -300, "RATE_LATER");
        rate.m_NoButton = Btn<ButtonText>("RateNever", rate.transform, 0, -500, "RATE_NEVER");
        factory.m_ratePrefab = rate;

        IAPWindow iap = Window<IAPWindow>("IAPWindow");
        iap.m_rateText = Loc("IAPText", iap.transform, "IAP_TEXT", 0, 400).GetComponent<Text>();
        // The array is sized to five to match the loop below.
        iap.m_iapButtons = new ButtonText[5];
        for (int i = 0; i < 5; i++)
        {
            // Button i sits at y 250 - i*150, giving 250, 100, -50, -200 and -350 for i from 0 to
            // 4.
            iap.m_iapButtons[i] = Btn<ButtonText>("IAPBuy" + (i + 1), iap.transform, 0, 250 - i * 150, "IAP_BUY");
            // Product ids run from "decipher_iap_1" to "decipher_iap_5", and every button reports
            // to the same two window handlers.
            WireStore(iap.m_iapButtons[i].GetComponent<Button>(), "decipher_iap_" + (i + 1), iap.OnPurchaseComplete, iap.OnPurchaseFailed);
        }
        iap.m_maybeButton = Btn<ButtonText>("IAPLater", iap.transform, -200, -500, "IAP_LATER");
        iap.m_NoButton = Btn<ButtonText>("IAPNever", iap.transform, 200, -500, "IAP_NEVER");
        factory.m_iapPrefab = iap;

        LoadingWindow loading = Window<LoadingWindow>("LoadingWindow");
        loading.m_loadingImage = Img("LoadingImage", loading.transform).transform;
        Loc("LoadingText", loading.transform, "LOADING", 0, -200);
        factory.m_loadingPrefab = loading;

        CrossPromoWindow cross = Window<CrossPromoWindow>("CrossPromoWindow");
        cross.m_crossPromoImage = Img("CrossPromoImage", cross.transform, 800, 800, 0, 100);
        cross.m_playButton = Btn<ButtonText>("CrossPromoPlay", cross.transform, 0, -400, "CROSS_PROMO_PLAY");
        // The close button is a plain ButtonBase with no label, placed at the top right of the
        // window.
        cross.m_closeButton = Btn<ButtonBase>("CrossPromoClose", cross.transform, 350, 500);
        factory.m_crossPrefab = cross;

        UnlockPackageWindow unlock = Window<UnlockPackageWindow>("UnlockWindow");
        Loc("UnlockText", unlock.transform, "UNLOCK_TEXT", 0, 200);
        unlock.m_unlockButton = Btn<ButtonText>("UnlockBuy", unlock.transform, 0, -200, "UNLOCK_BUTTON");
        unlock.m_closeButton = Btn<ButtonText>("UnlockClose", unlock.transform, 0, -400, "BUTTON_CLOSE");
        // The unlock button's purchase results go to the unlock window's own handlers.
        WireStore(unlock.m_unlockButton.GetComponent<Button>(), "", unlock.OnPurchaseComplete, unlock.OnPurchaseFailed);
        factory.m_unlockPrefab = unlock;

        GDPRTermsWindow gdpr = Window<GDPRTermsWindow>("GDPRWindow");
        gdpr.m_title = Loc("GDPRTitle", gdpr.transform, "GDPR_TITLE", 0, 450);
        gdpr.m_descr = Loc("GDPRText", gdpr.transform, "GDPR_DESCRIPTION", 0, 250);
        gdpr.m_termsLink = Btn<ButtonText>("GDPRTerms", gdpr.transform, -200, 0, "GDPR_TERMS");
        gdpr.m_privacyLink = Btn<ButtonText>("GDPRPrivacy", gdpr.transform, 200, 0, "GDPR_PRIVACY");
        gdpr.m_accept = Btn<ButtonText>("GDPRAccept", gdpr.transform, 0, -250, "GDPR_ACCEPT");
        gdpr.m_reject = Btn<ButtonText>("GDPRReject", gdpr.transform, 0, -450, "GDPR_REJECT");
        factory.m_gdprPrefab = gdpr;

        PuzzleWindow puzzle = Window<PuzzleWindow>("PuzzleWindow");
        puzzle.m_titleText = Loc("PuzzleTitle", puzzle.transform, "TITLE_OPPORTUNITY", 0, 550);
        puzzle.m_hintReceived = Img("PuzzleHintReceived", puzzle.transform, 200, 200, 0, 0);
        puzzle.m_descriptionText = Loc("PuzzleDescription", puzzle.transform, "PUZZLE_DESCRIPTION", 0, 450).GetComponent<Text>();
        // Three puzzle elements, at x -250, 0 and 250, all at y 200.
        puzzle.m_puzzleElements = new HUDPuzzleElement[3];
        for (int i = 0; i < 3; i++)
        {
            HUDPuzzleElement element = Add<HUDPuzzleElement>("PuzzleElement" + (i + 1), puzzle.transform, 200, 200, -250 + i * 250, 200);
            // Four 20 by 20 cut images per element, all stacked at the element's centre.
            element.m_cuts = new Image[4];
            for (int k = 0; k < 4; k++)
            {
                element.m_cuts[k] = Img("PuzzleElement" + (i + 1) + "Cut" + k, element.transform, 20, 20);
            }
            element.m_rings = new Image[3];
            for (int k = 0; k < 3; k++)
            {
                // Ring k is 180 - 50*k square, so 180, 130 and 80, nested from outside to inside.
                element.m_rings[k] = Img("PuzzleElement" + (i + 1) + "Ring" + k, element.transform, 180 - 50 * k, 180 - 50 * k);
            }
            element.m_positionNo = Txt("PuzzleElement" + (i + 1) + "No", element.transform);
            puzzle.m_puzzleElements[i] = element;
        }
        // Four variant buttons at x -300, -100, 100 and 300, with no Btn label; their text comes
        // from the children made next.
        puzzle.m_variantButtons = new HUDVariantButton[4];
        for (int i = 0; i < 4; i++)
        {
            HUDVariantButton variant = Btn<HUDVariantButton>("PuzzleVariant" + (i + 1), puzzle.transform, -300 + i * 200, -150);
            variant.m_orderNo = Txt("PuzzleVariant" + (i + 1) + "Order", variant.transform);
            variant.m_indication = Loc("PuzzleVariant" + (i + 1) + "Text", variant.transform, "");
            puzzle.m_variantButtons[i] = variant;
        }
        puzzle.m_solutionButton = Btn<ButtonText>("PuzzleSolution", puzzle.transform, -200, -450, "PUZZLE_SOLUTION");
        puzzle.m_noThanksButton = Btn<ButtonText>("PuzzleNoThanks", puzzle.transform, 200, -450, "PUZZLE_NO_THANKS");
        factory.m_puzzlePrefab = puzzle;
    }

    /// <summary>
    /// Returns eight new clips named "ringLoop0" to "ringLoop7" in index order.
    /// </summary>
    internal static List<AudioClip> RingLoopSounds()
    {
        List<AudioClip> sounds = new List<AudioClip>();
        for (int i = 0; i < 8; i++)
        {
            sounds.Add(new AudioClip { name = "ringLoop" + i });
        }
        return sounds;
    }

    /// <summary>
    /// Each scene makes its own GameManager object, with the same game config and a single-entry
    /// package list.
    /// </summary>
    static GameManager SceneGameManager(out GameObject root)
    {
        root = new GameObject("GameManager");
        GameManager gameManager = root.AddComponent<GameManager>();
        gameManager.m_gameConfig = Assets.s_gameConfig;
        gameManager.m_packageContainers = new List<PackageObjectContainer> { Assets.s_packages };
        return gameManager;
    }

    /// <summary>
    /// Builds the package menu: a home page controller with range and difficulty indicators, a
    /// package pager and a root package ring template.
    /// </summary>
    static GameObject[] BuildPackageMenu()
    {
        GameObject manager;
        GameManager gameManager = SceneGameManager(out manager);
        Canvas canvas = Canvas("Canvas");
        HomePageController home = Add<HomePageController>("PackageMenu", canvas.transform, Screen.width, Screen.height);
        // Hooked to the GameManager, since this scene's GameManager is a fresh one from
        // SceneGameManager.
        gameManager.m_homeMenuController = home;
        home.m_backgroundTransform = Img("PackageBackground", home.transform, Screen.width, Screen.height).transform;
        home.m_levelPackageIndicator = Add<LevelsInPackageIndicator>("LevelRange", home.transform, 400, 80, 0, -500);
        // The level range indicator gets a CanvasGroup on its own object, with start and end texts
        // 100 left and right of its centre.
        home.m_levelPackageIndicator.gameObject.AddComponent<CanvasGroup>();
        home.m_levelPackageIndicator.m_startLevel = Txt("LevelRangeStart", home.m_levelPackageIndicator.transform, "", -100);
        home.m_levelPackageIndicator.m_endLevel = Txt("LevelRangeEnd", home.m_levelPackageIndicator.transform, "", 100);
        home.m_dificulty = Add<DifilicultyIndicator>("Difficulty", home.transform, 600, 60, 0, -600);
        // The point count is the length m_dificultyPoints already has right after AddComponent;
        // points fill its slots in place, 60 apart from x -270, so -270, -210, -150 and so on.
        for (int i = 0; i < home.m_dificulty.m_dificultyPoints.Length; i++)
        {
            DificultyPoint point = Add<DificultyPoint>("DifficultyPoint" + (i + 1), home.m_dificulty.transform, 40, 40, -270 + i * 60);
            point.m_bkg = Img("DifficultyPoint" + (i + 1) + "Bkg", point.transform, 40, 40);
            point.m_circle = Img("DifficultyPoint" + (i + 1) + "Circle", point.transform, 30, 30);
            home.m_dificulty.m_dificultyPoints[i] = point;
        }
        Package package = Add<Package>("Packages", home.transform, Screen.width, 800, 0, 100);
        home.m_package = package;
        package.m_packagesPanel = Node("PackagesPanel", package.transform, Screen.width, 800).transform;
        package.m_packageIndicator = Add<PageIndicator>("PageIndicator", home.transform, 300, 40, 0, -400);
        package.m_packageIndicator.m_pointPrefab = Add<PagePoint>("PagePoint", package.m_packageIndicator.transform, 30, 30);
        package.m_packageIndicator.m_pointPrefab.gameObject.AddComponent<Image>();

        // The ring container has no parent, so it is a root template referred to by the package,
        // not part of the canvas.
        PackageRingContainer ring = Add<PackageRingContainer>("PackageRing", null, 700, 700);
        ring.m_ring = Add<PackageRingBkg>("PackageRingBkg", ring.transform, 700, 700);
        ring.m_ring.gameObject.AddComponent<Image>();
        ring.m_ring.m_cutTransform = Node("PackageRingCut", ring.m_ring.transform, 700, 700).transform;
        // Both faces are children of the same container, stacked at the same 700 by 700 size.
        PackageRingLocked locked = Add<PackageRingLocked>("PackageLocked", ring.transform, 700, 700);
        PackageRingUnlocked unlocked = Add<PackageRingUnlocked>("PackageUnlocked", ring.transform, 700, 700);
        unlocked.m_completionImage = Img("PackageCompletion", unlocked.transform, 700, 700);
        // Both faces get the same layout; only the name part differs, "Locked" for the locked face
        // and "Play" for the unlocked one.
        foreach (PackageRing face in new PackageRing[] { locked, unlocked })
        {
            string strName = face == locked ? "Locked" : "Play";
            face.m_constelation = Add<Constelation>("Constellation" + strName, face.transform, 700, 700);
            // The star and line templates are root images, a separate pair for each face's
            // constellation.
            face.m_constelation.m_starPrefab = Img("Star", null, 20, 20);
            face.m_constelation.m_connectionPrefab = Img("StarLine", null, 10, 4);
            // The face's button covers its centre and its progress text sits 150 below.
            face.m_button = Btn<ButtonOnPressCallParent>("Package" + strName, face.transform, 0, 0);
            face.m_completeText = Txt("Package" + strName + "Progress", face.transform, "", 0, -150);
        }
        ring.m_packageRingLocked = locked;
        ring.m_packageRingUnlocked = unlocked;
        package.m_packageRingContainer = ring;
        return new GameObject[] { manager, canvas.gameObject };
    }

    /// <summary>
    /// Builds the level menu: a controller with its back button and a scrolling bunch view whose
    /// one bunch prefab holds five level buttons joined by lines.
    /// </summary>
    static GameObject[] BuildLevelMenu()
    {
        GameObject manager;
        GameManager gameManager = SceneGameManager(out manager);
        Canvas canvas = Canvas("Canvas");
        LevelMenuController menu = Add<LevelMenuController>("LevelMenu", canvas.transform, Screen.width, Screen.height);
        gameManager.m_levelMenuController = menu;
        menu.m_levelConfig = Assets.s_levelConfig;
        menu.m_backgroundTransform = Img("LevelBackground", menu.transform, Screen.width, Screen.height).transform;
        menu.m_backButton = Btn<ButtonBase>("LevelMenuBack", menu.transform, -400, 850);
        LevelBunchView view = Add<LevelBunchView>("Bunches", menu.transform, Screen.width, Screen.height);
        menu.m_bunchView = view;
        view.m_scrollableList = Node("BunchList", view.transform, Screen.width, Screen.height).transform;
        // The bunch is a root template, 900 by 300, with a CanvasGroup, listed as the view's only
        // bunch prefab.
        LevelBunch bunch = Add<LevelBunch>("Bunch", null, 900, 300);
        bunch.gameObject.AddComponent<CanvasGroup>();
        bunch.m_levels = new List<LevelButton>();
        bunch.m_levelConnection = new List<Image>();
        for (int i = 0; i < 5; i++)
        {
            // Buttons sit at x -360, -180, 0, 180 and 360, and all share the name "LevelButton".
            LevelButton button = Btn<LevelButton>("LevelButton", bunch.transform, -360 + i * 180, 0);
            button.m_levelNo = Txt("LevelNo", button.transform);
            button.m_glowImage = Img("LevelGlow", button.transform);
            button.m_ringImage = Img("LevelRing", button.transform);
            bunch.m_levels.Add(button);
            // A line is made only from the second button on, so five buttons get four lines.
            if (i > 0)
            {
                // Line i sits at -450 + i*180, halfway between buttons i-1 and i: i = 1 gives
                // -270, between -360 and -180.
                bunch.m_levelConnection.Add(Img("LevelLine" + i, bunch.transform, 80, 6, -450 + i * 180));
            }
        }
        view.m_levelBunchPrefabs = new List<LevelBunch> { bunch };
        return new GameObject[] { manager, canvas.gameObject };
    }

    /// <summary>
    /// Builds the game scene: a Game node with backgrounds, the ring factory, the level manager and
    /// its map, then the HUD and the hint reward view.
    /// </summary>
    static GameObject[] BuildGame()
    {
        GameObject manager;
        GameManager gameManager = SceneGameManager(out manager);
        Canvas canvas = Canvas("Canvas");
        GameObject game = Node("Game", canvas.transform, Screen.width, Screen.height);
        EnvironmentManager environment = Add<EnvironmentManager>("Environment", game.transform, Screen.width, Screen.height);
        // Three backgrounds are made, and only the first one starts active.
        for (int i = 0; i < 3; i++)
        {
            GameObject background = Img("Background" + (i + 1), environment.transform, Screen.width, Screen.height).gameObject;
            background.SetActive(i == 0);
            environment.m_environments.Add(background);
        }
        BuildFactory(game.transform);

        LevelManager levelManager = Add<LevelManager>("LevelManager", game.transform);
        gameManager.m_levelManager = levelManager;
        levelManager.m_gameConfig = Assets.s_gameConfig;
        levelManager.m_envMgr = environment;
        levelManager.m_levelObjectContainers = new List<LevelObjectContainer> { null };
        // Two separate MapViews are built: a root template for m_mapPrefab and a live one under
        // Game for m_mapView.
        levelManager.m_mapPrefab = BuildMapView(null);
        levelManager.m_mapView = BuildMapView(game.transform);

        HUDManager hud = Add<HUDManager>("HUD", canvas.transform, Screen.width, Screen.height);
        gameManager.m_hudManager = hud;
        // BuildHud must run before the ship story below, because the story is parented to
        // hud.m_endScreen, which BuildHud sets.
        BuildHud(hud);

        HintRewardManager rewards = Add<HintRewardManager>("HintRewards", canvas.transform);
        gameManager.m_hintRewardController = rewards;
        rewards.m_hintPuzzles = Assets.s_hintPuzzles;
        // The story is a child of the end screen, 500 above its centre, and starts inactive.
        HUDShipStory story = Add<HUDShipStory>("ShipStory", hud.m_endScreen.transform, 900, 300, 0, 500);
        story.gameObject.AddComponent<CanvasGroup>();
        story.m_fMoveDuration = 1.5f;
        story.m_baseLine = Img("ShipBaseLine", story.transform, 800, 6).rectTransform;
        story.m_shipElement = Add<HUDShip>("Ship", story.transform, 100, 100);
        story.m_shipElement.m_actualShip = Img("ShipImage", story.m_shipElement.transform, 80, 80).rectTransform;
        // The exhaust sits 60 to the left of the ship image's centre.
        story.m_shipElement.m_shipExhaust = Img("ShipExhaust", story.m_shipElement.transform, 40, 20, -60);
        story.m_planetElement = Add<HUDPlanet>("Planet", story.transform, 120, 120);
        HUDPlanet planet = story.m_planetElement;
        planet.m_planetSprites = new Sprite[] { Assets.Blank("planet1"), Assets.Blank("planet2") };
        planet.m_actualPlanetImage = Img("PlanetImage", planet.transform, 100, 100);
        // The planet's transform field points at its own RectTransform.
        planet.m_planetTransform = planet.GetComponent<RectTransform>();
        planet.m_distanceText = Txt("PlanetDistance", planet.transform, "", 0, -80);
        planet.m_fStartDistance = 10f;
        planet.m_signal = new Image[] { Img("Signal1", planet.transform, 10, 10), Img("Signal2", planet.transform, 10, 10), Img("Signal3", planet.transform, 10, 10) };
        story.gameObject.SetActive(false);
        rewards.m_shipStoryView = story;
        return new GameObject[] { manager, canvas.gameObject };
    }

    /// <summary>
    /// Makes the game scene's ring factory under the given parent, with its ring formation, cut and
    /// connection templates.
    /// </summary>
    internal static GameRingFactory BuildFactory(Transform parent)
    {
        GameRingFactory factory = Add<GameRingFactory>("RingFactory", parent);
        factory.m_ringConfigContainer = Assets.s_ringConfig;
        factory.m_ringFormationPrefab = BuildFormation();
        // Cut and connection templates have no parent, so they stay at the root.
        factory.m_cutPrefab = Add<GameRingCut>("Cut", null, 10, 10);
        factory.m_connectionPrefab = Add<GameConnection>("Connection", null, 100, 10);
        // The connection's fill image starts zero wide and 10 high.
        factory.m_connectionPrefab.m_animationConnectionImage = Img("ConnectionFill", factory.m_connectionPrefab.transform, 0, 10);
        return factory;
    }

    /// <summary>
    /// A null parent gives a root MapView, which BuildGame uses as the map template.
    /// </summary>
    internal static MapView BuildMapView(Transform parent)
    {
        MapView map = Add<MapView>("Map", parent, Screen.width, Screen.height);
        // The transform field is the view's own transform.
        map.m_transform = map.transform;
        map.m_fNormalSize = 1f;
        map.m_fScaledDownSize = 0.75f;
        map.m_handTutorialPrefab = Img("TutorialHand", null, 120, 120).gameObject;
        return map;
    }

    /// <summary>
    /// Diameters of the four rings, outermost first, each 80 less than the one before.
    /// </summary>
    static readonly float[] s_arrRingDiameters = { 360, 280, 200, 120 };

    /// <summary>
    /// Builds a root ring formation with four rings, four hidden hint rings, a star and a ripple.
    /// </summary>
    static GameRingFormation BuildFormation()
    {
        GameRingFormation formation = Add<GameRingFormation>("Formation", null, 400, 400);
        for (int i = 0; i < 4; i++)
        {
            float fSize = s_arrRingDiameters[i];
            GameRingContainer container = Add<GameRingContainer>("RingContainer" + i, formation.transform, fSize, fSize);
            container.m_ring = Add<GameRing>("Ring" + i, container.transform, fSize, fSize);
            container.m_ring.gameObject.AddComponent<Image>();
            // The size value is 3 - i, so the 360 ring at i = 0 gets 3 and the 120 ring at i = 3
            // gets 0; larger rings get larger size values.
            container.m_ring.m_eSize = (GameRing.eRingSize)(3 - i);
            container.m_ringInput = Add<GameRingInputHandler>("RingInput" + i, container.transform, fSize, fSize);
            // Writes into m_gameRings as it exists on the new component; it must already hold at
            // least four slots, as must m_hintRings below.
            formation.m_gameRings[i] = container;
            // Each hint ring is a child of the formation, not of its container, and has the same
            // diameter and size value as ring i.
            HintRing hint = Add<HintRing>("HintRing" + i, formation.transform, fSize, fSize);
            hint.m_actualRing = Img("HintRingImage" + i, hint.transform, fSize, fSize).gameObject;
            hint.m_eSize = (GameRing.eRingSize)(3 - i);
            hint.gameObject.SetActive(false);
            formation.m_hintRings[i] = hint;
        }
        formation.m_star = Add<GameStar>("Star", formation.transform, 60, 60);
        formation.m_star.gameObject.AddComponent<Image>();
        formation.m_star.m_glow = Img("StarGlow", formation.m_star.transform, 90, 90);
        // The glow is 90 against the star's 60 and starts hidden.
        formation.m_star.m_glow.gameObject.SetActive(false);
        formation.m_rippleAnim = Add<RippleAnim>("Ripple", formation.transform, 400, 400);
        // The ripple image is a root template, as big as the formation.
        formation.m_rippleAnim.m_ripplePrefab = Img("RippleImage", null, 400, 400);
        formation.m_rippleAnim.m_fMaxRippleScale = 2f;
        return formation;
    }

    /// <summary>
    /// Fills the HUD with the end screen, the in-game bar, the game menu and the tooltip, in that
    /// order, setting hud.m_endScreen first.
    /// </summary>
    static void BuildHud(HUDManager hud)
    {
        hud.m_endScreen = Add<HUDEndScreen>("EndScreen", hud.transform, Screen.width, Screen.height);
        Loc("EndScreenText", hud.m_endScreen.transform, "END_SCREEN_TAP", 0, 300);
        hud.m_endScreen.m_shareButton = Btn<ShareButton>("ShareButton", hud.m_endScreen.transform, 0, -600);
        // The logo is a child of the end screen, not of the share button: 700 above centre,
        // starting hidden.
        hud.m_endScreen.m_shareButton.m_logo = Img("ShareLogo", hud.m_endScreen.transform, 200, 200, 0, 700);
        hud.m_endScreen.m_shareButton.m_logo.gameObject.SetActive(false);

        HUDInGameMenu inGame = Add<HUDInGameMenu>("InGameMenu", hud.transform, Screen.width, 200, 0, -850);
        inGame.gameObject.AddComponent<CanvasGroup>();
        // The bar sits at y -850 and its start marker 250 lower, at -1100, both in the HUD's
        // space.
        inGame.m_startingPosTransform = Node("InGameMenuStart", hud.transform, 10, 10, 0, -1100).transform;
        inGame.m_reloadButton = Btn<ButtonBase>("ReloadButton", inGame.transform, -300, 0);
        inGame.m_hintsButton = Btn<HUDHintButton>("HintButton", inGame.transform, 300, 0);
        inGame.m_hintsButton.m_hintOn = Assets.Blank("hintOn");
        inGame.m_hintsButton.m_hintOff = Assets.Blank("hintOff");
        // The free-hint count sits 60 right of and 60 above the hint button's centre.
        inGame.m_hintsButton.m_freeHintsAvailable = Txt("HintCount", inGame.m_hintsButton.transform, "", 60, 60);
        // The next button is a bare Button with no Image and no ButtonBase, and it starts hidden.
        inGame.m_nextButton = Add<Button>("NextButton", inGame.transform, 160, 160, 400, 0);
        inGame.m_nextButton.gameObject.SetActive(false);
        inGame.m_openGameMenu = Btn<ButtonBase>("MenuButton", inGame.transform, 0, 0);

        GameMenuController menu = Add<GameMenuController>("GameMenu", hud.transform, Screen.width, Screen.height);
        menu.gameObject.AddComponent<Image>();
        menu.m_fMenuOpenedAlpha = 0.8f;
        // The close button sits at (0, -850) in the full-screen menu, the same screen spot as the
        // bar's centre menu button.
        menu.m_menuButton = Add<Button>("CloseMenuButton", menu.transform, 160, 160, 0, -850);
        menu.m_menuButton.gameObject.AddComponent<Image>();
        // The menu buttons form a three-by-three grid, with x at -300, 0 and 300 and rows at 300,
        // 100 and -100.
        menu.m_facebookButton = MenuBtn<GameMenuButton>("FacebookButton", menu.transform, -300, 300);
        menu.m_instagramButton = MenuBtn<GameMenuButton>("InstagramButton", menu.transform, 0, 300);
        menu.m_backButton = MenuBtn<GameMenuButton>("BackButton", menu.transform, 300, 300);
        SoundToggleButton sound = MenuBtn<SoundToggleButton>("SoundButton", menu.transform, -300, 100);
        sound.m_offSprite = Assets.Blank("soundOff");
        sound.m_bothOnSprite = Assets.Blank("soundBoth");
        sound.m_musicOnSprite = Assets.Blank("soundMusic");
        sound.m_sfxOnSprite = Assets.Blank("soundEffects");
        menu.m_soundButton = sound;
        menu.m_rateButton = MenuBtn<GameMenuButton>("RateButton", menu.transform, 0, 100);
        menu.m_noAdsButton = MenuBtn<NoAdsButton>("NoAdsButton", menu.transform, 300, 100);
        menu.m_noAdsButton.m_adsOffSprite = Assets.Blank("adsOff");
        menu.m_leaderBoardButtonAndroid = MenuBtn<LeaderboardButton>("LeaderboardButton", menu.transform, -300, -100);
        GPGButton playGames = MenuBtn<GPGButton>("PlayGamesButton", menu.transform, 0, -100);
        playGames.m_onSprite = Assets.Blank("playGamesOn");
        playGames.m_offSprite = Assets.Blank("playGamesOff");
        menu.m_playGamesButton = playGames;
        menu.m_miniCrossPromoButton = MenuBtn<CrossPromoButton>("CrossPromoMini", menu.transform, 300, -100);
        menu.m_levelNo = Add<LevelNumber>("LevelNumber", menu.transform, 300, 80, 0, 600);
        menu.m_levelNo.gameObject.AddComponent<Text>();
        // The level number sits at y 600, with its start marker 300 higher at 900.
        menu.m_levelNo.m_startingPositionTransform = Node("LevelNumberStart", menu.transform, 10, 10, 0, 900).transform;

        hud.m_gameMenu = menu;
        hud.m_inGameMenu = inGame;
        HUDTooltip tooltip = Add<HUDTooltip>("Tooltip", hud.transform, 900, 400, 0, 0);
        tooltip.m_hideButton = Btn<ButtonText>("TooltipOk", tooltip.transform, 0, -150, "TOOLTIP_OK");
        tooltip.m_description = Loc("TooltipText", tooltip.transform, "", 0, 50);
        tooltip.m_ringImage = Img("TooltipRing", tooltip.transform, 100, 100, -350, 50);
        // The tooltip starts hidden, with its OK button 150 below its centre and its ring image to
        // the left of the text.
        tooltip.gameObject.SetActive(false);
        hud.m_tooltip = tooltip;
    }
}
