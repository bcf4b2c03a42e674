using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// One test a job of the game, played through the scene as example/ builds it.
/// </summary>
public class JobTests : Play
{
    private const string Fever = "GamaManager/feverModeView/";
    private const string Bonus = "GamaManager/bounusView/";

    [Fact]
    public void NewGameShowsTheMainScreenAndTheTutorialOnce()
    {
        Scene.Start();
        Assert.Equal("0", Text(Money));
        Assert.Equal("あと100回まわせる", Text(Count));
        Assert.True(Active("GamaManager/notificationFeverIcon"));
        Assert.True(Active("GamaManager/tutorialView"));
        Assert.False(Active("GamaManager/menuView"));
        Click("GamaManager/ferverModeButton");
        Assert.Equal("あと3回", Text(Fever + "messageText"));

        Engine.Send("OnApplicationPause", true);
        Scene.Start();
        Assert.False(Active("GamaManager/tutorialView"));
    }

    [Fact]
    public void ContinuedGameComesBackAsSaved()
    {
        Save(money: 500);
        Scene.Start();
        Assert.Equal("500", Text(Money));
        Click("spot1");
        Click(Crank);
        var money = Text(Money);
        Engine.Send("OnApplicationPause", true);

        Scene.Start();
        Assert.Equal(money, Text(Money));
        Assert.Equal("あと99回まわせる", Text(Count));
        Assert.StartsWith("成長中", Text("spot1/label"));
    }

    [Fact]
    public void ShippingPaysTheIncomeAndAlertsTheFirstOfAKind()
    {
        Scene.Start();
        var name = Text("spot1/label");
        Click("spot1");
        var collection = Collection.LoadAll().First(it => it.Name == name);
        Assert.Equal(collection.Levels[0].Income.ToString(), Text(Money));
        Assert.Equal($"{name}をゲットしたおじ！", Text("GamaManager/collectionGetView/nameText"));
        Assert.StartsWith("成長中", Text("spot1/label"));
        Assert.False(Scene.Click("spot1"));
    }

    [Fact]
    public void CrankUsesTurnsExplodesPastTheTopAndGivesAFeverEvery300()
    {
        Save(fevers: 0, cycled: 299);
        Scene.Start();
        Assert.False(Active("GamaManager/notificationFeverIcon"));
        LevelCalculator.MaxLevel.Times(() => Click(Crank));
        Assert.Equal("あと90回まわせる", Text(Count));
        Assert.True(Active("GamaManager/notificationFeverIcon"));
        90.Times(() => Click(Crank));
        Click(Crank);
        Assert.Equal("あと0回まわせる", Text(Count));

        Click("GamaManager/menuButton");
        Click("GamaManager/menuView/profileButton");
        Assert.Equal("回した回数 399", Text("GamaManager/profileView/cycledCountText"));
        Assert.Equal("爆発した回数 10", Text("GamaManager/profileView/explosionCountText"));
    }

    [Fact]
    public void EquipmentIsBoughtOnlyAtTheAffordableNextLevel()
    {
        const string View = "GamaManager/equipmentLevelUpView/levelUpButtons";
        Save(money: 150);
        Scene.Start();
        Click("GamaManager/equipmentButton");
        Assert.Equal(new[] { "0おじP", "100おじP", "???" }, Enumerable.Range(0, 3).Select(i => Text($"{View}[{i}]/priceText")));
        Assert.Equal(new[] { "purchasedSprite", "purchasableSprite", "disableSprite" }, Enumerable.Range(0, 3).Select(i => Sprite($"{View}[{i}]")));
        Assert.False(Scene.Click(View + "[0]"));
        Assert.False(Scene.Click(View + "[2]"));

        Assert.Contains("levelUpSound", Output(() => Click(View + "[1]")));
        Assert.Equal("50", Text(Money));
        Assert.False(Active("GamaManager/equipmentLevelUpView"));
    }

