/*
 * Wraps PlayerPrefs strings so each Save method has a matching Get that parses back the same value
 * with invariant culture, whatever the device language. The readers have no fallback for malformed
 * text: a string not in the saved form makes Parse throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// PlayerPrefs for longs, dates and dictionaries, kept as invariant strings ("1:2,3:4" for a
/// dictionary, ticks for a date). A missing key reads as 0, empty or default(DateTime).
/// </summary>
public static class PlayerPrefsEx
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void SaveLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString(Invariant));

    public static long GetLong(string key) => long.Parse(PlayerPrefs.GetString(key, "0"), Invariant);

    public static void SaveDateTime(string key, DateTime value) => SaveLong(key, value.Ticks);

    /// <summary>
    /// Only the ticks are kept, so the date read back has DateTimeKind.Unspecified whatever kind
    /// was saved.
    /// </summary>
    public static DateTime GetDateTime(string key) => new DateTime(GetLong(key));

    public static void SaveDict(string key, Dictionary<int, int> dict) => Save(key, dict, value => value.ToString(Invariant));

    /// <summary>
    /// The R format keeps enough digits for the float to parse back to the same value.
    /// </summary>
    public static void SaveDict(string key, Dictionary<int, float> dict) => Save(key, dict, value => value.ToString("R", Invariant));

    public static void SaveIntDateTimeDict(string key, Dictionary<int, DateTime> dict) => Save(key, dict, value => value.Ticks.ToString(Invariant));

    public static Dictionary<int, int> GetIntIntDict(string key) => Get(key, text => int.Parse(text, Invariant));

    public static Dictionary<int, float> GetIntFloatDict(string key) => Get(key, text => float.Parse(text, Invariant));

    public static Dictionary<int, DateTime> GetIntDateTimeDict(string key) => Get(key, text => new DateTime(long.Parse(text, Invariant)));

    private static void Save<T>(string key, Dictionary<int, T> dict, Func<T, string> format)
    {
        PlayerPrefs.SetString(key, string.Join(",", dict.Select(it => it.Key.ToString(Invariant) + ":" + format(it.Value))));
    }

    private static Dictionary<int, T> Get<T>(string key, Func<string, T> parse)
    {
        // An empty or missing string splits into no entries and gives an empty dictionary; each
        // entry splits at ':' into key and value.
        return PlayerPrefs.GetString(key, "")
            .Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(entry => entry.Split(':'))
            .ToDictionary(pair => int.Parse(pair[0], Invariant), pair => parse(pair[1]));
    }
}
