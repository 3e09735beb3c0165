/*
 * Holds the colors and ring sprites used to draw level buttons and their connections in the
 * selected, locked and unlocked states, as an asset created from the editor's asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "SylaNia/LevelConfig")]
public class LevelConfig : ScriptableObject 
{
    public Color m_levelSelectedColor;
    public Color m_levelLockedColor;
    public Color m_levelUnlockedColor;
    public Color m_lockedLevelNoColor;
    public Color m_unlockedLevelNoColor;
    public Color m_unlockedGlowColor;
    public Color m_lockedGlowColor;
    public Color m_selectedGlowColor;
    public Color m_unlockedConnColor;
    public Color m_lockedConnColor;
    public Sprite m_currentRingSprite;
    public Sprite m_unlockedRingSprite;
    public Sprite m_lockedRingSprite;
}
