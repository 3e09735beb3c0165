/*
 * Coordinates the HUD pieces: it wires the in-game toolbar, game menu, tooltip and end screen
 * together and forwards gameplay events to them. Opening the game menu hides the toolbar and
 * reports true to the onGameMenuShown callback; closing it shows the toolbar and reports false.
 * Initialize must run before the menu buttons are pressed, because ShowGameMenu and ShowInGameMenu
 * invoke the stored callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class HUDManager : MonoBehaviour
{
	public HUDEndScreen m_endScreen;
	public HUDInGameMenu m_inGameMenu;
	public GameMenuController m_gameMenu;
	public HUDTooltip m_tooltip;
	private UnityAction<bool> m_onGameMenuShown;

	private void Awake()
	{
		// Setting up the end screen in Awake hides it before any gameplay event can show it.
		this.m_endScreen.Initialize();
	}

	public void Initialize(UnityAction<bool> onGameMenuShown, UnityAction reloadLVL, UnityAction nextLVL, UnityAction hints)
	{
		this.m_onGameMenuShown = onGameMenuShown;
		this.m_inGameMenu.Initialize(reloadLVL, nextLVL, hints, this.ShowGameMenu);
		this.m_gameMenu.Initialize(this.ShowInGameMenu);
	}

	public void ShowTooltip(GameRing.eRingTypes type)
	{
		// eRingTypeTotal stands for no ring type here: instead of showing a tooltip, it hides the
		// current one.
		if (type != GameRing.eRingTypes.eRingTypeTotal)
		{
			this.m_tooltip.Initialize(type, this.OnTooltipHidePressed);
			this.m_tooltip.Show();
			this.m_inGameMenu.Hide();
		}
		else
		{
			this.m_tooltip.StartHide();
		}
	}

	public void OnGameplayStart()
	{
		this.m_inGameMenu.OnGameplayStarted();
		this.m_gameMenu.Hide();
	}

	public void OnGameplayWon()
	{
		this.m_tooltip.StartHide();
		this.m_inGameMenu.OnGameplayWon();
		base.StartCoroutine(this.WaitEnd());
	}

	private void OnTooltipHidePressed()
	{
		this.m_inGameMenu.Show();
		this.m_tooltip.StartHide();
	}

	public void OnPurchaseCompleted()
	{
		this.m_gameMenu.OnPurchaseCompleted();
	}

	public void ReloadLevel()
	{
		this.m_inGameMenu.OnGameplayRestarted();
	}

	private IEnumerator WaitEnd()
	{
		// The 0.2s wait matches the toolbar's hide tweens, so the end screen appears once the bar
		// has slid away.
		yield return new WaitForSeconds(0.2f);
		this.m_endScreen.Show();
	}

	public void RegisterOnNextLevelClicked(UnityAction act)
	{
		this.m_endScreen.RegisterOnNextLevel(act);
	}

	private void ShowInGameMenu()
	{
		this.m_inGameMenu.Show();
		this.m_onGameMenuShown(false);
	}

	private void ShowGameMenu()
	{
		this.m_inGameMenu.Hide();
		this.m_gameMenu.Show();
		this.m_onGameMenuShown(true);
	}
}
