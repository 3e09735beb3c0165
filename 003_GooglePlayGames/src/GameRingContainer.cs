/*
 * Drives one ring's rotation from touch input and decides when it rests on an allowed angle.
 * Initialize places the ring, creates its cuts, stores the callbacks and works out the valid
 * rotations: 0, plus 180 when the cuts pair off half a turn apart. It must run before Start, which
 * may already snap the ring. A press moves the ring into eMoving, where Update turns it each frame
 * by the pointer's angular change. Release rounds it to a section or snaps it to a valid rotation
 * and reports the correction. Other rings drive it through OnGoToSnapped and OnRotateSame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MoreMountains.NiceVibrations;


public class GameRingContainer : MonoBehaviour
{
    /// <summary>
    /// eLocked rings still respond to a press; OnRingTapped treats them like idle or snapped ones.
    /// </summary>
    enum eState
    {
        eIdle = 0,
        eMoving,
        eSnapped,
        eLocked
    };

    public GameRing m_ring;
    public GameRingInputHandler m_ringInput;
    public bool m_bRotateClockWise;
    /// <summary>
    /// Called from GoToSnapped, including from Start, so Initialize must set it first.
    /// </summary>
    public UnityEngine.Events.UnityAction m_onSnapped;

    /// <summary>
    /// Filled from the ring config by GameRingFactory.Start.
    /// </summary>
    public static float s_purpleRingRotation;
    public static float s_purpleRingRotationTime;
    
    float m_fStartRotation;
    float m_fTimer = 0.0f;

    eState m_eRingState;
    /// <summary>
    /// World position of the ring center, cached in Start; pointer directions are measured from it.
    /// </summary>
    Vector3 m_UIPosition;

    RectTransform m_rectTransform;
    UnityEngine.Events.UnityAction<Tuple<GameRing,float>> m_onRingRotating;
    UnityEngine.Events.UnityAction<Tuple<GameRing,float>> m_onRingRotationFinished;
    UnityEngine.Events.UnityAction<GameRingContainer> m_onRegisterMove;
    UnityEngine.Events.UnityAction m_unlockFormation;

    /// <summary>
    /// One shared object passed to the rotation callbacks. Its second field holds the last applied
    /// rotation delta, so listeners see it overwritten on later frames.
    /// </summary>
    Tuple<GameRing,float> m_args;
    
    /// <summary>
    /// Target angles in degrees; index 0 is always 0 and is the base for section rounding.
    /// </summary>
    List<float> m_validRotations = new List<float>();

    Vector3 m_previousMouseDir;

    bool m_bPlayingSound;

    public void Initialize(GameRing.eRingTypes type,List<float> fCutRotation,float fInitialRotation,bool bRotataeClockwise,UnityEngine.Events.UnityAction onSnap,UnityEngine.Events.UnityAction<Tuple<GameRing,float>> onRingRotating,UnityEngine.Events.UnityAction<Tuple<GameRing,float>> onRotationFinished,UnityEngine.Events.UnityAction<GameRingContainer> onRegisterMove,UnityEngine.Events.UnityAction unlockFormation)
    {


        GetComponent<RectTransform>().rotation = Quaternion.Euler(0.0f,0.0f,fInitialRotation);
        
        m_ring.Initialize(type,fCutRotation);

        m_bRotateClockWise = bRotataeClockwise;

        // Rebuilt on each call so repeated initialization keeps no stale targets.
        m_validRotations = new List<float>();
        m_validRotations.Add(0.0f);



        int no_of_cuts = m_ring.m_cuts.Count;
        if(no_of_cuts > 1)
        {
            List<float> fCuts = new List<float>();
            for(int i=0;i<no_of_cuts;++i)
            {
                // Angles are taken relative to fInitialRotation, so the pairing ignores where the
                // ring starts.
                fCuts.Add(m_ring.m_cuts[i].GetRotation()-fInitialRotation);
            }
            // Walks from the end, pairing each cut with an earlier one roughly half a turn away,
            // within 1 degree by the test below, tried in both orders. Each pair adds 180 and
            // drops both cuts. The first unpaired cut resets the list to just 0 and ends the
            // search, so 180 survives only when every cut has a partner. Four cuts forming two
            // pairs give 0, 180, 180.
            for(int i = fCuts.Count-1;i>=0;--i)
            {
                bool bRemoved = false;
                float f_i = fCuts[i];
                for(int j=i-1;j>=0;--j)
                {
                    float f_j = fCuts[j];
                    if(Mathf.Abs(180.0f - InfinityUtils.Trim(f_i) + f_j) <= 1.0f || Mathf.Abs(180.0f - InfinityUtils.Trim(f_j) + f_i) <= 1.0f)
                    {
                        m_validRotations.Add(180.0f);
                        bRemoved = true;
                        fCuts.RemoveAt(j);
                        // Removing index j, which lies below i, shifts f_i down one place.
                        --i;
                        break;
                    }
                }
                if(bRemoved)
                {
                    fCuts.Remove(f_i);
                }
                else
                {
                    if(m_validRotations.Count > 1)
                    {
                        m_validRotations.RemoveRange(1,m_validRotations.Count-1);
                    }
                    break;
                }
            }
        }
        m_onSnapped = onSnap;
        m_args = new Tuple<GameRing, float>(m_ring,0.0f);
        m_onRingRotating = onRingRotating;
        m_onRingRotationFinished = onRotationFinished;

        m_fStartRotation = fInitialRotation;
        m_onRegisterMove = onRegisterMove;
        m_unlockFormation = unlockFormation;

    }
    void Start()
    {
        // Update stays off until a press starts a drag.
        enabled = false;
        m_bRotateFromHalf = false;

        m_rectTransform = GetComponent<RectTransform>();
        m_UIPosition = transform.position;
        
        
        // A ring placed within the snap threshold of a valid angle starts snapped and fires
        // m_onSnapped right away.
        for(int i=0;i<m_validRotations.Count;++i)
        {
            float fValidRotation = m_validRotations[i] - m_rectTransform.eulerAngles.z;

            if(Mathf.Abs(fValidRotation) <= GameRingFactory.GetInstance().GetSnapThreshold())
            {
                GoToSnapped();
                return;
            }
        }
        m_ring.GoToNormalState();
    }



    public void GoToIdle()
    {
        m_eRingState = eState.eIdle;
        enabled = false;

        m_ring.GoToNormalState();
    }

    void GoToMoving()
    {
        m_ring.GoToGlowState();

        m_eRingState = eState.eMoving;

        GameManager.GetInstance().m_soundService.ChooseRotatingRingSound(m_ring.m_eType);
        //enable update
        enabled = true;

        // Rotation and pointer direction are recorded at the start of the drag; Update measures
        // each frame's turn against the previous direction.
        m_fStartRotation = GetRotation();
        // Resets the direction tally read by WasLastMovementClockwise.
        m_fClockWiseMovement = 0.0f;

        m_previousMouseDir = Input.mousePosition - m_UIPosition;


    }

    void GoToSnapped()
    {
        m_eRingState = eState.eSnapped;

        m_ring.GoToLockedtate();
        m_onSnapped();
    }
    /// <summary>
    /// Update is switched off here, and a later release is ignored because the state is no longer
    /// eMoving.
    /// </summary>
    public void GoToLocked()
    {
        m_ring.GoToLockedtate();

        m_eRingState = eState.eLocked;
        enabled = false;
    }
    
    /// <summary>
    /// Returns to eSnapped without firing m_onSnapped again.
    /// </summary>
    public void GoToUnlock()
    {
        m_eRingState = eState.eSnapped;
        
        enabled = false;

        m_ring.GoToNormalState();
    }
    
    float m_fClockWiseMovement = 0.0f;
    #region eventHandling

    bool m_bRotateFromHalf = false;

    /// <summary>
    /// bTap is true on press and false on release. A press in any resting state starts a drag, and
    /// a release matters only while moving. Each handled release ends by calling m_onRegisterMove.
    /// </summary>
    public void OnRingTapped(bool bTap)
    {
        switch(m_eRingState)
        {
            case eState.eIdle:
            case eState.eSnapped:
            case eState.eLocked:
            {
                if(bTap)
                {
                    GoToMoving();
                }

            }break;
            case eState.eMoving:
            {
                if(!bTap)
                {
                    if(m_bPlayingSound)
                    {
                        GameManager.GetInstance().m_soundService.StopRingSound();
                        m_bPlayingSound = false;
                    }

                    // Nearest section index: with a 45-degree section, a ring at 100 degrees gives
                    // round(2.22) = 2.
                    float fRotationRatio = m_rectTransform.eulerAngles.z / GameConfig.s_fSectionAngle;

                    fRotationRatio = Mathf.Round(fRotationRatio);


                    if(!m_bRotateFromHalf)
                    {
                        // Snapping to a valid angle wins. The ring is turned exactly onto it and
                        // the correction is reported before GoToSnapped.
                        for(int i=0;i<m_validRotations.Count;++i)
                        {
                            float fValidRotation = m_validRotations[i] - m_rectTransform.eulerAngles.z;

                            if(Mathf.Abs(fValidRotation) <= GameRingFactory.GetInstance().GetSnapThreshold())
                            {
                                m_rectTransform.Rotate(0.0f,0.0f,fValidRotation);

                                m_args.second = fValidRotation;
                                //call some event that says this ring got rotated.
                                m_onRingRotationFinished(m_args);
                                GoToSnapped();
                                break;
                            }
                            else if(i == m_validRotations.Count-1)
                            {
                                // Only after every valid angle has missed is the ring rounded to
                                // the nearest section; in the example above it turns by 90 - 100 =
                                // -10 degrees. It then counts as snapped only if it lands within
                                // the threshold of 0.
                                float fSectionRotation = m_validRotations[0] + fRotationRatio * GameConfig.s_fSectionAngle - m_rectTransform.eulerAngles.z;

                                if(m_bRotateFromHalf)
                                {
                                    fSectionRotation -= GameConfig.s_fHalfSectionAngle;
                                }

                                m_args.second = fSectionRotation;

                                m_rectTransform.Rotate(0.0f,0.0f,fSectionRotation);

                                fValidRotation = m_validRotations[0] - m_rectTransform.eulerAngles.z;
                                if(!m_bRotateFromHalf)
                                {
                                    if(Mathf.Abs(fValidRotation) <= GameRingFactory.GetInstance().GetSnapThreshold())
                                    {
                                        GoToSnapped();
                                    }
                                    else
                                    {
                                        GoToIdle();
                                    }
                                }
                                else
                                {
                                    GoToIdle();
                                }

                                m_onRingRotationFinished(m_args);
                            }
                        }
                    }
                    else
                    {
                        // Half-offset rings round to the nearest section and then back off half a
                        // section. With 45-degree sections, 70 degrees gives 90 - 70 - 22.5 =
                        // -2.5, resting at 67.5, and such rings always end idle.
                        float fSectionRotation = m_validRotations[0] + fRotationRatio * GameConfig.s_fSectionAngle - m_rectTransform.eulerAngles.z;

                        if(m_bRotateFromHalf)
                        {
                            fSectionRotation -= GameConfig.s_fHalfSectionAngle;
                        }

                        m_args.second = fSectionRotation;

                        m_rectTransform.Rotate(0.0f,0.0f,fSectionRotation);

                        float fValidRotation = m_validRotations[0] - m_rectTransform.eulerAngles.z;
                        if(!m_bRotateFromHalf)
                        {
                            if(Mathf.Abs(fValidRotation) <= GameRingFactory.GetInstance().GetSnapThreshold())
                            {
                                GoToSnapped();
                            }
                            else
                            {
                                GoToIdle();
                            }
                        }
                        else
                        {
                            GoToIdle();
                        }
                        m_onRingRotationFinished(m_args);

                    }
                        
                    m_onRegisterMove(this);

                }
            }break;
        }
    }

    /// <summary>
    /// Mirrors another ring's turn here by rotating this ring by fAngle and then settling it. With
    /// bOpposite it snaps to a valid angle within the snap threshold or else rounds to a section.
    /// Otherwise it snaps only within a fixed 2 degrees; if nothing matches, the state is kept even
    /// though the look was reset to normal.
    /// </summary>
    public void OnGoToSnapped(float fAngle,bool bOpposite = false,bool bDifferentAngle = false)
    {
        m_ring.GoToNormalState();
        float fThreshold = GameRingFactory.GetInstance().GetSnapThreshold();
        if(bOpposite)
        {
            m_rectTransform.Rotate(0.0f,0.0f,fAngle);
            
            float fRotationRatio = m_rectTransform.eulerAngles.z / GameConfig.s_fSectionAngle;

            fRotationRatio = Mathf.Round(fRotationRatio);

            for(int i=0;i<m_validRotations.Count;++i)
            {
                float fValidRotation = m_validRotations[i] - m_rectTransform.eulerAngles.z;
     
                // For half-offset rings the valid angles are compared half a section further on.
                if(m_bRotateFromHalf)
                {
                    fValidRotation += GameConfig.s_fHalfSectionAngle;
                }
            
                if(Mathf.Abs(fValidRotation) <= fThreshold)
                {
                    m_rectTransform.Rotate(0.0f,0.0f,fValidRotation);
                    GoToSnapped();
                    break;
                }
                else if(i == m_validRotations.Count-1)
                {
                    float fSectionRotation = m_validRotations[0] + fRotationRatio * GameConfig.s_fSectionAngle - m_rectTransform.eulerAngles.z;

                    if(m_bRotateFromHalf)
                    {
                        fSectionRotation -= GameConfig.s_fHalfSectionAngle;
                    }


                    m_rectTransform.Rotate(0.0f,0.0f,fSectionRotation);

                    fValidRotation = m_validRotations[0] - m_rectTransform.eulerAngles.z;
                    // Besides the raw difference, a difference passed through InfinityUtils.Trim
                    // that falls within the threshold also counts as snapped.
                    if( Mathf.Abs(fValidRotation) <= fThreshold 
                     || InfinityUtils.Trim(fValidRotation) <= fThreshold)
                    {
                        GoToSnapped();
                    }
                    else
                    {
                        GoToIdle();
                    }
                }
            }
        }
        else
        {

            m_rectTransform.Rotate(0.0f,0.0f,fAngle);

            if(bDifferentAngle)
            {
                float fRotationRatio = m_rectTransform.eulerAngles.z / GameConfig.s_fSectionAngle;
                // Casting to int truncates to the section start at or below the angle. At 67.5
                // with 45-degree sections, 1.5 becomes 1 and the start is 45; 67.5 - 45 - 22.5 = 0
                // then marks the ring as resting halfway, within 0.1 degrees.
                float fSectionRotation = ((int)fRotationRatio) * GameConfig.s_fSectionAngle;

                m_bRotateFromHalf = Mathf.Abs(m_rectTransform.eulerAngles.z - fSectionRotation - GameConfig.s_fHalfSectionAngle) <= 0.1f;

            }
            
            for(int i=0;i<m_validRotations.Count;++i)
            {
                float fValidRotation = m_validRotations[i] - m_rectTransform.eulerAngles.z;

                if(m_bRotateFromHalf)
                {
                    // Half-offset rings never snap here.
                    continue;
                }
                else if(Mathf.Abs(fValidRotation) <= 2.0f)
                {
                    m_rectTransform.Rotate(0.0f,0.0f,fValidRotation);
                    GoToSnapped();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Applies a turn imposed from outside: the ring becomes idle, is rotated, and its look is
    /// refreshed by CheckRingLockedWhileMoving without glow or vibration.
    /// </summary>
    public void OnRotateSame(float fAngle)
    {
        switch(m_eRingState)
        {
            case eState.eSnapped:
            {
                m_ring.GoToNormalState();
            }break;
        }
        m_eRingState = eState.eIdle;
        m_rectTransform.Rotate(0.0f,0.0f,fAngle);
        CheckRingLockedWhileMoving();
    }

    /// <summary>
    /// Changes only the look, not m_eRingState. Within the lock threshold of any valid angle,
    /// measured raw or through InfinityUtils.Trim, the ring shows locked. With bHaptic set it
    /// vibrates once on entering that look; otherwise the ring glows or shows normal. Half-offset
    /// rings never show locked here.
    /// </summary>
    void CheckRingLockedWhileMoving(bool bGlow = false,bool bHaptic = false)
    {
        if(!m_bRotateFromHalf)
        {
            for(int i=0;i<m_validRotations.Count;++i)
            {   
                if(Mathf.Abs(m_rectTransform.eulerAngles.z - m_validRotations[i]) <= GameRingFactory.GetInstance().GetLockThreshold()
                || InfinityUtils.Trim(m_validRotations[i] - m_rectTransform.eulerAngles.z) <= GameRingFactory.GetInstance().GetLockThreshold())
                {
                    if(bHaptic && !m_ring.IsLocked())
                    {
                        MMVibrationManager.Haptic(HapticTypes.LightImpact);
                    }
                    m_ring.GoToLockedtate();
                    return;
                }
            }
        }
        
        if(bGlow)
        {
            m_ring.GoToGlowState();
        }
        else
        {
            m_ring.GoToNormalState();
        }
    }

    #endregion



    void Update()
    {
        switch(m_eRingState)
        {
            case eState.eMoving:
            {
                //make object follow touch.
                Vector3 mouse = Input.mousePosition - m_UIPosition;
                float fPreviousRotation = m_args.second;
                // This frame's rotation is the angle between the current and previous pointer
                // directions from the ring center.
                m_args.second = InfinityUtils.GetAngleBetween(mouse,m_previousMouseDir);

                if(fPreviousRotation != m_args.second)
                {
                    // Values under 180 are subtracted from the tally, and larger ones add 360
                    // minus the value; a non-negative total makes WasLastMovementClockwise return
                    // true.
                    if(m_args.second < 180.0f)
                    {
                        m_fClockWiseMovement -= m_args.second;
                    }
                    else
                    {
                        m_fClockWiseMovement += 360.0f-m_args.second;
                    }
                }

                m_rectTransform.Rotate(0.0f,0.0f,m_args.second);
                m_onRingRotating(m_args);
                
                CheckRingLockedWhileMoving(true,true);
                // Stored after use so the next frame measures only new movement.
                m_previousMouseDir = mouse;

                // The sound starts above 0.5 degrees per frame and stops below 0.1. Between those
                // values it keeps its current state, so small jitter does not toggle it.
                if(m_bPlayingSound)
                {
                    if(Mathf.Abs(m_args.second) < 0.1f)
                    {
                        GameManager.GetInstance().m_soundService.StopRingSound();
                        m_bPlayingSound = false;
                    }
                }
                else
                {
                    if(Mathf.Abs(m_args.second) > 0.5f)
                    {
                        GameManager.GetInstance().m_soundService.PlayRingSound();
                        m_bPlayingSound = true;

                    }
                }

            }break;
        }
    }
    public float GetRotation()
    {
        return m_rectTransform.eulerAngles.z;
    }
    public bool IsSnapped()
    {
        return m_eRingState == eState.eSnapped;
    }
    public float GetRingRadius()
    {
        return m_ringInput.GetRingRadius();
    }

    public float GetStartRotation()
    {
        return m_fStartRotation;
    }

    public void HideOnHint()
    {
        m_ring.gameObject.SetActive(false);
    }
    public void ShowAfterHint()
    {
        m_ring.gameObject.SetActive(true);
    }
    public void FadeOut(float duration,Ease ease,bool instantenous = false)
    {
        m_ring.FadeOut(duration,ease,instantenous);
    }

    /// <summary>
    /// Also true when no movement has been counted since the last press, because the tally starts
    /// at 0.
    /// </summary>
    public bool WasLastMovementClockwise()
    {
        return m_fClockWiseMovement >= 0.0f;
    }
}
