/*
 * Base for the level manager. Awake stores the latest instance as the shared static one, and Start
 * calls OnStart; OnAwake and OnStart are hooks for subclasses. Initialize passes a RectTransform
 * to the game config and initializes the map view.
 */
using UnityEngine;

public class LevelManagerInterface : MonoBehaviour
{
    public GameConfig m_gameConfig;
    public MapView m_mapView;
    public EnvironmentManager m_envMgr;

    public const string LEVELS_DIR = "Assets/Resources/Levels/";

    protected MapView m_oldView;

    protected static LevelManagerInterface s_instance;
    public static LevelManagerInterface GetInstance()
    {
        return s_instance;
    }

    protected void Awake()
    {
        s_instance = this;
        OnAwake();
    }

    public void Initialize(RectTransform rect)
    {
        m_gameConfig.OnGameStarted(rect);
        m_mapView.Initialize();
    }

    private void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {

    }

    protected virtual void OnAwake()
    {
        
    }
}
