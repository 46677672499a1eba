/*
 * Checks single scripts outside the menus: the sound manager's volumes and playback, Loading's
 * timed hide, the session's level tables and reset, and the Android permission requests. Each is
 * judged by what it saves, sets or prints.
 */
using UnityEngine;
using Xunit;

public class ScriptTests : EngineTest
{
	[Fact]
	public void SoundManagerLoadsTheVolumesAndPlaysEachSourceAtItsVolume()
	{
		// The sound volume is read from the save, while the music volume falls back to 0.4 and is
		// written back.
		PlayerPrefs.SetFloat("SoundVolume", 0.5f);
		SoundManager sound = new Scene()["SoundManager"].GetComponent<SoundManager>();
		Printed();
		Assert.Equal(0.5f, sound.SoundVolume);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicVolume", 0f));
		Assert.Equal(0.4f, sound.mainMenu.volume);

		// Music and ambiance play at the music volume, and effects play at the sound volume.
		SoundManager.SetMusic(SoundManager.Music.SelectionScreen, SoundManager.MusicState.Play);
		SoundManager.SetAmbiance(SoundManager.Ambiance.Chopper, SoundManager.MusicState.Play);
		SoundManager.PlayFX(SoundManager.FX.Coin);
		Assert.Equal("selectionScreenAudio: plays at volume 0.4\nchopperAmbianceAudio: plays at volume 0.4\ncoinAudio: plays at volume 0.5\n", Printed());

		SoundManager.SetMusic(SoundManager.Music.GamePlay, SoundManager.MusicState.Play);
		// The gameplay track is read from the output, and pausing must name the same source.
		string track = Printed().Split(':')[0];
		SoundManager.SetMusic(SoundManager.Music.GamePlay, SoundManager.MusicState.Pause);
		Assert.Equal(track + ": pauses\n", Printed());
	}

	[Fact]
	public void LoadingHidesItselfThreeScaledSecondsAfterEachEnable()
	{
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<Loading>();
		// At half time scale, three scaled seconds take six real ones, so the object is still
		// active at 5.9 and hidden at 6.1. At full scale, a re-enable hides it again between 2.9
		// and 3.1 seconds.
		Time.timeScale = 0.5f;
		Run(5.9f);
		Assert.True(loading.activeSelf);
		Run(0.2f);
		Assert.False(loading.activeSelf);

		Time.timeScale = 1f;
		loading.SetActive(true);
		Run(2.9f);
		Assert.True(loading.activeSelf);
		Run(0.2f);
		Assert.False(loading.activeSelf);
	}

	[Fact]
	public void SessionManagerReadsTheLevelTablesAndResetKeepsTheLevelGunAndModes()
	{
		// Level 10's tables give 2 enemy deaths, 0 deaths by enemy, 20 seconds and a first-person
		// view.
		SessionManager.currentLevel = 10;
		Assert.Equal(2, SessionManager.EnemyDeathCount());
		Assert.Equal(0, SessionManager.DeathByEnemyCount());
		Assert.Equal(20f, SessionManager.GetTimeOfLevel());
		Assert.False(SessionManager.Is3rdPerson());

		SessionManager.gunNo = 2;
		SessionManager.isTutorial = SessionManager.isFreeMode = true;
		SessionManager.isLevelFailed = SessionManager.isLevelPaused = true;
		SessionManager.noOfHeadshots = 3;
		SessionManager.gameOverReason = "time";
		SessionManager.isFirstShot = false;
		// Reset clears the attempt's failure, pause, headshots and reason, and sets the first-shot
		// flag again, but keeps the level, gun and modes.
		SessionManager.Reset();
		Assert.False(SessionManager.isLevelFailed || SessionManager.isLevelPaused);
		Assert.Equal(0, SessionManager.noOfHeadshots);
		Assert.Empty(SessionManager.gameOverReason);
		Assert.True(SessionManager.isFirstShot);
		Assert.Equal(10, SessionManager.currentLevel);
		Assert.Equal(2, SessionManager.gunNo);
		Assert.True(SessionManager.isTutorial && SessionManager.isFreeMode);
	}

	[Fact]
	public void PermissionsAreRequestedOnlyOnAndroidWhileWriteIsNotGranted()
	{
		const string write = "android.permission.WRITE_EXTERNAL_STORAGE";
		const string read = "android.permission.READ_EXTERNAL_STORAGE";
		// Off Android nothing is asked. On Android, a denied write is followed by a read request,
		// and a further call asks for write again. Once write is allowed, one call is granted and
		// asks for read, and the call after that prints nothing.
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Empty(Printed());

		Application.platform = RuntimePlatform.Android;
		AndroidPermissionsManager.allowedPermissions.Add(read);
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Equal($"permission service: asks for {write}\npermissions denied\npermission service: asks for {read}\npermissions granted\n", Printed());
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Contains("asks for " + write, Printed());

		AndroidPermissionsManager.allowedPermissions.Add(write);
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Contains("permissions granted\npermission service", Printed());
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
		Assert.Empty(Printed());
	}
}
