/*
 * Holds serializable level data: ring formations of four tile slots each, the connections between
 * rings and the hint moves, plus flags for hints and hint rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelObject : ScriptableObject {

	public int m_levelSaveVersion;
	
	public bool m_bHasHintsEnabled = false;
	public bool m_bHasHintReward = false;
	public int m_nID;

	public GameRing.eRingTypes m_introducesRing = GameRing.eRingTypes.eRingTypeTotal; 

	public List<SerializedTileGroup> m_tiles;
	public List<ConnectionElement > m_connections;

	public List<SerializedMove > m_hints;
}

[System.Serializable]
public class SerializedTileGroup{ 
	public SerializedTileGroup(int id , Vector2 centerPosition ,float fStarScale = 1.0f)
	{
		m_nID = id;
		m_centerPosition = centerPosition;
		m_fStarScale = fStarScale;
	}
	public int m_nID;
	public Vector2 m_centerPosition;
	/// <summary>
	/// Each formation has four tile slots, and the editor fills one per ring.
	/// </summary>
	public SerializedTile[] m_tileArray = new SerializedTile[4];

	public float m_fStarScale = 1.0f; // stars on this tile area
}
	
[System.Serializable]
public class SerializedTile{

	public SerializedTile (byte type, bool bExists ,float fRotation,
	                      bool bRotateClockWise = false , List<float> cuts = null)
	{
		m_bExists = bExists;
		m_fRotation = fRotation;
		m_cuts = cuts;
		m_type = type;
		// The direction is stored as a byte: 1 for clockwise and 0 otherwise.
		m_bRotateClockWise = (byte)( bRotateClockWise ? 1 : 0 );
	}
	public float m_fRotation;
	/// <summary>
	/// One rotation per cut on this ring.
	/// </summary>
	public List<float> m_cuts ;
	public bool m_bExists ;

	public byte m_type;
	public byte m_bRotateClockWise  ;
	
}

[System.Serializable]
public class SerializedMove
{
	/// <summary>
	/// One hint step turns ring m_nRingIdx of formation m_nFormationIdx from the start rotation to
	/// the end rotation, with an alternative end rotation and a direction flag.
	/// </summary>
	public SerializedMove( int nFormationIDx , int nRingIDx , float fStartRot , float fEndRotation , 
	                      float fAlternativeEndRotation , bool bCounterClockwise)
	{
		m_fStartRotation = fStartRot ;
		m_fEndRotation = fEndRotation;
		m_nFormationIdx = nFormationIDx;
		m_nRingIdx = nRingIDx;
		m_fAlternativeEndRotation = fAlternativeEndRotation ;
		m_bCounterClockwise = bCounterClockwise;
	}


	public float m_fStartRotation;
	public float m_fEndRotation;
	public int m_nFormationIdx;
	public int m_nRingIdx;
	public bool  m_bCounterClockwise;


	public float m_fAlternativeEndRotation = InfinityUtils.UNINITIALIZED_FLOAT;

}
