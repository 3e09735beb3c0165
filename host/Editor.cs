// The level editor as a second start (--editor DIR): a scene with the TemplateEditorWrapper on the map
// view, run in the project folder DIR as Unity's editor runs in its project, so the editor's level
// and template paths land there. Its UI callbacks are reached by typed "editor ..." commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Editor
{
    const int c_nScene = 4;

    public static void Open(string strProject)
    {
        Directory.CreateDirectory(Path.Combine(strProject, LevelManagerInterface.LEVELS_DIR));
        Directory.CreateDirectory(Path.Combine(strProject, TemplateEditorWrapper.TEMPLATES_LEVELS_DIR));
        Directory.SetCurrentDirectory(strProject);
        SceneManager.RegisterScene(c_nScene, Build);
        SceneManager.LoadScene(c_nScene);
        Program.Run(1f);
    }

    /// <summary>
    /// The GameManager only holds the config and the ring sounds the rings ask it for: it is disabled,
    /// so the game's own start (services, consent, scene change) does not run in the editor.
    /// </summary>
    static GameObject[] Build()
    {
        GameObject manager = new GameObject("GameManager");
        GameManager gameManager = manager.AddComponent<GameManager>();
        gameManager.enabled = false;
        gameManager.m_gameConfig = Assets.s_gameConfig;
        gameManager.m_soundService = manager.AddComponent<SoundService>();
        gameManager.m_soundService.m_ringSource = new GameObject("RingSound").AddComponent<AudioSource>();
        gameManager.m_soundService.m_ringSource.transform.SetParent(manager.transform);
        gameManager.m_soundService.m_ringLoopSounds = Scenes.RingLoopSounds();
        Scenes.SetPrivate(manager.AddComponent<LocalizationService>(), "m_parameters", Assets.s_localization);
        Canvas canvas = Scenes.Canvas("Canvas");
        Scenes.BuildFactory(canvas.transform);
        MapView map = Scenes.BuildMapView(canvas.transform);
        TemplateEditorWrapper editor = map.gameObject.AddComponent<TemplateEditorWrapper>();
        editor.m_gameConfig = Assets.s_gameConfig;
        editor.m_mapView = map;
        return new GameObject[] { manager, canvas.gameObject };
    }

    public static void Command(string[] arrWords)
    {
        TemplateEditorWrapper editor = UnityEngine.Object.FindObjectOfType<TemplateEditorWrapper>();
        switch (arrWords[1])
        {
            case "add":
                editor.AddRingFormation();
                break;
            case "select":
                Program.Tap(Array.Find(editor.m_mapView.GetRingFormationAt(int.Parse(arrWords[2])).m_gameRings, ring => ring.gameObject.activeSelf).m_ring.gameObject);
                return;
            case "connect":
                editor.AddConnection();
                break;
            case "capture":
                if (arrWords[2] == "start")
                {
                    editor.StartHintsCapture();
                }
                else
                {
                    editor.EndHintsCapture();
                }
                break;
            case "save":
                editor.SaveLevel(arrWords[2]);
                break;
            case "load":
                editor.LoadLevel(arrWords[2]);
                break;
            case "template":
                if (arrWords[2] == "save")
                {
                    editor.SaveLevelTemplate(arrWords[3]);
                }
                else
                {
                    editor.LoadLevelTemplate(arrWords[3]);
                }
                break;
            case "clear":
                editor.Clear();
                break;
            case "show":
                Show(editor.m_mapView);
                break;
            default:
                Console.WriteLine("unknown editor command: " + arrWords[1]);
                break;
        }
        Program.Run(1f);
    }

    /// <summary>
    /// What the editor's map holds beyond the screen's report: positions, lit stars and the hints.
    /// </summary>
    static void Show(MapView map)
    {
        for (int i = 0; i < map.GetRingsAvailable(); i++)
        {
            GameRingFormation formation = map.GetRingFormationAt(i);
            Console.WriteLine("formation " + i + " at " + Report.F(formation.GetPosition().x) + " " + Report.F(formation.GetPosition().y) + (formation.m_star.m_glow.gameObject.activeSelf ? " star lit" : ""));
        }
        for (int i = 0; i < map.GetHintsAvailable(); i++)
        {
            Console.WriteLine("hint " + i + ": " + Report.Hint(map.GetHint(i)));
        }
    }
}
