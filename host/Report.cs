// What the player would see, printed by the host's "screen" command: open windows, visible texts,
// the map's formations and rings, and the saved progress.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Report
{
    static string F(float f)
    {
        return f.ToString("0.#", CultureInfo.InvariantCulture);
    }

    public static void Print()
    {
        Console.WriteLine("=== screen: scene " + SceneManager.s_nActiveScene);
        string strWindows = string.Join(", ", GameObject.GetLiveObjects().Where(go => go.activeInHierarchy && go.GetComponent<WindowBasic>() != null).Select(go => go.GetComponent<WindowBasic>().GetType().Name));
        Console.WriteLine("windows: " + (strWindows.Length == 0 ? "none" : strWindows));
        foreach (GameObject go in GameObject.GetLiveObjects())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && go.activeInHierarchy && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " / "));
            }
        }
        MapView map = Program.CurrentMap();
        if (map != null)
        {
            for (int i = 0; i < map.GetRingsAvailable(); i++)
            {
                GameRingFormation formation = map.GetRingFormationAt(i);
                Console.Write("formation " + i + (formation.IsFormationLocked() ? " locked" : " open") + ":");
                for (int k = 0; k < formation.m_gameRings.Length; k++)
                {
                    GameRingContainer ring = formation.m_gameRings[k];
                    if (ring.gameObject.activeSelf)
                    {
                        Console.Write(" ring " + k + " type " + (int)ring.m_ring.m_eType + " at " + F(ring.GetRotation()) + (ring.IsSnapped() ? " snapped" : "") + (ring.m_ring.IsLocked() ? " lit" : "") + ";");
                    }
                }
                Console.WriteLine();
            }
            HintMove hint = map.m_hintModel.IsHintEnabled() ? map.m_hintModel.GetCurrentHint() : null;
            if (hint != null)
            {
                Console.WriteLine("hint: formation " + hint.m_nRingFormationNo + " ring " + hint.m_nRingNo + " from " + F(hint.m_fStartRotation) + " to " + F(hint.m_fEndRotation) + (hint.m_bCounterClockwise ? " counter-clockwise" : " clockwise"));
            }
            for (int i = 0; i < map.GetConnectionsAvailable(); i++)
            {
                GameConnection connection = map.GetGameConnection(i);
                Console.WriteLine("connection " + connection.m_nRingIDLeft + "-" + connection.m_nRingIDRight + (connection.IsInEndState() ? " lit" : " dark"));
            }
        }
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager != null && gameManager.m_save != null && gameManager.m_gameConfig != null)
        {
            PlayerSave save = gameManager.m_save;
            string strPackages = string.Join(" ", Enumerable.Range(0, gameManager.m_packageContainers[0].m_packages.Count).Select(i => (i + 1) + ":" + save.GetPackageMaxLevel(i) + (save.IsPackageUnlocked(i) ? "" : "(locked)")));
            Console.WriteLine("save: levels played " + save.GetLevelsPlayed() + ", packages " + strPackages + ", hints " + save.GetHintsAvailable() + ", tutorial " + (save.IsHintTutorialCompleted() ? "done" : "open") + ", no ads " + save.m_bNoAds);
        }
        Console.WriteLine("===");
    }
}
