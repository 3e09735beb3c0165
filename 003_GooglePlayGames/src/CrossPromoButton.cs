/*
 * Menu button that shows a cross-promotion image and opens the promotion's app URL when clicked.
 * Show displays it only when the promotion model allows the mini slot and the mini sprite is
 * loaded, and it reports a shown event each time it does. Otherwise the button keeps whatever
 * hidden state it already had. A click reports an analytics event, opens the URL and records the
 * promoted bundle ID in the save data.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CrossPromoButton : GameMenuButton
{
    private CrossPromoModel m_crossPromo;

    private PlayerSave m_saveData;

    public override void Initialize(UnityAction onclick)
    {
        base.Initialize(onclick);

        // Both references come from the game manager singleton, so that singleton must exist
        // before Initialize runs.
        m_saveData = GameManager.GetInstance().m_save;
        m_crossPromo = GameManager.GetInstance().m_crossPromo;
    }

    public override void Show()
    {
        if (m_crossPromo.CanShowMini() == true)
        {
            // Without a loaded mini sprite nothing is shown, even if the slot is allowed.
            if (m_crossPromo.GetCrossPromoData().m_miniSprite != null)
            {
                m_image.sprite = m_crossPromo.GetCrossPromoData().m_miniSprite;
                MainAnalyticsService.StaticReportEvent("crossSellShown", new AnalyticsParameter[]{new AnalyticsParameter("crossSellIMG", m_crossPromo.GetCrossPromoData().m_strMiniImageURL),
                                                                                                  new AnalyticsParameter("crossSellBundleID", m_crossPromo.GetCrossPromoData().m_strBundleID),
                                                                                                  new AnalyticsParameter("crossSellSource", "mini")});
                base.Show();
            }
        }
    }

    public override void Hide()
    {      
        base.Hide();
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (m_button.interactable == true)
        {
            MainAnalyticsService.StaticReportEvent("crossSellClicked", new AnalyticsParameter[]{new AnalyticsParameter("crossSellIMG", m_crossPromo.GetCrossPromoData().m_strMiniImageURL),
                                                                                                new AnalyticsParameter("crossSellBundleID", m_crossPromo.GetCrossPromoData().m_strBundleID),
                                                                                                new AnalyticsParameter("crossSellSource", "mini")});
            Application.OpenURL(m_crossPromo.GetCrossPromoData().m_strAppURL);
            m_saveData.SetCrossPromoClicked(m_crossPromo.GetCrossPromoData().m_strBundleID);
        }
    }
}
