/// <summary>
/// The PlayerPrefs keys that the menus, the shop and the session share.
/// </summary>
public static class GameConstants
{
	public const string gun = "gun";
	public const string rateUs = "rateUs";
	public const string rateIt = "rateIt";
	public const string removeAds = "removeAds";
	public const string noReload = "noReload";
	public const string doubleHealth = "doubleHealth";
	public const string unlimitedHealth = "unlimitedHealth";
	public const string coins = "coins";
	public const string healthPacks = "healthPacks";
	public const string levelsUnlocked = "levelsUnlocked";
}
