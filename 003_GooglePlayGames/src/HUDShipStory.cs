/*
 * Plays a short travel scene. ShowShipMoving fades the panel in, sets up the ship, places the
 * planet when the distance is at most ten steps, and switches to the showing state. The next
 * Update starts a coroutine that waits half a second, starts the planet and exhaust animations,
 * waits the move duration, then stops the exhaust and invokes the finish callback. Initialize must
 * run first, because it computes the position range and fetches the CanvasGroup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;

public class HUDShipStory : MonoBehaviour
{
    public HUDShip m_shipElement;
    public HUDPlanet m_planetElement;
    public RectTransform m_baseLine;

    private CanvasGroup m_canvasGroup;

    public float m_fMoveDuration;

    float m_fMinPosition;
    float m_fMaxPosition;

    const int c_maxSteps = 10;

    UnityAction m_onAnimFinished;

    eStoryState m_state;
    IEnumerator m_storyCorutine;

    public void Initialize()
    {
        m_state = eStoryState.eStateIdleHidden;
        enabled = true;

        // The range starts half a ship width right of the baseline and spans the baseline width
        // minus half the planet; for example, a baseline at x 0 that is 500 wide, a ship 40 wide
        // and a planet 60 wide give 20 to 490.
        m_fMinPosition = m_baseLine.anchoredPosition.x + m_shipElement.GetActualShipSizeX() * 0.5f;
        m_fMaxPosition = m_fMinPosition + m_baseLine.rect.size.x - m_planetElement.GetPlanetSize() * 0.5f;

        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    public void ShowShipMoving(int nHintNo, int nPlanetDistance, UnityAction onAnimFinished)
    {
        m_state = eStoryState.eStateShowingElements;

        m_canvasGroup.DOKill();
        m_canvasGroup.alpha = 0.0f;
        m_canvasGroup.DOFade(1.0f, 0.75f);

        m_shipElement.Initialize(m_fMoveDuration);

        if (nPlanetDistance <= c_maxSteps)
        {
            // Each step is a tenth of the range: with 20 to 490 a step is 47, so a distance of 3
            // places the planet at 161.
            float fPosOne = (m_fMaxPosition - m_fMinPosition) / c_maxSteps;
            m_planetElement.Initialize(nHintNo, fPosOne, nPlanetDistance, m_fMoveDuration, m_fMinPosition + fPosOne * (float) nPlanetDistance);
            m_planetElement.gameObject.SetActive(true);
        }
        else
        {
            m_planetElement.gameObject.SetActive(false);
        }

        m_onAnimFinished = onAnimFinished;
    }

    private void Update()
    {
        switch (m_state)
        {
            case eStoryState.eStateShowingElements:
                m_state = eStoryState.eStateShownElements;
                m_storyCorutine = StartStory();
                StartCoroutine(m_storyCorutine);
                break;
        }
    }

    IEnumerator StartStory()
    {
        yield return new WaitForSeconds(0.5f);

        m_state = eStoryState.eStateTraveling;
        if (m_planetElement.gameObject.activeSelf)
        {
            m_planetElement.StartMoveAnim();
        }
        m_shipElement.StartMovingAnim();

        yield return new WaitForSeconds(m_fMoveDuration);

        m_shipElement.StopMovingAnim();
        m_onAnimFinished();

        m_storyCorutine = null;
    }

    enum eStoryState
    {
        eStateIdleHidden,
        eStateShowingElements,
        eStateShownElements,
        eStateTraveling,
        eStateIdleShowing,
    }
}
