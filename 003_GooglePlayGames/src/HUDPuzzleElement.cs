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
		foreach (Image image in this.m_cuts)
		{
			image.enabled = false;
		}
		foreach (Image image2 in this.m_rings)
		{
			image2.enabled = false;
		}
		for (int k = 0; k < ringAvailable.Length; k++)
		{
			if (ringAvailable[k] != GameRing.eRingTypes.eRingTypeTotal)
			{
				this.m_rings[k].enabled = true;
				this.m_rings[k].sprite = GameRingFactory.GetInstance().GetHintSprite(ringAvailable[k]);
				this.m_rings[k].color = GameRingFactory.GetInstance().GetColorForRing(ringAvailable[k]);
			}
		}
		for (int l = 0; l < cuts.Length; l++)
		{
			this.m_cuts[(int)cuts[l]].enabled = true;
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
