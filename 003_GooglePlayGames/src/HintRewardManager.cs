/*
 * Decides, after a level is won, whether the player earns a hint puzzle, and shows it.
 * OnGameplayWon counts the hint rewards before the current level across all packages and measures
 * how far away the next one is. It starts the ship animation with those numbers and flags a puzzle
 * when the next reward is at most one level away. When the ship stops, CheckShowPuzzle opens the
 * puzzle at that reward index. Closing it with a hint adds to the saved allowance and fires the
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class PuzzleElement
{
    public GameRing.eRingTypes[] m_rings = new GameRing.eRingTypes[3];
    public List<HUDPuzzleElement.eCutPosition> m_cutPositions;
}

[System.Serializable]
public class PuzzleButton
{
    public string m_buttonText;
    public Color m_buttonColor;
}

[CreateAssetMenu(fileName = "HintPuzzleObject", menuName = "SylaNia/HintPuzzleObject")]
public class HintPuzzleObject : ScriptableObject
{
    public PuzzleElement[] m_puzzleElements = new PuzzleElement[3];
    public int[] m_solutionOrder = new int[3];
    public PuzzleButton[] m_variantButtons = new PuzzleButton[4];
}

public class HintRewardManager : MonoBehaviour
{
    public List<HintPuzzleObject> m_hintPuzzles;
    public HUDShipStory m_shipStoryView;
    
    private LevelManager m_lvlManager;
    private PlayerSave m_saveData;
    private List<LevelObjectContainer> m_packages;

    private UnityAction m_onHintsRewarded;
    private UnityAction m_onPuzzleReceivedAndClosed;

    private bool m_bShouldReceivePuzzle = false;
    private int m_nCurrentHint = 0;

    public void Initialize(LevelManager lvlMgr, PlayerSave saveData, List<LevelObjectContainer> packages)
    {
        m_lvlManager = lvlMgr;
        m_saveData = saveData;
        m_shipStoryView.Initialize();
        m_packages = packages;
    }

    public void OnHintsRewarded(UnityAction onHintsRewarded)
    {
        m_onHintsRewarded = onHintsRewarded;
    }

    public void OnGameplayWon()
    {
        int levelInPackage = m_lvlManager.GetLevelNoInPackage();
        // Only a first win of a level in the current package moves the story on; replays hide the
        // ship view.
        if (m_saveData.WasLevelPlayedCurrentPackage(levelInPackage) == false)
        {
            LevelObjectContainer currentPackage = m_lvlManager.m_levelObjectContainers[0];
            m_nCurrentHint = 0;
            int nHintIndex = 0;
            // Packages before the current one add all their hints to m_nCurrentHint. In the
            // current package, each earlier level with a hint reward adds one, which gives a
            // running index into m_hintPuzzles.
            for (int i = 0; i < m_packages.Count; ++i)
            {
                if (m_packages[i] == currentPackage)
                {
                    nHintIndex = currentPackage.GetNextHintStartingFrom(levelInPackage);
                    // A -2 is treated as no further hint in this package: the levels left in it
                    // are counted, and the next package's value from level 0 is added. For
                    // example, start 1, end 20 and level 15 give 20 - 1 - 15 + 1 = 5.
                    if (nHintIndex == -2)
                    {
                        nHintIndex = currentPackage.m_nEndLevelNo - currentPackage.m_nStartLevelNo - levelInPackage + 1;
                        if (i < m_packages.Count - 1)
                        {
                            nHintIndex += m_packages[i + 1].GetNextHintStartingFrom(0);
                        }
                    }
                    for (int j = 0; j < levelInPackage; ++j)
                    {
                        if (m_packages[i].m_levelObjects[j].m_bHasHintReward)
                        {
                            m_nCurrentHint++;
                        }
                    }
                    break;
                }
                else
                {
                    m_nCurrentHint += m_packages[i].GetNoOfHintsInContainer();
                }
            }
            m_shipStoryView.gameObject.SetActive(true);
            m_shipStoryView.ShowShipMoving(m_nCurrentHint, nHintIndex, OnShipFinishedMoving);
            m_bShouldReceivePuzzle = nHintIndex <= 1;
        }
        else
        {
            m_shipStoryView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false when it opened a puzzle window, so the caller should wait for
    /// onPuzzleReceivedAndClosed. The flag is cleared so each win opens the puzzle only once.
    /// </summary>
    public bool CheckShowPuzzle(UnityAction onPuzzleReceivedAndClosed)
    {
        if (m_bShouldReceivePuzzle == true && m_nCurrentHint < m_hintPuzzles.Count && m_nCurrentHint >= 0)
        {
            WindowFactory.CreateAndShowPuzzle(m_hintPuzzles[m_nCurrentHint], OnPuzzleClosed);
            m_onPuzzleReceivedAndClosed = onPuzzleReceivedAndClosed;
            m_bShouldReceivePuzzle = false;
            return false;
        }
        else
        {
            m_onPuzzleReceivedAndClosed = null;
            return true;
        }
    }

    private void OnPuzzleClosed(bool bReceiveHint)
    {
        if (bReceiveHint)
        {
            m_saveData.IncrementHintsAvailable();
            // Records the reward against the current level in the save.
            m_saveData.SetHintRewardReceivedCurrentPkg(m_lvlManager.GetLevelNoInPackage());

            if(m_onHintsRewarded != null)
            {
                m_onHintsRewarded();
            }
        }

        if(m_onPuzzleReceivedAndClosed != null)
        {
            m_onPuzzleReceivedAndClosed();
        }

        m_shipStoryView.gameObject.SetActive(false);
    }

    /// <summary>
    /// Passes null, so no close callback runs for a puzzle opened from the ship animation.
    /// </summary>
    private void OnShipFinishedMoving()
    {
        CheckShowPuzzle(null);
    }
}
