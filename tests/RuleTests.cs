/*
 * Calls game classes directly inside the test process against the stubbed engine, covering angle
 * and URL helpers, level containers, the weighted randomizer, the ad rate, ring rotations, hints
 * and level list dragging. Several tests set static state, such as the seed of Random.s_random,
 * HintModel.s_onReloadToInitial or the frames run by Coroutine.RunFrame, so the assembly attribute
 * turns off parallel test runs. Objects made on GameObjects are destroyed at the end of each test.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    /// <summary>
    /// An ad service whose readiness is set by the test and which counts the interstitials asked of
    /// it; each show and rewarded video reports success.
    /// </summary>
    class FakeAds : IAdService
    {
        public bool m_bReady = true;
        public int m_nShown;

        public UnityAction m_onAdShow { get; set; }
        public UnityAction m_onAdClose { get; set; }
        public UnityAction m_onRewardedFinish { get; set; }

        public void Initialize(string[] parameters, bool bUserConsent) { }
        public bool ShowIntestitialAd() { m_nShown++; return true; }
        public bool ShowRewardedVideo() { return true; }
        public void HideRewardedVideo() { }
        public bool IsInterstialAdReady() { return m_bReady; }
        public bool IsRewardedVideoReady() { return m_bReady; }
        public void SetAdRate(float fAdRate) { }
    }

    [Fact]
    public void Angles_WrapAndMeasureClockwise()
    {
        Assert.Equal(330f, InfinityUtils.Trim(-30f));
        Assert.Equal(10f, InfinityUtils.Trim(370f));
        // Trim wraps angles into one turn: -30 gives 330, 370 gives 10, and -720 gives 360 rather
        // than 0.
        Assert.Equal(360f, InfinityUtils.Trim(-720f));
        Vector3 up = new Vector3(0, 1, 0);
        // Angles are measured clockwise from up: right is 90, left 270 and down 180.
        Assert.Equal(90f, InfinityUtils.GetAngleBetween(up, new Vector3(1, 0, 0)), 3);
        Assert.Equal(270f, InfinityUtils.GetAngleBetween(up, new Vector3(-1, 0, 0)), 3);
        Assert.Equal(90f, InfinityUtils.GetVectorAngle(new Vector2(1, 0)), 3);
        Assert.Equal(270f, InfinityUtils.GetVectorAngle(new Vector2(-1, 0)), 3);
        Assert.Equal(180f, InfinityUtils.GetVectorAngle(new Vector2(0, -1)), 3);
    }

    [Fact]
    public void QueryValue_EndsAtAmpersandOrQuestionMark_MissingKeyGivesSpace()
    {
        string strLink = "https://x.page.link/?link=https://game&utm_source=facebook&utm_medium=ad";
        Assert.Equal("facebook", URLUtils.GetQueryValue(strLink, "utm_source"));
        Assert.Equal("https://game", URLUtils.GetQueryValue(strLink, "link"));
        // The value stops at the next "?" and its spaces are trimmed, giving "ad" from " ad ".
        Assert.Equal("ad", URLUtils.GetQueryValue("a?utm_medium= ad ?b=1", "utm_medium"));
        // A key missing from the link gives a single space, not an empty string.
        Assert.Equal(" ", URLUtils.GetQueryValue(strLink, "campaign"));
    }

    [Fact]
    public void LevelContainer_CountsRewardsAndFindsNextReward()
    {
        LevelObject plain = new LevelObject();
        LevelObject reward = new LevelObject();
        reward.m_bHasHintReward = true;
        LevelObjectContainer container = new LevelObjectContainer();
        container.m_levelObjects = new List<LevelObject> { plain, null, reward, null, plain, reward, plain };
        container.OnEnable();
        // OnEnable runs twice and the two reward levels are still counted as 2.
        container.OnEnable();
        Assert.Equal(2, container.GetNoOfHintsInContainer());
        // A start before the list or past its last index gives -1.
        Assert.Equal(-1, container.GetNextHintStartingFrom(-1));
        Assert.Equal(-1, container.GetNextHintStartingFrom(7));
        Assert.Equal(2, container.GetNextHintStartingFrom(0));
        Assert.Equal(1, container.GetNextHintStartingFrom(2));
        Assert.Equal(2, container.GetNextHintStartingFrom(3));
        Assert.Equal(-2, container.GetNextHintStartingFrom(6));
    }

    [Fact]
    public void Randomizer_PicksByPriority()
    {
        // Seeding the shared random makes the picks repeatable across runs.
        Random.s_random = new System.Random(7);
        ModularRandomizer<string> randomizer = new ModularRandomizer<string>();
        // Priorities 3 and 1 give "a" an expected share of 3/4, so about 3000 of 4000 picks, and
        // the range allows 200 either way.
        randomizer.Add("a", 2, 3f, 0f, true);
        randomizer.Add("b", 2, 1f, 0f, true);
        randomizer.Initialize();
        int nA = 0;
        for (int i = 0; i < 4000; i++)
        {
            if (randomizer.GetRandom() == "a")
            {
                nA++;
            }
        }
        Assert.InRange(nA, 2800, 3200);
    }

    [Fact]
    public void Randomizer_DropsItemsWhenCountUsedAndNeedsInitialize()
    {
        Random.s_random = new System.Random(3);
        ModularRandomizer<string> randomizer = new ModularRandomizer<string>();
        randomizer.Add("none", 0, 5f, 0f);
        // An item added with a count of 0 is not kept, so the randomizer stays empty.
        Assert.True(randomizer.IsEmpty());
        randomizer.Add("a", 1, 1f, 0f);
        randomizer.Initialize();
        randomizer.Add("b", 2, 1f, 0f);
        // An item added after Initialize makes GetRandom throw until Initialize runs again.
        Assert.Throws<System.Exception>(() => randomizer.GetRandom());
        randomizer.Initialize();
        List<string> lstPicked = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            lstPicked.Add(randomizer.GetRandom());
        }
        lstPicked.Sort();
        // Counts 1 and 2 allow three picks in all, one of "a" and two of "b", after which the
        // randomizer is empty.
        Assert.Equal(new[] { "a", "b", "b" }, lstPicked);
        Assert.True(randomizer.IsEmpty());
    }

    [Fact]
    public void Ads_RateShowsEveryNthInterstitialFromFirstReadyService()
    {
        FakeAds notReady = new FakeAds();
        notReady.m_bReady = false;
        FakeAds ready = new FakeAds();
        MainAdsService ads = new MainAdsService(new List<IAdService> { notReady, ready });
        // With a rate of 3 every third request shows, so requests 3 and 6 succeed, and each goes
        // to the ready service while the unready one is skipped.
        ads.SetAdRate(3);
        List<bool> lstShown = new List<bool>();
        for (int i = 0; i < 6; i++)
        {
            lstShown.Add(ads.ShowIntestitialAd());
        }
        Assert.Equal(new[] { false, false, true, false, false, true }, lstShown);
        Assert.Equal(0, notReady.m_nShown);
        Assert.Equal(2, ready.m_nShown);
        // A rate of 1 shows on each request.
        ads.SetAdRate(1);
        Assert.True(ads.ShowIntestitialAd());
        Assert.True(ads.ShowIntestitialAd());
        int nClosed = 0;
        ads.m_onAdClose += () => nClosed++;
        // MainAdsService has set the ready service's close callback, and it reaches a handler
        // added to MainAdsService afterwards.
        ready.m_onAdClose();
        Assert.Equal(1, nClosed);
    }

    /// <summary>
    /// Fills every ring config slot and the cut prefab so that rings and hint rings created
    /// afterwards have what they need.
    /// </summary>
    static GameRingFactory NewRingFactory()
    {
        GameRingFactory factory = new GameObject("RingFactory").AddComponent<GameRingFactory>();
        factory.m_ringConfigContainer = ScriptableObject.CreateInstance<GameRingConfigContainer>();
        for (int i = 0; i < factory.m_ringConfigContainer.m_ringConfigSprites.Length; i++)
        {
            factory.m_ringConfigContainer.m_ringConfigSprites[i] = new GameRingConfig();
        }
        factory.m_cutPrefab = new GameObject("Cut", true).AddComponent<GameRingCut>();
        return factory;
    }

    [Fact]
    public void Rings_TwoOppositeCutPairsAlsoLockAtAHalfTurn()
    {
        GameRingFactory factory = NewRingFactory();
        GameRingContainer container = new GameObject("Container", true).AddComponent<GameRingContainer>();
        GameObject ring = new GameObject("Ring", true);
        ring.transform.SetParent(container.transform);
        ring.AddComponent<Image>();
        container.m_ring = ring.AddComponent<GameRing>();
        // Cuts at 0, 90, 180 and 270 form two opposite pairs; the private list of valid rotations,
        // read by reflection, must include the half turn.
        container.Initialize(GameRing.eRingTypes.eRingRotateTypeSame, new List<float> { 0, 90, 180, 270 }, 0, false, null, null, null, null, null);
        List<float> lstValid = (List<float>)typeof(GameRingContainer).GetField("m_validRotations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(container);
        Assert.Contains(180f, lstValid);
        Object.Destroy(container.gameObject);
        Object.Destroy(factory.gameObject);
    }

    [Fact]
    public void Hints_MoveEndingAtTheAlternativeRotationLeadsToTheNextHint()
    {
        LevelObject level = new LevelObject();
        level.m_bHasHintsEnabled = true;
        // The first hint ends at 0 with 360 as its alternative end, and the second is in formation
        // 1.
        level.m_hints = new List<SerializedMove> { new SerializedMove(0, 1, 90, 0, 360, false), new SerializedMove(1, 1, 270, 0, 360, true) };
        HintModel hints = new HintModel();
        hints.InitializeOnMapLoad(level);
        bool bReloaded = false;
        HintModel.s_onReloadToInitial = () => bReloaded = true;
        hints.OnHintsPressed();
        // The move ends at 359.5, next to the alternative end 360 rather than 0, and still counts
        // as following the hint, so the next press gives formation 1 without a reload.
        hints.OnRegisterMove(0, 1, 90, 359.5f);
        hints.OnHintsPressed();
        Assert.False(bReloaded);
        Assert.Equal(1, hints.GetHintFormation());
    }

    [Fact]
    public void HintRing_ClockwiseHintFromTheLowerHalfTurnsClockwise()
    {
        GameRingFactory factory = NewRingFactory();
        HintRing hintRing = new GameObject("HintRing", true).AddComponent<HintRing>();
        hintRing.m_actualRing = new GameObject("ActualRing", true);
        hintRing.m_actualRing.AddComponent<Image>();
        hintRing.Initialize(GameRing.eRingTypes.eRingRotateTypeSame, new List<float>(), 270);
        hintRing.Activate(270, 315, false);
        float fRotation = 270;
        // Runs frames of 0.05 seconds until the ring leaves 270 by 0.1 degrees, or for at most 40
        // frames.
        for (int i = 0; i < 40 && Mathf.Abs(fRotation - 270) < 0.1f; i++)
        {
            Coroutine.RunFrame(0.05f);
            fRotation = hintRing.transform.eulerAngles.z;
        }
        // A z angle below 270 means the ring turned clockwise, as z angles grow counter-clockwise.
        Assert.InRange(fRotation, 180f, 269.9f);
        Object.Destroy(hintRing.gameObject);
        Object.Destroy(factory.gameObject);
    }

    [Fact]
    public void LevelBunches_PressDuringTheEdgeBounceIsDroppedUntilItEnds()
    {
        LevelBunchView bunches = new GameObject("Bunches", true).AddComponent<LevelBunchView>();
        bunches.m_scrollableList = new GameObject("List", true).transform;
        PointerEventData press = new PointerEventData();
        // Presses at y 1000 and holds the pointer at y 500, then runs 12 frames of 0.05 seconds,
        // which is 0.6 seconds of drag and bounce.
        press.position = new Vector2(0, 1000);
        bunches.OnPointerDown(press);
        Input.mousePosition = new Vector3(0, 500, 0);
        for (int i = 0; i < 12; i++)
        {
            Coroutine.RunFrame(0.05f);
        }
        // The second press falls within that time and the list is asserted to be dragging still.
        bunches.OnPointerDown(press);
        Assert.True(bunches.IsDragging());
        for (int i = 0; i < 20; i++)
        {
            Coroutine.RunFrame(0.05f);
        }
        // After 20 more frames, one second, the third press finds dragging cleared.
        bunches.OnPointerDown(press);
        Assert.False(bunches.IsDragging());
        Object.Destroy(bunches.gameObject);
    }
}
