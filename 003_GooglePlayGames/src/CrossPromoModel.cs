/*
 * Decides when to offer cross-promotion for other apps, using PlayerSave to skip bundles the
 * player already clicked and a device check to skip installed ones. Initialize hooks the
 * availability request before CrossPromo starts. OnGamePlayStarted opens the full window at most
 * once per model instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossPromoModel
{
    private PlayerSave m_saveService;
    private bool m_bCrossPromoShown = false;

    public CrossPromoModel()
    {
        m_saveService = GameManager.GetInstance().m_save;
    }

    public void Initialize()
    {
        // Subscribing first means a request raised from CrossPromo.Initialize already has a
        // handler.
        CrossPromo.s_showAvailabilityRequest += OnShowAvailabilityRequest;
        CrossPromo.Initialize();
    }

    ~CrossPromoModel()
    {
        CrossPromo.s_showAvailabilityRequest -= OnShowAvailabilityRequest;
    }

    public void OnGamePlayStarted()
    {
        if(CanShowWindowCrossPromo())
        {
            m_bCrossPromoShown = true;
            WindowFactory.CreateAndShowCrossWindow(GetCrossPromoData());
        }
    }

    /// <summary>
    /// Answers CrossPromo with the requested bundle IDs that were neither clicked before nor
    /// installed; an empty result is still sent.
    /// </summary>
    public void OnShowAvailabilityRequest(List<string> requested)
    {
        List<string> available = new List<string>();
        foreach(string bundleID in requested)
        {
            if (!m_saveService.GetCrossPromoClicked(bundleID) && !InfinityUtils.IsAppInstalled(bundleID))
            {
                available.Add(bundleID);
            }
        }

        CrossPromo.SetAvailable(available);
    }

    /// <summary>
    /// Needs the player's summed best levels to reach m_nAdFreeMaxLevel; with a threshold of 10 and
    /// 9 levels played it returns false.
    /// </summary>
    public bool CanShowWindowCrossPromo()
    {
        return CrossPromo.isDataReady && 
            !m_saveService.GetCrossPromoClicked(CrossPromo.currentData.m_strBundleID) && 
            !m_bCrossPromoShown &&
            m_saveService.GetLevelsPlayed() >= GameManager.GetInstance().m_gameConfig.m_nAdFreeMaxLevel && 
            !InfinityUtils.IsAppInstalled(CrossPromo.currentData.m_strBundleID);
    }

    public bool CanShowMini()
    {
        return CrossPromo.isCrossPromoMiniEnabled &&
            CrossPromo.isDataReady &&
            !m_saveService.GetCrossPromoClicked(CrossPromo.currentData.m_strBundleID) &&
            !InfinityUtils.IsAppInstalled(CrossPromo.currentData.m_strBundleID);
    }

    public RemoteSingleCrossPromoData GetCrossPromoData()
    {
        return CrossPromo.currentData;
    }

}
