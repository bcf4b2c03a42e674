using System;
using System.Collections.Generic;
using System.Linq;

public static class LinqExtensions
{
    /// <summary>
    /// Pairs items up to the shorter list.
    /// </summary>
    public static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>(IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> selector)
    {
        return Enumerable.Zip(first, second, selector);
    }
}
