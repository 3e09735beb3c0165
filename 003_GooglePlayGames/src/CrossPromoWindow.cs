/*
 * Shows one cross-promotion image with play and close buttons. The play button hides the window
 * and reports a click event carrying the image URL, the bundle ID and a "window" source. It then
 * opens the app URL and records the bundle ID as clicked in the player save.
 */
using UnityEngine.UI;

public class CrossPromoWindow:WindowBasic
{
    public Image m_crossPromoImage;

    public ButtonBase m_playButton;
    public ButtonBase m_closeButton;

    RemoteSingleCrossPromoData m_crossPromoData;

    PlayerSave m_playerSave;
    public void Initialize(RemoteSingleCrossPromoData data)
    {
        m_playButton.Initialize(OnPlayGame);
        m_closeButton.Initialize(OnClose);
        m_crossPromoData = data;
        m_playerSave = GameManager.GetInstance().m_save;

        m_crossPromoImage.sprite = data.m_sprite;
    }

    void OnClose()
    {
        Hide();
    }

    void OnPlayGame()
    {
        Hide();
        MainAnalyticsService.StaticReportEvent("crossSellClicked", new AnalyticsParameter("crossSellIMG", m_crossPromoData.m_strImageURL), new AnalyticsParameter("crossSellBundleID", m_crossPromoData.m_strBundleID), new AnalyticsParameter("crossSellSource", "window"));
        UnityEngine.Application.OpenURL(m_crossPromoData.m_strAppURL);
        m_playerSave.SetCrossPromoClicked(m_crossPromoData.m_strBundleID);
    }
}
