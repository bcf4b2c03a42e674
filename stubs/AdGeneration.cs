// Stand-in for the Ad Generation ad network's Unity plug-in, not the network: it only says that
// an interstitial was shown.
using System;

namespace AdGeneration
{
    public static class Interstitial
    {
        public static void Show() => Console.WriteLine("[Ad Generation] interstitial shown");
    }
}
