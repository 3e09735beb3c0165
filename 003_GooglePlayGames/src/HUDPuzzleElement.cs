/*
 * Draws one puzzle cell: its number, the cut markers on its four sides and the available ring
 * hints. Every marker and ring is hidden first, so only those named by the arguments end up
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDPuzzleElement : MonoBehaviour
{
	public Image[] m_cuts;
	public Image[] m_rings;
	public Text m_positionNo;

	public void Initialize(int id, HUDPuzzleElement.eCutPosition[] cuts, GameRing.eRingTypes[] ringAvailable)
	{
		this.m_positionNo.text = id + string.Empty;
		foreach (Image cut in this.m_cuts)
		{
			cut.enabled = false;
		}
		foreach (Image ring in this.m_rings)
		{
			ring.enabled = false;
		}
		// Ring slots match ringAvailable by index, so m_rings must be at least as long as
		// ringAvailable. An eRingTypeTotal entry leaves its slot empty.
		for (int i = 0; i < ringAvailable.Length; i++)
		{
			if (ringAvailable[i] != GameRing.eRingTypes.eRingTypeTotal)
			{
				this.m_rings[i].enabled = true;
				this.m_rings[i].sprite = GameRingFactory.GetInstance().GetHintSprite(ringAvailable[i]);
				this.m_rings[i].color = GameRingFactory.GetInstance().GetColorForRing(ringAvailable[i]);
			}
		}
		for (int i = 0; i < cuts.Length; i++)
		{
			// Each cut's enum value (0 to 3) indexes m_cuts; a repeated cut just enables the same
			// image again.
			this.m_cuts[(int)cuts[i]].enabled = true;
		}
	}

	public enum eCutPosition : byte
	{
		eUpCut,
		eRightCut,
		eDownCut,
		eLeftCut
	}
}
