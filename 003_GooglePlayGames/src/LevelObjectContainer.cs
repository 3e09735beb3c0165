/*
 * A data asset for one package: level range, difficulty, unlock requirement, look and level list,
 * with a count of hint-reward levels refreshed whenever the asset is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "LevelObjectContainer", menuName = "SylaNia/LevelObjectContainer")]
public class LevelObjectContainer : ScriptableObject
{
    public int m_nStartLevelNo;
    public int m_nEndLevelNo;
    public int m_nDificulty;
    public int m_nRequirementToUnlock;

	public Sprite m_hpRing;
	public Color m_color;

	public bool m_bModified = false;

	int m_nNoOfHints = 0;

    public List<LevelObject> m_levelObjects;


	public void OnEnable ( )
	{
		// The count restarts from zero, so re-enabling doesn't add to the old total; null entries
		// are skipped.
		m_nNoOfHints = 0;
		for(int i = 0 ; i < m_levelObjects.Count ; i ++ )
		{
			if(m_levelObjects[i] != null && m_levelObjects[i].m_bHasHintReward )
			{
				m_nNoOfHints  ++;
			}
		}
	}

	// return the number of hints placed
	public int GetNoOfHintsInContainer ( )
	{
		return m_nNoOfHints;
	}

	// starting from a position returns the relative distance to a hint reward
	public int GetNextHintStartingFrom( int nLvlId )
	{
		// -1 means the start index is outside the list; -2 below means no reward from there on.
		if ( m_levelObjects.Count <= nLvlId || nLvlId < 0 ) return - 1;

		int nRelativeDist = 0;

		// Counts non-null levels from the start index inclusive, so a reward on the start level
		// returns 1. With 3 null, 4 plain and 5 a reward, starting at 3 returns 2.
		for (int i = nLvlId; i < m_levelObjects.Count; i ++ )
        {
            if (m_levelObjects[i] != null)
            {
                nRelativeDist++;
                if (m_levelObjects[i].m_bHasHintReward)
                {
                    return nRelativeDist;
                }
            }
        }

        return - 2;
	}
		
}
