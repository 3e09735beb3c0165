/*
 * Editor controller that builds a level on the map view and captures it into a LevelObject. UI
 * callbacks add ring formations, connect two selected rings and begin hint capture.
 * PopulateScriptableObject then reads every formation, ring, cut, connection and hint back from
 * m_mapView into the object, and SaveAsset rebuilds that object from scratch.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TemplateEditorWrapper : LevelManagerInterface, IPointerUpHandler, IPointerDownHandler
{
	/// <summary>
	/// -1 in either slot means no ring is chosen; AddConnection needs both slots set.
	/// </summary>
	private Tuple<int,int> m_nSelectedRings;
    public const string TEMPLATES_LEVELS_DIR = "Assets/Resources/LevelTemplates/";
	private LevelObject m_level;
	private string m_fileName;
	private bool m_bCaptureHints = false;

    /// <summary>
    /// Written into every captured level as its save version.
    /// </summary>
    private int m_nLevelSaveVersion = 1;

	// ----------- Initialization Functions -------------

	protected override void OnAwake( )
	{		
		m_nSelectedRings = new Tuple<int, int>(-1, -1);
	}

	protected override void OnStart( )
	{	
		// The game config is prepared with the parent's RectTransform before the map is reset.
		m_gameConfig.OnGameStarted(gameObject.transform.parent.GetComponent<RectTransform > ());
		m_mapView.Reset();
	}
		
	// ------------------ UI Callbacks ------------------

	public void AddRingFormation()
	{
		m_mapView.AddRingFormation();
	}

	public void AddConnection ()
	{
		if (m_nSelectedRings.first != -1 && m_nSelectedRings.second != -1)
		{
			m_mapView.AddConnectionWithRingCuts(m_nSelectedRings.first, m_nSelectedRings.second);
			// The selection is cleared after connecting, so the next connection needs two fresh
			// picks.
			m_nSelectedRings.first = -1;
			m_nSelectedRings.second = -1;
		}
	}
	// ------------------- Map Creation -------------------

	public void OnPointerUp(PointerEventData eventData)
	{

	}

	public void OnPointerDown(PointerEventData eventData)
	{		
		for (int i = 0; i < m_mapView.GetRingsAvailable(); i++)
		{
			GameRingFormation formation = m_mapView.GetRingFormationAt(i);
			if (formation.IsSelected(eventData.pointerCurrentRaycast.gameObject))
			{
				if (m_nSelectedRings.first == -1)
				{
					m_nSelectedRings.first = i;
				}
				else
				{
					// A third pick replaces the second one.
					if (m_nSelectedRings.second != -1)
					{
						m_mapView.GetRingFormationAt(m_nSelectedRings.second).OnEditorDeselected();
					}
					m_nSelectedRings.second = i;
				}
				formation.OnEditorSelected();
			}
		}
	}

	public void Clear()
	{
		m_mapView.ClearMap();
	    // Clearing also turns off GameConfig.s_bLoadLevelEditor.
	    GameConfig.s_bLoadLevelEditor = false;
	}

	public void LoadLevelTemplate(string fileName)
	{
		m_level = LoadAsset(TEMPLATES_LEVELS_DIR + fileName + ".asset");
		Clear();
		for (int i = 0; i < m_level.m_tiles.Count; i++)
		{
			AddRingFormation();
			m_mapView.LoadFromTemplate(i, m_level.m_tiles[i]);
		}
	}

	// -------------------- Private - Level Save and Load ------------------

	private void PopulateScriptableObject( )
	{
		// set up scriptable object
		if (m_level == null)
		{
			// The object is created with empty lists the first time; later captures clear and
			// reuse it, so entries never accumulate.
			m_level = ScriptableObject.CreateInstance<LevelObject>();
			m_level.m_tiles = new System.Collections.Generic.List<SerializedTileGroup>();
			m_level.m_connections = new System.Collections.Generic.List<ConnectionElement>();
			m_level.m_hints = new System.Collections.Generic.List<SerializedMove>();
		}else 
		{
			m_level.m_tiles.Clear();
			m_level.m_connections.Clear();
			m_level.m_hints.Clear();
			m_level.m_nID = 0;
		}

		m_level.m_levelSaveVersion = m_nLevelSaveVersion;
		int nRingNo = m_mapView.GetRingsAvailable();
		for (int i = 0; i < nRingNo; i++)
		{
			GameRingFormation formation = m_mapView.GetRingFormationAt(i);
			// Each formation gets its index as id, its position and a random star scale between
			// 0.5 and 2.0.
			m_level.m_tiles.Add(new SerializedTileGroup(i , formation.GetPosition( ) , Random.Range(0.5f , 2.0f)));
			SerializedTile[] tiles = m_level.m_tiles[m_level.m_tiles.Count - 1].m_tileArray;
			for (int it = 0; it < formation.m_gameRings.Length; it++)
			{
				GameRing ring = formation.m_gameRings[ it].m_ring;
				// Inactive rings are saved with rotation 0 and m_bExists false, and the ring type
				// is stored as a byte.
				tiles[ it] = new SerializedTile((byte)ring.m_eType, ring.isActiveAndEnabled,
				                               ring.isActiveAndEnabled ? formation.m_gameRings[ it].GetRotation () : 0.0f,
				                               formation.m_gameRings[ it].m_bRotateClockWise);

				// Each tile gets a fresh cut list with one rotation per cut.
				tiles[ it].m_cuts = new List<float>();
				for (int j = 0; j < ring.m_cuts.Count; j++)
					tiles[ it].m_cuts.Add(ring.m_cuts[j].GetRotation());
			}
		}
		int nNoConnections = m_mapView.GetConnectionsAvailable () ;
		for ( int i = 0 ; i < nNoConnections ; i ++ )
		{
			GameConnection connection = m_mapView.GetGameConnection(i);
			// Stores the two ring ids the connection joins and its rotation.
			m_level.m_connections.Add ( new ConnectionElement ( connection.m_nRingIDLeft , connection.m_nRingIDRight , connection.GetRotation ( )));
		}

		m_level.m_hints.Clear();
		int nNoHints = m_mapView.GetHintsAvailable();
		for (int i = 0; i < nNoHints ; i ++ ) 
		{
			HintMove hint = m_mapView.GetHint(i);
			m_level.m_hints.Add(new SerializedMove ( hint.m_nRingFormationNo , hint.m_nRingNo , hint.m_fStartRotation , hint.m_fEndRotation , hint.m_fEndRotation2, hint.m_bCounterClockwise));
		}
	}

	private void SaveAsset(string filePath)
	{
        // unload the loaded asset so as not to overwrite
        Resources.UnloadAsset(m_level);
		// Dropping the reference after unloading makes PopulateScriptableObject build a new
		// instance instead of editing the loaded one.
		m_level = null; 
		PopulateScriptableObject();
		System.IO.File.WriteAllText(filePath, JsonUtility.ToJson(m_level));
	}

	private LevelObject LoadAsset(string filePath)
	{
		LevelObject level = ScriptableObject.CreateInstance<LevelObject>();
		JsonUtility.FromJsonOverwrite(System.IO.File.ReadAllText(filePath), level);
		return level;
	}

	public void SaveLevel(string fileName)
	{
		m_fileName = fileName;
		SaveAsset(LEVELS_DIR + fileName + ".asset");
	}

	public void LoadLevel(string fileName)
	{
		m_level = LoadAsset(LEVELS_DIR + fileName + ".asset");
		Clear();
		m_mapView.LoadLevel(m_level);
	}

	public void SaveLevelTemplate(string fileName)
	{
        m_fileName = fileName;
		SaveAsset(TEMPLATES_LEVELS_DIR + fileName + ".asset");
	}

	public void StartHintsCapture()
	{
		m_bCaptureHints = true;
		m_mapView.StartHintsCapture();
	}

	public void EndHintsCapture()
	{
		m_bCaptureHints = false;
		m_mapView.EndHintsCapture();
	}

	public void RefreshCuts()
	{
	}
}
