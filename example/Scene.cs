using System.Reflection;
using CnControls;
using Examples.Scenes.TouchpadCamera;
using UI.Pagination;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene, built in code as a scene file would hold it, every object with a unique name.
/// At the start the sound, session, screen manager and main menu objects are active, as a first
/// screen, with the gameplay part of a level: the player, an enemy and a wall. The bullet is
/// inactive until it is fired.
/// </summary>
public class Scene
{
	/// <summary>
	/// A name given twice makes Dictionary.Add throw, so every name must be unique.
	/// </summary>
	readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	public GameObject this[string name] => objects.GetValueOrDefault(name);

	public Scene()
	{
		GameObject soundObject = Add("SoundManager", null, false);
		SoundManager sound = soundObject.AddComponent<SoundManager>();
		// Every public AudioSource field of SoundManager gets its own child, named after the field
		// plus Audio, so a new field of that type gets an object without any change here.
		foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
		{
			field.SetValue(sound, Add<AudioSource>(field.Name + "Audio", soundObject));
		}

		GameObject loading = Add("Loading", null, false);
		loading.AddComponent<Loading>();

		GameObject mainMenuObject = Add("MainMenu", null, false);
		MainMenu mainMenu = mainMenuObject.AddComponent<MainMenu>();
		mainMenu.mainMenu = mainMenuObject;
		mainMenu.rateUs = Add("RateUsDialog", mainMenuObject, false);
		mainMenu.aboutUs = Add("AboutDialog", mainMenuObject, false);
		// The button order sets the array's indexes; the play button is the first.
		mainMenu.mainMenuButtons = new[] { "PlayButton", "ShopButton", "AboutButton", "PrivacyButton" }.Select(name => Add<Button>(name, mainMenuObject)).ToArray();
		mainMenu.playButton = mainMenu.mainMenuButtons[0].transform;
		mainMenu.playButton.gameObject.AddComponent<Animation>();

		GameObject levelObject = Add("LevelSelection", null, false);
		LevelSelection levelSelection = levelObject.AddComponent<LevelSelection>();
		levelSelection.pagedRect = Add<PagedRect>("Pages", levelObject);
		levelSelection.pagedRect.pageCount = 4;
		levelSelection.complete = new Sprite { name = "complete" };
		levelSelection.incomplete = new Sprite { name = "incomplete" };
		levelSelection.sniper1 = new Sprite { name = "sniper1" };
		levelSelection.sniper2 = new Sprite { name = "sniper2" };
		levelSelection.sniper3 = new Sprite { name = "sniper3" };
		// Both arrays have one entry per level, and level i gets the object Level{i+1} under
		// Pages: with i = 0 that is Level1, with Level1Frame below it and Level1Lock below the
		// frame.
		levelSelection.levels = new Transform[SessionManager.totalLevels];
		levelSelection.levelSelectionButtons = new Button[SessionManager.totalLevels];
		for (int i = 0; i < SessionManager.totalLevels; i++)
		{
			string name = "Level" + (i + 1);
			GameObject level = Add(name, levelSelection.pagedRect.gameObject);
			levelSelection.levels[i] = level.transform;
			levelSelection.levelSelectionButtons[i] = level.AddComponent<Button>();
			level.AddComponent<Image>().sprite = levelSelection.incomplete;
			level.AddComponent<Animator>().enabled = false;
			level.AddComponent<Animation>();
			// The inner Add returns the frame, so the lock is the frame's child, not the level's.
			Add(name + "Lock", Add(name + "Frame", level));
		}
		// The play button starts inactive and the other two start active, though all three sit
		// under the inactive selection screen.
		levelSelection.playButton = AddButton("LevelPlayButton", levelObject, false);
		levelSelection.unlockAllButton = AddButton("UnlockAllButton", levelObject, true);
		levelSelection.selectWeapon = AddButton("SelectWeaponButton", levelObject, true);
		levelSelection.levelLockedDialog = Add("LevelLockedDialog", levelObject, false);
		levelSelection.recommendedGunDialog = Add("RecommendedGunDialog", levelObject, false);
		levelSelection.coinText = Add<Text>("CoinText", levelObject);
		levelSelection.recommendedWeapon = Add<Image>("RifleImage", levelObject);

		GameObject shopObject = Add("Shop", null, false);
		Shop shop = shopObject.AddComponent<Shop>();
		shop.removeAdsButton = Add<Button>("RemoveAdsButton", shopObject).gameObject;
		shop.noReloadButton = Add<Button>("NoReloadButton", shopObject).gameObject;
		shop.doubleHealthButton = Add<Button>("DoubleHealthButton", shopObject).gameObject;
		shop.unlimitedHealthButton = Add<Button>("UnlimitedHealthButton", shopObject).gameObject;
		shop.healthPacksDialog = Add<Animation>("HealthPacksDialog", shopObject, false).gameObject;
		shop.notEnoughCoinsDialog = Add<Animation>("NotEnoughCoinsDialog", shopObject, false).gameObject;
		shop.coinsText = Add<Text>("ShopCoinsText", shopObject);
		shop.healthPacksText = Add<Text>("HealthPacksText", shopObject);
		for (int i = 1; i <= 4; i++)
		{
			Add<Button>("HealthPack" + i, shop.healthPacksDialog);
		}

		Add("SessionManager", null, false).AddComponent<SessionManager>();
		// The screen fields are set while the manager is inactive, so they are in place when its
		// OnEnable subscribes to the menus' events.
		ScreenManager screens = Add<ScreenManager>("ScreenManager", null, false);
		screens.loading = loading;
		screens.mainMenu = mainMenuObject;
		screens.levelSelection = levelObject;

		GameObject player = Add("Player", null, false);
		WeaponBehavior weapon = player.AddComponent<WeaponBehavior>();
		weapon.ammo = 10;
		weapon.bulletsLeft = 5;
		player.AddComponent<FPSPlayer>().WeaponBehaviorComponent = weapon;
		InputControl input = player.AddComponent<InputControl>();
		input.joystickValue = Add<SimpleJoystick>("Joystick", player);
		input.rc = Add<RotateCamera>("PlayerCamera", player);
		// The main camera is the same object that holds the RotateCamera.
		input.mainCamera = input.rc.gameObject;
		input.maxWeaponsAllowed = 4;

		GameObject bulletObject = Add("Bullet", null, false);
		Bullet bullet = bulletObject.AddComponent<Bullet>();
		Add<MeshRenderer>("BulletMesh", bulletObject);
		Add<Camera>("BulletCamera", bulletObject);
		bulletObject.AddComponent<Rigidbody>();
		bulletObject.AddComponent<Animation>();
		bulletObject.AddComponent<BoxCollider>().enabled = false;
		bullet.damageAmt = 40f;
		bullet.camStopDistance = 5f;

		// Enemy and wall are top-level and active from the start, both on the +Z axis: the wall at
		// 20 stands between the origin and the enemy at 30.
		GameObject enemy = Add("Enemy", null);
		enemy.tag = "Flesh";
		enemy.transform.position = new Vector3(0f, 0f, 30f);
		enemy.AddComponent<BoxCollider>();
		enemy.AddComponent<DamageManager>();
		GameObject wall = Add("Wall", null);
		wall.tag = "Wall";
		wall.transform.position = new Vector3(0f, 0f, 20f);
		wall.AddComponent<BoxCollider>();

		// These are activated in this order after all the wiring, so their Awake and OnEnable
		// calls run in this order; Host's first frame then sends Start.
		foreach (string name in new[] { "SoundManager", "SessionManager", "ScreenManager", "MainMenu", "Player" })
		{
			objects[name].SetActive(true);
		}
	}

	GameObject Add(string name, GameObject parent, bool active = true)
	{
		GameObject obj = new GameObject(name);
		// A null parent leaves the object at the top level; the parent is set before SetActive, so
		// activeInHierarchy takes the parent's state into account.
		obj.transform.parent = parent?.transform;
		obj.SetActive(active);
		objects.Add(name, obj);
		return obj;
	}

	T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
	{
		return Add(name, parent, active).AddComponent<T>();
	}

	/// <summary>A UI button that animates and can be scaled.</summary>
	GameObject AddButton(string name, GameObject parent, bool active)
	{
		GameObject button = Add(name, parent, active);
		// The RectTransform replaces the Transform and takes over its parent, so it is added after
		// Add has parented the object.
		button.AddComponent<RectTransform>();
		button.AddComponent<Button>();
		button.AddComponent<Animation>();
		return button;
	}
}
