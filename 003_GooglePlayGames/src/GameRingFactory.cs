/*
 * Central access point for ring building and config lookups. Awake publishes this instance through
 * GetInstance. Start caches GameManager's game config and copies tuning values from the ring
 * config asset into static fields of GameRingContainer and GameRingFormation. Methods that read
 * s_gameConfig, including the thresholds, colors and both CreateGameRingCut overloads, need Start
 * to have run first. The Create methods instantiate prefabs, and the sprite and color getters
 * forward to GameRingConfigContainer.
 */
using UnityEngine;

public class GameRingFactory : MonoBehaviour
{
    //Config should be here.
    public GameRingConfigContainer m_ringConfigContainer;

    [SerializeField]
    public GameRingFormation m_ringFormationPrefab;

    [SerializeField]
    public GameRingCut m_cutPrefab;

    [SerializeField]
    public GameConnection m_connectionPrefab;

    //Config
    static GameRingFactory s_instance;

    static GameConfig s_gameConfig;

    public static GameRingFactory GetInstance()
    {
        return s_instance;
    }

    void Awake()
    {
        // A later instance replaces the earlier one.
        s_instance = this;
    }
	
	void Start()
    {
        s_gameConfig = GameManager.GetInstance().m_gameConfig;
        GameRingContainer.s_purpleRingRotation = m_ringConfigContainer.m_fPurpleRingRotationSpeed;
        GameRingContainer.s_purpleRingRotationTime = m_ringConfigContainer.m_fPurpleRingRotationTime;
        GameRingFormation.s_greenRingRotationInfluence = m_ringConfigContainer.m_fGreenRingInfluenceRatio;
    }

    public GameRingFormation CreateRingFormation()
    {
        GameRingFormation ringFormation = Instantiate(m_ringFormationPrefab);
        
        //Set the position of the ring prefab randomly for now.
        ringFormation.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(200.00f,500.0f),UnityEngine.Random.Range(200.00f,1000.0f));
        return ringFormation;
    }

    public GameConnection CreateConnection()
    {
        return Instantiate(m_connectionPrefab);
    }

    public GameRingCut CreateGameRingCutAlreadyRot(GameObject ring,float fRotationSection)
    {
        
        // Builds the cut and slots it into the ring's place in the hierarchy, with the same
        // parent, sibling index and local position, then moves the ring under it, so turning the
        // cut turns the ring. A second cut lands under the first, leaving the ring beneath the
        // newest cut.
        GameRingCut cut = Instantiate(m_cutPrefab);

        cut.InitializeWithRotation(fRotationSection);
        
        int nSiblingIndex = ring.transform.GetSiblingIndex();
        Vector2 position = new Vector2(ring.transform.localPosition.x,ring.transform.localPosition.y);
        cut.transform.SetParent(ring.transform.parent);
        cut.transform.SetSiblingIndex(nSiblingIndex);
        cut.transform.localPosition = position;

        // SetParent with its default keeps the ring's world pose while it moves under the cut.
        ring.transform.SetParent(cut.transform);

        return cut;

    }

    public GameRingCut CreateGameRingCut(GameObject ring,float fRotationSection)
    {
        // Shifts the angle back by half the unfilled part of the circle: with m_fSectionFill 0.9,
        // that is (1 - 0.9) * 360 / 2 = 18 degrees.
        return CreateGameRingCutAlreadyRot(ring,fRotationSection - (1.0f - s_gameConfig.m_fSectionFill) * 360.0f / 2.0f);
    }

    public GameRingCut CreateGameRingCut(GameObject ring,GameRing.eCutPosition cutPosition)
    {
        // Evenly spaced angle for the position index: with 8 sections, eThreeOClockCut (2) gives
        // 90 degrees. It is negated with the half-gap added, then the float overload subtracts the
        // half-gap again, so with a 0.9 fill it becomes -(18 + 90) - 18 = -126.
        float fRotationSection = (360.0f * (byte)cutPosition)/(s_gameConfig.m_nNoOfRingSections);
    
        return CreateGameRingCut(ring,-((1.0f - s_gameConfig.m_fSectionFill) * 360.0f/2.0f+fRotationSection));
    }

    public float GetConnectionHeight()
    {
        // Read from LevelManagerInterface's config rather than the cached s_gameConfig.
        return LevelManagerInterface.GetInstance().m_gameConfig.m_fConnectionHeight;
    }

    public Sprite GetHintSprite(GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetHintRing(type);
    }

    public Sprite GetGlowSpriteForRing(GameRing.eRingSize size,GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetConfigForRing(type,size).m_litSkin;
    }

    public Sprite GetLockedSpriteForRing(GameRing.eRingSize size,GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetConfigForRing(type,size).m_lockedSkin;
    }

    public Sprite GetNormalSpriteForRing(GameRing.eRingSize size,GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetConfigForRing(type,size).m_lockedSkin;
    }
    public Color GetColorForRing(GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetColorForRing(type);
    }
    
    public float GetSnapThreshold()
    {
        return s_gameConfig.m_fSnapThresh;
    }

    public float GetLockThreshold()
    {
        return s_gameConfig.m_fLockThresh;
    }

    public Color GetConnectionLockedColor()
    {
        return s_gameConfig.m_connectionMadeColor;
    }
    public Color GetConnectionUnlockedColor()
    {
        return s_gameConfig.m_connectionColor;
    }
    public string GetRingFunctionalityString(GameRing.eRingTypes type)
    {
        return m_ringConfigContainer.GetDescription(type);
    }

}
