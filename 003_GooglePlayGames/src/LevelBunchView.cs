/*
 * Shows a package's levels as a vertical column of bunches of five and lets the player swipe
 * between them one bunch at a time. Initialize builds the bunches under the scrollable list and
 * scrolls to the player's latest bunch. The pointer callbacks and Update then drive a state
 * machine: a press arms a drag, and Update turns a long enough vertical move into a one-step
 * scroll or an edge bounce. Coroutines return the state to idle after the tween has had time to
 * play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

public class LevelBunchView : MonoBehaviour , IPointerDownHandler , IPointerUpHandler , IParentReceiveAllInputFirst
{
	public List<LevelBunch > m_levelBunchPrefabs;
	private List<LevelBunch > m_bunches;
	int m_nSelectedID;

	const int c_nLevelsPerBunch = 5;

	// temporary vars
	float m_fPointerY;
	/// <summary>
	/// The gap and the swipe threshold are fractions of screen height, so on a 1920-pixel-tall
	/// screen the gap is 192 and a swipe must travel 134.4 pixels.
	/// </summary>
	float m_fBunchOffsetY = 0.1f * Screen.height;
	float m_fDragThreshold = 0.07f * Screen.height;

	public Transform m_scrollableList;

	float m_fMoveYDistance;

    public static LevelConfig s_levelConfig;

	enum eLevelBunchState
	{
		eLevelIdle = 0,
		eLevelOnDecideDrag,
		eLevelDrag,
		eLevelWait,
		eLevelRubberUp,
		eLevelRubberDown
	}
	eLevelBunchState m_state;

	public void Initialize(LevelObjectContainer lvl, UnityEngine.Events.UnityAction<int > del)
	{
		m_state = eLevelBunchState.eLevelIdle;
		m_bunches = new List<LevelBunch>();
		// Integer division drops a partial bunch: 23 levels give 4 bunches, and levels 20 to 22
		// get no bunch.
		int nBunch = (lvl.m_levelObjects.Count) / c_nLevelsPerBunch;

		Vector2 pos = new Vector2(0.0f , 0.0f);
		// The first prefab's height is used for every bunch. One scroll step is that height plus
		// the gap, e.g. 300 + 192 = 492.
		float fBunchHeight = m_levelBunchPrefabs[0].GetComponent<RectTransform>().rect.size.y ;

		m_fMoveYDistance = fBunchHeight + m_fBunchOffsetY ;
		pos.y += m_fMoveYDistance * 0.15f;

		// find selected level id
		int nMaxLevelPlayedLastPackage = GameManager.GetInstance ().m_save.GetMaxLevelPlayedLastPackage ( );
		// The bunch holding the furthest level played is selected, capped at the last bunch: level
		// 12 gives 12 / 5 = 2, and level 40 with 4 bunches gives 3.
		m_nSelectedID  = Mathf.Min( nMaxLevelPlayedLastPackage / c_nLevelsPerBunch , nBunch - 1 );

		for(int i = 0 ; i < nBunch ; i ++ )
		{
			LevelBunch ls = Instantiate(m_levelBunchPrefabs[i % m_levelBunchPrefabs.Count ]);
			ls.Initialize (	this , i * c_nLevelsPerBunch , lvl.m_nStartLevelNo ,nMaxLevelPlayedLastPackage,
			               del  , lvl);
			ls.transform.SetParent ( m_scrollableList );
			ls.transform.localScale= new Vector3(1.0f , 1.0f , 1.0f);
			ls.GetComponent<RectTransform >().anchoredPosition = pos;
			pos.y -= m_fMoveYDistance ;
			if (i == m_nSelectedID) 
				ls.OnSelect ();
			else 
				ls.OnDeselect ();
			m_bunches.Add (ls);
		}

		// A near-instant tween shifts the list up one step per bunch before the selection, e.g. 2
		// * 492 for bunch 2.
		if (m_nSelectedID > 0 ) {
			m_scrollableList.DOLocalMoveY (m_scrollableList.localPosition.y + m_fMoveYDistance * m_nSelectedID, 0.01f);
		}

	}

	// interface callbacks
	public void OnPointerUp (PointerEventData eventData)
	{
		// Releasing before the threshold cancels the armed drag; releases in other states change
		// nothing.
		switch (m_state) {
			case eLevelBunchState.eLevelOnDecideDrag:
				m_state = eLevelBunchState.eLevelIdle;
			break;
		} 
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		// Presses register only when idle, so input during a scroll or bounce is dropped.
		switch (m_state) {
			case eLevelBunchState.eLevelIdle:
				m_state = eLevelBunchState.eLevelOnDecideDrag;
				m_fPointerY = eventData.position.y;
			break;
		} 
	}

	// finite state machine
	System.Collections.IEnumerator WaitForScroll()
	{
		yield return new WaitForSeconds(InfinityUtils.LEVELS_SCROLL_DURATION);
		m_state = eLevelBunchState.eLevelIdle;
	}

	/// <summary>
	/// Bounces the list a quarter step toward the swipe over 0.42 s and then back over 0.6 s, when
	/// no bunch lies that way.
	/// </summary>
	System.Collections.IEnumerator RubberScroll(int sign)
	{
		m_state = eLevelBunchState.eLevelRubberUp;
		m_scrollableList.DOLocalMoveY (m_scrollableList.localPosition.y + sign * m_fMoveYDistance * 0.25f , 0.42f);
		yield return new WaitForSeconds(0.42f);
		m_state = eLevelBunchState.eLevelRubberDown;
		m_scrollableList.DOLocalMoveY (m_scrollableList.localPosition.y -sign * m_fMoveYDistance* 0.25f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		m_state = eLevelBunchState.eLevelIdle;
	}

	void Update()
	{
		switch (m_state) {
		case eLevelBunchState.eLevelOnDecideDrag:
				// Screen y grows upward, so a positive difference is an upward swipe, which
				// advances to the next bunch.
				float yDiff = Input.mousePosition.y - m_fPointerY;
				if(Mathf.Abs(yDiff) >= m_fDragThreshold )
				{
					m_state = eLevelBunchState.eLevelWait;
					if(Mathf.Sign(yDiff ) > 0.0f)
					{
						if( m_nSelectedID < m_bunches.Count - 1 )  {
							m_state = eLevelBunchState.eLevelDrag;
							m_bunches[m_nSelectedID].OnDeselect ();
							m_nSelectedID ++ ;
							m_bunches[ m_nSelectedID].OnSelect ();
							m_scrollableList.DOLocalMoveY (m_scrollableList.localPosition.y + m_fMoveYDistance, InfinityUtils.LEVELS_SCROLL_DURATION);
							StartCoroutine( WaitForScroll() );
						}
						else 
						{ 
							StartCoroutine( RubberScroll( 1 ) );   
						}
					}
					else 	
					{
						if(m_nSelectedID >= 1 ) 
						{
							m_state = eLevelBunchState.eLevelDrag;
							m_bunches[m_nSelectedID].OnDeselect ();
							m_nSelectedID -- ;
							m_bunches[ m_nSelectedID].OnSelect ();
							m_scrollableList.DOLocalMoveY (m_scrollableList.localPosition.y - m_fMoveYDistance, InfinityUtils.LEVELS_SCROLL_DURATION);
							StartCoroutine( WaitForScroll() );
						}
						else 
						{
							
							StartCoroutine( RubberScroll( - 1  ) );
						}
					} 
				}
			break;
		}
	}

	public bool IsDragging ( ){
		return (m_state != eLevelBunchState.eLevelOnDecideDrag);
	}
}
