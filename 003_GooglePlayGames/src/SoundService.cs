/*
 * Plays the game's audio through separate sources: looping music started by Initialize, one-shot
 * button clicks, a random win clip and a rotating-ring loop. ChooseRotatingRingSound picks the
 * ring loop and starts it muted. PlayRingSound and StopRingSound then fade it in and out, sharing
 * m_stopCoroutine so a stop in progress can be cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SoundService : MonoBehaviour
{
    public List<AudioClip> m_ringLoopSounds;
    public List<AudioClip> m_winSound;
    public AudioClip m_buttonSound;
    public AudioSource m_musicSource;
    public AudioSource m_ringSource;

    public AudioSource m_winSource;
    public AudioSource m_sfxSource;

    private IEnumerator m_stopCoroutine;

    // Called from gamemanager
    public void Initialize()
    {
        m_musicSource.Play();
    }

    public void PlayButtonClick()
    {     
        m_sfxSource.PlayOneShot(m_buttonSound);
    }

    public void PlayWinSound()
    {
        // An empty m_winSound makes Random.Range(0, 0) return 0, and the indexing then throws.
        m_winSource.clip = m_winSound[ Random.Range(0, m_winSound.Count) ];
        m_winSource.Play();
    }

    public void StopWinSound()
    {
        m_winSource.Stop();
    }

    public void ChooseRotatingRingSound(GameRing.eRingTypes type)
    {
        switch (type)
        {
            case GameRing.eRingTypes.eRingRotateAllSame:
            case GameRing.eRingTypes.eRingRotateAllSameButType:
                // The integer Random.Range excludes its maximum, so this picks index 2, 3 or 4.
                // Together the three ranges need at least 8 clips.
                m_ringSource.clip = m_ringLoopSounds[Random.Range(2, 5)];
                break;
            case GameRing.eRingTypes.eRingRotateTypeSame:
            case GameRing.eRingTypes.eRingRotateFormationOpposite:
            case GameRing.eRingTypes.eRingRotateFormationDifferent:
                m_ringSource.clip = m_ringLoopSounds[Random.Range(0,2)];
                break;
            case GameRing.eRingTypes.eRingRotateFormationSame:
            case GameRing.eRingTypes.eRingRotateTypeOpposite:
                m_ringSource.clip = m_ringLoopSounds[Random.Range(5,8)];
                break;
        }     
        // Ring types without a case keep the previous clip. Playback starts muted so the loop is
        // already running when it is faded in.
        m_ringSource.Play();
        m_ringSource.mute = true;
    }

    public void PlayRingSound()
    {
        m_ringSource.mute = false;

        // Cancelling a pending stop lets the fade resume from the current volume; otherwise it
        // starts from silence.
        if (m_stopCoroutine != null)
        {
            StopCoroutine(m_stopCoroutine);
            m_stopCoroutine = null;
        }
        else 
        {
            m_ringSource.volume = 0.0f;
        }

        m_ringSource.DOFade(0.1f, InfinityUtils.FADE_RING_SOUND_DURATION);
    }

    private IEnumerator StopRingSoundC()
    {
        if (m_ringSource.isPlaying == true)
        {
            m_ringSource.DOFade(0.0f, InfinityUtils.FADE_RING_SOUND_DURATION);
            yield return new WaitForSeconds(InfinityUtils.FADE_RING_SOUND_DURATION);
            m_ringSource.mute = true;
        }
        m_stopCoroutine = null;
    }

    public void StopRingSound()
    {       
        if (m_stopCoroutine == null)
        {
            m_stopCoroutine = StopRingSoundC();
            StartCoroutine(m_stopCoroutine);
        }
    }
}
