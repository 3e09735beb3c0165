/*
 * Level label ("#" plus the 1-based level) that moves, fades and scales between an off-screen
 * start position and its layout position. Initialize captures both positions and the Text, so it
 * must run first. Each show or hide kills the running tweens on the transform and the text before
 * starting new ones, so interrupting a hide with a show, or the reverse, leaves no competing
 * tweens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelNumber : MonoBehaviour
{
	private Vector3 m_targetPosition;
	private Vector3 m_startPosition;
	private Transform m_transform;
	public Transform m_startingPositionTransform;
	private Text m_level;

	public void Initialize()
	{
		this.m_transform = base.GetComponent<Transform>();
		this.m_targetPosition = base.transform.localPosition;
		this.m_startPosition = this.m_startingPositionTransform.localPosition;
		this.m_level = base.GetComponent<Text>();
	}

	public void Show()
	{
		// The level index is 0-based, so index 0 shows #1.
		this.m_level.text = "#" + (GameManager.GetInstance().m_levelManager.GetLevelIDx() + 1);
		this.m_transform.DOKill(false);
		this.m_level.DOKill(false);
		this.m_transform.localPosition = this.m_startPosition;
		this.m_transform.DOLocalMove(this.m_targetPosition, InfinityUtils.MENU_SHOW_DURATION, false).SetEase(Ease.OutBack);
		this.m_level.DOFade(1f, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutBack);
		this.m_transform.DOScale(1f, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutBack);
	}

	public virtual void HideImediate()
	{
		this.m_transform.DOKill(false);
		this.m_level.DOKill(false);
		this.m_transform.localPosition = this.m_startPosition;
		// Zero-duration tweens apply the hidden alpha and scale at once.
		this.m_level.DOFade(0f, 0f).SetEase(Ease.Flash);
		this.m_transform.DOScale(0f, 0f).SetEase(Ease.Flash);
	}

	public void Hide()
	{
		this.m_transform.DOKill(false);
		this.m_level.DOKill(false);
		// Snapping to the layout position first makes every slide out start from the same point.
		this.m_transform.localPosition = this.m_targetPosition;
		this.m_transform.DOLocalMove(this.m_startPosition, InfinityUtils.MENU_HIDE_DURATION, false).SetEase(Ease.InBack);
		this.m_level.DOFade(0f, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InBack);
		this.m_transform.DOScale(0f, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InBack);
	}
}
