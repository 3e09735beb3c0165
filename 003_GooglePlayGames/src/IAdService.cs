/*
 * Abstracts the ad network: setup with a consent flag, interstitial and rewarded video calls with
 * readiness checks, an ad rate, and callbacks for show, close and reward.
 */
using UnityEngine.Events;

public interface IAdService {
	void Initialize(string[] parameters, bool bUserConsent);
	bool ShowIntestitialAd();
	bool ShowRewardedVideo();
	void HideRewardedVideo();
	bool IsInterstialAdReady();
	bool IsRewardedVideoReady();
	void SetAdRate(float fAdRate);

	UnityAction m_onAdShow { get; set; }
	UnityAction m_onAdClose { get; set; }
	UnityAction m_onRewardedFinish { get; set; }
}
