/// <summary>
/// Runs an action n times, optionally passing the zero-based index; zero or negative n runs
/// nothing.
/// </summary>
public static class IntExtensions
{
  public static void Times(this int times, System.Action action)
  {
    for (int i = 0; i < times; i++)
    {
      action.Invoke();
    }
  }

  public static void Times(this int times, System.Action<int> action)
  {
    for (int i = 0; i < times; i++)
    {
      action.Invoke(i);
    }
  }
}
