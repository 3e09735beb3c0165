/*
 * Sets up a group of level buttons for a level-select view and fades the whole group in or out as
 * it is selected or deselected. Initialize must run before OnSelect or OnDeselect, because it
 * stores the CanvasGroup they use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

public class LevelBunch : MonoBehaviour
{
    public List<LevelButton> m_levels;
    public List<Image> m_levelConnection;
    private CanvasGroup m_canvasGroup;
    private Transform m_hintTransform;
    private DG.Tweening.Sequence m_activeSequences;
    public void Initialize(IParentReceiveAllInputFirst parent,int nStartID, int nStartDisplayID, int nMaxLevel, UnityAction<int> del, LevelObjectContainer lvl)
    {
        m_canvasGroup = GetComponent<CanvasGroup>();
        for (int i = 0; i < m_levels.Count; i++)
        {
            // A level is unlocked when its ID is at most nMaxLevel. For example, nStartID 10 and
            // nMaxLevel 12 unlock the first three buttons and mark the third as current.
            bool bUnlocked = nStartID + i <= nMaxLevel;
            m_levels[i].Initialize(parent, del, nStartID + i, nStartDisplayID, bUnlocked, nStartID + i == nMaxLevel);
            // Connection i-1 joins button i-1 to button i and takes button i's lock color, so the
            // list needs at least one fewer entry than the buttons.
            if(i > 0)
            {
                m_levelConnection[i - 1].color = bUnlocked ? LevelBunchView.s_levelConfig.m_unlockedConnColor : LevelBunchView.s_levelConfig.m_lockedConnColor;
            }
        }
    }

    public void OnSelect()
    {
        m_canvasGroup.blocksRaycasts = true;
        m_canvasGroup.interactable = true;
        m_canvasGroup.DOKill();
        m_canvasGroup.DOFade(1, 0.6f);
    }

    public void OnDeselect()
    {
        // A deselected bunch stops receiving raycasts and dims to 20 percent. DOKill first stops
        // any running fade, so two tweens don't fight.
        m_canvasGroup.DOKill();
        m_canvasGroup.blocksRaycasts = false;
        m_canvasGroup.interactable = false;
        m_canvasGroup.DOFade(0.2f, 0.6f);
    }
}
