using System;

public static class CounterCalculator
{
    public const int MaxCount = 100;

    /// <summary>
    /// One turn comes back at each turn of this interval on the clock.
    /// </summary>
    private static readonly long RecoveryTicks = TimeSpan.FromMinutes(1).Ticks;

    public static int CalculateCurrentCount(int count, DateTime before, DateTime current)
    {
        var recovered = current.Ticks / RecoveryTicks - before.Ticks / RecoveryTicks;
        return (int)Math.Max(count, Math.Min(MaxCount, count + recovered));
    }
}
