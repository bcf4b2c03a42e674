using System.Collections.Generic;
using System.Linq;

public static class CollectionUtility
{
    /// <summary>
    /// The collection's row for the level, or its highest row when the level is past the table.
    /// </summary>
    public static CollectionLevelInfo GetCollectionLevelInfo(IEnumerable<Collection> collections, int id, int level)
    {
        var levels = collections.First(it => it.Id == id).Levels;
        return levels.FirstOrDefault(it => it.Level == level) ?? levels.Last();
    }

    /// <summary>
    /// Got at least once, a next level exists, and the money covers its cost.
    /// </summary>
    public static bool IsAbleToLevelUpCollection(Player player, int id)
    {
        var level = player.GetCollectionLevel(id);
        var next = player.Collections.First(it => it.Id == id).Levels.FirstOrDefault(it => it.Level == level + 1);
        return player.GetCollectedCount(id) > 0 && next != null && player.CurrentMoney >= next.ReleaseCost;
    }
}
