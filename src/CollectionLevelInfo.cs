/// <summary>
/// コレクションのレベルごとの収入と解放コスト。
/// </summary>
public class CollectionLevelInfo
{
    public int Level { get; set; }
    public int Income { get; set; }
    /// <summary>
    /// Money that reaching this level requires; level 1 rows hold 0.
    /// </summary>
    public int ReleaseCost { get; set; }
}
