/*
 * One answer choice in the puzzle window. It is coloured and labelled on Initialize, reports its
 * index to the shared static window when clicked, and lists the order numbers it has been picked
 * in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HUDVariantButton : ButtonBase
{
	private int m_nIdxPosition;
	public Text m_orderNo;
	public TextLocalization m_indication;
	/// <summary>
	/// Shared by all instances, and must be set before any variant button is clicked.
	/// </summary>
	public static PuzzleWindow s_puzzleWindow;

	public void Initialize(int nId, string buttonText, Color buttonColor)
	{
		base.GetComponent<Image>().color = buttonColor;
		this.m_indication.SetString(buttonText);
		this.m_nIdxPosition = nId;
		this.Initialize(this.OnButtonClicked);
		this.ResetOrderNo();
	}

	public void ResetOrderNo()
	{
		this.m_orderNo.text = string.Empty;
	}

	public void SetOrderNo(int nId)
	{
		// Numbers accumulate: SetOrderNo(2) then SetOrderNo(5) shows " 2 5".
		this.m_orderNo.text += " " + nId;
	}

	private void OnButtonClicked()
	{
		HUDVariantButton.s_puzzleWindow.OnVariantButtonPressed(this.m_nIdxPosition);
	}

	public void StartShake()
	{
		this.m_transform.DOPunchRotation(new Vector3(0f, 0f, 5f), 0.75f, 7, 0.3f);
	}

	public void StartResetSequence()
	{
		// Only buttons that carry an order number shake and clear.
		if (this.m_orderNo.text != string.Empty)
		{
			this.m_transform.DOPunchRotation(new Vector3(0f, 0f, 5f), 0.75f, 7, 0.3f);
			this.ResetOrderNo();
		}
	}
}
