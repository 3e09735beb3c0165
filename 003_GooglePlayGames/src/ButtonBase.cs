/*
 * Scales a UI button on press and release with DOTween, then runs its click behaviour only if the
 * pointer is released inside the button's rectangle. Initialize caches the Button, the transform,
 * half the rect size and the resting local scale. Both pointer handlers read these, so Initialize
 * must run before any pointer event. A release on an interactable Button always plays the click
 * sound, then calls the overridable OnClick followed by the callback passed to Initialize.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    protected UnityAction m_onClick;
    protected Button m_button;

    // Cache for sizes and position
    protected Transform m_transform;
    protected Vector2   m_size;
    protected Vector2   m_scale;

    public bool m_bPlayPressedAnim = true;

    private void Clicked() 
    {
        OnClick();
        if (m_onClick != null)
        {
            m_onClick();
        }
    }

    public virtual void Initialize(UnityAction onclick)
    {
        m_onClick = onclick;
        m_button = GetComponent<Button>();


        m_transform = GetComponent<Transform>();
        
        // Half extents, so IsMouseOnButton can test the centre plus or minus this size on each
        // axis.
        m_size.x = GetComponent<RectTransform>().rect.size.x * 0.5f;
        m_size.y = GetComponent<RectTransform>().rect.size.y * 0.5f;

        m_scale  = m_transform.localScale;
    }

    protected virtual void OnClick() 
    {     
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnPointerDown(PointerEventData eventData) 
    {
        if (m_button.interactable == true)
        {
            if (m_bPlayPressedAnim == true)
            {
                // Completing the running tween first snaps the scale to its end value before the
                // new press tween starts.
                m_transform.DOKill(true);
                m_transform.DOScale(1.25f * Vector3.one, 0.05f);
            }
            else
            {
                m_transform.DOKill(true);
                m_transform.DOScale(1.10f * m_scale, 0.05f);
            }
        }
    }

    private bool IsMouseOnButton(Vector2 pos)
    {       
        // The event's screen position is compared directly with world-space bounds. For example,
        // with a 200x100 rect, lossy scale 1 and centre (500,300), x must be in 400..600 and y in
        // 250..350.
        Vector2 center = m_transform.TransformPoint(GetComponent<RectTransform>().rect.center);
        Vector2 size = Vector3.Scale(m_size, m_transform.lossyScale);
        if (pos.x >= center.x - size.x && pos.x <= center.x + size.x  && 
            pos.y >= center.y - size.y && pos.y <= center.y + size.y  ) 
        {
            return true;
        }

        return false;
    }


    protected void PointerUpScaleAnim()
    {
        m_transform.DOKill(true);
        m_transform.DOScale(m_scale, 0.07f);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (m_button.interactable == true)
        {
            if (m_bPlayPressedAnim == true)
            {
                m_transform.localRotation = Quaternion.identity;

                m_transform.DOKill(true);
                m_transform.DOScale(m_scale, 0.35f);

                m_transform.DORotate(360 * Vector3.forward, 0.35f, RotateMode.LocalAxisAdd);
            }
            else
            {
                PointerUpScaleAnim();
            }

            GameManager.GetInstance().m_soundService.PlayButtonClick();

            if (IsMouseOnButton(eventData.position) == true)
            {
                Clicked();
            }
        }
    }
}
