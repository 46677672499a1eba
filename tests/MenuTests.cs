using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus in the example's scene, joined by its ScreenManager.</summary>
public class MenuTests : EngineTest
{
	/// <summary>
	/// Each test sets this, and the helpers below read it.
	/// </summary>
	Scene scene;

	MainMenu Menu => scene["MainMenu"].GetComponent<MainMenu>();

	LevelSelection Levels => scene["LevelSelection"].GetComponent<LevelSelection>();

	Shop Shop => scene["Shop"].GetComponent<Shop>();

	bool Active(string name) => scene[name].activeSelf;

	/// <summary>
	/// Lock objects are named by the one-based level number.
	/// </summary>
	bool Locked(int level) => Active($"Level{level}Lock");

	void Reenable(string name)
	{
		scene[name].SetActive(false);
		scene[name].SetActive(true);
	}

	[Fact]
	public void MainMenuPromptsForARatingOnTheThirdEnableAndTheTutorialLocksItsButtons()
	{
		// Building the scene counts as the first enable. The prompt stays hidden on the second
		// enable and shows on the third, and the fourth enable leaves the saved count at 4.
		scene = new Scene();
		Reenable("MainMenu");
		Assert.False(Active("RateUsDialog"));
		Reenable("MainMenu");
		Assert.True(Active("RateUsDialog"));

		// In tutorial mode no main menu button is interactable, and the play button's animation
		// runs.
		SessionManager.isTutorial = true;
		Reenable("MainMenu");
		Assert.All(Menu.mainMenuButtons, button => Assert.False(button.interactable));
		Assert.Contains("PlayButton: animation plays", Printed());
		Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.rateIt, 1));
	}

	[Fact]
	public void EscapeOnTheBareMenuShowsTheExitAdAtMostOnceASecond()
	{
		scene = new Scene();
		// With Escape held, one exit ad shows by 0.9 seconds and exactly one more between 0.9 and
		// 1.1 seconds, since Count clears what it reads.
		Input.heldKeys.Add(KeyCode.Escape);
		Run(0.9f);
		Assert.Equal(1, Count("exit ad"));
		Run(0.2f);
		Assert.Equal(1, Count("exit ad"));

		// With the about dialog open, two seconds of held Escape show no ad.
		Menu.AboutUsClicked();
		Run(2f);
		Assert.Equal(0, Count("exit ad"));
	}

	[Fact]
	public void MainMenuButtonsShowTheLevelsTheAboutDialogAndThePrivacyPage()
	{
		scene = new Scene();
		Menu.AboutUsClicked();
		Assert.True(Active("AboutDialog"));
		Menu.PrivacyPolicyClicked();
		Assert.Contains("open URL http://studio.example/privacy/", Printed());

		// Play sets screen 1, swaps the menu for level selection and shows Loading, which hides
		// between 2.9 and 3.1 seconds.
		Menu.PlayClicked();
		Assert.Equal(1, SessionManager.screenToLoad);
		Assert.False(Active("MainMenu"));
		Assert.True(Active("Loading") && Active("LevelSelection"));
		Run(2.9f);
		Assert.True(Active("Loading"));
		Run(0.2f);
		Assert.False(Active("Loading"));
	}

	[Fact]
	public void LevelsOpenUpToTheSavedIndexAndThePagesTurnToIt()
	{
		// The saved index 10 is zero-based. Level10 shows as complete, Level11 is the open and
		// animated next level, 12 to 19 are locked, and 20 has no active lock.
		PlayerPrefs.SetInt(GameConstants.levelsUnlocked, 10);
		scene = new Scene();
		Menu.PlayClicked();
		Assert.Equal("complete", scene["Level10"].GetComponent<Image>().sprite.name);
		Assert.Equal("incomplete", scene["Level11"].GetComponent<Image>().sprite.name);
		Assert.True(scene["Level11"].GetComponent<Animator>().enabled);
		Assert.False(scene["Level10"].GetComponent<Animator>().enabled);
		Assert.False(Locked(11));
		Assert.True(Locked(12) && Locked(19));
		Assert.False(Locked(20));
		Assert.True(Active("UnlockAllButton"));

		// The pages turn from page 1 to page 3 between 0.9 and 1.1 seconds after opening.
		Run(0.9f);
		Assert.Equal(1, scene["Pages"].GetComponent<UI.Pagination.PagedRect>().currentPage);
		Run(0.2f);
		Assert.Equal(3, scene["Pages"].GetComponent<UI.Pagination.PagedRect>().currentPage);

		// Buying all levels removes every lock and the unlock button, and saves 19, the index of
		// the last level.
		Levels.OnUnlockAllLevelsPurchased();
		Assert.All(Enumerable.Range(1, 20), level => Assert.False(Locked(level)));
		Assert.False(Active("UnlockAllButton"));
		Assert.Equal(19, PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0));
	}

	[Fact]
	public void ATappedLevelShowsItsCoinsAndRifleOrTheLockedDialog()
	{
		scene = new Scene();
		Menu.PlayClicked();
		// StartIt takes a zero-based index. Index 0 shows 150 coins and sniper1. With nothing
		// saved, index 5 is locked and hides the play button, coins and weapon. Index 19 shows 720
		// coins and sniper3 and turns on free mode, which index 0 turns off again.
		Levels.StartIt(0);
		Assert.Equal("150", Levels.coinText.text);
		Assert.Equal("sniper1", Levels.recommendedWeapon.sprite.name);
		Assert.True(Active("LevelPlayButton"));
		Assert.False(SessionManager.isFreeMode);

		Levels.StartIt(5);
		Assert.True(Active("LevelLockedDialog"));
		Assert.False(Active("LevelPlayButton") || Levels.coinText.enabled || Levels.recommendedWeapon.enabled);
		Levels.OkLevelLockedDialogClicked();
		Assert.False(Active("LevelLockedDialog"));

		Levels.StartIt(19);
		Assert.Equal("720", Levels.coinText.text);
		Assert.Equal("sniper3", Levels.recommendedWeapon.sprite.name);
		Assert.True(SessionManager.isFreeMode && Levels.coinText.enabled && Levels.recommendedWeapon.enabled);
		Levels.StartIt(0);
		Assert.False(SessionManager.isFreeMode);
	}

	[Fact]
	public void PlayLoadsTheLevelWithTheRecommendedGunAndElseOffersTheWeaponScreen()
	{
		PlayerPrefs.SetInt(GameConstants.levelsUnlocked, 19);
		int handedGun = 0;
		LevelSelection.ShowWeaponSelection showWeapons = gun => handedGun = gun;
		LevelSelection.OnShowWeaponSelection += showWeapons;
		scene = new Scene();
		Menu.PlayClicked();
		// Waiting 3.1 seconds lets Loading hide before a level is chosen.
		Run(3.1f);
		Levels.StartIt(7);
		// With gun 0, playing index 7 shows the recommended-gun dialog. Choosing a weapon then
		// passes gun 2 to the event, sets screen 2 and shows Loading.
		Levels.PlayClicked();
		Assert.True(Active("RecommendedGunDialog"));
		Assert.Equal(7, SessionManager.currentLevel);
		Levels.SelectWeaponClicked();
		LevelSelection.OnShowWeaponSelection -= showWeapons;
		Assert.Equal(2, handedGun);
		Assert.Equal(2, SessionManager.screenToLoad);
		Assert.False(Active("RecommendedGunDialog") || Active("LevelSelection"));
		Assert.True(Active("Loading"));

		// With gunNo set to 1, playing index 4 skips the dialog, sets screen 3 and loads scene 0.
		SessionManager.gunNo = 1;
		scene["LevelSelection"].SetActive(true);
		Levels.StartIt(4);
		// Clears the earlier output so that only this play's load is checked.
		Printed();
		Levels.PlayClicked();
		Assert.Equal(3, SessionManager.screenToLoad);
		Assert.Contains("load scene 0", Printed());
		Assert.False(Active("LevelSelection"));
	}

	[Fact]
	public void BackShowsTheMainMenuAndAnAd()
	{
		scene = new Scene();
		Menu.PlayClicked();
		// Back sets screen 0, returns to the main menu with Loading shown, and shows an ad at
		// placement 1.
		Levels.BackClicked();
		Assert.Equal(0, SessionManager.screenToLoad);
		Assert.True(Active("MainMenu") && Active("Loading"));
		Assert.False(Active("LevelSelection"));
		Assert.Contains("ad service: ad at placement 1", Printed());
	}

	[Fact]
	public void TheTutorialLeadsFromTheWeaponButtonToLevelOneAndPlay()
	{
		SessionManager.isTutorial = true;
		scene = new Scene();
		Menu.PlayClicked();
		// In the tutorial only the weapon button works. Pressing it shrinks its x scale to zero,
		// and after a re-enable only the first level button is interactable.
		Assert.All(Levels.levelSelectionButtons, button => Assert.False(button.interactable));
		Assert.True(scene["SelectWeaponButton"].GetComponent<Button>().interactable);
		Levels.SelectWeaponClicked();
		Assert.Equal(0f, scene["SelectWeaponButton"].transform.localScale.x);

		scene["LevelSelection"].SetActive(true);
		Assert.True(Levels.levelSelectionButtons[0].interactable);
		Assert.False(Levels.levelSelectionButtons[1].interactable);
		Printed();
		// Tapping the first level stops its animation before the play button's animation starts,
		// then locks the level button and enables play.
		Levels.StartIt(0);
		Assert.Contains("Level1: animation stops\nLevelPlayButton: animation plays", Printed());
		Assert.False(Levels.levelSelectionButtons[0].interactable);
		Assert.True(scene["LevelPlayButton"].GetComponent<Button>().interactable);
	}

	[Fact]
	public void TheShopStartsWithFiveHundredCoinsAndHidesOwnedUnlocks()
	{
		// Unlocks saved as 1 are hidden when the shop opens. After one frame, the texts show the
		// default 500 coins and 1 pack.
		PlayerPrefs.SetInt(GameConstants.removeAds, 1);
		PlayerPrefs.SetInt(GameConstants.doubleHealth, 1);
		scene = new Scene();
		scene["Shop"].SetActive(true);
		Run(0.1f);
		Assert.Equal("500", Shop.coinsText.text);
		Assert.Equal("1", Shop.healthPacksText.text);
		Assert.False(Active("RemoveAdsButton") || Active("DoubleHealthButton"));
		Assert.True(Active("NoReloadButton") && Active("UnlimitedHealthButton"));
	}

	[Theory]
	[InlineData("remove_ads", "removeAds", "RemoveAdsButton")]
	[InlineData("no_reload", "noReload", "NoReloadButton")]
	[InlineData("double_health", "doubleHealth", "DoubleHealthButton")]
	[InlineData("unlimited_health", "unlimitedHealth", "UnlimitedHealthButton")]
	public void APurchaseHidesAndSavesItsUnlock(string product, string key, string button)
	{
		scene = new Scene();
		scene["Shop"].SetActive(true);
		// The product id's suffix selects the saved key and the button to hide.
		Shop.PurchaseSuccessful("com.pelderix.us.army.commando.survival." + product);
		Assert.False(Active(button));
		Assert.Equal(1, PlayerPrefs.GetInt(key, 0));
	}

	[Fact]
	public void HealthPacksAreBoughtWithEnoughCoinsAndNotPastAHundred()
	{
		scene = new Scene();
		scene["Shop"].SetActive(true);
		Run(0.1f);
		// Pack 1 costs 300 of the default 500 coins and adds one pack. Pack 3 is refused at 200
		// coins and shows the dialog. At 100 packs, even 5000 coins buy nothing.
		Shop.BuyHealthPackButtonUp(scene["HealthPack1"]);
		Assert.Equal(200, PlayerPrefs.GetInt(GameConstants.coins, 0));
		Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.healthPacks, 0));
		Assert.Equal("200", Shop.coinsText.text);
		Assert.Equal("2", Shop.healthPacksText.text);

		Shop.BuyHealthPackButtonUp(scene["HealthPack3"]);
		Assert.True(Active("NotEnoughCoinsDialog"));
		Assert.Equal(200, PlayerPrefs.GetInt(GameConstants.coins, 0));

		PlayerPrefs.SetInt(GameConstants.coins, 5000);
		PlayerPrefs.SetInt(GameConstants.healthPacks, 100);
		Reenable("Shop");
		Shop.BuyHealthPackButtonUp(scene["HealthPack4"]);
		Assert.Equal(5000, PlayerPrefs.GetInt(GameConstants.coins, 0));
	}

	[Fact]
	public void TheShopDialogsCloseOneAndAHalfSecondsLater()
	{
		scene = new Scene();
		scene["Shop"].SetActive(true);
		// Closing starts the health packs dialog's exit animation. Both dialogs stay active until
		// between 1.4 and 1.6 seconds.
		Shop.HealthPacksButtonUp();
		Shop.BuyHealthPackButtonUp(scene["HealthPack2"]);
		Shop.CloseButtonUpHealthPacksDialog();
		Shop.OkButtonDownNoCoinsDialogUp();
		Assert.Contains("HealthPacksDialog: animation storeDialogueGone plays", Printed());
		Run(1.4f);
		Assert.True(Active("HealthPacksDialog") && Active("NotEnoughCoinsDialog"));
		Run(0.2f);
		Assert.False(Active("HealthPacksDialog") || Active("NotEnoughCoinsDialog"));
	}

	[Fact]
	public void TheHostRunsTypedCommandsOnTheScene()
	{
		Host host = new Host();
		scene = host.scene;
		// Commands take three forms: an object, a method and an argument; set with an object, a
		// field and a value; or show with an object. Unknown names print an error. A purchase
		// typed here is refused, so noReload stays unsaved.
		host.Run("MainMenu PlayClicked");
		host.Run("LevelSelection StartIt 0");
		host.Run("set Pages pageCount 2");
		host.Run("show Pages");
		host.Run("Shop PurchaseSuccessful com.pelderix.us.army.commando.survival.no_reload");
		host.Run("Nobody Moves");
		host.Run("LevelSelection Fly");
		string printed = Printed();
		Assert.True(Active("LevelSelection"));
		Assert.Equal("150", Levels.coinText.text);
		Assert.Contains("PagedRect.pageCount = 2", printed);
		Assert.Contains("PurchaseSuccessful comes from the store", printed);
		Assert.Contains("error: no object named Nobody", printed);
		Assert.Contains("LevelSelection has no method Fly", printed);
		Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.noReload, 0));
	}
}
