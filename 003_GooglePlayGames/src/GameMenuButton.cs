/*
 * Slides, fades and scales a menu button between an off-screen start position and its authored
 * position. Initialize records the current local position as the target and a marker transform's
 * local position as the start. Show and Hide reset the button to one end and tween it to the other
 * after their own delays. HideImediate jumps straight to the hidden state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameMenuButton : ButtonBase
{
    private Vector3 m_targetPosition;
    private Vector3 m_startPosition;
    protected Image m_image;

    public Transform m_startingPositionTransform;

    public float m_fDelayShow;
    public float m_fDelayHide;

    public override void Initialize(UnityAction onclick)
    {
        base.Initialize(onclick);

        m_targetPosition = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y, m_transform.localPosition.z);
        // This is read as the button's own local position, so the marker should share the button's
        // parent space.
        m_startPosition = m_startingPositionTransform.localPosition;

        m_image = GetComponent<Image>();
    }

    public virtual void Show()
    {
        m_button.interactable = true;
        m_image.raycastTarget = true;

        m_transform.DOKill();
        m_image.DOKill();

        // Resetting to the start makes every show run the full path, even if a hide was only
        // partway done.
        m_transform.localPosition = m_startPosition;

        m_transform.DOLocalMove(m_targetPosition, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutBack).SetDelay(m_fDelayShow);
        m_image.DOFade(1, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutBack).SetDelay(m_fDelayShow);
        m_transform.DOScale(1.0f, InfinityUtils.MENU_SHOW_DURATION).SetEase(Ease.OutBack).SetDelay(m_fDelayShow);
    }


    public virtual void HideImediate()
    {
        m_button.interactable = false;

        m_image.raycastTarget = false;

        m_transform.DOKill();
        m_image.DOKill();

        m_transform.localPosition = m_startPosition;


        // Zero-duration tweens apply alpha 0 and scale 0 at once.
        m_image.DOFade(0.0f, 0.0f).SetEase(Ease.Flash);
        m_transform.DOScale(0.0f, 0.0f).SetEase(Ease.Flash);
    }

    public virtual void Hide()
    {
        m_button.interactable = false;
        m_image.raycastTarget = false;

        m_transform.DOKill();
        m_image.DOKill();

        m_transform.localPosition = m_targetPosition;

        m_transform.DOLocalMove(m_startPosition, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InBack).SetDelay(m_fDelayHide);
        m_image.DOFade(0, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InBack).SetDelay(m_fDelayHide);
        m_transform.DOScale(0.0f, InfinityUtils.MENU_HIDE_DURATION).SetEase(Ease.InBack).SetDelay(m_fDelayHide);
    }
}
