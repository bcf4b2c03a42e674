using System;
using System.Collections.Generic;
using System.Linq;

public static class CollectionCalculator
{
    /// <summary>
    /// Each spot grows by ratio up to 1.0; a collection older than deadDuration is lost and its
    /// spot starts again from 0. The inputs are not changed.
    /// </summary>
    public static (Dictionary<int, int>, Dictionary<int, float>) CalculateGrownSpotState(float ratio, Dictionary<int, int> collections, Dictionary<int, float> growing, Dictionary<int, DateTime> createdAt, DateTime current, TimeSpan deadDuration)
    {
        var grown = growing.ToDictionary(it => it.Key, it => Math.Min(1f, it.Value + ratio));
        var alive = collections
            .Where(it => !createdAt.TryGetValue(it.Key, out var at) || current - at <= deadDuration)
            .ToDictionary(it => it.Key, it => it.Value);
        foreach (var lost in collections.Keys.Except(alive.Keys))
        {
            grown[lost] = 0f;
        }
        return (alive, grown);
    }
}
