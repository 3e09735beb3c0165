// The start program: plays the Unity player's part for the game. It builds the scenes, runs frames on
// a fixed step and reads typed commands, one a line, from standard input until it ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every frame advances the same simulated time, 1/30 s, however long it really takes to run.
    /// </summary>
    const float c_fFrame = 1f / 30f;

    /// <summary>
    /// A flag wins over the environment: "--remote-config X" first, else GAME_REMOTE_CONFIG, else
    /// the default. A flag given last with no value falls through to the environment variable.
    /// </summary>
    static string Setting(string[] args, string strName, string strDefault)
    {
        int nIndex = Array.IndexOf(args, "--" + strName);
        if (nIndex >= 0 && nIndex + 1 < args.Length)
        {
            return args[nIndex + 1];
        }
        string strValue = Environment.GetEnvironmentVariable("GAME_" + strName.ToUpperInvariant().Replace('-', '_'));
        return string.IsNullOrEmpty(strValue) ? strDefault : strValue;
    }

    /// <summary>
    /// Walks up from the program's folder to the filesystem root, so the resources are found from
    /// any build output depth. If none is found, the relative path is returned and resolves against
    /// the current directory.
    /// </summary>
    static string FindResources()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string strPath = Path.Combine(dir.FullName, "003_GooglePlayGames", "Assets", "Resources");
            if (Directory.Exists(strPath))
            {
                return strPath;
            }
        }
        return Path.Combine("003_GooglePlayGames", "Assets", "Resources");
    }

    public static int Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(Setting(args, "data", Path.Combine(Path.GetTempPath(), "game-data")));
        // "720x1280" splits into width 720 and height 1280. A value with no x throws at
        // arrScreen[1].
        string[] arrScreen = Setting(args, "screen", "1080x1920").Split('x');
        Screen.width = int.Parse(arrScreen[0]);
        Screen.height = int.Parse(arrScreen[1]);
        StandIn.s_strRemoteConfigFile = Setting(args, "remote-config", null);
        StandIn.s_strDeferredAppLink = Setting(args, "deferred-link", null);
        StandIn.s_strLanguage = Setting(args, "language", null);
        StandIn.s_nLaunchNotification = int.Parse(Setting(args, "notification", "0"));
        // Empty entries are dropped, so "a,,b" gives two apps and an empty setting gives none.
        StandIn.s_lstInstalledApps = Setting(args, "installed-apps", "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        Assets.LoadAll(Setting(args, "resources", FindResources()));
        Scenes.Register();
        if (Setting(args, "editor", null) != null)
        {
            // Editor.Open runs its own second of frames, and the two seconds below follow it.
            Editor.Open(Setting(args, "editor", null));
        }
        else
        {
            SceneManager.LoadScene(0);
        }
        // Runs two simulated seconds before the first command, so startup work has frames to
        // happen in.
        Run(2f);
        string strLine;
        // Reading stops at end of input, on "quit", or once the game asks to quit. Every line that
        // is not blank or a # comment is echoed with "> " before it runs.
        while (!Application.s_bQuitRequested && (strLine = Console.ReadLine()) != null)
        {
            strLine = strLine.Trim();
            if (strLine.Length == 0 || strLine.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + strLine);
            // A failing command prints its message and the loop goes on. Frames it already ran
            // stay run.
            try
            {
                if (!Command(strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("command failed: " + e.Message);
            }
        }
        return 0;
    }

    static void Frame()
    {
        StandIn.Tick();
        UnityEngine.Coroutine.RunFrame(c_fFrame);
        Input.s_keysUp.Clear();
    }

    internal static void Run(float fSeconds)
    {
        // Runs ceil(seconds × 30) frames. The 1e-4 slack keeps float error from adding a frame, so
        // Run(1f) runs 30 frames, not 31. Run(0) runs none.
        for (float fTime = 0; fTime < fSeconds - 1e-4f && !Application.s_bQuitRequested; fTime += c_fFrame)
        {
            Frame();
        }
    }

    static float Num(string strValue)
    {
        return float.Parse(strValue, CultureInfo.InvariantCulture);
    }

    static bool Command(string[] arrWords)
    {
        // arrWords[0] always exists because blank lines never get here. Missing later words throw,
        // and the main loop reports the error.
        switch (arrWords[0])
        {
            case "tap":
                Tap(Find(arrWords[1]));
                break;
            case "rotate":
                Rotate(int.Parse(arrWords[1]), int.Parse(arrWords[2]), Num(arrWords[3]));
                break;
            case "swipe":
                Swipe(Find(arrWords[1]), Num(arrWords[2]), Num(arrWords[3]));
                break;
            case "key":
                // Escape counts as released for exactly one frame, then a second of frames follows
                // for the result.
                Input.s_keysUp.Add(KeyCode.Escape);
                Frame();
                Run(1f);
                break;
            case "focus":
            case "pause":
                // The flag is true only for the word "on"; any other word sends false.
                ScriptableObject.BroadcastToAll(arrWords[0] == "focus" ? "OnApplicationFocus" : "OnApplicationPause", arrWords[1] == "on");
                Run(1f);
                break;
            case "link":
                StandIn.OpenLink(arrWords[1]);
                Run(1f);
                break;
            case "wait":
                Run(Num(arrWords[1]));
                break;
            case "editor":
                Editor.Command(arrWords);
                break;
            case "traceback":
                Traceback.Print();
                break;
            case "screen":
                Report.Print();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + arrWords[0]);
                break;
        }
        // A command that makes the game ask to quit ends the loop as well.
        return !Application.s_bQuitRequested;
    }

    /// <summary>
    /// Of the active objects with that name (else the buttons with that label), the one on the
    /// screen nearest its centre; the latest made where they stand alike.
    /// </summary>
    static GameObject Find(string strName)
    {
        // Only active objects inside the screen rectangle count. Reverse puts the latest made
        // first.
        List<GameObject> live = GameObject.GetLiveObjects().Where(go => go.activeInHierarchy && OnScreen(go.transform.position)).Reverse().ToList();
        Vector3 centre = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        List<GameObject> named = live.Where(go => go.name == strName).ToList();
        if (named.Count == 0)
        {
            // The label must equal a child text exactly. Only objects carrying a ButtonBase are
            // considered.
            named = live.Where(go => go.GetComponent<ButtonBase>() != null && go.GetComponentsInChildren<Text>().Any(text => text.text == strName)).ToList();
        }
        // Compares squared distances, which order the same as distances. OrderBy is stable, so
        // equal distances keep the reversed order, and that order breaks the tie.
        GameObject found = named.OrderBy(go => (go.transform.position - centre).sqrMagnitude).FirstOrDefault();
        if (found == null)
        {
            throw new Exception("no visible object named " + strName);
        }
        return found;
    }

    static bool OnScreen(Vector3 position)
    {
        return position.x >= 0 && position.x <= Screen.width && position.y >= 0 && position.y <= Screen.height;
    }

    /// <summary>
    /// Climbs from the target through its parents and delivers the event to every handler on the
    /// first object that has any. A handler's exception is logged and the remaining handlers still
    /// run.
    /// </summary>
    static void Send<T>(GameObject target, Action<T> send) where T : class
    {
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            List<T> handlers = t.gameObject.GetComponents<T>();
            if (handlers.Count > 0)
            {
                foreach (T handler in handlers)
                {
                    try
                    {
                        send(handler);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Down, then one frame, then up and click, so code that watches a held pointer across frames
    /// sees it. The raycast target is set so handlers that read it get the tapped object.
    /// </summary>
    internal static void Tap(GameObject target)
    {
        PointerEventData pointer = new PointerEventData();
        pointer.position = target.transform.position;
        pointer.pointerCurrentRaycast.gameObject = target;
        Input.mousePosition = target.transform.position;
        Send<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
        Frame();
        Send<IPointerUpHandler>(target, h => h.OnPointerUp(pointer));
        Send<IPointerClickHandler>(target, h => h.OnPointerClick(pointer));
        Run(1f);
    }

    static void Swipe(GameObject target, float fDx, float fDy)
    {
        PointerEventData pointer = new PointerEventData();
        Vector3 start = target.transform.position;
        pointer.position = start;
        Input.mousePosition = start;
        Send<IPointerDownHandler>(target, h => h.OnPointerDown(pointer));
        // Ten frames move the mouse in equal tenths: a swipe of 100, 0 moves x by 10 each frame.
        // No click is sent, so a swipe never counts as a tap.
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = start + new Vector3(fDx, fDy, 0) * (i / 10f);
            Frame();
        }
        pointer.position = Input.mousePosition;
        Send<IPointerUpHandler>(target, h => h.OnPointerUp(pointer));
        Run(1f);
    }

    /// <summary>
    /// Prefers the game's level map. With no game manager or no level manager it falls back to the
    /// editor's map, and it returns null when neither exists.
    /// </summary>
    public static MapView CurrentMap()
    {
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager != null && gameManager.m_levelManager)
        {
            return gameManager.m_levelManager.m_mapView;
        }
        TemplateEditorWrapper editor = UnityEngine.Object.FindObjectOfType<TemplateEditorWrapper>();
        return editor == null ? null : editor.m_mapView;
    }

    /// <summary>
    /// A finger pressed on ring R of formation F, moved around the formation's centre by DEG degrees
    /// (counter-clockwise positive) over frames and lifted half a degree short, as a finger would.
    /// </summary>
    static void Rotate(int nFormation, int nRing, float fDegrees)
    {
        MapView map = CurrentMap();
        GameRingFormation formation = map.GetRingFormationAt(nFormation);
        Vector3 center = formation.transform.position;
        // The ring radius is multiplied by the map's world scale, so the finger lands on the ring
        // as drawn.
        float fRadius = formation.m_gameRings[nRing].GetRingRadius() * map.m_transform.lossyScale.x;
        Vector3 outward = center - map.m_transform.position;
        // Starts on the side of the formation that faces away from the map centre. A formation
        // within 1 unit of the centre starts straight up, at 90 degrees.
        float fStart = outward.magnitude < 1 ? 90f : Mathf.Rad2Deg * (float)Math.Atan2(outward.y, outward.x);
        PointerEventData pointer = new PointerEventData();
        Func<float, Vector3> at = fAngle => center + new Vector3((float)Math.Cos(fAngle * Mathf.Deg2Rad), (float)Math.Sin(fAngle * Mathf.Deg2Rad), 0) * fRadius;
        Input.mousePosition = at(fStart);
        pointer.position = Input.mousePosition;
        map.OnPointerDown(pointer);
        Frame();
        // 90 becomes 89.5 and -90 becomes -89.5. Math.Sign(0) is 0, so a zero rotation stays 0.
        float fTravel = fDegrees - Math.Sign(fDegrees) * 0.5f;
        // At most 5 degrees per frame: 89.5 needs ceil(17.9) = 18 steps of about 4.97 degrees.
        // There is at least one step, even for 0.
        int nSteps = Math.Max(1, (int)Math.Ceiling(Math.Abs(fTravel) / 5f));
        for (int i = 1; i <= nSteps; i++)
        {
            Input.mousePosition = at(fStart + fTravel * i / nSteps);
            Frame();
        }
        pointer.position = Input.mousePosition;
        map.OnPointerUp(pointer);
        Run(1f);
    }
}
