/*
 * Controls one group of up to four rings, their matching hint rings and a central star. LoadLevel
 * fills the group from a SerializedTileGroup and hands each ring this formation's methods as
 * callbacks. When a ring turns or snaps, OnRingRotating and OnRingRotationFinished pass the angle
 * to the other active rings according to the moving ring's type, and some types also raise static
 * events carrying this formation and the angle. The formation becomes locked when every active
 * ring is snapped, which raises s_onFormationLocked, and rotation unlocks it again. Pointer input
 * selects the active ring whose radius is closest to a given length.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameRingFormation : MonoBehaviour
{
	/// <summary>
	/// Index i here, in m_hintRings and in a tile group's m_tileArray all refer to the same ring
	/// slot.
	/// </summary>
	public GameRingContainer[] m_gameRings = new GameRingContainer[4];
	public HintRing[] m_hintRings = new HintRing[4];
	public GameStar m_star;
	public RippleAnim m_rippleAnim;
	
	private RectTransform m_rectTransform;
	/// <summary>
	/// Index chosen by OnPointerDown, or -1 when no ring is chosen.
	/// </summary>
	private int m_selectedRing;
	private eRingFormationState m_state;
	/// <summary>
	/// Set only when a loaded group has no existing tiles; nothing in this class clears it.
	/// </summary>
	private bool m_bNoRingFormation;
	
	//global events
	public static UnityAction<bool> s_onFormationLocked;
	/// <summary>
	/// Each static event receives m_args, a single Tuple reused for every raise, so its second
	/// value is whatever angle was written just before that raise.
	/// </summary>
	public static UnityAction<Tuple<GameRingFormation, float>, GameRing.eRingTypes> s_rotateAllRingsType;
	public static UnityAction<Tuple<GameRingFormation, float>, GameRing.eRingTypes> s_snapAllRingsType;
	public static UnityAction<Tuple<GameRingFormation, float>, GameRing.eRingTypes> s_rotateAllRings;
	public static UnityAction<Tuple<GameRingFormation, float>, GameRing.eRingTypes> s_snapAllRings;
	public static UnityAction<GameRingFormation, int> s_onRegisterMove;
	
	private Tuple<GameRingFormation, float> m_args;
	
	//settings
	public static float s_greenRingRotationInfluence;
	
	private enum eRingFormationState : byte
	{
		eIdle,
		eLockedAllButRotating,
		eLocked
	}
	
	private void Awake()
	{
		m_state = eRingFormationState.eIdle;
		
		m_rectTransform = GetComponent<RectTransform>();
		
		// Built once here, so the raise methods only overwrite second and never allocate a new
		// Tuple.
		m_args = new Tuple<GameRingFormation, float>(this, 0);
	}

	public void OnEditorSelected()
	{
		m_star.GoToLitState();
	}
	
	public void OnEditorDeselected()
	{
		m_star.GoToUnliState();
	}
	
	public bool IsSelected(GameObject objSel)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject == objSel.gameObject || gameRing.m_ring.gameObject == objSel.gameObject)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public Vector2 GetActualPos()
	{
		return transform.position;
	}
	
	public Vector2 GetPosition()
	{
		return m_rectTransform.anchoredPosition;
	}

	/// <summary>
	/// Adds the same cut angle to every ring, including inactive ones.
	/// </summary>
	public void CreateCut(float fRotation)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			gameRing.m_ring.AddCut(fRotation);
		}
	}
	
	public void LoadLevel(SerializedTileGroup tileGroup)
	{
		m_rectTransform.anchoredPosition = tileGroup.m_centerPosition;
		
		// Starts as locked and switches to idle as soon as any tile exists, so an empty group
		// stays locked and is marked as having no rings below. m_tileArray must not be longer than
		// m_gameRings, or the indexing throws.
		m_state = eRingFormationState.eLocked;
		
		for(int i = 0; i < tileGroup.m_tileArray.Length; ++i)
		{
			m_gameRings[i].gameObject.SetActive(tileGroup.m_tileArray[i].m_bExists);
			
			if(tileGroup.m_tileArray[i].m_bExists)
			{
				m_state = eRingFormationState.eIdle;
				
				SerializedTile tile = tileGroup.m_tileArray[i];
			
				// m_bRotateClockWise is stored as an int, and only 1 means clockwise. Passing this
				// formation's methods here is how ring motion reaches OnSnap, the rotation
				// handlers, RegisterMove and UnlockFormation.
				m_gameRings[i].Initialize((GameRing.eRingTypes)tile.m_type, tile.m_cuts, tile.m_fRotation, tile.m_bRotateClockWise == 1 ? true : false, OnSnap, OnRingRotating, OnRingRotationFinished, RegisterMove, UnlockFormation);
			
				m_hintRings[i].Initialize((GameRing.eRingTypes)tile.m_type, tile.m_cuts, tile.m_fRotation);
			}
		}
		
		if(m_state != eRingFormationState.eLocked)
		{
			// Ripples are only prepared when at least one ring exists; without this, StartWinAnim
			// later does nothing because RippleAnim stays uninitialized.
			m_rippleAnim.Initialize();
		}
		
		if(m_state == eRingFormationState.eLocked)
		{
			m_bNoRingFormation = true;
		}
		
		m_star.Initialize(tileGroup.m_fStarScale);
		
		m_rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Sets only position and ring visibility; it does not initialize rings, hints or the star.
	/// </summary>
	public void LoadFromTemplate(SerializedTileGroup tileGroup)
	{
		m_rectTransform.anchoredPosition = tileGroup.m_centerPosition;
		
		for(int i = 0; i < tileGroup.m_tileArray.Length; ++i)
		{
			m_gameRings[i].gameObject.SetActive(tileGroup.m_tileArray[i].m_bExists);
		}
	}
	
	/// <summary>
	/// Locks once every active ring reports snapped. Inactive rings are ignored, so a group with
	/// none active locks at once.
	/// </summary>
	public void OnSnap()
	{
		bool bLocking = true;
		
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject.activeSelf &&
				!gameRing.IsSnapped())
			{
				bLocking = false;
				break;
			}
		}
		
		if(bLocking)
		{
			LockFormation();
		}
	}

	private void LockFormation()
	{
		m_state = eRingFormationState.eLocked;
		
		// Raised on every lock, even if the state was already locked.
		s_onFormationLocked(true);
	}
	
	private void UnlockFormation()
	{
		m_state = eRingFormationState.eIdle;
		
		s_onFormationLocked(false);
	}
	
	public void GoToConnectionMade()
	{
		m_star.GoToLitState();
	}
	
	public void GoToNoConnection()
	{
		m_star.GoToUnliState();
	}
	
	/// <summary>
	/// Snaps every active ring whose type differs from type, matching how eRingRotateAllSameButType
	/// spreads within a formation.
	/// </summary>
	public void SnapAllRings(float fAngle, GameRing.eRingTypes type)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject.activeSelf && type != gameRing.m_ring.m_eType)
			{
				gameRing.OnGoToSnapped(fAngle);
			}
		}
	}
	
	public void RotateAllRings(float fAngle, GameRing.eRingTypes type)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject.activeSelf && type != gameRing.m_ring.m_eType)
			{
                // Unlocks before any ring moves, so a locked formation never has a ring turning
                // while it still counts as locked.
                if (IsFormationLocked())
                {
                    UnlockFormation();
                }
                gameRing.OnRotateSame(fAngle);
			}
		}
	}
	
	public void RotateAllRingsOfType(float fAngle, GameRing.eRingTypes type = GameRing.eRingTypes.eRingRotateTypeSame)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject.activeSelf && 
                    gameRing.m_ring.m_eType == type)
			{
                if (IsFormationLocked())
                {
                    UnlockFormation();
                }
                gameRing.OnRotateSame(fAngle);
            }
		}
	}
	
	public void SnapAllRingsOfType(float fAngle, GameRing.eRingTypes type = GameRing.eRingTypes.eRingRotateTypeSame)
	{
		foreach(GameRingContainer gameRing in m_gameRings)
		{
			if(gameRing.gameObject.activeSelf && 
                    gameRing.m_ring.m_eType == type)
			{
                // The opposite flag is set only when the requested type is
                // eRingRotateTypeOpposite.
                gameRing.OnGoToSnapped(fAngle, type == GameRing.eRingTypes.eRingRotateTypeOpposite);
            }
		}
	}

	public void OnRingRotationFinished(Tuple<GameRing, float> args)
	{
		// args.first is the ring that finished and args.second its angle; a zero angle has nothing
		// to spread.
		if(args.second == 0)
		{
			return;
		}
		 
		switch (args.first.m_eType)
		{
			// Snaps the other active rings of a different type, then raises the event with this
			// ring's type so that type can be excluded elsewhere.
			case GameRing.eRingTypes.eRingRotateAllSameButType:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType != args.first.m_eType)
					{
						gameRing.OnGoToSnapped(args.second);
					}
				}

				m_args.second = args.second;
				s_snapAllRings(m_args, args.first.m_eType);
				break;

			case GameRing.eRingTypes.eRingRotateAllSame:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnGoToSnapped(args.second);
					}
				}

				m_args.second = args.second;
				// Unlike the case above, the type sent is eRingRotateTypeSame rather than this
				// ring's own type.
				s_snapAllRings(m_args, GameRing.eRingTypes.eRingRotateTypeSame);
				break;

			case GameRing.eRingTypes.eRingRotateFormationDifferent:

				// For example, an influence of 0.5 turns a 90 degree angle into 45. No static
				// event is raised, so this case stays inside the formation.
				args.second *= s_greenRingRotationInfluence;

				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnGoToSnapped(args.second, false, true);
					}
				}
				
				break;

			case GameRing.eRingTypes.eRingRotateFormationOpposite:
				// Negated before use, so 30 becomes -30 for every other active ring, and the
				// opposite flag is passed.
				args.second *= -1;

				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnGoToSnapped(args.second, true);
					}
				}

				break;

			case GameRing.eRingTypes.eRingRotateFormationSame:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnGoToSnapped(args.second);
					}
				}

				break;

			// Only active rings of the same type follow, with the angle negated; the negated angle
			// is also what the event carries.
			case GameRing.eRingTypes.eRingRotateTypeOpposite:
				args.second *= -1;

				foreach(GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType == args.first.m_eType)
					{
						gameRing.OnGoToSnapped(args.second, true);
					}
				}
				
				m_args.second = args.second;
				s_snapAllRingsType(m_args, args.first.m_eType);
				break;

			case GameRing.eRingTypes.eRingRotateTypeSame:
				foreach(GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType == args.first.m_eType)
					{
						gameRing.OnGoToSnapped(args.second);
					}
				}
				m_args.second = args.second;
				s_snapAllRingsType(m_args, args.first.m_eType);
				break;
		}
	}
	
	/// <summary>
	/// Live counterpart of OnRingRotationFinished with the same routing by type. It unlocks the
	/// formation first and calls OnRotateSame instead of snapping.
	/// </summary>
	public void OnRingRotating(Tuple<GameRing, float> args)
	{
		if(args.second == 0)
		{
			return;
		}

        if (IsFormationLocked())
        {
            UnlockFormation();
        }
 
		switch (args.first.m_eType)
		{
			case GameRing.eRingTypes.eRingRotateAllSameButType:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType != args.first.m_eType)
					{
						gameRing.OnRotateSame(args.second);
					}
				}
				 
				m_args.second = args.second;
				s_rotateAllRings(m_args, args.first.m_eType);
				break;

			case GameRing.eRingTypes.eRingRotateAllSame:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnRotateSame(args.second);
					}
				}
 
				m_args.second = args.second;
				s_rotateAllRings(m_args, GameRing.eRingTypes.eRingRotateTypeSame);
				break;

			case GameRing.eRingTypes.eRingRotateFormationDifferent:
				// Angles above 180 count as negative turns before scaling; for example, 270
				// becomes -90, and with an influence of 0.5 that gives -45.
				if(args.second > 180)
				{
					args.second -= 360;
				}

				args.second *= s_greenRingRotationInfluence;

				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnRotateSame(args.second);
					}
				}
				
				break;

			case GameRing.eRingTypes.eRingRotateFormationOpposite:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						// Negates only the value passed to each ring; args.second itself is left
						// unchanged here.
						gameRing.OnRotateSame(-args.second);
					}
				}

				break;

			case GameRing.eRingTypes.eRingRotateFormationSame:
				foreach (GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && gameRing.gameObject.activeSelf)
					{
						gameRing.OnRotateSame(args.second);
					}
				}

				break;

			case GameRing.eRingTypes.eRingRotateTypeOpposite:
				args.second *= -1;

				foreach(GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType == args.first.m_eType)
					{
						gameRing.OnRotateSame(args.second);
					}
				}
				
				m_args.second = args.second;
				s_rotateAllRingsType(m_args, args.first.m_eType);
				break;

			case GameRing.eRingTypes.eRingRotateTypeSame:
				foreach(GameRingContainer gameRing in m_gameRings)
				{
					if(gameRing.m_ring != args.first && 
							gameRing.gameObject.activeSelf &&
							gameRing.m_ring.m_eType == args.first.m_eType)
					{
						gameRing.OnRotateSame(args.second);
					}
				}
				m_args.second = args.second;
				s_rotateAllRingsType(m_args, args.first.m_eType);
				break;
		}
	}
	
	
	/// <summary>
	/// Chooses the active ring whose radius is nearest to fLen, and ties keep the lower index. For
	/// example, radii 100 and 150 with fLen 130 give differences of 30 and 20, so index 1 is
	/// chosen.
	/// </summary>
	public bool OnPointerDown(float fLen, int nForcedSelection = -1)
	{
		float fMinDiff = float.PositiveInfinity;
		float fCurrDiff = 0;
		
		m_selectedRing = -1;
		
		for(int i = 0; i < m_gameRings.Length; ++i)
		{
			GameRingContainer gameRing = m_gameRings[i];  
			
			if(!gameRing.gameObject.activeSelf)
			{
				continue;
			}
			
			fCurrDiff = Mathf.Abs(gameRing.GetRingRadius() - fLen);
			
			if(fCurrDiff < fMinDiff)
			{
				fMinDiff = fCurrDiff;
				m_selectedRing = i;
			}
		}
		
		if(m_selectedRing == -1)
		{
			return false;
		}
		
		// When a forced index is given and the nearest ring differs, no tap is sent, but
		// m_selectedRing keeps that nearest index, so OnPointerUp still sends a release to it.
		if(nForcedSelection != -1 && nForcedSelection != m_selectedRing)
		{
			return false;
		}
		
		m_gameRings[m_selectedRing].OnRingTapped(true);
		
		return true;
	}
	
	/// <summary>
	/// Returns the radius of the first active ring in array order, or infinity when none is active.
	/// </summary>
	public float GetMaxInputSize()
	{
		for(int i = 0; i < m_gameRings.Length; ++i)
		{
			if(m_gameRings[i].gameObject.activeSelf)
			{
				return m_gameRings[i].GetRingRadius();
			}
		}
		return float.PositiveInfinity;
	}
	
	public void OnPointerUp()
	{
		// The bounds check makes a release with no selection, where the index is -1, do nothing.
		if(m_selectedRing >= 0 && m_selectedRing < m_gameRings.Length)
		{
			m_gameRings[m_selectedRing].OnRingTapped(false);
		}
		
		m_selectedRing = -1;
	}
	
	/// <summary>
	/// Hides the real ring while its hint ring plays the move from fStartRot to fEndRot.
	/// </summary>
	public void OnActivateHintFor(int nRingNo, float fStartRot, float fEndRot, bool bCounterClockwise)
	{
		m_gameRings[nRingNo].HideOnHint();

		m_hintRings[nRingNo].Activate(fStartRot, fEndRot, bCounterClockwise);
	}
	
	public void OnDeactivateHint(int nRingNo)
	{
		m_gameRings[nRingNo].ShowAfterHint();
		
		m_hintRings[nRingNo].Deactivate();
	}
	
	public bool IsFormationLocked()
	{
		return m_state == eRingFormationState.eLocked;
	}

	public bool IsRotatingFormationLocked()
	{
		return m_state == eRingFormationState.eLocked;
	}
	
	public bool IsNoRingFormation()
	{
		return m_bNoRingFormation;
	}
	
	public void StartWinAnim(float fDelay)
	{
		m_rippleAnim.StartAnim(fDelay);
	}
	
	/// <summary>
	/// Only the star uses duration, ease and instantenous; the rings always fade over half of
	/// TRANSITION_DURATION with InOutSine.
	/// </summary>
	public void FadeOut(float duration, DG.Tweening.Ease ease, bool instantenous = false)
	{
		m_star.FadeOut(duration, ease, instantenous);
		
		foreach(var gameRing in m_gameRings)
		{
			gameRing.FadeOut(InfinityUtils.TRANSITION_DURATION * 0.5f, DG.Tweening.Ease.InOutSine);
		}
	}
	
	/// <summary>
	/// Finds the container's index and reports this formation with that index; if the container is
	/// not in m_gameRings, nothing is raised.
	/// </summary>
	public void RegisterMove(GameRingContainer cont)
	{
		for(int i = 0; i < m_gameRings.Length; ++i)
		{
			if(m_gameRings[i] == cont)
			{
				s_onRegisterMove(this, i);
				break;
			}
		}
	}
}
