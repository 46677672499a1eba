// Plain stand-in for the ad service: it prints which ad it would show and shows none.
using System;

public static class ConsoliGSSUtills
{
	public static void showExitAd() => Console.WriteLine("ad service: exit ad (none shown)");

	public static void showAd(int placement) => Console.WriteLine($"ad service: ad at placement {placement} (none shown)");
}
