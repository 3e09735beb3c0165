// What the player would see, printed by the host's "screen" command: open windows, visible texts,
// the map's formations and rings, and the saved progress.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Report
{
    /// <summary>
    /// At most one decimal, in the invariant culture: 12.34 prints "12.3" and 7 prints "7".
    /// </summary>
    internal static string F(float f)
    {
        return f.ToString("0.#", CultureInfo.InvariantCulture);
    }

    internal static string Hint(HintMove hint)
    {
        return "formation " + hint.m_nRingFormationNo + " ring " + hint.m_nRingNo + " from " + F(hint.m_fStartRotation) + " to " + F(hint.m_fEndRotation) + (hint.m_bCounterClockwise ? " counter-clockwise" : " clockwise");
    }

    /// <summary>
    /// Active objects that carry T, returned as that component, one per object.
    /// </summary>
    static System.Collections.Generic.IEnumerable<T> Live<T>() where T : Component
    {
        return GameObject.GetLiveObjects().Where(go => go.activeInHierarchy && go.GetComponent<T>() != null).Select(go => go.GetComponent<T>());
    }

    /// <summary>
    /// The graphic is hidden if it or any ancestor has zero x scale or a CanvasGroup at alpha 0.
    /// Otherwise its own alpha decides.
    /// </summary>
    static bool IsVisible(Graphic graphic)
    {
        for (Transform t = graphic.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (t.localScale.x == 0 || (group != null && group.alpha == 0))
            {
                return false;
            }
        }
        return graphic.color.a > 0;
    }

    public static void Print()
    {
        Console.WriteLine("=== screen: scene " + SceneManager.s_nActiveScene);
        string strWindows = string.Join(", ", Live<WindowBasic>().Select(window => window.GetType().Name));
        // Window class names joined with commas, or "none" when no active window exists.
        Console.WriteLine("windows: " + (strWindows.Length == 0 ? "none" : strWindows));
        foreach (GameObject go in GameObject.GetLiveObjects())
        {
            Text text = go.GetComponent<Text>();
            // Skips texts inside level bunches, because their buttons are reported per bunch
            // below. Newlines print as " / " so each text stays on one line.
            if (text != null && go.activeInHierarchy && !string.IsNullOrEmpty(text.text) && go.GetComponentInParent<LevelBunch>() == null && IsVisible(text))
            {
                Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / "));
            }
        }
        foreach (PackageRingContainer package in Live<PackageRingContainer>())
        {
            // x is measured from the screen centre, so the centred ring shows x 0. Whichever of
            // the locked or unlocked variants is active supplies the complete text.
            Console.WriteLine("package ring at x " + F(package.transform.position.x - Screen.width * 0.5f) + ": " + (package.m_packageRingLocked.gameObject.activeSelf ? "locked " + package.m_packageRingLocked.m_completeText.text : "open " + package.m_packageRingUnlocked.m_completeText.text));
        }
        foreach (DifilicultyIndicator difficulty in Live<DifilicultyIndicator>())
        {
            // The level is the number of difficulty points drawn with alpha above 0.5.
            Console.WriteLine("difficulty " + difficulty.m_dificultyPoints.Count(point => point.m_circle.color.a > 0.5f));
        }
        int nBunch = 0;
        foreach (LevelBunch bunch in Live<LevelBunch>())
        {
            // Bunches are numbered from 1 in report order. A bunch with alpha above 0.5 is
            // reported as selected.
            Console.Write("bunch " + ++nBunch + (bunch.GetComponent<CanvasGroup>().alpha > 0.5f ? " selected:" : ":"));
            foreach (LevelButton button in bunch.m_levels)
            {
                // A button is current only when its colour equals the selected colour exactly.
                // Otherwise it is open if its ring image is shown, else locked.
                bool bCurrent = button.GetComponent<Image>().color.Equals(LevelBunchView.s_levelConfig.m_levelSelectedColor);
                Console.Write(" " + button.m_levelNo.text + (bCurrent ? " current" : (button.m_ringImage.gameObject.activeSelf ? " open" : " locked")) + ";");
            }
            Console.WriteLine();
        }
        MapView map = Program.CurrentMap();
        if (map != null)
        {
            if (GameManager.GetInstance() != null && GameManager.GetInstance().m_levelManager)
            {
                HUDManager hud = GameManager.GetInstance().m_hudManager;
                Console.WriteLine("level #" + GameManager.GetInstance().m_levelManager.GetCurrentLevelNo() + ", map scale " + F(map.m_transform.localScale.x) + (hud.m_gameMenu.m_menuButton.gameObject.activeSelf ? ", game menu open" : ""));
                // Reads a private field by reflection and prints only when that field holds a
                // value. If the field is renamed, GetField returns null and this line throws.
                if (typeof(HUDHintButton).GetField("m_ctaSequence", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(hud.m_inGameMenu.m_hintsButton) != null)
                {
                    Console.WriteLine("hint button calls to action");
                }
            }
            for (int i = 0; i < map.GetRingsAvailable(); i++)
            {
                GameRingFormation formation = map.GetRingFormationAt(i);
                Console.Write("formation " + i + (formation.IsFormationLocked() ? " locked" : " open") + ":");
                for (int k = 0; k < formation.m_gameRings.Length; k++)
                {
                    GameRingContainer ring = formation.m_gameRings[k];
                    if (ring.gameObject.activeSelf)
                    {
                        // Only active rings print. The type is shown as the enum's number, and
                        // IsLocked is reported as lit.
                        Console.Write(" ring " + k + " type " + (int)ring.m_ring.m_eType + " at " + F(ring.GetRotation()) + (ring.IsSnapped() ? " snapped" : "") + (ring.m_ring.IsLocked() ? " lit" : "") + ";");
                    }
                }
                Console.WriteLine();
            }
            // GameObject.Find returns only active objects and needs the exact instantiated name.
            if (GameObject.Find("TutorialHand(Clone)") != null)
            {
                Console.WriteLine("tutorial hand shown");
            }
            // The current hint is printed only while hints are enabled.
            HintMove hint = map.m_hintModel.IsHintEnabled() ? map.m_hintModel.GetCurrentHint() : null;
            if (hint != null)
            {
                Console.WriteLine("hint: " + Hint(hint));
            }
            for (int i = 0; i < map.GetConnectionsAvailable(); i++)
            {
                GameConnection connection = map.GetGameConnection(i);
                // Each connection shows the two ring IDs it joins and whether it is in its end
                // state.
                Console.WriteLine("connection " + connection.m_nRingIDLeft + "-" + connection.m_nRingIDRight + (connection.IsInEndState() ? " lit" : " dark"));
            }
        }
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager != null && gameManager.m_save != null && gameManager.m_gameConfig != null)
        {
            PlayerSave save = gameManager.m_save;
            // Packages are numbered from 1 with the max level from the save, e.g. "1:12
            // 2:0(locked)". The count comes from the first package container only.
            string strPackages = string.Join(" ", Enumerable.Range(0, gameManager.m_packageContainers[0].m_packages.Count).Select(i => (i + 1) + ":" + save.GetPackageMaxLevel(i) + (save.IsPackageUnlocked(i) ? "" : "(locked)")));
            // The GDPR part has three states: "not asked" if never shown, else accepted or
            // rejected.
            Console.WriteLine("save: levels played " + save.GetLevelsPlayed() + ", packages " + strPackages + ", hints " + save.GetHintsAvailable() + ", tutorial " + (save.IsHintTutorialCompleted() ? "done" : "open") + ", no ads " + save.m_bNoAds + (save.IsHintBought() ? ", hints bought" : "") + ", rate " + (save.m_bRateEnabled ? "on" : "off") + ", gdpr " + (save.m_bIsGDPRShown ? (save.m_bIsGDPRAccepted ? "accepted" : "rejected") : "not asked"));
        }
        Console.WriteLine("===");
    }
}
