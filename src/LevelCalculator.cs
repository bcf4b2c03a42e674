using System;

public static class LevelCalculator
{
    public const int MaxLevel = 10;

    /// <summary>
    /// At ratio 1.0 a collection is fully grown in this many seconds.
    /// </summary>
    private const float GrowingSeconds = 30f;

    /// <summary>
    /// A level wears off at each turn of this interval on the clock, so the time counts the same
    /// however often the state is saved in between.
    /// </summary>
    private static readonly long LevelDownTicks = TimeSpan.FromMinutes(1).Ticks;

    public static GeneratorLevelInfo CreateLevelInfo(int level)
    {
        return new GeneratorLevelInfo { Level = level, Ratio = 1f + (level - 1) * 0.5f };
    }

    public static float CalculateGrowingRatio(GeneratorLevelInfo info, float seconds)
    {
        return info.Ratio * seconds / GrowingSeconds;
    }

    public static GeneratorLevelInfo CalculateCurrentLevelInfo(GeneratorLevelInfo info, DateTime before, DateTime current)
    {
        var levelDown = current.Ticks / LevelDownTicks - before.Ticks / LevelDownTicks;
        return CreateLevelInfo((int)Math.Max(1, info.Level - levelDown));
    }
}
