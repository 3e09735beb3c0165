/*
 * Animates one pop-up window. Showing activates it, then moves it down from 1000 units above to
 * its rest spot while it fades in. Hiding moves it 1000 units below while it fades out. Show and
 * Hide go through WindowManager, which parents the window, stacks it and later destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class WindowBasic : MonoBehaviour
{
	public const float DURATION = 0.3f;

	protected Transform m_transform;
	protected CanvasGroup m_canvasGroup;

	public bool m_bHasAnim = true;
	public bool m_bHideOnInputOutside = true;

	void Awake()
	{
		m_transform = GetComponent<Transform>();
		m_canvasGroup = GetComponent<CanvasGroup>();
	}

	public void StartShowAnim()
	{
		gameObject.SetActive(true);

		if (m_bHasAnim)
		{
			m_transform.localPosition = new Vector3(0, 1000, 0);
			m_canvasGroup.alpha = 0.0f;
			m_transform.DOLocalMoveY(0.0f, DURATION).SetEase(Ease.OutBack, 1.0f);
			m_canvasGroup.DOFade(1.0f, DURATION).SetEase(Ease.OutBack, 1.0f);
		}
	}

	/// <summary>
	/// Returns how long the tween runs, 0.3 or 0, so the caller can wait that long before
	/// destroying the window.
	/// </summary>
	public float StartHideAnim()
	{
		if(m_bHasAnim)
		{
			m_transform.DOLocalMoveY(-1000, DURATION).SetEase(Ease.InBack, 1.0f);
			m_canvasGroup.DOFade(0.0f, DURATION).SetEase(Ease.InBack, 1.0f);
			return DURATION;
		}
		return 0.0f;
	}

    protected virtual void OnShow() { }

    public void Show()
    {
        OnShow();
        WindowManager.ShowWindow(this);
    }

    public virtual void Hide()
    {
        WindowManager.HideWindow(this);
    }
}
