// The game's data assets as the Unity player would load them: JSON files under
// 003_GooglePlayGames/Assets/Resources read into ScriptableObjects, with blank placeholder sprites.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Assets
{
    /// <summary>
    /// Folder that every relative asset path is read from. LoadAll sets it before reading anything.
    /// </summary>
    public static string s_strResources;
    public static GameConfig s_gameConfig;
    public static LevelConfig s_levelConfig;
    public static GameRingConfigContainer s_ringConfig;
    public static NotificationConfig s_notificationConfig;
    public static LocalizationParameters s_localization;
    public static PackageObjectContainer s_packages;
    public static List<HintPuzzleObject> s_hintPuzzles = new List<HintPuzzleObject>();

    /// <summary>
    /// Shape of the two index files: Packages.json fills m_packages and HintPuzzles.json fills
    /// m_hintPuzzles, each a list of file names inside its folder.
    /// </summary>
    class NameList
    {
        public List<string> m_packages;
        public List<string> m_hintPuzzles;
    }

    public static Sprite Blank(string strName)
    {
        // A 1x1 texture with a centred pivot. The name is the only thing that tells these sprites
        // apart.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = strName;
        return sprite;
    }

    static string Read(string strFile)
    {
        return File.ReadAllText(Path.Combine(s_strResources, strFile));
    }

    static T Load<T>(string strFile) where T : ScriptableObject, new()
    {
        // The asset is named after the file without its extension, so "Levels/A.json" gets "A".
        return ScriptableObject.LoadAsset<T>(Read(strFile), Path.GetFileNameWithoutExtension(strFile));
    }

    /// <summary>
    /// Sprites are assigned right after each load and replace whatever the loaded asset held in
    /// those fields.
    /// </summary>
    public static void LoadAll(string strResources)
    {
        s_strResources = strResources;
        s_gameConfig = Load<GameConfig>("GameConfig.json");
        s_levelConfig = Load<LevelConfig>("LevelConfig.json");
        s_levelConfig.m_currentRingSprite = Blank("currentRing");
        s_levelConfig.m_unlockedRingSprite = Blank("unlockedRing");
        s_levelConfig.m_lockedRingSprite = Blank("lockedRing");
        s_ringConfig = Load<GameRingConfigContainer>("GameRingConfigContainer.json");
        s_ringConfig.m_starLitSprite = Blank("starLit");
        s_ringConfig.m_starUnlitSprite = Blank("starUnlit");
        // Each slot is replaced by a new GameRingConfig, so the array lengths come from the loaded
        // asset but their contents do not.
        for (int i = 0; i < s_ringConfig.m_ringConfigSprites.Length; i++)
        {
            s_ringConfig.m_ringConfigSprites[i] = new GameRingConfig();
            s_ringConfig.m_ringConfigSprites[i].m_lockedSkin = Blank("ringLocked" + i);
            s_ringConfig.m_ringConfigSprites[i].m_litSkin = Blank("ringLit" + i);
        }
        for (int i = 0; i < s_ringConfig.m_hintSprites.Length; i++)
        {
            s_ringConfig.m_hintSprites[i] = Blank("hintRing" + i);
        }
        s_notificationConfig = Load<NotificationConfig>("NotificationConfig.json");
        s_notificationConfig.m_notificationPuzzle.name = "NotificationPuzzle";
        s_localization = Load<LocalizationParameters>("LocalizationParameters.json");
        foreach (LocalizationData data in s_localization.localizations)
        {
            // Each language's text is read from Localization/<language>_<region>.txt. A missing
            // file throws and stops the rest of the load.
            data.textData = new TextAsset(Read("Localization/" + data.language + "_" + data.languageRegion + ".txt"));
        }
        s_packages = ScriptableObject.CreateInstance<PackageObjectContainer>();
        s_packages.m_packages = new List<LevelObjectContainer>();
        foreach (string strPackage in JsonUtility.FromJson<NameList>(Read("Levels/Packages.json")).m_packages)
        {
            LevelObjectContainer package = Load<LevelObjectContainer>("Levels/" + strPackage);
            package.m_hpRing = Blank("packageRing");
            s_packages.m_packages.Add(package);
        }
        // Puzzles are appended to the list created when the class loaded, so a second LoadAll adds
        // them again.
        foreach (string strPuzzle in JsonUtility.FromJson<NameList>(Read("HintPuzzles/HintPuzzles.json")).m_hintPuzzles)
        {
            s_hintPuzzles.Add(Load<HintPuzzleObject>("HintPuzzles/" + strPuzzle));
        }
    }
}
