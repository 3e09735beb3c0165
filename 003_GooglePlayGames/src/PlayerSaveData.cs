/*
 * Holds every value the player save persists, with defaults for a first launch: sound on, rating
 * and purchases enabled, a free hint and an empty UA source. The constructor sizes the progress
 * lists from GameManager's current package container. It adds one LevelData per package with only
 * the first unlocked, and each LevelData adds one Levels entry per level in its package.
 * Cross-promo bundles and notification IDs are kept in lists that never hold duplicates.
 */
using System.Collections.Generic;

public class PlayerSaveData
{
    public int m_nLastPackagePlayed;
    public bool m_bSoundsOn = true;
    public bool m_bSFXOn = true;
    public bool m_bMusicOn = true;
    public bool m_bNoAds;
    public bool m_bRateEnabled = true;
    public int m_nLastRateShown;
    public int m_nLastIAPShown;
    public bool m_bHintTutorialCompleted = false;
    public bool m_bHintBought = false;
    public bool m_bIsGDPRShown = false;
    public bool m_bIsGDPRAccepted = false;
    public bool m_bIAPEnabled = true;
    public int m_nHintsAvailable = 0;
    public bool m_bGPSAutoAuthenticate = false;
    public bool m_bGameplayFinished;
    public bool m_bFirstRingArranged = false;
    public bool m_bHintFree = true;
    public string m_strUASource = string.Empty;
    public List<LevelData> m_levelData = new List<LevelData>();
    public List<string> m_crossPromoClicked = new List<string>();
    public List<int> m_notificationsClicked = new List<int>();

    public PlayerSaveData()
    {
        // Field initialisers run before this body, so the list is empty here and GameManager must
        // already be set up.
        if (m_levelData.Count == 0)
        {
            GameManager GM = GameManager.GetInstance();
            int nPackageCount = GM.m_packageContainers[GM.m_gameConfig.m_nCurrentPackageContainer].m_packages.Count;
            for (int nPackageIdx = 0; nPackageIdx < nPackageCount; nPackageIdx++)
            {
                m_levelData.Add(new LevelData(nPackageIdx, nPackageIdx == 0));
            }
        }
    }

    public void SetCrossPromoClicked(string bundleID)
    {
        if (!m_crossPromoClicked.Contains(bundleID))
        {
            m_crossPromoClicked.Add(bundleID);
        }
    }

    public bool GetCrossPromoClicked(string bundleID)
    {
        return m_crossPromoClicked.Contains(bundleID);
    }

    public void SetNotificationClicked(int notificationID)
    {
        if(!m_notificationsClicked.Contains(notificationID))
        {
            m_notificationsClicked.Add(notificationID);
        }
    }

    public bool GetNotificationClicked(int notificationID)
    {
        return m_notificationsClicked.Contains(notificationID);
    }
}

[System.Serializable]
public class LevelData
{
    public int m_nMaxLevelReached;
    public bool m_bUnlocked;
    public int m_nIDx;
    public List<Levels> m_levels = new List<Levels>();

    public LevelData(int id, bool bUnlocked = false)
    {
        m_nIDx = id;
        m_bUnlocked = bUnlocked;
        if (m_levels.Count == 0)
        {
            GameManager GM = GameManager.GetInstance();
            LevelObjectContainer package = GM.m_packageContainers[GM.m_gameConfig.m_nCurrentPackageContainer].m_packages[m_nIDx];
            // Level numbers are inclusive, so a package from level 1 to 20 gets 20 entries; an end
            // below the start gives none.
            int nPackLevelsQty = package.m_nEndLevelNo - package.m_nStartLevelNo + 1;
            for (int lvlIdx = 0; lvlIdx < nPackLevelsQty; lvlIdx++)
            {
                m_levels.Add(new Levels());
            }
        }
    }
}

[System.Serializable]
public class Levels
{
    public bool m_bHintCollected;
    /// <summary>
    /// PlayerSave treats exactly 1.0 here as played and 0.0 as not played.
    /// </summary>
    public float m_fCompletionTime;

    public Levels()
    {
        m_fCompletionTime = 0.0f;
        m_bHintCollected = false;
    }
}
