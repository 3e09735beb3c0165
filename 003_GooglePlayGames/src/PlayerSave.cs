/*
 * Exposes each saved setting and the per-package level progress of PlayerSaveData as properties
 * and methods for the game. Every setter and mutator writes into m_saveData and then calls Sync,
 * so the base class persists the change on the next frame. Package progress drives unlocking:
 * raising a package's best level re-runs CheckUnlockPackages against the requirements of
 * GameManager's current package container. Most lookups return 0 or false for indices past the end
 * of the lists instead of throwing.
 */
using UnityEngine;

public class PlayerSave : BasePlayerSave, IPlayerSaveData
{
    public int m_nLastPackagePlayed
    {
        get
        {
            return m_saveData.m_nLastPackagePlayed;
        }
        set
        {
            // Values at or past the package count are ignored without syncing; with 5 packages, 4
            // is stored and 5 is dropped. Negative values pass this check.
            if (value < m_saveData.m_levelData.Count)
            {
                m_saveData.m_nLastPackagePlayed = value;
                Sync();
            }
        }
    }

    public bool m_bNoAds
    {
        get
        {
            return m_saveData.m_bNoAds;
        }

        set
        {
            m_saveData.m_bNoAds = value;
            Sync();
        }
    }

    public bool m_bSoundsOn
    {
        get
        {
            return m_saveData.m_bSoundsOn;
        }

        set
        {
            m_saveData.m_bSoundsOn = value;
            Sync();
        }
    }

    public bool m_bSFXOn
    {
        get
        {
            return m_saveData.m_bSFXOn;
        }

        set
        {
            m_saveData.m_bSFXOn = value;
            Sync();
        }
    }

    public bool m_bMusicOn
    {
        get
        {
            return m_saveData.m_bMusicOn;
        }

        set
        {
            m_saveData.m_bMusicOn = value;
            Sync();
        }
    }

    public bool m_bRateEnabled
    {
        get
        {
            return m_saveData.m_bRateEnabled;
        }

        set
        {
            m_saveData.m_bRateEnabled = value;
            Sync();
        }
    }

    public int m_nLastRateShown
    {
        get
        {
            return m_saveData.m_nLastRateShown;
        }

        set
        {
            m_saveData.m_nLastRateShown = value;
            Sync();
        }
    }

    public bool m_bGPSAutoAuthenticate
    {
        get
        {
            return m_saveData.m_bGPSAutoAuthenticate;
        }

        set
        {
            m_saveData.m_bGPSAutoAuthenticate = value;
            Sync();
        }
    }

    public string m_strUASource
    {
        get
        {
            return m_saveData.m_strUASource;
        }

        set
        {
            m_saveData.m_strUASource = value;
            Sync();
        }
    }

    public bool m_bGameplayFinished
    {
        get
        {
            return m_saveData.m_bGameplayFinished;
        }

        set
        {
            m_saveData.m_bGameplayFinished = value;
            Sync();
        }
    }

    public bool m_bFirstRingArranged
    {
        get
        {
            return m_saveData.m_bFirstRingArranged;
        }

        set
        {
            m_saveData.m_bFirstRingArranged = value;
            Sync();
        }
    }

    public bool m_bIsGDPRShown
    {
        get
        {
            return m_saveData.m_bIsGDPRShown;
        }

        set
        {
            m_saveData.m_bIsGDPRShown = value;
            Sync();
        }
    }

    public bool m_bIsGDPRAccepted
    {
        get
        {
            return m_saveData.m_bIsGDPRAccepted;
        }

        set
        {
            m_saveData.m_bIsGDPRAccepted = value;
            Sync();
        }
    }

    public bool m_bIAPEnabled
    {
        get
        {
            return m_saveData.m_bIAPEnabled;
        }

        set
        {
            m_saveData.m_bIAPEnabled = value;
            Sync();
        }
    }

    public int m_nLastIAPShown
    {
        get
        {
            return m_saveData.m_nLastIAPShown;
        }

        set
        {
            m_saveData.m_nLastIAPShown = value;
            Sync();
        }
    }

    /// <summary>
    /// Sums the best level reached in each package; best levels of 10 and 3 give 13.
    /// GetPlayedLevels computes the same total.
    /// </summary>
    public int GetLevelsPlayed()
    {
        int nLevelsPlayed = 0;
        for (int nPackIdx = 0; nPackIdx < m_saveData.m_levelData.Count; nPackIdx++)
        {
            nLevelsPlayed += m_saveData.m_levelData[nPackIdx].m_nMaxLevelReached;
        }
        return nLevelsPlayed;
    }

