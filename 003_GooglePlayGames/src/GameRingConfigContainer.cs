/*
 * Holds per-type ring art and tuning as an editor asset. The array defaults are sized from the
 * GameRing enum totals, 7 types and 4 sizes, and the getters index them by enum value.
 */
using UnityEngine;


[System.Serializable]
public class GameRingConfig
{
    public Sprite m_lockedSkin;
    public Sprite m_litSkin;
}

[CreateAssetMenu(fileName = "GameRingConfigContainer",menuName = "SylaNia/GameRingConfigContainer")]
public class GameRingConfigContainer : ScriptableObject
{
    public float m_fPurpleRingRotationSpeed;
    public float m_fGreenRingInfluenceRatio;
    public float m_fPurpleRingRotationTime;

    
    public Sprite m_starLitSprite;
    public Sprite m_starUnlitSprite;
    /// <summary>
    /// Default length 28, one entry per type and size pair.
    /// </summary>
    public GameRingConfig[] m_ringConfigSprites = new GameRingConfig[(byte)GameRing.eRingTypes.eRingTypeTotal * ((byte)GameRing.eRingSize.eRingSizeTotal)];
    public Color[] m_ringColor = new Color[(byte)GameRing.eRingTypes.eRingTypeTotal];
    public string[] m_functionalityIDs = new string[(byte)GameRing.eRingTypes.eRingTypeTotal];
    public Sprite[] m_hintSprites = new Sprite[(byte)GameRing.eRingTypes.eRingTypeTotal];

    public GameRingConfig GetConfigForRing(GameRing.eRingTypes type,GameRing.eRingSize size)
    {
        // Entries are grouped by type, with sizes reversed inside each group: type 2 with
        // eRingSmall (1) gives 2*4 + (3-1) = 10. An index outside the array returns null.
        int nIndex = (byte)type * ((byte)GameRing.eRingSize.eRingSizeTotal) + (((byte)GameRing.eRingSize.eRingSizeTotal-1) - (byte)size);
        if(nIndex < m_ringConfigSprites.Length && nIndex >= 0)
        {
            return m_ringConfigSprites[nIndex];
        }
        return null;
    }
    public Sprite GetHintRing(GameRing.eRingTypes type)
    {
        return m_hintSprites[(byte)type];
    }

    public Color GetColorForRing(GameRing.eRingTypes type)
    {
        return m_ringColor[((byte)type)];
    }

    public string GetDescription(GameRing.eRingTypes type)
    {
        return m_functionalityIDs[((byte)type)];
    }
}
