/*
 * Consent window for the terms and privacy texts: two buttons open the fixed links in the browser.
 * Accept or reject writes the consent flags into the shared save, hides the window and then runs
 * the callback given to Initialize. That callback must be set before either choice is pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class GDPRTermsWindow: WindowBasic
{

    public string TERMS_LINK = "https://www.gamestudio.example/tos/";
    public string PRIVACY_LINK = "https://www.gamestudio.example/privacy-policy/";

    public TextLocalization m_title;
    public TextLocalization m_descr;
    public ButtonBase m_termsLink;
    public ButtonBase m_privacyLink;
    public ButtonBase m_accept;
    public ButtonText m_reject;

    UnityAction m_onEnd;

    public void Initialize(UnityAction onEnd)
    {
        m_onEnd = onEnd;
        m_termsLink.Initialize(OnTermsPressed);
        m_privacyLink.Initialize(OnPrivacyPressed);

        m_accept.Initialize(OnAccept);
        m_reject.Initialize(OnReject);
    }
    void OnTermsPressed()
    {
        Application.OpenURL(TERMS_LINK);
    }

    void OnPrivacyPressed()
    {
        Application.OpenURL(PRIVACY_LINK);
    }

    void OnAccept()
    {
        GameManager.GetInstance().m_save.m_bIsGDPRAccepted = true;
        GameManager.GetInstance().m_save.m_bIsGDPRShown = true;
        Hide();
        m_onEnd();
    }

    void OnReject()
    {
        // Reject marks the prompt as shown but leaves m_bIsGDPRAccepted untouched, so it keeps
        // whatever value the save already held.
        GameManager.GetInstance().m_save.m_bIsGDPRShown = true;
        Hide();
        m_onEnd();
    }

    void OnClose()
    {
        Hide();
        m_onEnd();
    }
}