    /// <summary>
    /// Indices past the end give 0; negative indices are not checked and reach the list indexer,
    /// which throws.
    /// </summary>
    public int GetPackageMaxLevel(int nPackage)
    {
        if (nPackage < m_saveData.m_levelData.Count)
        {
            return m_saveData.m_levelData[nPackage].m_nMaxLevelReached;
        }
        return 0;
    }

    public bool IsPackageUnlocked(int nPackage)
    {
        if (nPackage < m_saveData.m_levelData.Count)
        {
            return m_saveData.m_levelData[nPackage].m_bUnlocked;
        }
        return false;
    }

    /// <summary>
    /// Only ever raises the stored level: a lower or equal level is ignored with no unlock check
    /// and no sync. A rise may unlock later packages before the save is scheduled.
    /// </summary>
    public void SetPackageMaxLevel(int nPackage, int nLevel)
    {
        if (nPackage < m_saveData.m_levelData.Count && m_saveData.m_levelData[nPackage].m_nMaxLevelReached < nLevel)
        {
            m_saveData.m_levelData[nPackage].m_nMaxLevelReached = nLevel;
            CheckUnlockPackages();
            Sync();
        }
    }

    /// <summary>
    /// Sync runs even when the index is out of range and nothing changed.
    /// </summary>
    public void SetPackageUnlocked(int nPackage)
    {
        if (nPackage < m_saveData.m_levelData.Count)
        {
            m_saveData.m_levelData[nPackage].m_bUnlocked = true;
        }
        Sync();
    }

    public int GetMaxLevelPlayedLastPackage()
    {
        return GetPackageMaxLevel(m_nLastPackagePlayed);
    }

    public void SetMaxLevelPlayedLastPackage(int nLevel)
    {
        SetPackageMaxLevel(m_nLastPackagePlayed, nLevel);
    }

