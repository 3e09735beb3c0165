/*
 * Spinner that turns its image 180 degrees in 0.3 s, then snaps back and repeats every 2 s by
 * default. It hides itself after 3 s, or as soon as the app loses focus.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class LoadingWindow : WindowBasic
{
    public Transform m_loadingImage;
    public float m_fDuration = 0.3f;
    public float m_fDelay = 2.0f;
    public float m_fHideAfter = 3.0f;

    // Use this for initialization
    void Start()
    {
        this.Invoke("Hide", m_fHideAfter);
        StartCoroutine(Animation());
    }

    IEnumerator Animation()
    {
        while (true)
        {
            m_loadingImage.localRotation = Quaternion.identity;
            m_loadingImage.DOLocalRotate(-180.0f * Vector3.forward, m_fDuration);
            yield return new WaitForSeconds(m_fDelay);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Hide();
        }
    }
}
