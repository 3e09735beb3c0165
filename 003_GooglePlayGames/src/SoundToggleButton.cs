/*
 * Menu button that cycles the sound setting through both, effects only, music only and off,
 * updating its sprite, the save data and the SoundController on each click. Initialize derives the
 * starting mode from the controller's current flags.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SoundToggleButton : GameMenuButton 
{
    public Sprite m_offSprite;
    public Sprite m_bothOnSprite;
    public Sprite m_musicOnSprite;
    public Sprite m_sfxOnSprite;

    public SoundController.SoundMode m_soundMode;

    public override void Initialize(UnityAction onClick)
    {
        base.Initialize(onClick);
      
        // Checked in this order: master off means None; otherwise music off means SFX only, and
        // effects off means Music only.
        if (GameManager.GetInstance().m_soundController.GetModeValue(SoundController.SoundMode.Both) == false)
        {
            m_soundMode = SoundController.SoundMode.None;
            m_image.sprite = m_offSprite;
        }
        else if (GameManager.GetInstance().m_soundController.GetModeValue(SoundController.SoundMode.Music) == false)
        {
            m_soundMode = SoundController.SoundMode.SFX;
            m_image.sprite = m_sfxOnSprite;
        }
        else if (GameManager.GetInstance().m_soundController.GetModeValue(SoundController.SoundMode.SFX) == false)
        {
            m_soundMode = SoundController.SoundMode.Music;
            m_image.sprite = m_musicOnSprite;
        }
        else
        {
            m_soundMode = SoundController.SoundMode.Both;
            m_image.sprite = m_bothOnSprite;
        }
    }

    protected override void OnClick() 
    {     
        // Steps through the enum order and wraps after None. For example, None (3) + 1 = 4, which
        // equals the count of four names, so the mode returns to Both.
        m_soundMode = m_soundMode + 1;
        if ((int)m_soundMode >= Enum.GetNames(typeof(SoundController.SoundMode)).Length)
        {
            m_soundMode = SoundController.SoundMode.Both;
        }

        UpdateSoundState();

        base.OnClick();
    }

    private void UpdateSoundState()
    {
        bool sfx   = false;
        bool music = false;
        // Master is passed as true in every mode. For None, the SFX and Music calls that follow
        // turn it off again, because each channel setter recomputes master as effects or music.
        bool both  = true;

        switch (m_soundMode)
        {
            case SoundController.SoundMode.Both:
                m_image.sprite = m_bothOnSprite;
                sfx   = true;
                music = true;
                both  = true;
                break;
            case SoundController.SoundMode.SFX:
                m_image.sprite = m_sfxOnSprite;
                sfx   = true;
                music = false;
                both  = true;
                break;
            case SoundController.SoundMode.Music:
                m_image.sprite = m_musicOnSprite;
                sfx   = false;
                music = true;
                both  = true;
                break;
            case SoundController.SoundMode.None:
                m_image.sprite = m_offSprite;
                sfx   = false;
                music = false;
                both  = true;
                break;
        }

        GameManager.GetInstance().m_save   .m_bSoundsOn = both;
        GameManager.GetInstance().m_save   .m_bSFXOn    = sfx;
        GameManager.GetInstance().m_save   .m_bMusicOn  = music;

        // Both goes first so that the two channel calls, which recompute master, decide the final
        // state. For example, SFX mode ends with master true, effects true and music false.
        GameManager.GetInstance().m_soundController.SetModeValue(SoundController.SoundMode.Both,  both);
        GameManager.GetInstance().m_soundController.SetModeValue(SoundController.SoundMode.SFX,   sfx);
        GameManager.GetInstance().m_soundController.SetModeValue(SoundController.SoundMode.Music, music);
    }
}
