/*
 * Tracks one player's progress: money, equipment tier, each collection's level and collected
 * count, fever-mode charges, cycle and explosion counters, and two daily timestamps. Every money
 * change goes as a signed delta through one subject that feeds two running totals, and mutating
 * methods notify observers through a shared state-change stream. SavePlayer and Load round-trip
 * the same fields through PlayerPrefs under fixed keys, while Default builds a fresh state from
 * the collection catalogue.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UniRx;

public class Player
{
    /// <summary>
    /// Thresholds that unlock special collections 22, 23 and 21 respectively in
    /// GetSpecialValidCollectionIds.
    /// </summary>
    public const int ReleaseCountManyTimeExplosion = 50;
    public const int ReleaseCountManyTimeCycled  = 2500;
    public const int ReleaseCountManyTimeCollected = 1500;

    /// <summary>
    /// Every 300th cycle grants one fever charge; see IncrementCycledCount and
    /// CountToNextFeverMode.
    /// </summary>
    private const int FeverModeCountIncrementingCycledCount = 300;
    private const int InitialFeverModeCount = 3;

    /// <summary>
    /// SavePlayer and Load must use the same key for each field, and HasSaveData tests only
    /// KeyCurrentMoney.
    /// </summary>
    private const string KeyCurrentMoney = "KeyCurrentMoney";
    private const string KeyTotalMoney = "KeyTotalMoney";
    private const string KeyCurrentEquipmentLevel = "KeyCurrentEquipmentLevel";
    private const string KeyCollectionLevelDict = "KeyCollectionLevelDict";
    private const string KeyCollectionCountDict = "KeyCollectionCountDict";
    private const string KeyFeverModeCount = "KeyFeverModeCount";
    private const string KeyCycledCount = "KeyCycledCount";
    private const string KeyExplosionCount = "KeyExplosionCount";
    private const string KeyLastFeverAdditionalDateTime = "KeyLastFeverAdditionalDateTime";
    private const string KeyLastFullRecoveryDateTime = "KeyLastFullRecoveryDateTime";

    /// <summary>
    /// Collection id to current level; an id missing here makes GetCollectionLevel and
    /// LevelUpCollection throw.
    /// </summary>
    private Dictionary<int, int> collectionLevelDictionary;
    private Dictionary<int, int> collectCountDictionary;  // Key: Id Value: 収集数
    /// <summary>
    /// Signed money deltas, positive for income and negative for spending; the two totals below
    /// derive from it and are never set directly.
    /// </summary>
    private Subject<int> moneySubject;
    private ReadOnlyReactiveProperty<long> currentMoney;
    private ReadOnlyReactiveProperty<long> totalMoney;
    /// <summary>
    /// Emitted by each mutating method except the two date setters.
    /// </summary>
    private Subject<Unit> onStateChangeSubject = new Subject<Unit>();
    private ReactiveProperty<Equipment> equipment;

    private readonly ReadOnlyCollection<Equipment> equipments;
    private readonly ReadOnlyCollection<Collection> collections;

    private ReactiveProperty<int> totalCollectedCount;
    private ReactiveProperty<int> feverModeCountProperty;

    public Player(long currentMoney, long totalMoney, int equipmentLevel, Dictionary<int, int> collectionLevelDictionary, Dictionary<int, int> collectCountDictionary, int feverModeCount, int cycledCount, int explosionCount, DateTime lastFeverAdditionalDateTime, DateTime lastFullRecoveryDateTime)
    {
        this.moneySubject = new Subject<int>();
        // Sums every delta onto the loaded balance: starting at 100, +30 then -50 gives 80.
        this.currentMoney = moneySubject.Scan(currentMoney, (acc, elem) => acc + elem).ToReadOnlyReactiveProperty(currentMoney);
        // Keeps only positive deltas, so spending never lowers it: from 500, the same +30 and -50
        // give 530.
        this.totalMoney = moneySubject.Where(m => m > 0).Scan(totalMoney, (acc, elem) => acc + elem).ToReadOnlyReactiveProperty(totalMoney);

        this.equipments = Equipment.LoadAll();
        // First throws InvalidOperationException if no equipment has the stored level.
        this.equipment = new ReactiveProperty<Equipment>(this.equipments.First(it => it.Level == equipmentLevel));

        this.collectionLevelDictionary = collectionLevelDictionary;
        this.collectCountDictionary = collectCountDictionary;

        this.feverModeCountProperty = new IntReactiveProperty(feverModeCount);
        this.CycledCount = cycledCount;
        this.ExplosionCount = explosionCount;

        this.collections = Collection.LoadAll();

        // Starts as the sum of all per-collection counts and is then kept in step by Collect.
        this.totalCollectedCount = new ReactiveProperty<int>(collectCountDictionary.Select(it => it.Value).Sum());

        this.LastFeverAdditionalDateTime = lastFeverAdditionalDateTime;
        this.LastFullRecoveryDateTime = lastFullRecoveryDateTime;
    }

    public IObservable<long> CurrentMoneyObservable
    {
        get { return currentMoney.AsObservable(); }
    }

    public long CurrentMoney
    {
        get { return currentMoney.Value; }
    }

    public long TotalMoney
    {
        get { return totalMoney.Value; }
    }

    public IReadOnlyReactiveProperty<Equipment> EquipmentProperty {
        get { return this.equipment; }
    }

    public int EquipmentLevel
    {
        get { return equipment.Value.Level; }
    }

    public ReadOnlyCollection<Equipment> Equipments
    {
        get { return this.equipments; }
    }

    public ReadOnlyCollection<Collection> Collections {
        get { return this.collections; }
    }

    public IReadOnlyReactiveProperty<int> TotalCollectedCount {
        get { return this.totalCollectedCount;}
    }

    public IReadOnlyReactiveProperty<int> FeverModeCountProperty {
        get { return this.feverModeCountProperty;}
    }

    public int CycledCount { get; private set; }
    public int ExplosionCount { get; private set; }
    public DateTime LastFeverAdditionalDateTime { get; private set; }
    public DateTime LastFullRecoveryDateTime { get; private set; }

    public IObservable<Unit> OnStateChangedObservable {
        get { return this.onStateChangeSubject.AsObservable(); }
    }

    public int GetCollectionLevel(int id)
    {
        return collectionLevelDictionary[id];
    }

    public int GetCollectedCount(int id) {
        return this.collectCountDictionary[id];
    }

    public bool IsExistsLevelUpCollection() {
        return Collections.Any(collection => CollectionUtility.IsAbleToLevelUpCollection(this, collection.Id));
    }

    public void Collect(Collection collection)
    {
        // The id must already be a key in the count dictionary, or this increment throws.
        collectCountDictionary[collection.Id]++;
        totalCollectedCount.Value++;

        // Income comes from the level before this collect, and as a positive delta it raises both
        // current and total money.
        var beforeLevel = GetCollectionLevel(collection.Id);
        var info = CollectionUtility.GetCollectionLevelInfo(Collections, collection.Id, beforeLevel);

        this.moneySubject.OnNext(info.Income);
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public void LevelUpCollection(int id)
    {
        var beforeLevel = GetCollectionLevel(id);
        var nextLevel = beforeLevel + 1;

        // The next level's release cost goes out as a negative delta, lowering current money while
        // the positive-only filter leaves total money unchanged.
        var info = CollectionUtility.GetCollectionLevelInfo(Collections, id, nextLevel);
        collectionLevelDictionary[id] = info.Level;
        this.moneySubject.OnNext(-info.ReleaseCost);

        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public List<int> GetEquipmentValidCollectionIds()
    {
        // Sorting by level and keeping tiers up to the current one means a level-3 player gets the
        // union of the collection ids of tiers 1, 2 and 3, without duplicates.
        return this.equipments.OrderBy(it => it.Level).TakeWhile(it => it.Level <= EquipmentLevel).SelectMany(it => it.CollectionIds).Distinct().ToList();
    }

    public List<int> GetSpecialValidCollectionIds()
    {
        var list = new List<int>();
        if (this.TotalCollectedCount.Value >= ReleaseCountManyTimeCollected)
        {
            list.Add(21);
        }

        if (this.ExplosionCount >= ReleaseCountManyTimeExplosion)
        {
            list.Add(22);
        }

        if (this.CycledCount >= ReleaseCountManyTimeCycled)
        {
            list.Add(23);
        }

        // Id 24 unlocks once every other id, special ones included, has been collected at least
        // once; All on an empty dictionary returns true.
        var isAble = this.collectCountDictionary.Where(entry => entry.Key != 24).All(entry => entry.Value > 0);
        if (isAble)
        {
            list.Add(24);
        }

        return list;
    }

    public List<int> GetCurrentValidCollectionIds()
    {
        return GetEquipmentValidCollectionIds().Concat(GetSpecialValidCollectionIds()).ToList();
    }

    public int GetCollectionIdRandomly()
    {
        var specialIds = GetSpecialValidCollectionIds();
        if (specialIds.Any())
        {
            // Random.Range(0f, 100f) yields a float from 0 to 100, so the chance of a special roll
            // is the number of unlocked special ids in percent: two ids give about 2%.
            var isAble = specialIds.Count > UnityEngine.Random.Range(0f, 100f);
            if (isAble)
            {
                // The int overload excludes its upper bound, so each unlocked special id is
                // equally likely.
                return specialIds[UnityEngine.Random.Range(0, specialIds.Count)];
            }

        }
        // Otherwise Random.value, from 0 to 1, goes to the current equipment's DecisionId.
        return this.EquipmentProperty.Value.DecisionId(UnityEngine.Random.value);
    }

    public bool IsAbleToLevelUpEquipment()
    {
        // Reloads and sorts the catalogue; at the highest level this returns false, otherwise
        // current money is compared with the release cost of the tier one level above.
        var all = Equipment.LoadAll().OrderBy(it => it.Level).ToArray();

        if (all.Last().Level == equipment.Value.Level)
        {
            return false;
        }

        var next = all.First(it => it.Level == equipment.Value.Level + 1);
        return this.currentMoney.Value >= next.ReleaseCost;
    }

    public void LevelUpEquipment()
    {
        var all = Equipment.LoadAll().OrderBy(it => it.Level).ToArray();
        // First throws when no tier exists one level above, and the check below throws when money
        // is short, so IsAbleToLevelUpEquipment is the non-throwing test.
        var next = all.First(it => it.Level == equipment.Value.Level + 1);
        if (this.currentMoney.Value < next.ReleaseCost)
        {
            throw new InvalidOperationException("Less Many");
        }
        
        // Money is deducted before the equipment changes, and the state event fires only after
        // both are done.
        this.moneySubject.OnNext(-next.ReleaseCost);
        equipment.Value = next;
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public void DecrementFeverModeCount()
    {
        feverModeCountProperty.Value--;
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public void IncrementFeverModeCount()
    {
        feverModeCountProperty.Value++;
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public void AddFeverModeCount(int amount)
    {
        feverModeCountProperty.Value += amount;
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public int CountToNextFeverMode {
        // At CycledCount 250 this gives 300 - 250 = 50; exactly at 300 it returns 300, not 0.
        get { return FeverModeCountIncrementingCycledCount - this.CycledCount % FeverModeCountIncrementingCycledCount; }
    }

    public void SaveLastFeverAdditionalDateTime(DateTime dateTime)
    {
        this.LastFeverAdditionalDateTime = dateTime;
    }

    public void SaveLastFullRecoveryDateTime(DateTime dateTime)
    {
        this.LastFullRecoveryDateTime = dateTime;
    }

    public bool IsAbleAdditionalFeverMode(DateTime current)
    {
        // Compares calendar dates only, so it is true on any later day than the stored one; the
        // default DateTime from Default makes it true on first use.
        return current.Date > this.LastFeverAdditionalDateTime.Date;
    }

    public bool IsAbleFullRecovery(DateTime current)
    {
        return current.Date > this.LastFullRecoveryDateTime.Date;
    }

    public void IncrementCycledCount()
    {
        this.CycledCount++;
        // On every 300th cycle observers get two state events, one from AddFeverModeCount and one
        // below.
        if (this.CycledCount % FeverModeCountIncrementingCycledCount == 0)
        {
            this.AddFeverModeCount(1);
        }
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public void IncrementExplosionCount()
    {
        this.ExplosionCount++;
        this.onStateChangeSubject.OnNext(Unit.Default);
    }

    public static void SavePlayer(Player player)
    {
        // The private dictionaries are saved whole, and the fever count is taken from the reactive
        // property's current value.
        PlayerPrefsEx.SaveLong(KeyCurrentMoney, player.CurrentMoney);
        PlayerPrefsEx.SaveLong(KeyTotalMoney, player.TotalMoney);
        PlayerPrefs.SetInt(KeyCurrentEquipmentLevel, player.EquipmentLevel);
        PlayerPrefsEx.SaveDict(KeyCollectionLevelDict, player.collectionLevelDictionary);
        PlayerPrefsEx.SaveDict(KeyCollectionCountDict, player.collectCountDictionary);
        PlayerPrefs.SetInt(KeyFeverModeCount, player.FeverModeCountProperty.Value);
        PlayerPrefs.SetInt(KeyCycledCount, player.CycledCount);
        PlayerPrefs.SetInt(KeyExplosionCount, player.ExplosionCount);
        PlayerPrefsEx.SaveDateTime(KeyLastFeverAdditionalDateTime, player.LastFeverAdditionalDateTime);
        PlayerPrefsEx.SaveDateTime(KeyLastFullRecoveryDateTime, player.LastFullRecoveryDateTime);
    }

    public static Player Load()
    {
        // Reads fields back in constructor order under the same keys; missing int keys read as 0,
        // and the constructor throws unless some equipment has the stored level.
        return new Player(
            PlayerPrefsEx.GetLong(KeyCurrentMoney),
            PlayerPrefsEx.GetLong(KeyTotalMoney),
            PlayerPrefs.GetInt(KeyCurrentEquipmentLevel),
            PlayerPrefsEx.GetIntIntDict(KeyCollectionLevelDict),
            PlayerPrefsEx.GetIntIntDict(KeyCollectionCountDict),
            PlayerPrefs.GetInt(KeyFeverModeCount),
            PlayerPrefs.GetInt(KeyCycledCount),
            PlayerPrefs.GetInt(KeyExplosionCount),
            PlayerPrefsEx.GetDateTime(KeyLastFeverAdditionalDateTime),
            PlayerPrefsEx.GetDateTime(KeyLastFullRecoveryDateTime)
            );
    }

    public static Player Default()
    {
        var collections = Collection.LoadAll();
        // No money, equipment level 1, every catalogue collection at level 1 with count 0, three
        // fever charges, zero counters and default timestamps so both daily checks pass at once.
        return new Player(
            0,
            0,
            1,
            collections.ToDictionary(it => it.Id, _ => 1),
            collections.ToDictionary(it => it.Id, _ => 0),
            InitialFeverModeCount,
            0,
            0,
            default(DateTime),
            default(DateTime)
            );
    }

    public static bool HasSaveData()
    {
        // SavePlayer writes this key together with all the others, so its presence is taken to
        // mean a full save exists.
        return PlayerPrefs.HasKey(KeyCurrentMoney);
    }
}
