/*
 * Shows one ring as a tinted Image and keeps its cuts. Initialize sets the type, applies the
 * normal sprite and color, and asks GameRingFactory for one cut per given rotation, each shifted
 * by GameConfig.s_fCutRotateRatio. AddCut adds a single cut by position or angle through the
 * factory's offset-applying overloads. The three GoTo methods swap between normal, glow and locked
 * looks through the factory, and FadeOut tweens the image's alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameRing : MonoBehaviour
{
    public enum eRingTypes : byte
    {
        eRingRotateTypeSame = 0,    //RotateTypeSame
        eRingRotateFormationOpposite,   //RotatePairOpposite
        eRingRotateAllSame, //RotateGroupSame
        eRingRotateFormationSame,   //RotatePairSame
        eRingRotateFormationDifferent,  //RotatePairDifferent
        eRingRotateTypeOpposite,    //RotateTypeOpposite
        eRingRotateAllSameButType,  //RotateGroupSameButType
        eRingTypeTotal
    };
    /// <summary>
    /// Sizes index the sprite table in GameRingConfigContainer in reverse order, so eRingBig comes
    /// first within each type.
    /// </summary>
    public enum eRingSize : byte
    {
        eRingMicro = 0,
        eRingSmall,
        eRingMedium,
        eRingBig,
        eRingSizeTotal
    };
    /// <summary>
    /// The byte value is the section index that GameRingFactory turns into an angle.
    /// </summary>
    public enum eCutPosition : byte
    {
        eTwelveOClockCut = 0,
        eOneAndHalfOClockCut,
        eThreeOClockCut,
        eFourAndHalfOClockCut,
        eSixOClockCut,
        eSevenAndHalfOClockCut,
        eNineOClockCut,
        eTenAndAHalfCut,
        eNone
    };
    enum eRingState
    {
        eNone = 0,
        eNormalSTATE = 1,
        eLockedSTATE = 2,
        eGlowSTATE = 3
    };

    public eRingTypes m_eType;
    public eRingSize m_eSize;
    public List<GameRingCut> m_cuts = new List<GameRingCut>();

    Image m_sprite;

    /// <summary>
    /// Starts as eNone so the first GoTo call of any kind always applies its sprite.
    /// </summary>
    eRingState m_eState;



    void Awake()
    {
        m_sprite = GetComponent<Image>();
        m_eState = eRingState.eNone;
    }

    public void AddCut(eCutPosition postion)
    {
        GameRingCut cut = GameRingFactory.GetInstance().CreateGameRingCut(gameObject,postion);
        m_cuts.Add(cut);
    }
    
    public void AddCut(float fRotation)
    {
        GameRingCut cut = GameRingFactory.GetInstance().CreateGameRingCut(gameObject,fRotation);
        m_cuts.Add(cut);
    }
    
    public void Initialize(eRingTypes type,List<float> fRotation)
    {
        m_eType = type;
        OnSetType();
        for(int i=0;i<fRotation.Count;++i)
        {
            // Each call inserts the new cut between the ring and its current parent in the
            // hierarchy.
            GameRingCut cut = GameRingFactory.GetInstance().CreateGameRingCutAlreadyRot(gameObject,fRotation[i] + GameConfig.s_fCutRotateRatio);
            m_cuts.Add(cut);
        }
        m_eState = eRingState.eNormalSTATE;
    }
    public void OnSetType()
    {
        m_sprite.sprite = GameRingFactory.GetInstance().GetNormalSpriteForRing(m_eSize,m_eType);
        m_sprite.color = GameRingFactory.GetInstance().GetColorForRing(m_eType);
    }
    
    public void GoToGlowState()
    {
        // Repeated calls in the same state return early and skip the factory lookups.
        if(m_eState == eRingState.eGlowSTATE)
        {
            return;
        }
        m_sprite.sprite = GameRingFactory.GetInstance().GetGlowSpriteForRing(m_eSize,m_eType);
        m_sprite.color = Color.white;
        m_eState = eRingState.eGlowSTATE;

    }

    public void GoToNormalState()
    {
        if(m_eState == eRingState.eNormalSTATE)
        {
            return;
        }
        m_sprite.sprite = GameRingFactory.GetInstance().GetNormalSpriteForRing(m_eSize,m_eType);
        m_sprite.color = GameRingFactory.GetInstance().GetColorForRing(m_eType);
        m_eState = eRingState.eNormalSTATE;

    }

    public void GoToLockedtate()
    {
        if(m_eState == eRingState.eLockedSTATE)
        {
            return;
        }
        m_sprite.sprite = GameRingFactory.GetInstance().GetLockedSpriteForRing(m_eSize,m_eType);
        // Locked and glow looks are tinted white; only the normal look uses the type color.
        m_sprite.color = Color.white;
        m_eState = eRingState.eLockedSTATE;
    
    }

    public bool IsLocked()
    {
       return m_eState == eRingState.eLockedSTATE;
    }

    public void FadeOut(float duration,Ease ease,bool instantenous = false)
    {
         // Any running alpha tween is killed first so it cannot overwrite an instant fade.
         m_sprite.DOKill();
        if(instantenous)
        {
            Color color = m_sprite.color;
            color.a = 0.0f;
            m_sprite.color = color;
        }
        else
        {
            m_sprite.DOFade(0.0f, duration).SetEase(ease);
        }
    }
}
