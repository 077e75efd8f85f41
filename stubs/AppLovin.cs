// Stand-in for the AppLovin ad SDK, which can't be had here: no network and no real ads, each ad prints a line.
using System;

public static class AppLovin {
	/// <summary> Nothing in the game preloads one. </summary>
	public static bool HasPreloadedInterstitial(){ return false; }

	public static void ShowInterstitial(){ Console.WriteLine("[ad] AppLovin interstitial"); }
}
