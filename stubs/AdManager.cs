// Stand-in for the ad service: it shows no ads, and writes a line of what it was asked.
using System;

public static class AdManager
{
	public static void resetInterstitialTime() => Console.WriteLine("[ads] reset interstitial time");
	public static void showInterstitial() => Console.WriteLine("[ads] show interstitial");
}
