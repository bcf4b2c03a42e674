using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
    private static readonly DateTime Noon = new DateTime(2026, 12, 13, 12, 0, 0);

    [Fact]
    public void ForcedAdFiresNeitherOnTheFirstValueNorOnARiseToFive()
    {
        var data = GeneratorData.Default(DateTime.Now, Enumerable.Range(1, 6).ToList());
        data.PowerUpCount = 5;
        GeneratorData.Save(data);
        Scene.Start();
        var counter = UnityEngine.Object.FindObjectOfType<CycleCounter>();
        counter.CountProperty.Value = 4;
        counter.CountProperty.Value = 5;
        Assert.DoesNotContain("[Unity Ads]", Output(() => Engine.Step(3)));
    }

    [Fact]
    public void MoneyIsTheLoadedBalanceAndTotalMoneyIgnoresSpending()
    {
        var player = NewPlayer(money: 500);
        Assert.Equal(500, player.CurrentMoney);
        Assert.True(player.IsAbleToLevelUpEquipment());
        player.LevelUpEquipment();
        Assert.Equal((400L, 500L), (player.CurrentMoney, player.TotalMoney));
        Assert.Throws<InvalidOperationException>(() => player.LevelUpEquipment());
    }

    [Fact]
    public void FeversComeEvery300TurnsAndBonusesOncePerCalendarDay()
    {
        var player = NewPlayer(fevers: 0, cycled: 298);
        player.IncrementCycledCount();
        Assert.Equal(0, player.FeverModeCountProperty.Value);
        player.IncrementCycledCount();
        Assert.Equal(1, player.FeverModeCountProperty.Value);

        Assert.True(player.IsAbleFullRecovery(Noon));
        player.SaveLastFeverAdditionalDateTime(Noon.AddHours(11.9));
        player.SaveLastFullRecoveryDateTime(Noon.AddHours(-12));
        Assert.False(player.IsAbleAdditionalFeverMode(Noon.AddHours(11.95)));
        Assert.True(player.IsAbleAdditionalFeverMode(Noon.AddHours(12)));
        Assert.False(player.IsAbleFullRecovery(Noon.AddHours(11.95)));
    }

    [Fact]
    public void NextEquipmentLevelShowsDisabledWhenNotAffordable()
    {
        Save(money: 50);
        Scene.Start();
        Click("GamaManager/equipmentButton");
        Assert.Equal("disableSprite", Sprite("GamaManager/equipmentLevelUpView/levelUpButtons[1]"));
        Assert.False(Scene.Click("GamaManager/equipmentLevelUpView/levelUpButtons[1]"));
        Assert.False(Active("GamaManager/equipmentLevelUpView/levelUpButtons[1]/buyImage"));
    }

    [Fact]
    public void FeverWindowShowsNoAdWhenNoneIsReady()
    {
        Advertisement.Ready = false;
        Save(fevers: 0, cycled: 250);
        Scene.Start();
        Click("GamaManager/ferverModeButton");
        Assert.False(Active("GamaManager/feverModeView/unityAdsButton"));
        Assert.Equal("あと50回転でフィーバーモード、ゲット！", Text("GamaManager/feverModeView/messageText"));
    }

    [Fact]
    public void CollectionLevelUpNeedsAGotCollectionANextLevelAndTheMoney()
    {
        var player = NewPlayer(money: 99, counts: Counts(id: 1, count: 1));
        Assert.False(CollectionUtility.IsAbleToLevelUpCollection(player, 2));
        Assert.False(CollectionUtility.IsAbleToLevelUpCollection(player, 1));
        player.Collect(Collection.LoadAll()[0]);
        Assert.True(CollectionUtility.IsAbleToLevelUpCollection(player, 1));
        player.LevelUpCollection(1);
        player.LevelUpCollection(1);
        player.LevelUpCollection(1);
        Assert.Equal(3, player.GetCollectionLevel(1));
        Assert.False(CollectionUtility.IsAbleToLevelUpCollection(player, 1));
    }

    [Fact]
    public void CalculatorsKeepTheirLimits()
    {
        Assert.Equal(100, CounterCalculator.CalculateCurrentCount(99, Noon, Noon.AddHours(5)));
        Assert.Equal(99, CounterCalculator.CalculateCurrentCount(99, Noon, Noon.AddSeconds(59)));
        var level = LevelCalculator.CalculateCurrentLevelInfo(LevelCalculator.CreateLevelInfo(3), Noon, Noon.AddHours(5));
        Assert.Equal((1, 1f), (level.Level, level.Ratio));

        var collections = new Dictionary<int, int> { [1] = 3, [2] = 4 };
        var growing = new Dictionary<int, float> { [1] = 1f, [2] = 1f, [3] = 0.5f };
        var createdAt = new Dictionary<int, DateTime> { [1] = Noon.AddHours(-8.1), [2] = Noon.AddHours(-7.9) };
        var (alive, grown) = CollectionCalculator.CalculateGrownSpotState(0.7f, collections, growing, createdAt, Noon, TimeSpan.FromHours(8));
        Assert.Equal(new Dictionary<int, int> { [2] = 4 }, alive);
        Assert.Equal(new Dictionary<int, float> { [1] = 0f, [2] = 1f, [3] = 1f }, grown);
        Assert.Equal(2, collections.Count);
    }

    [Fact]
    public void ClockSetBackCountsAsNoTime()
    {
        var saved = GeneratorData.Default(Noon.AddHours(1), new List<int> { 1 });
        saved.PowerUpCount = 50;
        saved.GeneratorLevelInfo = LevelCalculator.CreateLevelInfo(5);
        saved.GrowingDictionary[1] = 0.5f;
        var current = GeneratorData.CalculateCurrentData(saved, Noon);
        Assert.Equal((50, 5, 0.5f), (current.PowerUpCount, current.GeneratorLevelInfo.Level, current.GrowingDictionary[1]));
    }

    [Fact]
    public void SavesComeBackExactlyInAnyCultureAndMissingKeysReadEmpty()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Assert.Equal((0L, default(DateTime)), (PlayerPrefsEx.GetLong("none"), PlayerPrefsEx.GetDateTime("none")));
        Assert.Empty(PlayerPrefsEx.GetIntFloatDict("none"));

        var player = new Player(5000000000, 6000000000, 2, new Dictionary<int, int> { [1] = 2 }, new Dictionary<int, int> { [1] = 3 }, 4, 7, 1, Noon.AddTicks(1), Noon.AddDays(-1));
        Player.SavePlayer(player);
        var loaded = Player.Load();
        Assert.Equal(
            (5000000000L, 6000000000L, 2, 2, 3, 4, 7, 1, Noon.AddTicks(1), Noon.AddDays(-1)),
            (loaded.CurrentMoney, loaded.TotalMoney, loaded.EquipmentLevel, loaded.GetCollectionLevel(1), loaded.GetCollectedCount(1), loaded.FeverModeCountProperty.Value, loaded.CycledCount, loaded.ExplosionCount, loaded.LastFeverAdditionalDateTime, loaded.LastFullRecoveryDateTime));

        var data = GeneratorData.Default(Noon, new List<int> { 1 });
        data.GrowingDictionary[1] = 0.1f;
        GeneratorData.Save(data);
        Assert.Equal(0.1f, GeneratorData.Load().GrowingDictionary[1]);
        Assert.Equal(data.CollectionCreatedAtDictionary, GeneratorData.Load().CollectionCreatedAtDictionary);
    }
}
