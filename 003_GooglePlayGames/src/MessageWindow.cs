/*
 * Message window whose yes and no buttons are either wired or deactivated by the flags passed to
 * Initialize. Each wired button hides the window and then runs its callback if one was given, so a
 * null callback just closes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class MessageWindow : WindowBasic
{
    public TextLocalization m_messageText;
    public ButtonBase m_closeButton;
    public ButtonBase m_yesButton;

    UnityAction m_onYesPressed;
    UnityAction m_onNoPressed;

    public void Initialize(string text, bool bHasYes, bool bHasNo, UnityAction yes, UnityAction no)
    {

        m_messageText.SetString(text);

        m_onYesPressed = yes;
        m_onNoPressed = no;
        if (bHasYes)
        {
            m_yesButton.Initialize(OnYesButton);
        }
        else
        {
            m_yesButton.gameObject.SetActive(false);
        }
        if (bHasNo)
        {
            // The no choice is bound to the close button.
            m_closeButton.Initialize(OnNoButton);
        }
        else
        {
            m_closeButton.gameObject.SetActive(false);
        }
    }

    void OnYesButton()
    {
        Hide();
        if (m_onYesPressed != null)
        {
            m_onYesPressed();
        }
    }

    void OnNoButton()
    {
        Hide();

        if (m_onNoPressed != null)
        {
            m_onNoPressed();
        }
    }
}
