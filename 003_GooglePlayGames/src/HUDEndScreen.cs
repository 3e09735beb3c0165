/*
 * Full-screen end-of-level overlay. Initialize sets up the share button and hides both. Show
 * reveals them, and any pointer press on the overlay runs the registered next-level callbacks and
 * then deactivates the overlay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class HUDEndScreen : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private UnityAction m_onNextLevel;

	public ShareButton m_shareButton;

	public void Initialize()
	{
		this.m_shareButton.Initialize(null);
		this.Hide();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		this.m_shareButton.Show();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
		this.m_shareButton.Hide();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		this.OnPlayNext();
	}

	public void RegisterOnNextLevel(UnityAction onNextLevel)
	{
		// Callbacks accumulate with +=, so registering the same action twice runs it twice.
		this.m_onNextLevel += onNextLevel;
	}

	private void OnPlayNext()
	{
		this.m_onNextLevel();
		base.gameObject.SetActive(false);
	}
}
