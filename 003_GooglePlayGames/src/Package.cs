/*
 * Runs the home screen's package carousel, which wraps around endlessly. Initialize builds one
 * ring per package in the current container, spreads them left and right of the panel origin,
 * steps the panel to the last played package, reports it through the selection callback and slides
 * the panel in. A press followed by horizontal travel past a threshold, checked every frame and on
 * release, starts MovePackages. MovePackages scrolls one ring width, moves the edge ring to the
 * other side and reports the new package. The state value blocks new swipes during the slide-in
 * and while scrolling.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Purchasing;

public class Package : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IParentReceiveAllInputFirst
{
    public PackageRingContainer m_packageRingContainer;
    public PageIndicator m_packageIndicator;
    public Transform m_packagesPanel;

    private List<PackageRingContainer> m_packages;

    private int m_nCurrentElement;
    private float m_fMoveWidth;

    private UnityAction<LevelObjectContainer> m_onNewPackageSel;
    private UnityAction m_onStartScrolling;

    private float m_fPreviousXPos;
    private GameManager m_gameManager;

    private eState m_state;
    private float m_fDragTreshold;


    public void Initialize(UnityAction onStartScroll, UnityAction<LevelObjectContainer> onNewPackageSel)
    {
        m_gameManager = GameManager.GetInstance();
        PlayerSave save = m_gameManager.m_save;
        // The swipe threshold is seven percent of screen width, for example 75.6 pixels on a
        // 1080-wide screen.
        m_fDragTreshold = Screen.width * 0.07f;
        m_nCurrentElement = save.m_nLastPackagePlayed;
        GoToIdle();
        m_onNewPackageSel = onNewPackageSel;
        m_onStartScrolling = onStartScroll;
        m_packages = new List<PackageRingContainer>();
        // Ring spacing is the prefab's scaled width plus ten percent; a 400-wide ring at scale 1
        // gives 440.
        m_fMoveWidth = m_packageRingContainer.GetComponent<RectTransform>().rect.size.x * m_packageRingContainer.GetComponent<RectTransform>().localScale.x * 1.1f;
        LevelObjectContainer curCont;

        //Build ring packages
        int nPackageContainerIdx = m_gameManager.m_gameConfig.m_nCurrentPackageContainer;
        int nPackageCount = m_gameManager.m_packageContainers[nPackageContainerIdx].m_packages.Count;
        PackageObjectContainer cont = m_gameManager.m_packageContainers[nPackageContainerIdx];
        int nMiddlePackageIdx = Mathf.FloorToInt(nPackageCount * 0.5f);
        int nTotalLevelCount = 0;

        for(int i = 0;i<nPackageCount;i++)
        {
            curCont = cont.m_packages[i];
            PackageRingContainer package = GameObject.Instantiate(m_packageRingContainer);
            bool bUnlocked = save.IsPackageUnlocked(i);
            // This is a running sum of GetPackageMaxLevel over this package and the earlier ones.
            // Unlocked rings show it, and locked rings show GetPlayedLevels instead.
            nTotalLevelCount += save.GetPackageMaxLevel(i);
            package.Initialize(this, bUnlocked, save.GetPackageMaxLevel(i), bUnlocked ? nTotalLevelCount : save.GetPlayedLevels(),
                curCont.m_nEndLevelNo, curCont.m_nEndLevelNo - curCont.m_nStartLevelNo + 1, curCont.m_nRequirementToUnlock,
                curCont.m_hpRing, curCont.m_color, OnPlayButtonPresed, "decipher_iap_p" + (i + 1));
            package.transform.SetParent(m_packagesPanel);
            package.transform.localScale = new Vector3(1, 1, 1);
            RectTransform rect = package.GetComponent<RectTransform>();
            // Rings past the middle index get negative positions, so package 0 starts centered
            // with packages on both sides. With 5 packages the middle is 2, and packages 3 and 4
            // sit at -2 and -1 widths.
            if (i > nMiddlePackageIdx)
            {
                rect.anchoredPosition = new Vector2((i - nPackageCount) * m_fMoveWidth, 0);
            }
            else
            {
                rect.anchoredPosition = new Vector2(i * m_fMoveWidth, 0);
            }
            m_packages.Add(package);
        }

        //Move to the last played level package in package
        for(int i = 0; i < m_nCurrentElement; i++)
        {
            m_packagesPanel.localPosition = new Vector2(m_packagesPanel.localPosition.x - m_fMoveWidth, m_packagesPanel.localPosition.y);
            CircleTheList(-1);
        }
        
        curCont = cont.m_packages[m_nCurrentElement];
        //Update the view
        m_onNewPackageSel(curCont);
        m_packageIndicator.Initialize(cont.m_packages.Count);

        StartCoroutine(SlideIntoView());
	}

    /// <summary>
    /// Starts the panel one width to the right, waits 0.3 s, tweens it back and then animates the
    /// centered ring. Input stays blocked until the state returns to idle.
    /// </summary>
    private IEnumerator SlideIntoView()
    {
        m_state = eState.eGoIntoView;
        //Start off screen
        m_packagesPanel.localPosition = new Vector2(m_packagesPanel.localPosition.x + m_fMoveWidth, m_packagesPanel.localPosition.y);
        yield return new WaitForSeconds(0.3f);
        m_packagesPanel.DOLocalMoveX(m_packagesPanel.localPosition.x - m_fMoveWidth, InfinityUtils.HOME_MENU_SLIDE_IN_VIEW_DURATION);
        yield return new WaitForSeconds(0.375f);
        yield return new WaitForSeconds(1.5f * 0.15f);
        m_packages[m_nCurrentElement].AnimateIntoView();
        yield return new WaitForSeconds(0.15f);
        m_state = eState.eIdle;
    }

    /// <summary>
    /// m_packages keeps package order because wrapping only moves rings on screen, so the index
    /// found here is the package index saved as last played.
    /// </summary>
    private void OnPlayButtonPresed(PackageRingContainer pkg)
    {
        int nPackageContainerIdx = m_gameManager.m_gameConfig.m_nCurrentPackageContainer;
        PackageObjectContainer cont = m_gameManager.m_packageContainers[nPackageContainerIdx];
        for (int i = 0; i < m_packages.Count; i++)
        {
            if(m_packages[i] == pkg)
            {
                m_gameManager.m_save.m_nLastPackagePlayed = i;
                m_gameManager.LoadLevelMenu(cont.m_packages[i]);
                break;
            }
        }
    }

    private void GoToIdle()
    {
        m_state = eState.eIdle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        switch(m_state)
        {
            case eState.eComputeDrag:
            case eState.eIdle:
                m_state = eState.eComputeDrag;
                m_fPreviousXPos = eventData.position.x;
                break;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        switch(m_state)
        {
            case eState.eComputeDrag:
                if (!ComputeDrag())
                {
                    GoToIdle();
                }
                break;
            case eState.eWait:
                GoToIdle();
                break;
        }
    }

    private bool ComputeDrag()
    {
        // Uses Input.mousePosition rather than the event position, which lets Update run the same
        // check each frame while the pointer is pressed.
        float fCurrentX = Input.mousePosition.x;
        float fMove = fCurrentX - m_fPreviousXPos;
        if (Mathf.Abs(fMove) > m_fDragTreshold)
        {
            StartCoroutine(MovePackages(m_packagesPanel.localPosition.x + m_fMoveWidth * Mathf.Sign(fMove), Mathf.Sign(fMove)));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves one edge ring by anchored X. For a negative sign the leftmost ring goes one width past
    /// the rightmost; otherwise the rightmost goes one width before the leftmost. For example, with
    /// rings at -2 to 2 widths and sign -1, the ring at -2 moves to 3.
    /// </summary>
    private void CircleTheList(float fSign)
    {
        float fMinPos = float.PositiveInfinity;
        float fMaxPos = float.NegativeInfinity;
        int nMinIdx = -1;
        int nMaxIdx = -1;
        for (int i = 0; i < m_packages.Count; i++)
        {
            float fCurrentPos = m_packages[i].GetComponent<RectTransform>().anchoredPosition.x;
            if (fCurrentPos > fMaxPos)
            {
                fMaxPos = fCurrentPos;
                nMaxIdx = i;
            }
            if (fCurrentPos < fMinPos)
            {
                fMinPos = fCurrentPos;
                nMinIdx = i;
            }
        }
        if (fSign < 0)
        {
            PackageRingContainer p = m_packages[nMinIdx];
            p.GetComponent<RectTransform>().anchoredPosition = new Vector2(fMaxPos + m_fMoveWidth, p.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            PackageRingContainer p = m_packages[nMaxIdx];
            p.GetComponent<RectTransform>().anchoredPosition = new Vector2(fMinPos - m_fMoveWidth, p.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }

    private IEnumerator MovePackages(float fMove, float fSign)
    {
        m_state = eState.eDoDrag;
        m_packagesPanel.DOLocalMoveX(fMove, 0.5f);
        m_onStartScrolling();
        // Halfway through the 0.5 s tween, the edge ring is wrapped and the selection is updated.
        yield return new WaitForSeconds(0.5f * 0.5f);

        CircleTheList(fSign);

        m_packages[m_nCurrentElement].ResetViewAnim();
        // A right swipe (sign +1) selects the previous package and a left swipe the next, wrapping
        // at both ends. With 5 packages, index 0 and a right swipe give 4.
        m_nCurrentElement -= (int)Mathf.Sign(fSign);

        if(m_nCurrentElement < 0)
        {
            m_nCurrentElement = m_packages.Count - 1;
        }
        else if(m_nCurrentElement >= m_packages.Count)
        {
            m_nCurrentElement = 0;
        }
        m_packageIndicator.OnSelect(m_nCurrentElement);
        m_packages[m_nCurrentElement].AnimateIntoView();
        int nPackageContainerIdx = m_gameManager.m_gameConfig.m_nCurrentPackageContainer;
        m_onNewPackageSel(m_gameManager.m_packageContainers[nPackageContainerIdx].m_packages[m_nCurrentElement]);

        yield return new WaitForSeconds(0.5f * 0.5f);

        GoToIdle();
    }

    private enum eState
    {
        eIdle,
        eGoIntoView,
        eComputeDrag,
        eDoDrag,
        eWait
    }

    /// <summary>
    /// Polling lets a swipe start before release. MovePackages sets eDoDrag before its first yield,
    /// so the swipe starts only once.
    /// </summary>
    private void Update()
    {
        switch(m_state)
        {
            case eState.eComputeDrag:
                    ComputeDrag();
                break;
        }
    }

    public bool IsDragging()
    {
        return m_state == eState.eDoDrag;
    }
}
