/// <summary>
/// 工場の現在の性能。Ratio is the growing speed, 1.0 at level 1.
/// </summary>
public class GeneratorLevelInfo
{
    public int Level { get; set; }
    public float Ratio { get; set; }
}
