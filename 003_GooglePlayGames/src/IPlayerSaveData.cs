/// <summary>
/// Describes the player's saved progress and settings, set up with an ISaveService passed to
/// Initialize. Flags cover ads, sound, music and effects, rating and purchase prompts, GDPR
/// consent, Play Games auto sign-in and first-time milestones. Progress is tracked per package:
/// whether it is unlocked, its highest level and which levels were played, with variants for the
/// current or last package. Hint state covers rewards per level, tutorial and free-hint completion,
/// purchase, and an available count that changes one step at a time. Cross-promo clicks are
/// recorded by bundle ID and notification clicks by numeric ID.
/// </summary>
public interface IPlayerSaveData {
	void Initialize(ISaveService localSaveSerivce);

	int m_nLastPackagePlayed { get; set; }
	bool m_bGPSAutoAuthenticate { get; set; }
	bool m_bNoAds { get; set; }
	bool m_bSoundsOn { get; set; }
	bool m_bSFXOn { get; set; }
	bool m_bMusicOn { get; set; }
	bool m_bRateEnabled { get; set; }
	int m_nLastRateShown { get; set; }
	bool m_bIAPEnabled { get; set; }
	int m_nLastIAPShown { get; set; }
	string m_strUASource { get; set; }
	bool m_bGameplayFinished { get; set; }
	bool m_bFirstRingArranged { get; set; }
	bool m_bIsGDPRShown { get; set; }
	bool m_bIsGDPRAccepted { get; set; }

	void SetPackageUnlocked(int nPackage);
	bool IsPackageUnlocked(int nPackage);
	void SetPackageMaxLevel(int nPackage, int nLevel);
	int GetPackageMaxLevel(int nPackage);
	int GetMaxLevelPlayedLastPackage();
	void SetMaxLevelPlayedLastPackage(int nLevel);
	bool UnlockNextPackage();
	void CheckUnlockPackages();
	int GetPlayedLevels();
	void SetHintRewardReceived(int nPackage, int nLevel);
	bool GetHintRewardReceived(int nPackage, int nLevel);
	void SetHintRewardReceivedCurrentPkg(int nLevel);
	bool GetHintRewardReceivedCurrentPkg(int nLevel);
	void SetHintTutorialCompleted();
	bool IsHintTutorialCompleted();
	void SetHintFreeCompleted();
	bool IsHintFree();
	void IncrementHintsAvailable();
	void DecrementHintsAvailable();
	int GetHintsAvailable();
	int GetLevelsPlayed();
	void SetCrossPromoClicked(string bundleID);
	bool GetCrossPromoClicked(string bundleID);
	int GetNotificationClickedCount();
	bool GetNotificationClicked(int id);
	void SetNotificationClicked(int id);
	void SetHintBought();
	bool IsHintBought();
	void UnlockRemainingPackages();
	void SetLevelPlayed(int nPackage, int nLevel);
	bool WasLevelPlayed(int nPackage, int nLevel);
	void SetLevelPlayedCurrentPackage(int nLevel);
	bool WasLevelPlayedCurrentPackage(int nLevel);
}
