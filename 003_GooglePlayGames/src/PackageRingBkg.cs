/*
 * Colors the ring background image and spins its cut piece. AnimateIntoView resets it to -18
 * degrees and tweens it toward 162 degrees over 0.75 s, and ResetViewAnim stops that tween and
 * returns it to the start angle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PackageRingBkg : MonoBehaviour
{
    public Transform m_cutTransform;

    public void Initialize(Sprite sp, Color col)
    {
        Image img = GetComponent<Image>();
        img.sprite = sp;
        img.color = col;
    }

    public void AnimateIntoView()
    {
        m_cutTransform.DOKill();
        m_cutTransform.rotation = Quaternion.Euler(0, 0, -18);
        m_cutTransform.DORotate(new Vector3(0, 0, 360 * 0.45f), 0.75f, RotateMode.Fast);
    }

    public void ResetViewAnim()
    {
        m_cutTransform.DOKill();
        m_cutTransform.rotation = Quaternion.Euler(0, 0, -18);
    }
}
