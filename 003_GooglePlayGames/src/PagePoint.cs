/*
 * Page dot that fades its Image to full or 20 percent opacity. Initialize must run first to find
 * the Image and reset the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PagePoint : MonoBehaviour
{
    private Image m_image;

    public void Initialize()
    {
        m_image = GetComponent<Image>();
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void Select()
    {
        m_image.DOFade(1, 0.25f);
    }

    public void DeSelect()
    {
        m_image.DOFade(0.2f, 0.25f);
    }
}
