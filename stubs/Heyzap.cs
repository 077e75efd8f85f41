// Stand-in for the Heyzap ad SDK, which can't be had here: no network and no real ads, each ad prints a line.
using System;

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int flags){ Console.WriteLine("[ad] Heyzap started"); }
	}

	public static class HZVideoAd {
		static bool ready;

		public static void Fetch(){ ready = true; }
		public static bool IsAvailable(){ return ready; }

		public static void Show(){
			Console.WriteLine("[ad] Heyzap video");
			ready = false;
		}
	}

	public static class HZInterstitialAd {
		public static void Show(){ Console.WriteLine("[ad] Heyzap interstitial"); }
	}
}
