/*
 * Holds the game's session state in static fields so every scene and script reads and writes the
 * same values without needing an instance. Per-level settings come from fixed 20-entry tables
 * indexed by currentLevel. Reset clears only the per-attempt counters and flags between tries.
 */
using UnityEngine;

public class SessionManager : MonoBehaviour
{
	public static bool isFirstTime = true;
	public static bool isTutorial = false;
	public static bool isFreeMode = false;

	public static int screenToLoad = 0;
	public static int currentLevel = 0;
	public static int totalLevels = 20;
	public static bool isLevelComplete = false;
	public static bool isLevelFailed = false;
	public static bool isLevelPaused = false;
	/// <summary>
	/// Read once, when the class is first touched, so a later PlayerPrefs change is not reflected
	/// here unless code assigns gunNo.
	/// </summary>
	public static int gunNo = PlayerPrefs.GetInt(GameConstants.gun,0);

	public static int noOfHeadshots = 0;

	public static string gameOverReason = string.Empty;
	public static int enemyDeathCount = 0;
	public static int deathByEnemyCount = 0;
    public static bool isSwiming = false;
	public static bool isFirstShot = true;

	// Map specific parameters
	public static bool[] is3rdPesonArr = new bool[20];   
	private static int[] enemyDeathArr = new int[20] {1,1,1,2,1,1,6,1,1,3,2,2,4,1,8,1,7,3,7,0};
	private static int[] deathByEnemyArr = new int[20] {0,0,0,0,0,0,0,1,0,2,0,0,2,0,0,0,0,0,0,0};
	private static int[] timeArr = new int[20] {0,0,0,0,10,0,0,0,0,0,20,0,0,0,0,0,0,0,0,0};


	/// <summary>
	/// Each lookup below indexes by currentLevel, so currentLevel must stay within 0 to 19. For
	/// example, level 9 gives EnemyDeathCount 3, DeathByEnemyCount 2 and GetTimeOfLevel 0, while
	/// level 10 gives time 20.
	/// </summary>
	public static bool Is3rdPerson() {
		return is3rdPesonArr[currentLevel];
	}

	public static int EnemyDeathCount() {
		return enemyDeathArr[currentLevel];
	}

	public static int DeathByEnemyCount() {
		return deathByEnemyArr[currentLevel];
	}

	public static float GetTimeOfLevel() {
		return timeArr[currentLevel];
	}

	/// <summary>
	/// Leaves currentLevel, the mode flags and gunNo untouched, so a retry or next level keeps
	/// them.
	/// </summary>
	public static void Reset()
	{
		SessionManager.isLevelComplete = false;
		SessionManager.isLevelFailed = false;
		SessionManager.isLevelPaused = false;
		SessionManager.noOfHeadshots = 0;
		SessionManager.gameOverReason = string.Empty;
		SessionManager.enemyDeathCount = 0;
		SessionManager.deathByEnemyCount = 0;
		SessionManager.isSwiming = false;
		SessionManager.isFirstShot = true;
	}
}
