/*
 * Game-menu button that turns non-interactive and shows its ads-off sprite each time it is shown
 * once the saved no-ads flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoAdsButton : GameMenuButton
{
	public Sprite m_adsOffSprite;

	public override void Show()
	{
		base.Show();
		this.CheckDisableButton();
	}

	public void CheckDisableButton()
	{
		// There is no branch for a cleared flag, so nothing here turns the button back on.
		if (GameManager.GetInstance().m_save.m_bNoAds)
		{
			this.m_button.interactable = false;
			this.m_image.raycastTarget = true;
			this.m_image.sprite = this.m_adsOffSprite;
		}
	}
}
