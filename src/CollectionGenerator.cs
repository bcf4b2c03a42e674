using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工場。Its live state is always its data as last changed, brought up to now by
/// GeneratorData.CalculateCurrentData, so time passes the same whether the app runs or not.
/// </summary>
public class CollectionGenerator : MonoBehaviour
{
    [SerializeField] private Button crankButton;

    private readonly Subject<Collection> shippedCollectionSubject = new Subject<Collection>();
    private Player player;
    private GeneratorData data;
    private bool isFeverMode;
    private CycleCounter cycleCounter;
    private CollectionGeneratingSpot[] spots;

    public IObservable<Collection> OnShippedCollectionObservable => shippedCollectionSubject;

    void Awake() => crankButton.onClick.AddListener(Crank);

    void Update()
    {
        if (data != null)
        {
            Refresh();
        }
    }

    public void Initialize(Player player) => this.player = player;

    public void LoadGeneratorData(GeneratorData generatorData)
    {
        data = generatorData;
        Refresh();
    }

    public void SaveGeneratorData() => GeneratorData.Save(Current());

    public void Reset() => data = null;

    public void FullRecoveryCount() => Change(() => data.PowerUpCount = CounterCalculator.MaxCount);

    /// <summary>
    /// During fever every empty spot is full at once, and again right after each shipment.
    /// </summary>
    public void StartFeverMode()
    {
        isFeverMode = true;
        Change(() => data.GrowingDictionary.Keys.ToList().ForEach(id => data.GrowingDictionary[id] = 1f));
    }

    public void StopFeverMode() => isFeverMode = false;

    public void Ship(int spotId)
    {
        if (!Current().CollectionDictionary.TryGetValue(spotId, out var collectionId))
        {
            return;
        }
        Change(() =>
        {
            data.CollectionDictionary.Remove(spotId);
            data.GrowingDictionary[spotId] = isFeverMode ? 1f : 0f;
        });
        shippedCollectionSubject.OnNext(player.Collections.First(it => it.Id == collectionId));
    }

    /// <summary>
    /// A turn raises the level; a turn past the top level makes the factory explode back to 1.
    /// </summary>
    private void Crank()
    {
        if (Current().PowerUpCount <= 0)
        {
            return;
        }
        Change(() =>
        {
            data.PowerUpCount--;
            var isExplosion = data.GeneratorLevelInfo.Level >= LevelCalculator.MaxLevel;
            data.GeneratorLevelInfo = LevelCalculator.CreateLevelInfo(isExplosion ? 1 : data.GeneratorLevelInfo.Level + 1);
            player.IncrementCycledCount();
            if (isExplosion)
            {
                player.IncrementExplosionCount();
            }
        });
    }

    private GeneratorData Current() => GeneratorData.CalculateCurrentData(data, DateTime.Now);

    private void Change(Action change)
    {
        data = Current();
        change();
        Refresh();
    }

    /// <summary>
    /// Gives each grown empty spot a collection, then shows the state.
    /// </summary>
    private void Refresh()
    {
        var current = Current();
        var grownIds = current.GrowingDictionary.Where(it => it.Value >= 1f && !current.CollectionDictionary.ContainsKey(it.Key)).Select(it => it.Key).ToList();
        if (grownIds.Any())
        {
            data = current;
            foreach (var id in grownIds)
            {
                data.CollectionDictionary[id] = player.GetCollectionIdRandomly();
                data.CollectionCreatedAtDictionary[id] = DateTime.Now;
            }
        }

        // Found on the first refresh rather than in Awake: GamaManager's Awake may load data first.
        if (spots == null)
        {
            cycleCounter = FindObjectOfType<CycleCounter>();
            spots = FindObjectsOfType<CollectionGeneratingSpot>();
        }
        cycleCounter.CountProperty.Value = current.PowerUpCount;
        foreach (var spot in spots)
        {
            var hasCollection = current.CollectionDictionary.TryGetValue(spot.Id, out var collectionId);
            current.GrowingDictionary.TryGetValue(spot.Id, out var growing);
            spot.Set(hasCollection ? player.Collections.First(it => it.Id == collectionId) : null, growing);
        }
    }
}
