/*
 * Sets up the level menu for one package and sends clicked levels to GoToGame, which loads that
 * level.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelMenuController : MonoBehaviour
{
	public ButtonBase m_backButton;
	public LevelBunchView m_bunchView;

	public LevelConfig m_levelConfig;

	public Transform m_backgroundTransform;


	private LevelObjectContainer m_levelObjectContainer;

	public void Initialize(LevelObjectContainer lvl)
	{
		m_levelObjectContainer = lvl;

		// This must be assigned before the bunch view is built, because buttons read their colours
		// from it during initialization.
		LevelBunchView.s_levelConfig = m_levelConfig;
		m_bunchView .Initialize ( lvl , GoToGame );
		m_backButton.Initialize ( GameManager.GetInstance().GoBackToPackageMenu );

		InfinityUtils.TransformForScreen (m_backgroundTransform);
	}

	public void GoToGame(int nLevel)
	{
		GameManager.GetInstance ().LoadGame (m_levelObjectContainer , nLevel);
	}
}
