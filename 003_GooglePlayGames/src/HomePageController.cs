/*
 * Connects the home screen's package carousel to its level-range and difficulty indicators.
 * Initialize gives the carousel two callbacks: scrolling hides both indicators, and settling on a
 * package shows its difficulty and its level range.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class HomePageController : MonoBehaviour
{
    public LevelsInPackageIndicator m_levelPackageIndicator;
    public DifilicultyIndicator m_dificulty;
    public Package m_package;
    public Transform m_backgroundTransform;

    public void Initialize()
    {
        m_package.Initialize(OnScrolling, OnNewPackageSelected);
        InfinityUtils.TransformForScreen(m_backgroundTransform);
    }

    private void OnScrolling()
    {
        m_dificulty.HideAll();
        m_levelPackageIndicator.Hide();
    }

    private void OnNewPackageSelected(LevelObjectContainer lvl)
    {
        m_dificulty.Initialize(lvl.m_nDificulty);
        GameManager gameManager = GameManager.GetInstance();
        int nPackageContainerIdx = gameManager.m_gameConfig.m_nCurrentPackageContainer;
        int nPackageCount = gameManager.m_packageContainers[nPackageContainerIdx].m_packages.Count;
        PackageObjectContainer cont = gameManager.m_packageContainers[nPackageContainerIdx];
        // Looks up the selected container's index in the current package list, because the unlock
        // state is saved per index. If the container is not found, the level-range indicator is
        // not shown again.
        for(int i = 0; i < nPackageCount; i++)
        {
            if(cont.m_packages[i] == lvl)
            {
                m_levelPackageIndicator.Show(lvl.m_nStartLevelNo, lvl.m_nEndLevelNo, gameManager.m_save.IsPackageUnlocked(i));
                break;
            }
        }
    }
}