    [Fact]
    public void FeverModeLastsFifteenSeconds()
    {
        Scene.Start();
        Click("spot1");
        Click("GamaManager/ferverModeButton");
        Assert.Contains("feverModeBgm", Output(() => Click(Fever + "feverModeButton")));
        Assert.Equal("feverSprite", Sprite("Background"));
        Assert.False(Active("GamaManager/baseUi"));
        Assert.False(Active("GamaManager/hidingObjectsAtFever[0]"));
        Assert.True(Active("GamaManager/appearingObjectsAtFever[0]"));
        Click("spot1");
        Click("spot1");

        Engine.Step(14);
        Assert.Equal("feverSprite", Sprite("Background"));
        Assert.Contains("normalBgm", Output(() => Engine.Step(1)));
        Assert.Equal("normalSprite", Sprite("Background"));
        Assert.True(Active("GamaManager/baseUi"));
        Assert.False(Active("GamaManager/appearingObjectsAtFever[0]"));
        Click("spot1");
        Assert.False(Scene.Click("spot1"));
    }

    [Fact]
    public void AdGivesAnExtraFeverOnceADay()
    {
        Save(fevers: 0);
        Scene.Start();
        Click("GamaManager/ferverModeButton");
        Assert.False(Scene.Click(Fever + "feverModeButton"));
        Click(Fever + "unityAdsButton");
        Assert.Equal("あと1回", Text(Fever + "messageText"));

        Click(Fever + "feverModeButton");
        Click("GamaManager/ferverModeButton");
        Assert.False(Active(Fever + "unityAdsButton"));
        Assert.Equal("あと300回転でフィーバーモード、ゲット！", Text(Fever + "messageText"));
    }

    [Fact]
    public void ForcedAdAtFiveTurnsLeftGivesEachBonusOnceADay()
    {
        Scene.Start();
        95.Times(() => Click(Crank));
        Engine.Step(2);
        Assert.False(Active("GamaManager/bounusView"));
        Engine.Step(1);
        Assert.Equal("回せる回数が\n全回復したおじ！", Text(Bonus + "messageText"));
        Click(Bonus + "okButton");
        Assert.Equal("あと100回まわせる", Text(Count));

        95.Times(() => Click(Crank));
        Engine.Step(3);
        Assert.Equal("フィーバー回数が\nひとつ増えたたおじ！", Text(Bonus + "messageText"));
        Click(Bonus + "okButton");
        Click("GamaManager/ferverModeButton");
        Assert.Equal("あと4回", Text(Fever + "messageText"));

        Engine.Send("OnApplicationPause", true);
        PlayerPrefs.SetInt("KeyPowerUpCount", 6);
        Engine.Send("OnApplicationPause", false);
        Click(Crank);
        Assert.Contains("[Unity Ads]", Output(() => Engine.Step(3)));
        Assert.False(Active("GamaManager/bounusView"));
    }

    [Fact]
    public void AdButtonShowsAnAdGenerationInterstitial()
    {
        Scene.Start();
        Assert.Contains("[Ad Generation]", Output(() => Click("GamaManager/adButton")));
    }

    [Fact]
    public void MenuOpensEachWindowAndEachCloses()
    {
        Settings.SetFinishedTutorial();
        Scene.Start();
        var windows = new Dictionary<string, string>
        {
            ["collectionDisplayButton"] = "collectionDisplayView",
            ["profileButton"] = "profileView",
            ["settingButton"] = "settingView",
            ["privacyPolicyButton"] = "privacyPolicyView",
            ["storyButton"] = "storyDisplayView",
            ["tutorialButton"] = "tutorialView",
        };
        Click("GamaManager/menuButton");
        foreach (var (button, window) in windows)
        {
            Click("GamaManager/menuView/" + button);
            Assert.True(Active("GamaManager/" + window));
            Click($"GamaManager/{window}/closeButton");
            Assert.False(Active("GamaManager/" + window));
        }
        Click("GamaManager/menuView/closeButton");
        Assert.False(Active("GamaManager/menuView"));
    }

