using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

/// <summary>
/// Each equipment level yields every collection of the levels below it and four new ones.
/// </summary>
public class Equipment
{
    public int Level { get; }
    public int ReleaseCost { get; }
    public ReadOnlyCollection<int> CollectionIds { get; }

    private Equipment(int level, int releaseCost)
    {
        Level = level;
        ReleaseCost = releaseCost;
        CollectionIds = Enumerable.Range(1, level * 4).ToList().AsReadOnly();
    }

    public static ReadOnlyCollection<Equipment> LoadAll()
    {
        return new List<Equipment>
        {
            new Equipment(1, 0),
            new Equipment(2, 100),
            new Equipment(3, 500),
            new Equipment(4, 2000),
            new Equipment(5, 10000),
        }.AsReadOnly();
    }

    /// <summary>
    /// The collection id for a uniform value in [0, 1]; 1.0 falls on the last id.
    /// </summary>
    public int DecisionId(float value)
    {
        return CollectionIds[Math.Min((int)(value * CollectionIds.Count), CollectionIds.Count - 1)];
    }
}
