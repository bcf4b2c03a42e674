/*
 * Builds 24 fixed collections, each with three level rows: income is id × level × 10 and release
 * cost (level − 1) × id × 100. So id 3 at level 2 earns 60 and costs 300, and every level 1 costs
 * 0. LoadAll builds new objects on every call.
 */
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// Collections 1 to 20 come from the equipment, 21 to 24 are the special ones.
/// </summary>
public class Collection
{
    private const int MaxLevel = 3;

    public int Id { get; }
    public string Name { get; }
    public ReadOnlyCollection<CollectionLevelInfo> Levels { get; }

    private Collection(int id, string name)
    {
        Id = id;
        Name = name;
        Levels = Enumerable.Range(1, MaxLevel)
            .Select(level => new CollectionLevelInfo { Level = level, Income = id * level * 10, ReleaseCost = (level - 1) * id * 100 })
            .ToList().AsReadOnly();
    }

    public static ReadOnlyCollection<Collection> LoadAll()
    {
        return Enumerable.Range(1, 24)
            .Select(id => new Collection(id, id <= 20 ? $"おじコレクション{id}" : $"スペシャルおじ{id - 20}"))
            .ToList().AsReadOnly();
    }
}
