/*
 * Keeps three sound flags, a master switch plus effects and music, and maps them onto one of four
 * AudioMixerSnapshots. The effects and music setters recompute the master switch as effects or
 * music. Every change restarts a coroutine that waits one frame before transitioning, so several
 * changes in one frame produce a single transition and a single OnChange call. Initialize loads
 * the saved flags in master, effects, music order.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

public class SoundController: MonoBehaviour
{
    public AudioMixerSnapshot m_both;
    public AudioMixerSnapshot m_sfx;
    public AudioMixerSnapshot m_music;
    public AudioMixerSnapshot m_none;
    public float m_fTransitionDuration = 0.1f;
    public UnityAction OnChange;

    private bool m_bSoundsEnabled = true;
    private bool m_bSFXEnabled = true;
    private bool m_bMusicEnabled = true;

    public enum SoundMode
    {
        Both = 0,
        SFX,
        Music,
        None
    }

    public void Initialize()
    {
        SetModeValue(SoundMode.Both,  GameManager.GetInstance().m_save.m_bSoundsOn);
        SetModeValue(SoundMode.SFX,   GameManager.GetInstance().m_save.m_bSFXOn);
        SetModeValue(SoundMode.Music, GameManager.GetInstance().m_save.m_bMusicOn);
    }

    public void SetModeValue(SoundMode mode, bool value)
    {
        switch (mode)
        {
            case SoundMode.Both:
                // Callers set this first, since the channel setters below overwrite the master
                // switch.
                soundsEnabled = value;
                break;
            case SoundMode.SFX:
                // Turning effects on while everything is off clears music first, so the result is
                // effects only. Setting music to false makes master false, then setting sfx to
                // true makes master true.
                if (value == true && soundsEnabled == false)
                {
                    musicEnabled = false;
                }
                sfxEnabled = value;
                break;
            case SoundMode.Music:
                if (value == true && soundsEnabled == false)
                {
                    sfxEnabled = false;
                }
                musicEnabled = value;
                break;
        }
    }

    public bool GetModeValue(SoundMode mode)
    {
        switch (mode)
        {
            case SoundMode.Both:
                return soundsEnabled;
            case SoundMode.SFX:
                return sfxEnabled && soundsEnabled;
            case SoundMode.Music:
                return musicEnabled && soundsEnabled;
        }
        // None, or any other value, reports false.
        return false;
    }

    public bool soundsEnabled
    {
        get
        {
            return m_bSoundsEnabled;
        }
        set
        {
            var bWasSoundsEnabled = m_bSoundsEnabled;
            m_bSoundsEnabled = value;
            // Switching master on while both channels are off re-enables both, so this path does
            // not leave master on with silence.
            if (bWasSoundsEnabled == false && value == true && m_bSFXEnabled == false && m_bMusicEnabled == false)
            {
                m_bSFXEnabled = m_bMusicEnabled = true;
            }
            Refresh();
        }
    }

    public bool sfxEnabled
    {
        get { return m_bSFXEnabled; }
        set
        {
            m_bSFXEnabled = value;
            // For example, with music off, turning effects off also turns master off.
            m_bSoundsEnabled = m_bSFXEnabled || m_bMusicEnabled;
            Refresh();
        }
    }

    public bool musicEnabled
    {
        get { return m_bMusicEnabled; }
        set
        {
            m_bMusicEnabled = value;
            m_bSoundsEnabled = m_bSFXEnabled || m_bMusicEnabled;
            Refresh();
        }
    }

    public void SetEnabled(bool sounds, bool sfx, bool music)
    {
        // Writes the flags as given, skipping the consistency rules of the setters.
        m_bSoundsEnabled = sounds;
        m_bSFXEnabled = sfx;
        m_bMusicEnabled = music;
        Refresh();
    }

    private void Refresh()
    {
        // RefreshCor is the only coroutine this class starts, so stopping all coroutines cancels a
        // pending refresh and keeps only the latest.
        StopAllCoroutines();
        StartCoroutine(RefreshCor());
    }

    private IEnumerator RefreshCor()
    {
        yield return null;

        if (m_bSoundsEnabled == true)
        {
            if (m_bSFXEnabled == true && m_bMusicEnabled == true)
            {
                m_both.TransitionTo(m_fTransitionDuration);
            }
            else if (m_bSFXEnabled == true && m_bMusicEnabled == false)
            {
                m_sfx.TransitionTo(m_fTransitionDuration);
            }
            else if (m_bSFXEnabled == false && m_bMusicEnabled == true)
            {
                m_music.TransitionTo(m_fTransitionDuration);
            }
            else
            {
                // Master on with both channels off still maps to the silent snapshot.
                m_none.TransitionTo(m_fTransitionDuration);
            }
        }
        else
        {
            m_none.TransitionTo(m_fTransitionDuration);
        }



        if (OnChange != null)
        {
            OnChange();
        }
    }
}
