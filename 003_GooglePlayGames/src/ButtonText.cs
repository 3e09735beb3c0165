/*
 * Text button that turns off the spin animation and uses the milder 1.10x press instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonText : ButtonBase 
{
    public Text m_text;

    public override void Initialize(UnityAction onclick) 
    {
        base.Initialize(onclick);

        m_bPlayPressedAnim = false;
    }
}
