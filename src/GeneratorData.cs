/*
 * Holds the generator state that is persisted in PlayerPrefs under fixed keys. Default builds a
 * fresh state, Load reads the keys back, and Save writes them along with the current time.
 * CalculateCurrentData advances a loaded state to a given moment: it passes the elapsed time to
 * LevelCalculator, CollectionCalculator and CounterCalculator and returns a new instance stamped
 * with that moment. HasSaveData decides between Load and Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// セーブ・ロードするための。
/// </summary>
public class GeneratorData
{
	/// <summary>
	/// Each key string equals its constant's name through nameof, so KeyLevel is stored as
	/// "KeyLevel". Renaming a constant changes its key and leaves existing saves unread.
	/// </summary>
	private const string KeyUpdatedAt = nameof(KeyUpdatedAt);
	private const string KeyLevel = nameof(KeyLevel);
	private const string KeyRatio = nameof(KeyRatio);
	private const string KeyPowerUpCount = nameof(KeyPowerUpCount);
	private const string KeyCollectionDictonary = nameof(KeyCollectionDictonary);
	private const string KeyGrowingDictionary = nameof(KeyGrowingDictionary);
	private const string KeyCollectionCreatedAtDictionary = nameof(KeyCollectionCreatedAtDictionary);

	/// <summary>
	/// Hours passed to CollectionCalculator as the dead duration, turned into a TimeSpan when
	/// called.
	/// </summary>
	private const int DeadDurationHour = 8;

	/// <summary>
	/// 最後にこのデータが使われた日。
	/// </summary>
	public DateTime At { get; set; }

	/// <summary>
	/// パワーアップ可能な残り回数。
	/// </summary>
	public int PowerUpCount { get; set; }

	/// <summary>
	/// 工場の現在の性能。
	/// </summary>
	public GeneratorLevelInfo GeneratorLevelInfo { get; set; }

	/// <summary>
	/// マスに入ったコレクションの集合。
	/// </summary>
	public Dictionary<int, int> CollectionDictionary { get; set; }

	/// <summary>
	/// 成長しているコレクションの集合。
	/// </summary>
	public Dictionary<int, float> GrowingDictionary { get; set; }

	/// <summary>
	/// コレクションが作成された日付。
	/// </summary>
	public Dictionary<int, DateTime> CollectionCreatedAtDictionary { get; set; }

	/// <summary>
	/// セーブデータを持っているか。
	/// </summary>
	public static bool HasSaveData()
	{
		// Only the timestamp key is checked, and Save always writes it.
		return PlayerPrefs.HasKey(KeyUpdatedAt);
	}

	/// <summary>
	/// デフォルトのデータを作る。
	/// </summary>
	public static GeneratorData Default(DateTime current, List<int> spotIds)
	{
		// Starts at level 1, ratio 1.0, power-up count CounterCalculator.MaxCount and no
		// collections. Each spot Id gets a growing value of 1.0 and a creation time of now.
		// Duplicate Ids make ToDictionary throw ArgumentException.
		return new GeneratorData
		{
			At = current,
			PowerUpCount = CounterCalculator.MaxCount,
			GeneratorLevelInfo = new GeneratorLevelInfo
			{
				Level = 1,
				Ratio = 1.0f
			},
			CollectionDictionary = new Dictionary<int, int>(),
			GrowingDictionary = spotIds.ToDictionary(id => id, _ => 1.0f),
			CollectionCreatedAtDictionary = spotIds.ToDictionary(id => id, _ => DateTime.Now)
		};
	}

	/// <summary>
	/// ロードされたデータ。
	/// </summary>
	public static GeneratorData Load()
	{
		return new GeneratorData
		{
			At = PlayerPrefsEx.GetDateTime(KeyUpdatedAt),
			PowerUpCount = PlayerPrefs.GetInt(KeyPowerUpCount),
			GeneratorLevelInfo = new GeneratorLevelInfo
			{
				Level = PlayerPrefs.GetInt(KeyLevel),
				Ratio = PlayerPrefs.GetFloat(KeyRatio)
			},
			CollectionDictionary = PlayerPrefsEx.GetIntIntDict(KeyCollectionDictonary),
			GrowingDictionary = PlayerPrefsEx.GetIntFloatDict(KeyGrowingDictionary),
			CollectionCreatedAtDictionary = PlayerPrefsEx.GetIntDateTimeDict(KeyCollectionCreatedAtDictionary)
		};
	}

	/// <summary>
	/// 保存する。
	/// </summary>
	public static void Save(GeneratorData generatorData)
	{
		// Stamps the moment of saving rather than generatorData.At, so At after Load is the save
		// time.
		PlayerPrefsEx.SaveDateTime(KeyUpdatedAt, DateTime.Now);
		PlayerPrefs.SetInt(KeyPowerUpCount, generatorData.PowerUpCount);
		PlayerPrefs.SetInt(KeyLevel, generatorData.GeneratorLevelInfo.Level);
		PlayerPrefs.SetFloat(KeyRatio, generatorData.GeneratorLevelInfo.Ratio);

		PlayerPrefsEx.SaveDict(KeyCollectionDictonary, generatorData.CollectionDictionary);
		PlayerPrefsEx.SaveDict(KeyGrowingDictionary, generatorData.GrowingDictionary);
		PlayerPrefsEx.SaveIntDateTimeDict(KeyCollectionCreatedAtDictionary, generatorData.CollectionCreatedAtDictionary);
	}

	/// <summary>
	/// セーブされた値から最新のデータを作る。
	/// </summary>
	public static GeneratorData CalculateCurrentData(GeneratorData savedGeneratorData, DateTime current)
	{
		// Clamps the start so the elapsed time is never negative. For example, if At is 10:00 and
		// current is 12:30, spentTimeSeconds is 9000. If At were later than current, before
		// becomes current and the elapsed time is 0.
		var before = savedGeneratorData.At < current ? savedGeneratorData.At : current;
		var spentTime = current - before;
		var spentTimeSeconds = (float)spentTime.TotalSeconds;

		var currentCollectionRatio = LevelCalculator.CalculateGrowingRatio(savedGeneratorData.GeneratorLevelInfo, spentTimeSeconds);
		var grownSpotState =
			CollectionCalculator.CalculateGrownSpotState(currentCollectionRatio, savedGeneratorData.CollectionDictionary, savedGeneratorData.GrowingDictionary, savedGeneratorData.CollectionCreatedAtDictionary, current, TimeSpan.FromHours(DeadDurationHour));
		// Item1 holds the collection dictionary and Item2 the growing dictionary.
		var currentGrowingDictionary = grownSpotState.Item2;
		var currentCollectionDictionary = grownSpotState.Item1;

		// Level and power-up count take the before and current moments rather than
		// spentTimeSeconds.
		var currentGeneratorLevelInfo = LevelCalculator.CalculateCurrentLevelInfo(savedGeneratorData.GeneratorLevelInfo, before, current);
		var currentPowerUpCount = CounterCalculator.CalculateCurrentCount(savedGeneratorData.PowerUpCount, before, current);

		// The saved created-at dictionary object is reused as is, while the other members come
		// from the calculations above.
		return new GeneratorData
		{
			At = current,
			PowerUpCount = currentPowerUpCount,
			GeneratorLevelInfo = currentGeneratorLevelInfo,
			CollectionDictionary = currentCollectionDictionary,
			GrowingDictionary = currentGrowingDictionary,
			CollectionCreatedAtDictionary = savedGeneratorData.CollectionCreatedAtDictionary
		};
	}
}
