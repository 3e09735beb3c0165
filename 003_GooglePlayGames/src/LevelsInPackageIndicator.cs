/*
 * Shows the first and last level numbers of a package and fades in over an eighth of a second: to
 * full opacity when unlocked, to half when locked. Hide fades it out, and DOKill stops any running
 * fade first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelsInPackageIndicator : MonoBehaviour
{
    public Text m_startLevel;
    public Text m_endLevel;

    private CanvasGroup m_canvasGroup;

    private void Awake()
    {
        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Hide()
    {
        m_canvasGroup.DOKill();
        m_canvasGroup.DOFade(0f, 0.125f);
    }

    public void Show(int nStartNo, int nEndNo, bool bUnlocked)
    {
        m_startLevel.text = nStartNo + string.Empty;
        m_endLevel.text = nEndNo + string.Empty;
        m_canvasGroup.DOKill();
        if (bUnlocked)
        {
            m_canvasGroup.DOFade(1f, 0.125f);
        }
        else
        {
            m_canvasGroup.DOFade(0.5f, 0.125f);
        }
    }
}
