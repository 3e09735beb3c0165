/*
 * Runs an in-game overlay menu made of a backdrop image and a set of menu buttons for rating,
 * purchase, quit, social-page, sound and leaderboard actions. Initialize wires each button's
 * callback and hides everything at once. Show fades the backdrop to m_fMenuOpenedAlpha and slides
 * the buttons in, while Hide fades and slides them out. The menu closes from the menu button or
 * from a press on the backdrop itself, and Close then calls the callback given to Initialize.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameMenuController : MonoBehaviour, IPointerDownHandler
{
    private Image m_image;
    public  float m_fMenuOpenedAlpha;

    public  Button m_menuButton;

    public  GameMenuButton m_facebookButton;
    public  GameMenuButton m_instagramButton;
    public  GameMenuButton m_backButton;
    public  GameMenuButton m_soundButton;
    public  GameMenuButton m_rateButton;
    public  NoAdsButton    m_noAdsButton;
    public  GameMenuButton m_leaderBoardButtonAndroid;
    public  GameMenuButton m_playGamesButton;
    public  GameMenuButton m_leaderBoardButtonIOS;
    public  GameMenuButton m_restoreButton;
    public  CrossPromoButton m_miniCrossPromoButton;
    public  LevelNumber    m_levelNo;

    private bool           m_bEnabled;

    private UnityAction m_onMenuClosed;

    void Awake()
    {
        // Fetched in Awake so the backdrop image exists before Initialize, Show or HideImediate
        // use it.
        m_image = GetComponent<Image>();
    }

    public void Initialize(UnityAction onClose)
    {
        m_onMenuClosed = onClose;

        m_menuButton.onClick.AddListener(Close);

        m_levelNo.Initialize();
        m_rateButton.Initialize(RateGameShow);
        // The purchase window opens with the origin "clicked" through the IAPShow overload.
        m_noAdsButton.Initialize(IAPShow);
        m_backButton.Initialize(OnBackPressed);
        m_facebookButton.Initialize(FacebookClicked);
        m_instagramButton.Initialize(InstagramClicked);

        // These buttons get no callback, so any behaviour they have comes from their own OnClick
        // overrides.
        m_soundButton.Initialize(null);
        m_leaderBoardButtonAndroid.Initialize(null);
        m_playGamesButton.Initialize(null);
        m_miniCrossPromoButton.Initialize(null);

        // Starts hidden, which also turns off the backdrop's raycast target so it ignores presses
        // until Show.
        HideImediate(); 
    }


    public void Show()
    {       
        // Enabling raycasts lets the backdrop receive OnPointerDown, so a press outside the
        // buttons closes the menu.
        m_image.raycastTarget = true;

        m_image.DOKill();
        m_image.DOFade(m_fMenuOpenedAlpha, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutCubic);

        m_instagramButton        .Show();
        m_noAdsButton            .Show();
        m_soundButton            .Show();
        m_facebookButton         .Show();
        m_rateButton             .Show();
        m_backButton             .Show();        
        m_leaderBoardButtonAndroid.Show();
        m_playGamesButton        .Show();
        m_levelNo.               Show();
        m_miniCrossPromoButton. Show();
        // The menu button triggers Close, so it is shown only while the menu is open.
        m_menuButton.            gameObject.SetActive(true);
    }

    public void HideImediate()
    {
        // A zero-duration fade sets the backdrop alpha to 0 immediately.
        m_image.DOFade(0, 0.0f).SetEase(Ease.Flash);

        m_facebookButton         .HideImediate();
        m_instagramButton        .HideImediate();
        m_backButton             .HideImediate();
        m_soundButton            .HideImediate();
        m_rateButton             .HideImediate();
        m_noAdsButton            .HideImediate();
        m_leaderBoardButtonAndroid.HideImediate();
        m_playGamesButton        .HideImediate();
        m_levelNo                .HideImediate();
        m_miniCrossPromoButton.  HideImediate();
        m_menuButton             .gameObject.SetActive(false);
        m_bEnabled               = false;
        m_image                  .raycastTarget = false;
    }

    public void Hide()
    {
        m_image.DOKill();
        m_image.DOFade(0, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InCubic);

        m_facebookButton         .Hide();
        m_instagramButton        .Hide();
        m_backButton             .Hide();
        m_soundButton            .Hide();
        m_rateButton             .Hide();
        m_noAdsButton            .Hide();
        m_leaderBoardButtonAndroid.Hide();
        m_playGamesButton        .Hide();
        m_levelNo                .Hide();
        m_miniCrossPromoButton.  Hide();
        m_menuButton.            gameObject.SetActive(false);
    }


    public void OnPurchaseCompleted()
    {
        m_noAdsButton.CheckDisableButton();
    }


    private void Close()
    {
        m_bEnabled = false;
        m_image.raycastTarget = false;
        Hide();
        // Invoked with no null check, so Initialize must receive a non-null onClose.
        m_onMenuClosed();
    }


    public void OnPointerDown(PointerEventData eventData) 
    {
        Close();
        // The click sound plays after closing, on every backdrop press.
        GameManager.GetInstance().m_soundService.PlayButtonClick();
    }

    private void RateGameShow()
    {
        WindowFactory.CreateAndShowRateWindow();
    }

    private void IAPShow()
    {
        IAPShow("clicked");
    }

    private void IAPShow(string origin)
    {
        WindowFactory.CreateAndShowIAPWindow(origin);
    }

    private void OnBackPressed()
    {
        // BackToLevelMenu is handed to the message window as its callback, so leaving the level
        // waits on that window.
        WindowFactory.CreateAndShowMessageWindow("QUIT_MESSAGE", true, true, BackToLevelMenu, null);
    }

    private void BackToLevelMenu()
    {
        GameManager.GetInstance().GoBackToLevelMenu();
    }

    private void FacebookClicked()
    {
        // Opens the page in the installed app when its package is present, otherwise in the
        // browser, and reports which mode was used.
        if (InfinityUtils.IsAppInstalled("com.facebook.katana") == true)
        {
            // Open FB page
            Application.OpenURL("fb://page/000000000000000");
            MainAnalyticsService.StaticReportEvent("facebookIconClicked", "facebookOpenMode", "application");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/examplestudio");
            MainAnalyticsService.StaticReportEvent("facebookIconClicked", "facebookOpenMode", "browser");
        }
    }

    private void InstagramClicked()
    {
        // Makes the same app-or-browser choice as FacebookClicked, with its own analytics event.
        if (InfinityUtils.IsAppInstalled("com.instagram.android") == true)
        {
            Application.OpenURL("instagram://user?username=examplestudio");
            MainAnalyticsService.StaticReportEvent("instagramIconClicked", "instagramOpenMode", "application");
        }
        else
        {
            Application.OpenURL("https://www.instagram.com/examplestudio");
            MainAnalyticsService.StaticReportEvent("instagramIconClicked", "instagramOpenMode", "browser");
          
        }
    }
}
