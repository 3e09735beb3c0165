/*
 * Unit tests for the player save and the hint model that run without the game host. The
 * constructor builds a GameManager holding one container of two packages, with unlock requirements
 * 0 and 3, and sets it as GameManager's static instance through reflection. It also subscribes
 * three recorders to HintModel's static hooks. Each test then drives PlayerSave through in-memory
 * storage, or HintModel through level fixtures, and checks the recorded hint events, the reload
 * count and the save state. Dispose undoes the hooks and the instance, because xUnit makes a new
 * class instance and disposes it for every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class SaveHintTests : IDisposable
{
    /// <summary>
    /// Holds the serialized save in a string; a new instance starts empty, and the first test shows
    /// that PlayerSave reads empty data as default progress.
    /// </summary>
    class MemorySave : ISaveService
    {
        public string m_strData = string.Empty;
        public UnityAction<string> m_onSaveSync { get; set; }
        public string GetSave() { return m_strData; }
        public void SetSave(string data) { m_strData = data; }
    }

    /// <summary>
    /// Reflection handle on GameManager's private static instance field: the constructor points it
    /// at this fixture's manager and Dispose sets it back to null.
    /// </summary>
    static readonly FieldInfo s_gameManagerField = typeof(GameManager).GetField("s_gameManager", BindingFlags.NonPublic | BindingFlags.Static);
    readonly GameManager m_gameManager;
    /// <summary>
    /// GameObjects created by LoadSave, destroyed in Dispose.
    /// </summary>
    readonly List<GameObject> m_lstObjects = new List<GameObject>();
    /// <summary>
    /// Every value passed to the hints-enabled hook, in call order.
    /// </summary>
    readonly List<bool> m_lstEnabled = new List<bool>();
    /// <summary>
    /// Every hint index passed to the activate-hint hook, in call order, so repeated activations of
    /// the same hint show up as repeats.
    /// </summary>
    readonly List<int> m_lstActivated = new List<int>();
    /// <summary>
    /// Count of calls to HintModel.s_onReloadToInitial, which the hint button triggers when the
    /// player's moves have left the hint path.
    /// </summary>
    int m_nReloads;

    public SaveHintTests()
    {
        // The dormant flag is on only while the GameManager is built, so its config and packages
        // are assigned before it is used; the save objects made later are built with the flag off.
        GameObject.s_bBuildDormant = true;
        m_gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        GameObject.s_bBuildDormant = false;
        m_gameManager.m_gameConfig = new GameConfig();
        PackageObjectContainer packages = new PackageObjectContainer();
        // Package 0 needs 0 levels, so it is open from the start; package 1 needs 3, so a max
        // level of 2 in package 0 keeps it locked and a max level of 3 unlocks it.
        packages.m_packages = new List<LevelObjectContainer> { Package(0), Package(3) };
        m_gameManager.m_packageContainers = new List<PackageObjectContainer> { packages };
        s_gameManagerField.SetValue(null, m_gameManager);
        new MainAnalyticsService(new List<IAnalyticsService>());
        // The hint hooks are static, so these handlers stay attached across tests unless Dispose
        // removes them; s_onReloadToInitial is a single delegate that is assigned rather than
        // added.
        HintModel.RegisterOnHintsEnabled(OnHintsEnabled);
        HintModel.RegisterOnActivateHint(OnActivateHint);
        HintModel.s_onReloadToInitial = OnReload;
    }

    public void Dispose()
    {
        HintModel.UnregisterOnHintsEnabled(OnHintsEnabled);
        HintModel.UnregisterOnActivateHint(OnActivateHint);
        HintModel.s_onReloadToInitial = null;
        s_gameManagerField.SetValue(null, null);
        foreach (GameObject go in m_lstObjects)
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    void OnHintsEnabled(bool bEnabled) { m_lstEnabled.Add(bEnabled); }
    void OnActivateHint(int nHint) { m_lstActivated.Add(nHint); }
    void OnReload() { m_nReloads++; }

    /// <summary>
    /// Every package spans levels 1 to 10 and differs only in how many levels must be played to
    /// unlock it.
    /// </summary>
    static LevelObjectContainer Package(int nRequirement)
    {
        LevelObjectContainer package = new LevelObjectContainer();
        package.m_nStartLevelNo = 1;
        package.m_nEndLevelNo = 10;
        package.m_nRequirementToUnlock = nRequirement;
        return package;
    }

    /// <summary>
    /// Makes a new PlayerSave on its own GameObject, loads it from the given storage and installs
    /// it as the manager's current save, which the hint code reads; calling it again on the same
    /// storage reads back what the earlier save wrote.
    /// </summary>
    PlayerSave LoadSave(MemorySave storage)
    {
        GameObject go = new GameObject("Save");
        m_lstObjects.Add(go);
        PlayerSave save = go.AddComponent<PlayerSave>();
        save.Initialize(storage);
        m_gameManager.m_save = save;
        return save;
    }

    static LevelObject Level(bool bHintsEnabled, params SerializedMove[] arrHints)
    {
        LevelObject level = new LevelObject();
        level.m_bHasHintsEnabled = bHintsEnabled;
        level.m_hints = new List<SerializedMove>(arrHints);
        return level;
    }

    /// <summary>
    /// Hint fixture from rotation 0 to fEnd on one formation and ring; the alternative end stays at
    /// the uninitialized marker unless a second accepted end is given.
    /// </summary>
    static SerializedMove Move(int nFormation, int nRing, float fEnd, float fAlternativeEnd = InfinityUtils.UNINITIALIZED_FLOAT)
    {
        return new SerializedMove(nFormation, nRing, 0f, fEnd, fAlternativeEnd, false);
    }

    [Fact]
    public void Save_EncryptedRoundTripKeepsProgress_SavedListReplacesDefaults()
    {
        // Pins the exact encrypted output for a fixed input, so any change to the encryption fails
        // here first; stored saves below must begin with the same leading text.
        Assert.Equal("2.0bcdefghijklmnb", StringEncrypt.Encrypt("aaaaaaaaaaaaaa"));
        MemorySave storage = new MemorySave();
        PlayerSave save = LoadSave(storage);
        Assert.True(save.IsPackageUnlocked(0));
        Assert.False(save.IsPackageUnlocked(1));
        save.SetPackageMaxLevel(0, 2);
        Assert.False(save.IsPackageUnlocked(1));
        save.SetPackageMaxLevel(0, 3);
        Assert.True(save.IsPackageUnlocked(1));
        save.m_bNoAds = true;
        save.SetHintRewardReceived(1, 9);
        // Changes are not written at once: storage stays empty until one coroutine frame runs, and
        // only then does the encrypted text appear.
        Assert.Equal(string.Empty, storage.m_strData);
        Coroutine.RunFrame(0.02f);
        Assert.StartsWith("2.0", storage.m_strData);
        // Stored data must not contain the field name in plain text.
        Assert.DoesNotContain("m_bNoAds", storage.m_strData);

        // A third package needing 50 levels is added before reloading, so the loaded save must
        // keep the saved max level of 3 and package 1's unlock while reporting the new package as
        // locked.
        m_gameManager.m_packageContainers[0].m_packages.Add(Package(50));
        PlayerSave loaded = LoadSave(storage);
        Assert.Equal(3, loaded.GetPackageMaxLevel(0));
        Assert.True(loaded.IsPackageUnlocked(1));
        Assert.False(loaded.IsPackageUnlocked(2));
        // Last package played is set to locked package 2 but reads back 0, so the setter does not
        // keep a package that is not unlocked.
        loaded.m_nLastPackagePlayed = 2;
        Assert.Equal(0, loaded.m_nLastPackagePlayed);
        Assert.True(loaded.m_bNoAds);
        // Reward flags are keyed by both numbers: only (1, 9) was set, so (1, 10) stays false.
        Assert.True(loaded.GetHintRewardReceived(1, 9));
        Assert.False(loaded.GetHintRewardReceived(1, 10));
    }

    [Fact]
    public void Save_GarbageGivesDefaultsAndLogsError()
    {
        // Console output is captured only around the load and is restored in finally, so an
        // exception during the load cannot leave the runner's output redirected.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        PlayerSave save;
        try
        {
            save = LoadSave(new MemorySave { m_strData = "2.0 not a save" });
        }
        finally
        {
            Console.SetOut(console);
        }
        // Data with the expected leading text that does not decrypt is logged with its full
        // content and replaced by default progress, including the free hint still being available.
        Assert.Contains("Invalid encrypted player save: 2.0 not a save", log.ToString());
        Assert.True(save.IsPackageUnlocked(0));
        Assert.False(save.IsPackageUnlocked(1));
        Assert.False(save.m_bNoAds);
        Assert.True(save.IsHintFree());
    }

    [Fact]
    public void Hints_TutorialGoodMovesAdvance_AlternativeEndCounts_LastEndsHints()
    {
        HintModel model = new HintModel();
        // The second hint accepts either 180 or 270 as its end.
        model.InitializeOnMapLoad(Level(true, Move(0, 0, 90f), Move(1, 2, 180f, 270f)));
        Assert.True(model.IsHintEnabled());
        // A tutorial level shows no hint until OnLevelReloaded, which activates hint 0.
        Assert.Null(model.GetCurrentHint());
        model.OnLevelReloaded();
        Assert.Equal(new[] { 0 }, m_lstActivated);
        // A move that matches a later hint, and a move on the right formation but the wrong ring,
        // both leave hint 0 active without reactivating it.
        model.OnRegisterMove(1, 2, 0f, 180f);
        model.OnRegisterMove(0, 1, 0f, 90f);
        Assert.Equal(new[] { 0 }, m_lstActivated);
        // An end of 91.5 against 90 still matches, so the match allows at least 1.5 degrees of
        // error; hint 1 becomes active.
        model.OnRegisterMove(0, 0, 0f, 91.5f);
        Assert.Equal(new[] { 0, 1 }, m_lstActivated);
        Assert.Equal(1, model.GetHintFormation());
        // An end of 268.5 matches the alternative end of 270. Completing the last hint turns hints
        // off without activating another, and the last hint's ring stays readable.
        model.OnRegisterMove(1, 2, 0f, 268.5f);
        Assert.False(model.IsHintEnabled());
        Assert.Equal(2, model.GetHintRing());
        Assert.Equal(new[] { 0, 1 }, m_lstActivated);
    }

    [Fact]
    public void Hints_BadMoveRestartsHintFromMoveEndAndSetsDirection()
    {
        HintModel model = new HintModel();
        model.InitializeOnMapLoad(Level(true, Move(0, 0, 90f)));
        model.OnLevelReloaded();
        HintMove hint = model.GetCurrentHint();
        // Each move on the hinted ring that misses the end of 90 moves the hint's start to that
        // move's end and reactivates hint 0. From 45 the direction is clockwise, from 120 it is
        // counter-clockwise, and from 200 with the final flag set it is clockwise again; with the
        // reload, that makes four activations of 0.
        model.OnRegisterMove(0, 0, 90f, 45f, InfinityUtils.UNINITIALIZED_FLOAT, false);
        Assert.Equal(45f, hint.m_fStartRotation);
        Assert.False(hint.m_bCounterClockwise);
        model.OnRegisterMove(0, 0, 45f, 120f, InfinityUtils.UNINITIALIZED_FLOAT, false);
        Assert.Equal(120f, hint.m_fStartRotation);
        Assert.True(hint.m_bCounterClockwise);
        model.OnRegisterMove(0, 0, 300f, 200f, InfinityUtils.UNINITIALIZED_FLOAT, true);
        Assert.Equal(200f, hint.m_fStartRotation);
        Assert.False(hint.m_bCounterClockwise);
        Assert.True(model.IsHintEnabled());
        Assert.Equal(new[] { 0, 0, 0, 0 }, m_lstActivated);
    }

    [Fact]
    public void Hints_ButtonPicksNextHintFromMoves_WrongOrTooManyMovesReload()
    {
        // The hint button path reads the current save, as the paid-hint test shows, so one is
        // loaded even though nothing here checks it.
        LoadSave(new MemorySave());
        LevelObject level = Level(false, Move(0, 0, 90f), Move(1, 1, 90f), Move(2, 0, 90f));
        HintModel model = new HintModel();
        model.InitializeOnMapLoad(level);
        Assert.False(model.IsHintEnabled());
        // On a level without tutorial hints, the first press turns hints on and activates hint 0,
        // and the second press turns them off without activating anything.
        model.OnHintsPressed();
        model.OnHintsPressed();
        Assert.Equal(new[] { true, false }, m_lstEnabled);
        Assert.Equal(new[] { 0 }, m_lstActivated);

        model = new HintModel();
        model.InitializeOnMapLoad(level);
        // The first move matches hint 0 exactly and the second ends 1 degree from hint 1, so both
        // count; the next press therefore starts at hint 2.
        model.OnRegisterMove(0, 0, 0f, 90f);
        model.OnRegisterMove(1, 1, 0f, 91f);
        Assert.Equal(new[] { 0 }, m_lstActivated);
        model.OnHintsPressed();
        Assert.Equal(new[] { 0, 2 }, m_lstActivated);

        model = new HintModel();
        model.InitializeOnMapLoad(level);
        // A first move ending at 180 instead of 90 leaves the board off the hint path, so the
        // press reloads the level instead of activating a hint.
        model.OnRegisterMove(0, 0, 0f, 180f);
        model.OnHintsPressed();
        Assert.Equal(1, m_nReloads);

        model = new HintModel();
        model.InitializeOnMapLoad(level);
        // Four moves exceed the level's three hints; after OnLevelReset, pressing activates hint 0
        // with no further reload.
        for (int i = 0; i < 4; i++)
        {
            model.OnRegisterMove(0, 0, 0f, 90f);
        }
        model.OnLevelReset();
        model.OnHintsPressed();
        Assert.Equal(1, m_nReloads);
        Assert.Equal(new[] { 0, 2, 0 }, m_lstActivated);
        model.OnHintsPressed();
        // All three hints are matched in order and then one extra move is made, so the following
        // press reloads again and the count reaches 2.
        model.OnRegisterMove(0, 0, 0f, 90f);
        model.OnRegisterMove(1, 1, 0f, 90f);
        model.OnRegisterMove(2, 0, 0f, 90f);
        model.OnRegisterMove(2, 0, 0f, 180f);
        model.OnHintsPressed();
        Assert.Equal(2, m_nReloads);
    }

    [Fact]
    public void Hints_PaidOnlyAfterFreeHintAndTutorial_UnlessBought()
    {
        // One paid hint is available, but while the free hint and the tutorial are not completed,
        // pressing turns hints on without spending it.
        PlayerSave save = LoadSave(new MemorySave());
        save.IncrementHintsAvailable();
        LevelObject level = Level(false, Move(0, 0, 90f));
        HintModel model = new HintModel();
        model.InitializeOnMapLoad(level);
        model.OnHintsPressed();
        Assert.True(model.IsHintEnabled());
        Assert.Equal(1, save.GetHintsAvailable());

        // Once both are completed, a press spends the available hint, taking the count from 1 to
        // 0.
        save.SetHintFreeCompleted();
        save.SetHintTutorialCompleted();
        model = new HintModel();
        model.InitializeOnMapLoad(level);
        model.OnHintsPressed();
        Assert.True(model.IsHintEnabled());
        Assert.Equal(0, save.GetHintsAvailable());

        // After a purchase, pressing turns hints on even with 0 hints available, and the count
        // stays at 0.
        save.SetHintBought();
        model = new HintModel();
        model.InitializeOnMapLoad(level);
        model.OnHintsPressed();
        Assert.True(model.IsHintEnabled());
        Assert.Equal(0, save.GetHintsAvailable());
    }
}
