/*
 * Pop-up explaining a ring type that slides up from y -1000 to its resting height and back down.
 * Initialize fills the text and ring image and captures the resting height, so it must run before
 * Show. StartHide ignores calls while a hide is already running. Show stops any pending hide
 * coroutine, so that coroutine cannot deactivate the tooltip after it reappears.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HUDTooltip : MonoBehaviour
{
	public const float DURATION = 0.3f;
	public ButtonBase m_hideButton;
	public TextLocalization m_description;
	public Image m_ringImage;
	protected Transform m_transform;
	private bool m_bHide;
	private float m_fStartY;

	public void Initialize(GameRing.eRingTypes type, UnityAction del)
	{
		GameRingFactory instance = GameRingFactory.GetInstance();
		this.m_description.SetString(instance.GetRingFunctionalityString(type));
		this.m_ringImage.sprite = instance.GetNormalSpriteForRing(GameRing.eRingSize.eRingSmall, type);
		this.m_ringImage.color = instance.GetColorForRing(type);
		this.m_transform = base.GetComponent<Transform>();
		this.m_fStartY = this.m_transform.localPosition.y;
		this.m_hideButton.Initialize(del); 
	}

	public void StartHide()
	{
		// Inactive objects cannot start coroutines, and m_bHide stops a repeated call from queuing
		// a second hide.
		if (base.gameObject.activeSelf && !this.m_bHide)
		{
			this.m_bHide = true;
			base.StartCoroutine(this.Hide());
		}
	}

	private IEnumerator Hide()
	{
		this.m_transform.DOLocalMoveY(-1000f, DURATION, false).SetEase(Ease.InBack, 1f);
		yield return new WaitForSeconds(DURATION);
		base.gameObject.SetActive(false);
		// Restoring the resting height while inactive leaves the tooltip ready for the next
		// Initialize and Show.
		this.m_transform.localPosition = new Vector3(0f, this.m_fStartY, 0f);
	}

	public void Show()
	{
		base.StopAllCoroutines();
		this.m_transform.DOKill(false);
		this.m_bHide = false;
		base.gameObject.SetActive(true);
		this.m_transform.localPosition = new Vector3(0f, -1000f, 0f);
		this.m_transform.DOLocalMoveY(this.m_fStartY, DURATION, false).SetEase(Ease.OutBack, 1f);
	}
}
