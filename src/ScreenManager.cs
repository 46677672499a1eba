using UnityEngine;

/// <summary>
/// Joins the menu screens: when a screen hands over, this shows the screen it asks for. It also
/// starts the storage-permission request.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public GameObject loading;
	public GameObject mainMenu;
	public GameObject levelSelection;

	void OnEnable()
	{
		MainMenu.OnShowLoading += ShowLoading;
		MainMenu.OnShowLevelSelection += ShowLevelSelection;
		LevelSelection.OnShowLoading += ShowLoading;
		LevelSelection.OnShowMainMenu += ShowMainMenu;
	}

	void OnDisable()
	{
		MainMenu.OnShowLoading -= ShowLoading;
		MainMenu.OnShowLevelSelection -= ShowLevelSelection;
		LevelSelection.OnShowLoading -= ShowLoading;
		LevelSelection.OnShowMainMenu -= ShowMainMenu;
	}

	void Start()
	{
		AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
	}

	void ShowLoading()
	{
		loading.SetActive(true);
	}

	void ShowLevelSelection()
	{
		levelSelection.SetActive(true);
	}

	void ShowMainMenu()
	{
		mainMenu.SetActive(true);
	}
}
