/// <summary>
/// Shows an Ad Generation interstitial through its plug-in each time it is called.
/// </summary>
public static class AdManager
{
    public static void ShowAdGeneration() => AdGeneration.Interstitial.Show();
}