    [Fact]
    public void CollectionBookLevelsUpAGotCollectionWhenAffordable()
    {
        const string Book = "GamaManager/collectionDisplayView/";
        Save(money: 250, counts: Counts(id: 1, count: 2));
        Scene.Start();
        Click("GamaManager/menuButton");
        Click("GamaManager/menuView/collectionDisplayButton");
        Assert.Equal("おじコレクション1 Lv.1", Text(Book + "rowTexts[0]"));
        Assert.Equal("???", Text(Book + "rowTexts[1]"));
        Assert.False(Scene.Click(Book + "rowButtons[1]"));

        Click(Book + "rowButtons[0]");
        Assert.Equal("収入 10おじP", Text("CollectionInfoView/incomeText"));
        Click("CollectionInfoView/levelUpButton");
        Assert.Equal("150", Text(Money));
        Assert.Equal("レベル 2", Text("CollectionInfoView/levelText"));
        Assert.Equal("収入 20おじP", Text("CollectionInfoView/incomeText"));
        Assert.False(Scene.Click("CollectionInfoView/levelUpButton"));
    }

    [Fact]
    public void NotificationIconsFollowTheState()
    {
        Save(money: 100, fevers: 1, counts: Counts(id: 1, count: 1));
        Scene.Start();
        Assert.True(Active("GamaManager/notificationEquipmentIcon"));
        Assert.True(Active("GamaManager/notificationCollectionIcon"));
        Click("GamaManager/equipmentButton");
        Click("GamaManager/equipmentLevelUpView/levelUpButtons[1]");
        Assert.False(Active("GamaManager/notificationEquipmentIcon"));
        Assert.False(Active("GamaManager/notificationCollectionIcon"));

        Click("GamaManager/ferverModeButton");
        Click("GamaManager/feverModeView/feverModeButton");
        Assert.False(Active("GamaManager/notificationFeverIcon"));
    }

    [Fact]
    public void TimeAwayGrowsSpotsGivesTurnsBackLowersTheLevelAndLosesOldCollections()
    {
        var now = DateTime.Now;
        var data = GeneratorData.Default(now, Enumerable.Range(1, 6).ToList());
        data.PowerUpCount = 10;
        data.GeneratorLevelInfo = LevelCalculator.CreateLevelInfo(5);
        data.CollectionDictionary = new Dictionary<int, int> { [1] = 3, [2] = 4 };
        data.GrowingDictionary[3] = 0f;
        data.CollectionCreatedAtDictionary[1] = now.AddHours(-9);
        data.CollectionCreatedAtDictionary[2] = now.AddHours(-1);
        Save();
        GeneratorData.Save(data);
        PlayerPrefsEx.SaveDateTime("KeyUpdatedAt", now.AddHours(-10));

        Scene.Start();
        Assert.Equal("成長中 0%", Text("spot1/label"));
        Assert.Equal("おじコレクション4", Text("spot2/label"));
        Assert.StartsWith("おじコレクション", Text("spot3/label"));
        Assert.Equal("あと100回まわせる", Text(Count));
        Engine.Send("OnApplicationPause", true);
        Assert.Equal(1, GeneratorData.Load().GeneratorLevelInfo.Level);
    }

    [Fact]
    public void SpecialCollectionsUnlockAndAreDrawnByPercent()
    {
        Assert.Empty(NewPlayer().GetSpecialValidCollectionIds());
        var counts = Counts().ToDictionary(it => it.Key, it => it.Key == 24 ? 0 : 1);
        counts[1] = 1500 - 22;
        var player = NewPlayer(cycled: 2500, explosions: 50, counts: counts);
        Assert.Equal(new[] { 21, 22, 23, 24 }, player.GetSpecialValidCollectionIds());

        var specials = Enumerable.Range(0, 5000).Count(_ => player.GetCollectionIdRandomly() > 20);
        Assert.InRange(specials, 100, 400);
    }
}
