/*
 * Plays through the levels of one package, kept in the first list slot, with m_currentLVL as the
 * zero-based level within it. Winning saves progress, reports analytics and may prompt a rating.
 * Moving on spawns a new map view from the prefab, which animates in while the old one animates
 * out, and then calls the callback set by RegisterOnMapLoaded, which must be registered first.
 * Update sums play time, which is cleared on Initialize and after each transition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class LevelManager : LevelManagerInterface
{
    public List<LevelObjectContainer> m_levelObjectContainers;	
    public MapView m_mapPrefab;                                 
    public int m_currentLVL;

    private UnityAction m_onMapViewSpawnFinished;

    private float m_timeElapsedPlaying;

    public void Initialize(LevelObjectContainer cont, int nLVL)
    {
        m_levelObjectContainers[0] = cont;
        m_currentLVL = nLVL;
        m_timeElapsedPlaying = 0;
    }

    public void RegisterOnMapLoaded(UnityAction onMapLoadFinished)
    {
        m_onMapViewSpawnFinished = onMapLoadFinished;
    }

    /// <summary>
    /// currentLvlIdx is the absolute level number; for example, start 20 and index 3 give 23. The
    /// return value is true while the advanced index still points at a level in the package.
    /// </summary>
    public bool OnGameplayWon()
    {
        PlayerSave save = GameManager.GetInstance().m_save;
        int currentLvlIdx = m_levelObjectContainers[0].m_nStartLevelNo + m_currentLVL;
        save.SetLevelPlayedCurrentPackage(m_currentLVL);

        if (save.IsHintFree() && currentLvlIdx >= m_gameConfig.m_nHintFreeMaxLevel)
        {
            save.SetHintFreeCompleted();
        }
        if(currentLvlIdx > m_gameConfig.m_nRateWindowLevel)
        {
            GameManager.GetInstance().TryShowRate();
        }
        AnalyticsParameter[] analyticsParams = new AnalyticsParameter[2];
        analyticsParams[0] = new AnalyticsParameter("levelPlaytime", m_timeElapsedPlaying);
        analyticsParams[1] = new AnalyticsParameter("currentLevelID", currentLvlIdx);
        MainAnalyticsService.StaticReportEvent("gameplayFinished", analyticsParams);
        MainAnalyticsService.StaticReportLevelEnded(currentLvlIdx);
        m_currentLVL++;
        // Levels played is read before and after the saves, so the achievement report fires only
        // when this win raised the count.
        int nPlayedLevels = save.GetLevelsPlayed();
        // After the last level is won, the index equals the level count, one past the last valid
        // index.
        if (m_currentLVL <= m_levelObjectContainers[0].m_levelObjects.Count)
        {
            save.SetMaxLevelPlayedLastPackage(m_currentLVL);
        }
        m_mapView.OnGameEnded();
        int nCurrentPlayed = save.GetLevelsPlayed();
        if(nCurrentPlayed > nPlayedLevels)
        {
            FacebookService.OnLevelAchieved(nCurrentPlayed);
        }
        return m_currentLVL < m_levelObjectContainers[0].m_levelObjects.Count;
    }

    /// <summary>
    /// Destroys any view left from an earlier switch, keeps the current view as the old one, and
    /// puts a new copy first among its siblings so it draws behind.
    /// </summary>
    private void SwitchMapView()
    {
        if (m_oldView != null)
        {
            Destroy(m_oldView.gameObject);
        }
        m_oldView = m_mapView;
        m_mapView = GameObject.Instantiate(m_mapPrefab, m_oldView.transform.parent);
        m_mapView.transform.SetAsFirstSibling();
    }

    public void LoadLevel()
    {
        m_mapView.Reset();
        m_mapView.LoadLevel(m_levelObjectContainers[0].m_levelObjects[m_currentLVL]);
        m_envMgr.OnGoToNextLevel();
    }

    public void LoadNextLevel()
    {
        SwitchMapView();
        m_mapView.Reset();
        m_mapView.LoadLevel(m_levelObjectContainers[0].m_levelObjects[m_currentLVL]);
        m_envMgr.OnGoToNextLevel();
        StartCoroutine(SpawnMapView());
    }

    private IEnumerator SpawnMapView()
    {
        m_mapView.Initialize();
        m_mapView.AnimateSpawn();
        m_oldView.AnimateDespawn();
        yield return new WaitForSeconds(InfinityUtils.TRANSITION_DURATION);
        m_onMapViewSpawnFinished();
        if (m_oldView != null)
        {
            Destroy(m_oldView.gameObject);
        }
        ReloadLevel();
        m_timeElapsedPlaying = 0f;
    }

    public void ReloadLevel()
    {
        m_mapView.Reset();
        m_mapView.LoadLevel(m_levelObjectContainers[0].m_levelObjects[m_currentLVL]);
    }

    /// <summary>
    /// Unlike GetCurrentLevelNo, this subtracts one, so after OnGameplayWon has advanced the index
    /// it gives the level just won.
    /// </summary>
    public int GetLevelIDx()
    {
        return m_levelObjectContainers[0].m_nStartLevelNo + m_currentLVL - 1;
    }

    public void ShowHints()
    {
        m_mapView.OnHintsPressed();
    }

    public void OnGameMenuOpened(bool bOpened)
    {
        m_mapView.OnGameMenuOpened(bOpened);
    }

    public LevelObjectContainer GetCurrentLevelContainer()
    {
        return m_levelObjectContainers[0];
    }

    private void Update()
    {
        m_timeElapsedPlaying += Time.deltaTime;
    }

    public LevelObject GetCurrentLevel()
    {
        return m_levelObjectContainers[0].m_levelObjects[m_currentLVL];
    }

    public int GetCurrentLevelNo()
    {
        return m_currentLVL + m_levelObjectContainers[0].m_nStartLevelNo;
    }

    public int GetLevelNoInPackage()
    {
        return m_currentLVL;
    }
}
