/*
 * Stores a level's solution moves as hints, tracks the moves the player makes, and decides which
 * hint to show next. InitializeOnMapLoad loads the hints. Each finished rotation arrives through
 * OnRegisterMove, which advances the current hint on a match or re-aims it on a near miss.
 * OnHintsPressed may charge the player's saved hint allowance or open a hint window before it
 * toggles hint mode. Results go out through static delegates, so every listener hears every
 * instance, and OnLevelReset must run between levels to drop the old move history.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HintModel
{
	/// <summary>
	/// Hints in solution order, where index i is the move expected as the player's i-th move.
	/// </summary>
	private List<HintMove> m_hints = new List<HintMove>();
	/// <summary>
	/// Every move completed since the last OnLevelReset, compared index by index against m_hints.
	/// </summary>
	private List<HintMove> m_moves = new List<HintMove>();
	private bool m_bEnabled = false;

	private static UnityAction<bool> s_onHintsEnabled;
	private static UnityAction<int> s_onActivateHint;
	public static UnityAction s_onReloadToInitial;

	private int m_nCurrentHint = 0;
	/// <summary>
	/// Once set, a later press in the same level toggles hints without touching the saved
	/// allowance; OnLevelReset clears it.
	/// </summary>
	private bool m_bIsHintEnabledInLevel = false;

	public void InitializeOnMapLoad(LevelObject lvl)
	{
		// -1 means no hint is active, so GetCurrentHint returns null until a hint is chosen.
		m_nCurrentHint = -1;
		m_hints.Clear();
		int nCount = lvl.m_hints.Count;
		for (int i = 0; i < nCount; i++)
		{
			SerializedMove move = lvl.m_hints[i];
			m_hints.Add(new HintMove
                (
					move.m_nFormationIdx,
					move.m_nRingIdx,
					move.m_fStartRotation,
					move.m_fEndRotation,
					move.m_fAlternativeEndRotation,
					move.m_bCounterClockwise
				)
			);
		}

		// m_bEnabled is only raised here, so a level without hints keeps whatever value it had
		// before loading.
		if(lvl.m_bHasHintsEnabled)
        {
			m_bEnabled = true;
			m_bIsHintEnabledInLevel = true;
		}
	}

	public static void RegisterOnHintsEnabled(UnityAction<bool> onHintsEnabled)
    {
		s_onHintsEnabled += onHintsEnabled;
    }

	public static void RegisterOnActivateHint(UnityAction<int> onActivateHint)
	{
		s_onActivateHint += onActivateHint;
	}

	public static void UnregisterOnHintsEnabled(UnityAction<bool> onHintsEnabled)
    {
		s_onHintsEnabled -= onHintsEnabled;
    }

	public static void UnregisterOnActivateHint(UnityAction<int> onActivateHint)
	{
		s_onActivateHint -= onActivateHint;
	}

	public void OnLevelReset()
    {
		m_moves.Clear();
		m_bIsHintEnabledInLevel = false;
    }

	public void OnLevelReloaded()
    {
		// Restarts the sequence at the first hint and replays both notifications so a freshly
		// built board shows it.
		if (m_bEnabled)
        {
            m_nCurrentHint = 0;
			if(s_onHintsEnabled != null)
            {
				s_onHintsEnabled(m_bEnabled);
            }

			if(s_onActivateHint != null)
            {
				s_onActivateHint(m_nCurrentHint);
            }
		}
    }

	public void OnGameEnded()
    {
		m_bEnabled = false;
		if (s_onHintsEnabled != null)
		{
			s_onHintsEnabled(m_bEnabled);
		}
	}

	/// <summary>
	/// The hint window closed without an ad, so listeners are told hints are off while m_bEnabled
	/// keeps its value.
	/// </summary>
	private void OnAdNotWatched()
    {
		if (s_onHintsEnabled != null)
		{
			s_onHintsEnabled(false);
		}
	}

	private void OnAdWatched()
    {
		// Setting this flag first makes the nested OnHintsPressed skip the charge and go straight
		// to toggling.
		m_bIsHintEnabledInLevel = true;
		OnHintsPressed();
	}

	public void OnHintsPressed()
	{
		// Charging happens only when switching on from off in a level where hints are not yet
		// used; the window path returns early and leaves the toggle to OnAdWatched.
		if (m_bEnabled == false && m_bIsHintEnabledInLevel == false)
		{
			PlayerSave save = GameManager.GetInstance().m_save;

			MainAnalyticsService.StaticReportEvent("hintsButtonClicked");

			if (save.IsHintFree() == false && save.IsHintTutorialCompleted() == true && save.IsHintBought() == false)
			{
				if (save.GetHintsAvailable() > 0)
                {
					// Case: User has received a hint and he must spend at least ONE
					save.DecrementHintsAvailable();
				}
				else
                {
					// Case: User has no hints left so he has to watch a video/pay to continue receiving additional hints
					WindowFactory.CreateAndShowHintWindow(OnAdWatched, OnAdNotWatched);
					return;
				}
			}
		}

		// A press while hints are on turns them off here.
		m_bEnabled = !m_bEnabled;
		if (s_onHintsEnabled != null)
		{
			s_onHintsEnabled(m_bEnabled);
		}

		if (m_bEnabled)
		{
			m_nCurrentHint = GetNextHint();
			m_bIsHintEnabledInLevel = true;

			// A -2 from GetNextHint means the player has left the solution path, so the board goes
			// back to its start; -1 means no move has been made yet, so the first hint is shown.
			switch (m_nCurrentHint)
			{
				case -2:
					{
						s_onReloadToInitial();
						break;
					}
				case -1:
					{
						m_nCurrentHint = 0;
						if(s_onActivateHint != null)
                        {
							s_onActivateHint(m_nCurrentHint);
                        }
						break;
					}
				default:
					{
						if (s_onActivateHint != null)
						{
							s_onActivateHint(m_nCurrentHint);
						}
						break;
					}
			}
			
		}
	}

	/// <summary>
	/// Returns -1 with no moves, and -2 when there are more moves than hints or any move differs
	/// from the hint at its index. Otherwise it returns the move count, which is the index of the
	/// next hint. A move matches when formation and ring agree and its end rotation is within 2 of
	/// either hint end. For example, five hints and two matching moves give 2.
	/// </summary>
	private int GetNextHint()
	{
		if(m_moves.Count == 0)
        {
			// no move was made
			return -1;
        }

		int nHintIDX = -2;

		if (m_moves.Count > m_hints.Count)
		{
			// when moves are greater than the recorded hints -> we do not show hints
			return nHintIDX;
		}

		for (int i = 0; i < m_moves.Count; i++)
		{
			if(i >= m_hints.Count)
            {
				break;
            }

			if (m_moves[i].m_nRingFormationNo != m_hints[i].m_nRingFormationNo ||
				m_moves[i].m_nRingNo != m_hints[i].m_nRingNo ||
				(Mathf.Abs(m_moves[i].m_fEndRotation - m_hints[i].m_fEndRotation) > 2.0f &&
				 Mathf.Abs(m_moves[i].m_fEndRotation - m_hints[i].m_fEndRotation2) > 2.0f))
			{
				nHintIDX = -2;
				break;
			}
			else
            {
				nHintIDX = i + 1;
            }
		}

		return nHintIDX;
	}
	public HintMove GetCurrentHint()
    {
		if (m_nCurrentHint < 0 || m_nCurrentHint >= m_hints.Count)
		{
			return null;
		}

		return m_hints[m_nCurrentHint];
    }

	/// <summary>
	/// Indexes with no bounds check, so m_nCurrentHint must already point at a valid hint.
	/// </summary>
	public int GetHintFormation()
    {
		return m_hints[m_nCurrentHint].m_nRingFormationNo;
    }

	public int GetHintRing()
    {
		return m_hints[m_nCurrentHint].m_nRingNo;
    }

	/// <summary>
	/// Every move is recorded, but it changes the current hint only in hint mode and only on the
	/// hinted formation and ring.
	/// </summary>
	public void OnRegisterMove(int formationID, int ringID, float startRotation, float endRotation, float endRotation2 = InfinityUtils.UNINITIALIZED_FLOAT, bool bCounterClockwise = false)
	{
		m_moves.Add(new HintMove(formationID, ringID, startRotation, endRotation, endRotation2, bCounterClockwise));

		if (m_bEnabled)  // WE HANDLE HINTS IN HINT MODE
		{
			// When the index is past the last hint, the else branch turns hint mode off without
			// notifying listeners.
			if(m_nCurrentHint <= m_hints.Count - 1)
            {
				HintMove hint = GetCurrentHint();
				if (formationID == hint.m_nRingFormationNo && ringID == hint.m_nRingNo)
				{
					if (Mathf.Abs(endRotation - hint.m_fEndRotation) <= 2.0f ||
						Mathf.Abs(endRotation - hint.m_fEndRotation2) <= 2.0f)
					{
						// Good move
						m_nCurrentHint ++;

						// After the last hint is matched, hint mode ends and the index stays on
						// the final hint.
						if (m_nCurrentHint >= m_hints.Count)
						{
							m_bEnabled = false;
							m_nCurrentHint = m_hints.Count - 1;
						}
					}
					else
					{
						// Bad move (alternative moves)
						// Here check if they are alternative hint moves
						// if yes:  do not disable hints

						float endRot = endRotation;

						// Rotations are moved onto one side of the 0/360 wrap so the move's span
						// can be compared with the hint's. A counterclockwise move from 0 to 270
						// gives end -90, a span of 90. A clockwise move from 90 to 100 gives start
						// 450, a span of 350.
						if (bCounterClockwise)
						{
							if (startRotation - endRotation < 0)  // case 270 - 0:  360 CC + rotation of alternative hint
							{
								if (startRotation >= 180)
								{
									startRotation -= 360;
								}
								else if (endRotation >= 180)
								{
									endRotation -= 360;
								}
								else
                                {
									endRotation += 360;
								}
							}
						}
						else
						{
							if (endRotation - startRotation > 0)  // case 0 - 270:  360 CW + rotation of alternative hint
							{
								if (startRotation >= 180)
								{
									startRotation += 360;
								}
								else if (endRotation >= 180)
								{
									endRotation -= 360;
								}
								else
                                {
									startRotation += 360;
								}
							}
						}

						// If the move swept farther than the hint does, the hint's direction is
						// set opposite to the move's. The hint then starts from where the ring
						// stopped (endRot, saved before the adjustment), while its target stays
						// the same.
						if (Mathf.Abs(endRotation - startRotation) > Mathf.Abs(m_hints[m_nCurrentHint].m_fEndRotation - m_hints[m_nCurrentHint].m_fStartRotation))
						{
							m_hints[m_nCurrentHint].m_bCounterClockwise = !bCounterClockwise;
						}

						m_hints[m_nCurrentHint].m_fStartRotation = endRot;
					}

					// Re-shows the advanced or re-aimed hint, skipped once the last hint has
					// turned hint mode off.
					if (m_bEnabled && s_onActivateHint != null)
					{
						s_onActivateHint(m_nCurrentHint);
					}
				}
			}
            else
            {
				// Discard current hint
				m_bEnabled = false;
            }
		}
	}

    public bool IsHintEnabled()
    {
		return m_bEnabled;
    }

	/// <summary>
	/// Counts stored hints, not the player's saved allowance.
	/// </summary>
	public int GetHintsAvailable()
	{
		return m_hints.Count;
	}

	public HintMove GetHint(int nID)
	{
		return m_hints[nID];
	}

	// The moves made since the last reset become the level's hints.
	public void CaptureMoves()
	{
		// Only the list is new; the HintMove objects are shared with m_moves.
		m_hints = new List<HintMove>(m_moves);
	}
}
