/*
 * Single persistent holder of window prefabs, with one static create-and-show method per window
 * type. Each method clones its prefab, initializes the clone with the caller's arguments and
 * callbacks, shows it and returns it. Awake keeps the first instance across scene loads and
 * destroys the game object of any later one, so the prefab fields of that first instance are the
 * ones used.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class WindowFactory:MonoBehaviour
{
    private static WindowFactory s_instance;

    public HintWindow m_hintPrefab;
    public RateGameWindow m_ratePrefab;
    public IAPWindow m_iapPrefab;
    public MessageWindow m_messagePrefab;
    public LoadingWindow m_loadingPrefab;
    public CrossPromoWindow m_crossPrefab;
    public UnlockPackageWindow m_unlockPrefab;
    public GDPRTermsWindow m_gdprPrefab;
    public PuzzleWindow m_puzzlePrefab;

    /// <summary>
    /// Returns null until a factory has run Awake, so any create call made before that throws a
    /// NullReferenceException when it reads the prefab field.
    /// </summary>
    private static WindowFactory GetInstance()
    {
        return s_instance;
    }

    void Awake()
    {

        if (s_instance != null)
        {
            // Destroys the whole game object, so any other components on a duplicate go with it.
            Destroy(gameObject);
        }
        else
        {
            //fill fields
            s_instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    //window factory functions

    public static MessageWindow CreateAndShowMessageWindow(string text, bool bHasYes, bool bHasNo, UnityAction onYesPressed, UnityAction onNoPressed = null)
    {
        var message = Instantiate(WindowFactory.GetInstance().m_messagePrefab);
        // Initialize runs before Show in every factory method, so the window's buttons and data
        // are set when it appears.
        message.Initialize(text,bHasYes,bHasNo,onYesPressed, onNoPressed);
        message.Show();
        return message;
    }

    public static HintWindow CreateAndShowHintWindow(UnityAction onWatch, UnityAction onClose)
    {
        var window = Instantiate(WindowFactory.GetInstance().m_hintPrefab);
        window.Initialize(onWatch, onClose);
        window.Show();
        return window;
    }

    public static RateGameWindow CreateAndShowRateWindow()
    {
        var window = Instantiate(WindowFactory.GetInstance().m_ratePrefab);
        window.Initialize();
        window.Show();
        // The shown event for the rate prompt is reported by the factory, not by the window.
        MainAnalyticsService.StaticReportEvent("rateMessageShown");
        return window;
    }

    public static IAPWindow CreateAndShowIAPWindow(string strOrigin)
    {
        var window = Instantiate(WindowFactory.GetInstance().m_iapPrefab);
        window.Initialize(strOrigin);
        window.Show();
        return window;
    }

    public static LoadingWindow CreateAndShowLoadingWindow()
    {
        // The loading window gets no Initialize call; its timers start in its own Start.
        var window = Instantiate(WindowFactory.GetInstance().m_loadingPrefab);
        window.Show();
        return window;
    }

    public static UnlockPackageWindow CreateAndShowUnlockPackWindow(string iapProductID, UnityAction<Product> onPurchaseCompleted, UnityAction<Product, PurchaseFailureReason> onPurchaseFailed)
    {
        var window = Instantiate(WindowFactory.GetInstance().m_unlockPrefab);
        window.Initialize(iapProductID, onPurchaseCompleted, onPurchaseFailed);
        window.Show();
        return window;
    }

    public static CrossPromoWindow CreateAndShowCrossWindow(RemoteSingleCrossPromoData data)
    {

        // The cross-promo shown event is sent before the window is created, with the same
        // parameters that the window's click event uses.
        MainAnalyticsService.StaticReportEvent("crossSellShown", new AnalyticsParameter("crossSellIMG", data.m_strImageURL), new AnalyticsParameter("crossSellBundleID", data.m_strBundleID), new AnalyticsParameter("crossSellSource", "window"));
        var window = Instantiate(WindowFactory.GetInstance().m_crossPrefab);
        window.Initialize(data);
        window.Show();
        Debug.Log("SHOW CROSS PROMO WINDOW");
        return window;
    }

    public static GDPRTermsWindow CreateAndShowGDPPR(UnityAction onClose)
    {
        var window = Instantiate(WindowFactory.GetInstance().m_gdprPrefab);
        window.Initialize(onClose);
        window.Show();
        return window;
    }

    public static PuzzleWindow CreateAndShowPuzzle(HintPuzzleObject puzzle, UnityAction<bool> onClose)
    {
        var window = Instantiate(WindowFactory.GetInstance().m_puzzlePrefab);
        window.Initialize(puzzle, onClose);
        window.Show();
        return window;
    }
}
