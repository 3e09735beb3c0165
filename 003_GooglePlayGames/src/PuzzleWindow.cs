/*
 * Runs an order puzzle that rewards a hint. Initialize fills the piece and variant button views
 * from the puzzle asset and registers this window in a static field on HUDVariantButton, and each
 * button press arrives through OnVariantButtonPressed. A wrong press shakes that button and
 * restarts the sequence, while the full solution order plays a reward spin and then hides the
 * window. A rewarded video can reveal the solution numbers, and every Hide passes the result to
 * the close callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class PuzzleWindow:WindowBasic
{
    UnityAction<bool> m_onClose;

    public TextLocalization m_titleText;
    public Image m_hintReceived;
    public Text m_descriptionText;
    
    public ButtonText m_solutionButton;
    public ButtonText m_noThanksButton;

    public HUDVariantButton[] m_variantButtons;

    /// <summary>
    /// Set to true only when a rewarded video finishes; while true, the buttons keep the solution
    /// numbers instead of the player's press count.
    /// </summary>
    bool m_bSolutionVisible;
    IAdService m_adsServ;

    public HUDPuzzleElement[] m_puzzleElements;

    HintPuzzleObject m_puzzleObject;

    bool m_bHintReceived;

    /// <summary>
    /// Button ids pressed so far; each entry before the last matches the solution, because any
    /// mismatch clears the list.
    /// </summary>
    List<int> m_pressOrder = new List<int>();
    public void Initialize(HintPuzzleObject puzzle, UnityAction<bool> onClose)
    {
        m_puzzleObject = puzzle;
        m_onClose = onClose;
        m_titleText.SetString("TITLE_OPPORTUNITY");
        m_hintReceived.gameObject.SetActive(false);
        m_descriptionText.gameObject.SetActive(true);

        for (int i = 0; i < m_puzzleElements.Length; ++i)
        {
            m_puzzleElements[i].Initialize(i+1, puzzle.m_puzzleElements[i].m_cutPositions.ToArray(), puzzle.m_puzzleElements[i].m_rings);
        }

        for (int i = 0; i < m_variantButtons.Length; ++i)
        {
            m_variantButtons[i].Initialize(i, puzzle.m_variantButtons[i].m_buttonText, puzzle.m_variantButtons[i].m_buttonColor);
        }

        HUDVariantButton.s_puzzleWindow = this;

        m_pressOrder.Clear();

        m_bSolutionVisible = false;
        m_noThanksButton.Initialize(Hide);
        m_solutionButton.Initialize(OnSeeSolution);
    }

    void OnSeeSolution()
    {
        if (!m_bSolutionVisible)
        {
            m_adsServ = GameManager.GetInstance().m_adsService;
             m_adsServ.ShowRewardedVideo();
            m_adsServ.m_onRewardedFinish += OnRewardVideoWatched;
            m_adsServ.m_onAdClose += OnRewardVideoClosed;

            MainAnalyticsService.StaticReportEvent("rewardPuzzleSolution", new AnalyticsParameter("puzzleName", m_puzzleObject.name));
        }
    }

    void OnRewardVideoWatched()
    {
        m_bSolutionVisible = true;
        m_adsServ.m_onRewardedFinish -= OnRewardVideoWatched;
        m_adsServ.m_onAdClose -= OnRewardVideoClosed;
        m_pressOrder.Clear();
        for (int i  = 0; i < m_puzzleObject.m_solutionOrder.Length; ++ i)
        {
            // Each solution step writes its 1-based position on its button; with order [2, 0, 1],
            // button 2 shows 1, button 0 shows 2 and button 1 shows 3.
            m_variantButtons[m_puzzleObject.m_solutionOrder[i]].ResetOrderNo();
            m_variantButtons[m_puzzleObject.m_solutionOrder[i]].SetOrderNo(i + 1);
        }
    }

    void OnRewardVideoClosed()
    {
        m_bSolutionVisible = false;
        m_adsServ.m_onRewardedFinish -= OnRewardVideoWatched;
        m_adsServ.m_onAdClose -= OnRewardVideoClosed;
    }

    public override void Hide()
    {
        base.Hide();

        // Hiding without a hint, from the no thanks button or elsewhere, is reported as a refusal.
        if (!m_bHintReceived)
        {
            MainAnalyticsService.StaticReportEvent("rewardPuzzleNo", new AnalyticsParameter("puzzleName", m_puzzleObject.name));
        }

        if (m_onClose != null)
        {
            m_onClose(m_bHintReceived);
        }
    }
    IEnumerator OnHintReceived()
    {
        MainAnalyticsService.StaticReportEvent("rewardPuzzleCompleted", new AnalyticsParameter("puzzleName", m_puzzleObject.name));
        m_bHideOnInputOutside = true;
        m_bHintReceived = true;
        // Turning off raycast blocking stops the variant buttons from taking more presses while
        // the reward spin plays.
        m_canvasGroup.blocksRaycasts = false;
        m_titleText.SetString("CONGRATULATIONS");
        m_descriptionText.gameObject.SetActive(false);
        m_hintReceived.gameObject.SetActive(true);
        float fTime = 0.0f;
        // Each pass starts a 0.35 s full turn; the time reaches 3.15 after nine passes, so the
        // spin lasts about 3.15 s before Hide.
        while (fTime < 3.0f)
        {
            m_hintReceived.transform.DORotate(360.0f * Vector3.forward, 0.35f, RotateMode.LocalAxisAdd);
            fTime += 0.35f;
            yield return new WaitForSeconds(0.35f);
        }
        Hide();
    }

    public void OnVariantButtonPressed(int nId)
    {
        m_pressOrder.Add(nId);

        if (!m_bSolutionVisible)
        {
            m_variantButtons[nId].SetOrderNo(m_pressOrder.Count);
        }
        int nLastIndex = m_pressOrder.Count - 1;
        // Only the newest press can differ, since earlier ones already matched; with solution [2,
        // 0, 1], pressing 2 then 1 fails at index 1, shakes button 1, clears the numbers on
        // buttons 2 and 1, and empties the list.
        if (m_pressOrder[nLastIndex] != m_puzzleObject.m_solutionOrder[nLastIndex])
        {
            for (int i = 0; i < m_puzzleObject.m_solutionOrder.Length; ++ i)
            {
                if (m_puzzleObject.m_solutionOrder[i] != m_pressOrder[i])
                {
                    m_variantButtons[m_pressOrder[nLastIndex]].StartShake();
                    if (!m_bSolutionVisible)
                    {
                        for (int j = 0; j <= nLastIndex; ++j)
                        {
                            m_variantButtons[m_pressOrder[j]].ResetOrderNo();
                        }
                    }
                    m_pressOrder.Clear();
                    return;
                }
            }
        }
        
        if (m_pressOrder.Count >= m_puzzleObject.m_solutionOrder.Length)
        {
            StartCoroutine(OnHintReceived());
        }
        
    }
}
