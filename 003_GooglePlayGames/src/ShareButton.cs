/*
 * Share button on the end screen. It fades in and out, bounces and spins on press and release, and
 * on click reports an analytics event and shares a screenshot. The Share coroutine hides the
 * button and shows the logo while the screenshot is captured. After a one-frame wait it shares,
 * hides the logo and shows the button again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShareButton : ButtonBase
{
	public Image m_logo;
	private Image m_image;

	public override void Initialize(UnityAction onclick)
	{
		base.Initialize(onclick);
		this.m_image = base.GetComponent<Image>();
		// The button starts hidden, so Show must be called before it can be clicked.
		this.Hide();
	}

	public void Show()
	{
		this.m_button.interactable = true;
		this.m_image.raycastTarget = true;
		this.m_image.DOKill(false);
		this.m_image.DOFade(1f, 0.25f);
	}

	public void Hide()
	{
		this.m_button.interactable = false;
		this.m_image.raycastTarget = false;
		this.m_image.DOKill(false);
		this.m_image.DOFade(0f, 0.25f);
	}

	public void HideInstantly()
	{
		Color color = this.m_image.color;
		color.a = 0f;
		this.m_image.color = color;
	}

	protected override void OnClick()
	{
		MainAnalyticsService.StaticReportEvent("shareClicked");
		base.StartCoroutine(this.Share());
	}

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		if (this.m_button.interactable)
		{
			// Completing any running tween first keeps the press and release animations from
			// stacking.
			this.m_transform.DOKill(true);
			this.m_transform.DOScale(1.25f * Vector3.one, 0.05f);
		}
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		if (this.m_button.interactable)
		{
			this.m_transform.DOKill(true);
			// Rotation is reset, so the added 360° spin ends upright.
			this.m_transform.localRotation = Quaternion.identity;
			this.m_transform.DOScale(Vector3.one, 0.35f);
			this.m_transform.DORotate(360f * Vector3.forward, 0.35f, RotateMode.LocalAxisAdd);
		}
	}

	private IEnumerator Share()
	{
		this.HideInstantly();
		this.m_logo.gameObject.SetActive(true);
		ShareService.CaptureScreenshot();
		// One frame passes between the capture call and the loading window and share call.
		yield return 0;
		WindowFactory.CreateAndShowLoadingWindow();
		ShareService.ShareScreenshot();
		this.m_logo.gameObject.SetActive(false);
		this.Show();
	}
}
