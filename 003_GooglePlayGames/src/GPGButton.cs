/*
 * Toggles sign-in with the social service from a menu button and keeps its on/off sprite in step
 * with the saved auto-authenticate flag. Initialize paints the sprite from the saved flag and
 * subscribes to authentication success. A click either starts authentication or signs out, then
 * flips the flag. An authentication error reverts the sprite and flag and drops its own
 * subscription, and OnDestroy removes both handlers.
 */
using UnityEngine;
using UnityEngine.Events;

public class GPGButton : GameMenuButton
{
	public Sprite m_onSprite;
	public Sprite m_offSprite;

	public override void Initialize(UnityAction onclick)
	{
		base.Initialize(onclick);
		this.OnChangeSprite(GameManager.GetInstance().m_save.m_bGPSAutoAuthenticate);
		SocialServices socialService = GameManager.GetInstance().m_socialService;
		socialService.m_onAuthenticateSuccess += this.OnAuthenticatedSuccess;
	}

	protected override void OnClick()
	{
		base.OnClick();
		GameManager instance = GameManager.GetInstance();
		bool bAutoAuthenticate = instance.m_save.m_bGPSAutoAuthenticate;
		if (!bAutoAuthenticate)
		{
			SocialServices socialService = GameManager.GetInstance().m_socialService;
			// Removing before adding keeps a single error subscription, however many times the
			// player turns sign-in on.
			socialService.m_onAuthenticateError -= this.OnAuthenticateError;
			socialService.m_onAuthenticateError += this.OnAuthenticateError;
			instance.m_socialService.Authenticate();
			// The sprite turns on at once, before authentication finishes; OnAuthenticateError
			// turns it back off if authentication fails.
			this.OnChangeSprite(true);
		}
		else
		{
			instance.m_socialService.SignOut();
			this.OnChangeSprite(false);
		}
		// The flag flips after either branch: false becomes true when authentication starts, and
		// true becomes false on sign-out.
		instance.m_save.m_bGPSAutoAuthenticate = !bAutoAuthenticate;
	}

	private void OnAuthenticatedSuccess()
	{
		this.OnChangeSprite(true);
	}

	private void OnAuthenticateError()
	{
		WindowFactory.CreateAndShowMessageWindow("ERROR_MSG", true, false, null, null);
		this.OnChangeSprite(false);
		GameManager.GetInstance().m_save.m_bGPSAutoAuthenticate = false;
		SocialServices socialService = GameManager.GetInstance().m_socialService;
		socialService.m_onAuthenticateError -= this.OnAuthenticateError;
	}

	private void OnChangeSprite(bool bOn)
	{
		if (bOn)
		{
			this.m_image.sprite = this.m_onSprite;
		}
		else
		{
			this.m_image.sprite = this.m_offSprite;
		}
	}

	private void OnDestroy()
	{
		SocialServices socialServiceSuccess = GameManager.GetInstance().m_socialService;
		socialServiceSuccess.m_onAuthenticateSuccess -= this.OnAuthenticatedSuccess;
		SocialServices socialService = GameManager.GetInstance().m_socialService;
		socialService.m_onAuthenticateError -= this.OnAuthenticateError;
	}
}