    /// <summary>
    /// Unlocks the package after the last one played if there is one. With 3 packages, last played
    /// 1 unlocks package 2 and returns true, while last played 2 returns false. True is returned
    /// even if that package was already unlocked.
    /// </summary>
    public bool UnlockNextPackage()
    {
        if (m_nLastPackagePlayed < m_saveData.m_levelData.Count - 1)
        {
            SetPackageUnlocked(m_nLastPackagePlayed + 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps a running total of best levels from package 0 onward and unlocks package i once the
    /// total through i reaches its m_nRequirementToUnlock. With requirements 0, 20 and 45 and best
    /// levels 12, 10 and 0, the totals are 12, 22 and 22, so the first two unlock and the third
    /// does not. Unlocks are never revoked. The container's packages are indexed with the save's
    /// package indices, so that list needs at least as many entries as the save.
    /// </summary>
    public void CheckUnlockPackages()
    {
        int nPlayedLevels = 0;
        GameManager GM = GameManager.GetInstance();
        PackageObjectContainer packageContainer = GM.m_packageContainers[GM.m_gameConfig.m_nCurrentPackageContainer];

        for (int nPackageIdx = 0; nPackageIdx < m_saveData.m_levelData.Count; nPackageIdx++)
        {
            nPlayedLevels += m_saveData.m_levelData[nPackageIdx].m_nMaxLevelReached;
            if (packageContainer.m_packages[nPackageIdx].m_nRequirementToUnlock <= nPlayedLevels)
            {
                // Each call also calls Sync, which only sets a flag, so all unlocks made here are
                // written together.
                SetPackageUnlocked(nPackageIdx);
            }
        }
    }

    public int GetPlayedLevels()
    {
        int playedLvlCount = 0;
        for (int packIdx = 0; packIdx < m_saveData.m_levelData.Count; packIdx++)
        {
            playedLvlCount += m_saveData.m_levelData[packIdx].m_nMaxLevelReached;
        }
        return playedLvlCount;
    }

    /// <summary>
    /// Both the package index and the level index must be inside the saved lists; otherwise nothing
    /// is marked or synced.
    /// </summary>
    public void SetHintRewardReceived(int nPackage, int nLevel)
    {
        if (m_saveData.m_levelData.Count > nPackage && m_saveData.m_levelData[nPackage].m_levels.Count > nLevel)
        {
            m_saveData.m_levelData[nPackage].m_levels[nLevel].m_bHintCollected = true;
            Sync();
        }
    }

    public bool GetHintRewardReceived(int nPackage, int nLevel)
    {
        if (m_saveData.m_levelData.Count > nPackage && m_saveData.m_levelData[nPackage].m_levels.Count > nLevel)
        {
            return m_saveData.m_levelData[nPackage].m_levels[nLevel].m_bHintCollected;
        }
        return false;
    }

    /// <summary>
    /// Reads the package straight from the data, the same value the m_nLastPackagePlayed property
    /// returns.
    /// </summary>
    public void SetHintRewardReceivedCurrentPkg(int nLevel)
    {
        SetHintRewardReceived(m_saveData.m_nLastPackagePlayed, nLevel);
    }

    public bool GetHintRewardReceivedCurrentPkg(int nLevel)
    {
        return GetHintRewardReceived(m_saveData.m_nLastPackagePlayed, nLevel);
    }

    public void SetHintTutorialCompleted()
    {
        m_saveData.m_bHintTutorialCompleted = true;
        Sync();
    }

    public bool IsHintTutorialCompleted()
    {
        return m_saveData.m_bHintTutorialCompleted;
    }

    public void IncrementHintsAvailable()
    {
        m_saveData.m_nHintsAvailable++;
        Sync();
    }

    public void DecrementHintsAvailable()
    {
        m_saveData.m_nHintsAvailable--;
        Sync();
    }

    public int GetHintsAvailable()
    {
        return m_saveData.m_nHintsAvailable;
    }

    /// <summary>
    /// Clears a flag that starts true, so IsHintFree reports true until this has been called once.
    /// </summary>
    public void SetHintFreeCompleted()
    {
        m_saveData.m_bHintFree = false;
        Sync();
    }

    public bool IsHintFree()
    {
        return m_saveData.m_bHintFree;
    }

    /// <summary>
    /// Clicking the same bundle again adds no duplicate entry but still schedules a save.
    /// </summary>
    public void SetCrossPromoClicked(string bundleID)
    {
        m_saveData.SetCrossPromoClicked(bundleID);
        Sync();
    }

    public bool GetCrossPromoClicked(string bundleID)
    {
        return m_saveData.GetCrossPromoClicked(bundleID);
    }

    /// <summary>
    /// Counts distinct IDs, since SetNotificationClicked skips ones already stored.
    /// </summary>
    public int GetNotificationClickedCount()
    {
        return m_saveData.m_notificationsClicked.Count;
    }

    public bool GetNotificationClicked(int id)
    {
        return m_saveData.GetNotificationClicked(id);
    }

    public void SetNotificationClicked(int id)
    {
        m_saveData.SetNotificationClicked(id);
        Sync();
    }

    public void SetHintBought()
    {
        m_saveData.m_bHintBought = true;
        Sync();
    }

    public bool IsHintBought()
    {
        return m_saveData.m_bHintBought;
    }

    /// <summary>
    /// Goes through SetPackageUnlocked for each still locked package, so one save write covers them
    /// all.
    /// </summary>
    public void UnlockRemainingPackages()
    {
        for (int nPackIdx = 0; nPackIdx < m_saveData.m_levelData.Count; nPackIdx++)
        {
            if (!m_saveData.m_levelData[nPackIdx].m_bUnlocked)
            {
                SetPackageUnlocked(nPackIdx);
            }
        }
    }

    /// <summary>
    /// A completion time of exactly 1.0 is the played marker that WasLevelPlayed checks;
    /// out-of-range indices change nothing but still schedule a save.
    /// </summary>
    public void SetLevelPlayed(int nPackage, int nLevel)
    {
        if (m_saveData.m_levelData.Count > nPackage && m_saveData.m_levelData[nPackage].m_levels.Count > nLevel)
        {
            m_saveData.m_levelData[nPackage].m_levels[nLevel].m_fCompletionTime = 1.0f;
        }
        Sync();
    }

    public bool WasLevelPlayed(int nPackage, int nLevel)
    {
        if (m_saveData.m_levelData.Count > nPackage && m_saveData.m_levelData[nPackage].m_levels.Count > nLevel)
        {
            return m_saveData.m_levelData[nPackage].m_levels[nLevel].m_fCompletionTime == 1.0f;
        }
        return false;
    }

    public void SetLevelPlayedCurrentPackage(int nLevel)
    {
        SetLevelPlayed(m_nLastPackagePlayed, nLevel);
    }

    public bool WasLevelPlayedCurrentPackage(int nLevel)
    {
        return WasLevelPlayed(m_nLastPackagePlayed, nLevel);
    }
}
