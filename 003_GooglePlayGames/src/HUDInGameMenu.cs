/*
 * In-game toolbar with reload, hint, next and game-menu buttons that slides and fades between an
 * off-screen start position and its layout position. While the hint tutorial is unfinished, the
 * hint and reload buttons stay hidden until the first win. Initialize must run before Show or
 * Hide, because it captures the transform, the canvas group and both positions. The gameplay
 * callbacks show or hide the bar and restart the hint button's attention pulse.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HUDInGameMenu : MonoBehaviour
{
	public Transform m_startingPosTransform;
	private Transform m_transform;
	private CanvasGroup m_canvasGroup;
	private Vector3 m_startPos;
	private Vector3 m_targetPos;
	public ButtonBase m_reloadButton;
	public HUDHintButton m_hintsButton;
	public Button m_nextButton;
	public ButtonBase m_openGameMenu;
	private bool m_bIsInHintTutorial;


	public void Initialize(UnityAction reloadLVL, UnityAction nextLVL, UnityAction hintsPressed, UnityAction openGameMenu)
	{
		this.m_hintsButton.Initialize(hintsPressed);
		this.m_reloadButton.Initialize(reloadLVL);
		// The tutorial state is read once here. After that, only OnGameplayWon clears this local
		// flag.
		this.m_bIsInHintTutorial = !GameManager.GetInstance().m_save.IsHintTutorialCompleted();
		if (this.m_bIsInHintTutorial)
		{
			this.m_hintsButton.Hide();
			this.m_reloadButton.Hide();
		}
		this.m_nextButton.onClick.AddListener(nextLVL);
		this.m_openGameMenu.Initialize(openGameMenu);
		this.m_canvasGroup = base.GetComponent<CanvasGroup>();
		this.m_transform = base.GetComponent<Transform>();
		// The local position at Initialize becomes the resting place that Show slides back to.
		this.m_targetPos = base.transform.localPosition;
		this.m_startPos = this.m_startingPosTransform.localPosition;
	}

	public void Hide()
	{
		// Input is cut off at once, while the bar is still fading out over 0.25s.
		this.m_canvasGroup.interactable = false;
		this.m_canvasGroup.blocksRaycasts = false;
		this.m_canvasGroup.DOFade(0f, 0.25f);
		// Snapping to the resting place first makes every hide slide from the same point, even if
		// a show tween was mid-way.
		this.m_transform.localPosition = this.m_targetPos;
		this.m_transform.DOLocalMove(this.m_startPos, 0.2f, false).SetEase(Ease.InBack).SetDelay(0f);
		this.m_transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetDelay(0f);
	}

	public void OnGameplayStarted()
	{
		this.Show();
		if (!this.m_bIsInHintTutorial)
		{
			this.m_hintsButton.StartCTAAnim();
		}
	}

	public void OnGameplayRestarted()
	{
		this.m_hintsButton.StartCTAAnim();
	}

	public void OnGameplayWon()
	{
		this.Hide();
		if (this.m_bIsInHintTutorial)
		{
			this.m_bIsInHintTutorial = false;
			this.m_hintsButton.Show();
			this.m_reloadButton.Show();
		}
		this.m_hintsButton.StartCTAAnim();
	}

	public void Show()
	{
		// Killing running tweens stops a half-finished Hide from fighting the show tweens. The
		// move and scale start after 0.15s.
		this.m_transform.DOKill(false);
		this.m_canvasGroup.DOKill(false);
		this.m_canvasGroup.interactable = true;
		this.m_canvasGroup.blocksRaycasts = true;
		this.m_canvasGroup.DOFade(1f, 0.25f);
		this.m_transform.DOLocalMove(this.m_targetPos, 0.25f, false).SetEase(Ease.OutBack).SetDelay(0.15f);
		this.m_transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).SetDelay(0.15f);
		this.m_hintsButton.StartCTAAnim();
	}
}
