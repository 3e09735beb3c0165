/*
 * Builds and runs the ring puzzle board: it creates formations and connections from a level, picks
 * the formation nearest a touch, and routes presses and releases to it through a small state
 * machine. Rotations reported by a formation are forwarded to the others and recorded in a
 * HintModel. The model's static notifications switch the board between normal play and hint mode
 * and place the hint highlight and hand. When a formation locks, connections between locked
 * formations complete, and once every formation is locked the won callback fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MapView : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IBeginDragHandler
{
	/// <summary>
	/// eSelected and eHintsSelected hold while a ring is dragged; release returns to eIdle or
	/// eHints.
	/// </summary>
	private enum eState
	{
		eNotInitialized = 0,
		eIdle,
		eSelected,
		eHintsSelected,
		eHints,
		eGameEnded,
        eMapEditor
	}

	public List<GameRingFormation> m_rings = new List<GameRingFormation>();
	public List<GameConnection> m_gameConnections = new List<GameConnection>();
	public HintModel m_hintModel;
	public float m_fScaledDownSize;
	public float m_fNormalSize;
	public Transform m_transform;
	public GameObject m_handTutorialPrefab;

	private UnityAction m_onGameplayWon;
	private int m_nSelectedID;
	/// <summary>
	/// Converts ring sizes into screen units for touch tests; Initialize sets it from the board and
	/// canvas scales.
	/// </summary>
	private float m_fRatioMultiplier = 1.0f;
	/// <summary>
	/// A formation is picked only when the touch lies closer than this to its input rim.
	/// </summary>
	private const float c_fMaximumDistance = 496.8f;
	private GameObject m_handTutorial;
	/// <summary>
	/// True for levels loaded with hints enabled; these show the hand and mark the tutorial as done
	/// in the save on a win.
	/// </summary>
	private bool m_bHasHand = false;

	private eState m_state;

	void Awake()
    {
		m_state = eState.eNotInitialized;
		m_hintModel = new HintModel();
	}

	public void Initialize()
	{
		// Aspect ratios are compared after truncating to two decimals, so 1200x1920 (0.625)
		// compares as 62 against the threshold times 100. Screens above the threshold shrink both
		// board sizes by the smaller divider, with fixed overrides for a few resolutions.
		float ratio = GameConfig.s_resolution.x / GameConfig.s_resolution.y;

		// determine if we should apply the scale multiplier
		if ((int)(ratio * 100) > (int)(GameConfig.s_ratioThreshold * 100))
		{
			float divider = Mathf.Min(GameConfig.s_ratioThreshold / ratio, GameConfig.s_ratioThreshold / (ratio * GameConfig.s_canvasScale.x));

			if (GameConfig.s_resolution.x == 768 && GameConfig.s_resolution.y == 1024)
			{	// special case IPad 
				divider = 0.6f;
			}
			else if ((GameConfig.s_resolution.x == 800 && GameConfig.s_resolution.y == 1280) || (GameConfig.s_resolution.x == 1200 && GameConfig.s_resolution.y == 1920))
			{
				divider = divider - 0.07f;
			}

			m_fNormalSize *= divider;
			m_fScaledDownSize *= divider;
		}

		m_transform.localScale = new Vector3(m_fNormalSize, m_fNormalSize, m_fNormalSize);
		// Must follow the size adjustment above, since OnPointerDown relies on it.
		m_fRatioMultiplier = m_fNormalSize * GameConfig.s_canvasScale.x;
	}

	void Start()
    {
		GameConnection.RegisterOnConnectionAnimFinished(OnConnectionMadeAnimFinished);
		// These statics are assigned, not added to, so the last MapView to start receives all ring
		// callbacks.
		GameRingFormation.s_rotateAllRingsType = RotateAllRingsOfType;
		GameRingFormation.s_snapAllRingsType = SnapAllRingsOfType;
		GameRingFormation.s_rotateAllRings = RotateAllRings;
		GameRingFormation.s_snapAllRings = SnapAllRings;
		GameRingFormation.s_onRegisterMove = RegisterMove;
		HintModel.RegisterOnHintsEnabled(OnHintsEnabled);
		HintModel.RegisterOnActivateHint(OnActivateHint);

		m_state = eState.eIdle;

		// LoadLevel skips the hint replay while the state is eNotInitialized, so a level loaded
		// before Start gets it here.
		if(m_hintModel.IsHintEnabled())
        {
			m_hintModel.OnLevelReloaded();
        }
	}

	public void OnDestroy()
    {
		GameConnection.UnRegisterOnConnectionAnimFinished(OnConnectionMadeAnimFinished);
		HintModel.UnregisterOnHintsEnabled(OnHintsEnabled);
		HintModel.UnregisterOnActivateHint(OnActivateHint);
	}

	/// <summary>
	/// Unlike ClearMap, keeps the HintModel and only drops its move history.
	/// </summary>
	public void Reset()
	{
		m_state = eState.eIdle;

		if (m_rings != null)
		{
			for (int i = m_rings.Count - 1; i >= 0; i--)
			{
				Destroy(m_rings[i].gameObject);
				m_rings.RemoveAt(i);
			}
		}

		if(m_gameConnections != null)
		{
			for (int i = m_gameConnections.Count - 1; i >= 0; i--)
			{
				Destroy(m_gameConnections[i].gameObject);
				m_gameConnections.RemoveAt(i);
			}
		}

		m_rings = new List<GameRingFormation>();
		m_gameConnections = new List<GameConnection>();
		m_hintModel.OnLevelReset();
	}

	public void RegisterOnGameplayWon(UnityAction act)
	{
		m_onGameplayWon += act;
	}

	public void UnRegisterOnGameplayWon(UnityAction act)
	{
		m_onGameplayWon -= act;
	}

	public void ClearMap()
    {
		for (int i = m_rings.Count - 1; i >= 0; i--)
		{
			Destroy(m_rings[i].gameObject);
			m_rings.RemoveAt(i);
		}

		for (int i = m_gameConnections.Count - 1; i >= 0; i--)
		{
			Destroy(m_gameConnections[i].gameObject);
			m_gameConnections.RemoveAt(i);
		}
		// A fresh HintModel drops hints and moves, while the static hint listeners stay
		// registered.
		m_hintModel = new HintModel();
	}

	public void AddRingFormation()  // from asset
    {
		GameRingFormation ring = GameRingFactory.GetInstance().CreateRingFormation();
		ring.transform.SetParent(m_transform);
		m_rings.Add(ring);
	}

	public void AddConnectionWithRingCuts(int startID, int endID)
	{
		GameRingFormation insideRing = m_rings[startID];
		GameRingFormation outsideRing = m_rings[endID];

		// The connection's normal is turned by 90, and the outer formation's cut sits 180 away
		// from the inner one.
		float normalAngle = AddConnection(startID, endID) - 90.0f;  // connection normal angle
		insideRing.CreateCut(normalAngle);
		outsideRing.CreateCut(normalAngle - 180.0f); // opposite ornamented transparency on opposite side
	}

	public float AddConnection(int startID, int endID)    // from asset
    {
		GameConnection connection = GameRingFactory.GetInstance().CreateConnection();
		connection.transform.SetParent(m_transform);
		// Earlier siblings draw first in Unity UI, so connections render behind the rings.
		connection.transform.SetAsFirstSibling();

		GameRingFormation startRing = m_rings[startID];
		GameRingFormation endRing = m_rings[endID];

		float fNormalAngle = connection.Initialize(startRing, endRing, startID, endID);
		m_gameConnections.Add(connection);

		return fNormalAngle;
	}

	public void LoadLevel(LevelObject lvl)
	{
		GameRingFormation.s_onFormationLocked = OnFormationLocked;
		m_bHasHand = lvl.m_bHasHintsEnabled;

		// Formations are appended, so m_rings must be empty before loading (after Reset or
		// ClearMap) for index i to match tile i.
		for (int i = 0; i < lvl.m_tiles.Count; i++)
		{
			AddRingFormation();
			m_rings[i].LoadLevel(lvl.m_tiles[i]);
		}

		for (int i = 0; i < lvl.m_connections.Count; i++)
		{
			AddConnection(lvl.m_connections[i].m_startID, lvl.m_connections[i].m_endID);
		}

		m_hintModel.InitializeOnMapLoad(lvl);

        switch (m_state)
        {
            case eState.eNotInitialized:
                break;
            default:
                {
					if (m_hintModel.IsHintEnabled())
					{
						m_hintModel.OnLevelReloaded();
					}
					break;
				}
        }


	}

	/// <summary>
	/// On lock, each unfinished connection whose two formations are both locked completes. On
	/// unlock, each completed connection with either side unlocked reverts.
	/// </summary>
	public void OnFormationLocked(bool bLocked)
	{
		if (bLocked)
		{
			foreach (GameConnection connection in m_gameConnections)
			{
				if (connection.IsInEndState() == false &&
					m_rings[connection.m_nRingIDLeft].IsFormationLocked() == true &&
					m_rings[connection.m_nRingIDRight].IsFormationLocked() == true)
				{
					m_rings[connection.m_nRingIDLeft].GoToConnectionMade();
					m_rings[connection.m_nRingIDRight].GoToConnectionMade();
					connection.GoToEndState();
				}
			}
		}
		else
		{
			foreach (GameConnection connection in m_gameConnections)
			{
				if (connection.IsInEndState())
				{
					if (m_rings[connection.m_nRingIDLeft].IsFormationLocked() == false ||
						m_rings[connection.m_nRingIDRight].IsFormationLocked() == false)
					{
						m_rings[connection.m_nRingIDLeft].GoToNoConnection();
						m_rings[connection.m_nRingIDRight].GoToNoConnection();
						connection.GoToInitialState();
					}
				}
			}
		}
	}

	public void OnConnectionMadeAnimFinished()
	{
		// An empty ring list counts as won.
		bool gameEnded = true;

		foreach (GameRingFormation ring in m_rings)
		{
			if (ring.IsFormationLocked() == false)
			{
				gameEnded = false;
				break;
			}
		}

		if (gameEnded && m_onGameplayWon != null)
		{
			m_onGameplayWon();
		}
	}

	/// <summary>
	/// Each of these four forwards a rotation or snap to every formation except the one that
	/// started it (args.first).
	/// </summary>
	private void SnapAllRingsOfType(Tuple<GameRingFormation, float> args, GameRing.eRingTypes type = GameRing.eRingTypes.eRingRotateTypeSame)
    {
		foreach (GameRingFormation ring in m_rings)
		{
			if (ring != args.first)
			{
				ring.SnapAllRingsOfType(args.second, type);
			}
		}
	}

	private void RotateAllRingsOfType(Tuple<GameRingFormation, float> args, GameRing.eRingTypes type = GameRing.eRingTypes.eRingRotateTypeSame)
	{
		foreach (GameRingFormation ring in m_rings)
		{
			if (ring != args.first)
			{
				ring.RotateAllRingsOfType(args.second, type);
			}
		}
	}

	private void SnapAllRings(Tuple<GameRingFormation, float> args, GameRing.eRingTypes type)
	{
		foreach (GameRingFormation ring in m_rings)
		{
			if (ring != args.first)
			{
				ring.SnapAllRings(args.second, type);
			}
		}
	}

	private void RotateAllRings(Tuple<GameRingFormation, float> args, GameRing.eRingTypes type)
	{
		foreach (GameRingFormation ring in m_rings)
		{
			if (ring != args.first)
			{
                ring.RotateAllRings(args.second, type);
            }
        }
	}

	public int GetRingsAvailable()
	{
		return m_rings.Count;
	}

	public GameRingFormation GetRingFormationAt(int nID)
	{
		return m_rings[nID];
	}

	public void LoadFromTemplate(int id, SerializedTileGroup group)
	{
		m_rings[id].LoadFromTemplate(group);
	}

	public int GetConnectionsAvailable()
	{
		return m_gameConnections.Count;
	}

	public GameConnection GetGameConnection(int nID)
	{
		return m_gameConnections[nID];
	}

	public int GetHintsAvailable()
	{
		return m_hintModel.GetHintsAvailable();
	}

	public HintMove GetHint(int nID)
	{
		return m_hintModel.GetHint(nID);
	}

	/// <summary>
	/// StartHintsCapture and EndHintsCapture bracket a play-through: the moves made between them
	/// become the level's hints.
	/// </summary>
	public void StartHintsCapture()
	{
		m_hintModel.OnLevelReset();
	}

	public void EndHintsCapture()
	{
		m_hintModel.CaptureMoves();
	}

	public void OnPointerDown(PointerEventData eventData)
    {
		if (m_state == eState.eGameEnded)
		{
			return;
		}

		Vector2 touchPosition = eventData.position;

		float fMinDistance = float.PositiveInfinity;
		float fTouchRadius = 0.0f;
		float fFinalDistance = 0.0f;
		m_nSelectedID = -1;

		// Each formation's distance is measured from the touch to the point on its input rim in
		// the touch's direction, not to its centre. With rim radius 100 and multiplier 2 (200
		// screen units), touches 300 and 100 from the centre both lie 100 from the rim. The
		// nearest rim under c_fMaximumDistance wins.
		for (int i = 0; i < m_rings.Count; i++)
		{
			if (m_rings[i].IsNoRingFormation())
            {
				continue;
            }

			Vector2 formationPos = m_rings[i].GetActualPos();
			Vector2 maximumInputPoint = (touchPosition - formationPos).normalized;
            maximumInputPoint *= m_rings[i].GetMaxInputSize() * m_fRatioMultiplier;
			fFinalDistance = (formationPos + maximumInputPoint - touchPosition).magnitude;

			if (fFinalDistance < c_fMaximumDistance && fFinalDistance < fMinDistance)
			{
				fMinDistance = fFinalDistance;
				m_nSelectedID = i;
				// Converts the touch's distance from the centre back to ring units so the
				// formation can tell which ring was hit: 300 screen units with multiplier 2 gives
				// 150.
				fTouchRadius = (touchPosition - formationPos).magnitude / m_fRatioMultiplier;
			}
		}

		switch (m_state)
		{
			case eState.eIdle:
				{
					if (m_nSelectedID != -1)
					{
						if (m_rings[m_nSelectedID].OnPointerDown(fTouchRadius))
						{
							m_state = eState.eSelected;
						}
						else
						{
							m_nSelectedID = -1;
						}
					}
					break;
				}
			case eState.eHints:
				{
					// In hint mode only the hinted formation can be picked, and the ring overload
					// gets the hinted ring. A successful grab hides the hint highlight until
					// release.
					if (m_nSelectedID != -1 && m_nSelectedID == m_hintModel.GetHintFormation())
					{
						if (m_rings[m_nSelectedID].OnPointerDown(fTouchRadius, m_hintModel.GetHintRing()))
						{
							m_state = eState.eHintsSelected;
							OnDeactivateHint();
						}
						else
						{
							m_nSelectedID = -1;
						}
					}
					break;
				}
			default:
				break;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
    {
		switch (m_state)
		{
			case eState.eSelected:
            case eState.eHintsSelected:
				{
					m_rings[m_nSelectedID].OnPointerUp();
					// Returns to the state the drag started from.
					m_state = m_state == eState.eHintsSelected  ? eState.eHints : eState.eIdle;
					m_nSelectedID = -1;
					break;
				}
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		// Begin-drag goes through the same hit test and state switch as a press.
		OnPointerDown(eventData);
	}

	public void OnGameEnded()
	{
		m_state = eState.eGameEnded;
		m_hintModel.OnGameEnded();

		for (int i = 0; i < m_rings.Count; ++i)
		{
			GameRingFormation ring = m_rings[i];
			// Each formation starts its win animation one delay step after the previous one.
			ring.StartWinAnim(i * InfinityUtils.WIN_ANIM_DELAY);
		}

		PlayerSave save = GameManager.GetInstance().m_save;

		if (m_bHasHand)
		{
			save.m_bFirstRingArranged = true;
			Destroy(m_handTutorial);
		}
	}

    private void OnHintsEnabled(bool bEnabled)
    {
		// Toggles are acted on only in eIdle and eHints; during a drag or after the game ends they
		// are ignored.
		switch (m_state)
		{
			case eState.eIdle:
				{
					if (bEnabled)
					{
						m_state = eState.eHints;

						if (m_bHasHand && m_handTutorial == null)
						{
							m_handTutorial = Instantiate(m_handTutorialPrefab);
						}
					}

					break;
				}
			case eState.eHints:
				{
					if (!bEnabled)
					{
						m_state = eState.eIdle;

						OnDeactivateHint();
					}
					break;
				}
			default:
				break;
		}
	}

	private void OnDeactivateHint()
    {
		HintMove hintMove = m_hintModel.GetCurrentHint();
		if(hintMove != null)
        {
			m_rings[hintMove.m_nRingFormationNo].OnDeactivateHint(hintMove.m_nRingNo);
		}
	}

	/// <summary>
	/// hintNo is unused; the hint is read from the model, so nothing is shown when no hint is
	/// current.
	/// </summary>
	private void OnActivateHint(int hintNo)
    {
		HintMove hintMove = m_hintModel.GetCurrentHint();

		if (hintMove != null)
		{
			m_rings[hintMove.m_nRingFormationNo].OnActivateHintFor(hintMove.m_nRingNo, hintMove.m_fStartRotation, hintMove.m_fEndRotation, hintMove.m_bCounterClockwise);
			if (m_bHasHand)
			{
				// hand, setting parent and size and position of hand 
				m_handTutorial.transform.parent = m_rings[hintMove.m_nRingFormationNo].m_hintRings[ hintMove.m_nRingNo ].transform.parent;
            
				float maxSize = m_rings[hintMove.m_nRingFormationNo].GetMaxInputSize();
				RectTransform handRect = m_handTutorial.GetComponent<RectTransform>();
				// Offsets scale with the formation's input size: 1.4 to the right and 0.4 down.
				handRect.anchoredPosition = new Vector3(maxSize * 1.4f, -maxSize * 0.4f, 0.0f);
				handRect.localRotation = Quaternion.Euler(0, 0, 0);
				handRect.localScale = new Vector3(1, 1, 1);
				// Assigning Transform.parent keeps the world position, so the hand placed in the
				// ring's parent space now follows the ring as it rotates.
				m_handTutorial.transform.parent = m_rings[hintMove.m_nRingFormationNo].m_hintRings[hintMove.m_nRingNo].transform;
			}
		}
	}

	public void OnHintsPressed()
	{
		m_hintModel.OnHintsPressed();
	}

	public void RegisterMove(GameRingFormation ringFormation, int nRingIdx)
	{
		for (int i = 0; i < m_rings.Count; i++)
		{
			GameRingFormation formation = m_rings[i];
			if (ringFormation == formation)
			{
				// Sends the ring's start and current rotation with no alternative end. The
				// direction flag is inverted so true means counterclockwise. A formation not in
				// m_rings records nothing.
				m_hintModel.OnRegisterMove(i, nRingIdx, formation.m_gameRings[nRingIdx].GetStartRotation(), formation.m_gameRings[nRingIdx].GetRotation(),
					InfinityUtils.UNINITIALIZED_FLOAT, !formation.m_gameRings[nRingIdx].WasLastMovementClockwise());
				break;
			}
		}
	}

	public void OnGameMenuOpened(bool bOpened)
    {
		if (bOpened)
		{
			m_transform.DOScale(m_fScaledDownSize, InfinityUtils.MENU_SHOW_DURATION)
					.SetEase(Ease.OutBack);
		}
		else
		{
			m_transform.DOScale(m_fNormalSize, InfinityUtils.MENU_HIDE_DURATION)
					.SetEase(Ease.OutBack);
		}
	}

	public void AnimateSpawn()
	{
		// Killing running tweens first stops a menu or despawn tween from fighting this one; the
		// board grows from half size to normal size.
		m_transform.DOKill();
		Vector3 vTargetScale = new Vector3(m_fNormalSize, m_fNormalSize, m_fNormalSize);
		m_transform.localScale = new Vector3(m_fNormalSize, m_fNormalSize, m_fNormalSize);
		m_transform.localScale = m_transform.localScale * 0.5f;

		m_transform.DOScale(vTargetScale, InfinityUtils.TRANSITION_DURATION)
			.SetEase(Ease.InOutSine);
	}

	public void AnimateDespawn()
	{
		m_transform.DOKill();
		Vector3 vTargetScale = new Vector3(m_fNormalSize, m_fNormalSize, m_fNormalSize);
		// The board grows to three times its normal size while formations and connections fade out
		// in half that time.
		vTargetScale = vTargetScale * 3.0f;

		m_transform.DOScale(vTargetScale, InfinityUtils.TRANSITION_DURATION)
			.SetEase(Ease.InOutSine);

		foreach (GameRingFormation ringFormation in m_rings)
		{
			ringFormation.FadeOut(InfinityUtils.TRANSITION_DURATION * 0.5f, Ease.InOutSine, false);
		}

		foreach (GameConnection connection in m_gameConnections)
		{
			connection.FadeOut(InfinityUtils.TRANSITION_DURATION * 0.5f, Ease.InOutSine, false);
		}
	}

}
