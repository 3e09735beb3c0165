/*
 * Configures one level button from its index, its locked state and its selection, taking colours
 * and the ring sprite from the shared LevelBunchView.s_levelConfig, and reports its level index
 * through the click delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class LevelButton : ButtonOnPressCallParent
{
	public Text m_levelNo;
	public Image m_glowImage;
	public Image m_ringImage;

	public void Initialize( IParentReceiveAllInputFirst parent , UnityAction<int > del ,
		int nLevelNo ,int nStartDisplayID  , bool bUnlocked , bool bSelected)
	{
		base.Initialize ( null );
		m_bPlayPressedAnim = false;
		m_image = GetComponent<Image >(); 
		m_nLevelNo = nLevelNo;
		// The label is the starting display number plus the index, so start 21 and index 3 show
		// "24".
		m_levelNo.text = (nStartDisplayID + nLevelNo).ToString ();
		m_parent = parent;

		//menu
		if (bUnlocked) {
			// Only unlocked buttons keep the delegate; locked ones leave it null, so OnClick does
			// nothing for them.
			m_onClickDelegate = del;
			m_levelNo.color = LevelBunchView.s_levelConfig.m_unlockedLevelNoColor;

			// ring
			m_ringImage.gameObject.SetActive ( true );
			// Ring offsets are given for a 260-wide button and scaled by the actual width, so a
			// 130-wide button halves them.
			float fScaleFactor = GetComponent<RectTransform > ().sizeDelta.x / 260.0f;
			if (bSelected) {
				m_image.color = LevelBunchView.s_levelConfig.m_levelSelectedColor;
				m_glowImage.color = LevelBunchView.s_levelConfig.m_selectedGlowColor;
				m_ringImage.sprite = LevelBunchView.s_levelConfig.m_currentRingSprite;
				// The selected ring is inset 15 scaled units inside the button on every side.
				m_ringImage.GetComponent<RectTransform > ().offsetMin = new Vector2 ( 15.0f * fScaleFactor , 15.0f * fScaleFactor );
				m_ringImage.GetComponent<RectTransform > ().offsetMax = new Vector2 ( -15.0f * fScaleFactor  , -15.0f* fScaleFactor) ;


				// A 1 s punch scale followed by a 2 s pause repeats forever (-1 loops), so the
				// current level pulses every 3 s.
				Sequence animationSequence = DOTween.Sequence ();
				animationSequence.Append (m_transform.DOPunchScale (  new Vector3 ( 0.6f , 0.6f , 0.6f ),
					1.0f, 4, 0.001f).SetEase (Ease.Linear));
				animationSequence.AppendInterval(2.0f);
				animationSequence.SetLoops (-1 , LoopType.Restart );
			}
			else 
			{
				m_image.color = LevelBunchView.s_levelConfig.m_levelUnlockedColor;
				m_glowImage.color = LevelBunchView.s_levelConfig.m_unlockedGlowColor;
				// The ring of an unlocked, unselected button extends 64 scaled units beyond the
				// button.
				m_ringImage.GetComponent<RectTransform > ().offsetMin = new Vector2( -64.0f * fScaleFactor, -64.0f * fScaleFactor);
				m_ringImage.GetComponent<RectTransform > ().offsetMax = new Vector2( 64.0f * fScaleFactor, 64.0f * fScaleFactor);
			}
		}  
		// locked
		else {
			m_levelNo.color = LevelBunchView.s_levelConfig.m_lockedLevelNoColor;
			m_image.color = LevelBunchView.s_levelConfig.m_levelLockedColor ;
			m_glowImage.color = LevelBunchView.s_levelConfig.m_lockedGlowColor;
			m_ringImage.gameObject.SetActive ( false );
			m_ringImage.GetComponent<RectTransform > ().offsetMin = new Vector2( -15.0f , -15.0f);
			m_ringImage.GetComponent<RectTransform > ().offsetMax = new Vector2( 15.0f , 15.0f);
		}
	}

	Image m_image;
	int m_nLevelNo;

	protected override void OnClick ( )
	{
		if (m_onClickDelegate != null) 
			m_onClickDelegate.Invoke  ( m_nLevelNo ); 
	}

	UnityAction<int > m_onClickDelegate;

}
