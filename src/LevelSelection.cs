/*
 * Runs the level-selection screen. On enable it paints each level tile from the saved unlock index
 * in PlayerPrefs, and during the tutorial it leaves one button usable at each step. Tapping a tile
 * calls StartIt, which reads the tile's lock overlay, stores the level and shows its coin reward
 * and recommended sniper. PlayClicked then either loads scene 0 or opens the recommended-gun
 * dialog, from which SelectWeaponClicked moves on to weapon selection. Screen changes are
 * announced through static events and end by deactivating this object, so OnEnable runs again on
 * each return.
 */
using System.Collections;
using System.Collections.Generic;
using UI.Pagination;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public UnityEngine.UI.Button[] levelSelectionButtons;
    public Transform[] levels;
    public PagedRect pagedRect;
    public GameObject playButton;
    public GameObject unlockAllButton;
    public GameObject selectWeapon;
    public GameObject levelLockedDialog;
    public GameObject recommendedGunDialog;
    public Sprite complete;
    public Sprite incomplete;
    public Text coinText;
    public Image recommendedWeapon;
    public Sprite sniper1;
    public Sprite sniper2;
    public Sprite sniper3;

    /// <summary>
    /// Set only by StartIt for an unlocked tile and read by PlayClicked, so it stays 0 until a tile
    /// has been chosen.
    /// </summary>
    int levelNo;
    /// <summary>
    /// Counts enables during the tutorial: the first locks everything but Select Weapon, the second
    /// everything but level 1, and later enables change no buttons.
    /// </summary>
    int enableCalled;
    /// <summary>
    /// Reset to 1 on every enable, replaced by the level's gun in PlayClicked, and passed on
    /// through OnShowWeaponSelection.
    /// </summary>
    int gunNo;

    public static event ShowLoading OnShowLoading;
    public static event ShowMainMenu OnShowMainMenu;
    public static event ShowWeaponSelection OnShowWeaponSelection;

    void OnEnable()
    {
        SoundManager.SetMusic(SoundManager.Music.SelectionScreen, SoundManager.MusicState.Play);
        UnlockLevels();
        // The stored value is the index of the highest unlocked level, so totalLevels - 1 means
        // the last tile is open.
        if (PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0) >= (SessionManager.totalLevels - 1))
        {
            unlockAllButton.SetActive(false);
        }
        if (SessionManager.isTutorial)
        {
            if (enableCalled == 0)
            {
                DisableALLExceptSelectWeaponButton();
            }
            else if (enableCalled == 1)
            {
                DisableALLExceptLevel1Button();
            }
            enableCalled++;
        }
        gunNo = 1;
    }

    void Start()
    {
        StartCoroutine(ChangePanelOfLevels());
    }

    /// <summary>
    /// After a one-second wait, pages forward once for each threshold reached (4, 9, 14); a stored
    /// value of 10 gives two NextPage calls.
    /// </summary>
    IEnumerator ChangePanelOfLevels()
    {
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0) >= 4)
        {
            pagedRect.NextPage();
            if (PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0) >= 9)
            {
                pagedRect.NextPage();
                if (PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0) >= 14)
                {
                    pagedRect.NextPage();
                }
            }
        }
    }
    void DisableAllButtons()
    {
        for (int i = 0; i < levelSelectionButtons.Length; i++)
        {
            levelSelectionButtons[i].interactable = false;
        }
    }

    public void DisableALLExceptSelectWeaponButton()
    {
        DisableAllButtons();
        selectWeapon.GetComponent<Button>().interactable = true;
        selectWeapon.GetComponent<Animation>().Play();
    }

    public void DisableALLExceptLevel1Button()
    {
        DisableAllButtons();
        levelSelectionButtons[0].interactable = true;
        levelSelectionButtons[0].gameObject.GetComponent<Animation>().Play();
    }

    void DisableALLExceptPlayButton()
    {
        DisableAllButtons();
        // Stops the pulse on level 1 that DisableALLExceptLevel1Button started.
        levelSelectionButtons[0].gameObject.GetComponent<Animation>().Stop();
        playButton.GetComponent<Button>().interactable = true;
        playButton.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Tiles below the stored index get the complete sprite, the tile at the index gets its
    /// Animator enabled, and later tiles show the lock overlay; with a value of 3, tiles 0-2 are
    /// complete, tile 3 animates and tile 4 onward are locked.
    /// </summary>
    public void UnlockLevels()
    {
        for (int i = 0; i < SessionManager.totalLevels; i++)
        {
            if (i <= PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0))
            {
                // The overlay is the tile's first child's first child, and StartIt reads its
                // active state as the lock, so this flag decides what can be played.
                levels[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
                if (i < PlayerPrefs.GetInt(GameConstants.levelsUnlocked, 0))
                {
                    levels[i].GetComponent<Image>().sprite = complete;
                }
                else
                {
                    levels[i].GetComponent<Animator>().enabled = true;
                }
            }
            else
            {
                levels[i].GetChild(0).GetChild(0).gameObject.SetActive(true);
            }
        }

        // Tile 19's overlay is hidden whatever the progress, so StartIt always treats it as
        // unlocked.
        levels[19].GetChild(0).GetChild(0).gameObject.SetActive(false);
    }

    public void BackClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        // Set before OnShowLoading is raised, so a subscriber reading it sees the new value.
        SessionManager.screenToLoad = 0;
        if (OnShowLoading != null)
        {
            OnShowLoading();
        }
        SoundManager.SetMusic(SoundManager.Music.SelectionScreen, SoundManager.MusicState.Stop);
        ConsoliGSSUtills.showAd(1);
        if (OnShowMainMenu != null)
        {
            OnShowMainMenu();
        }
        // Deactivating means the next activation reruns OnEnable, repainting tiles and moving the
        // tutorial step on.
        gameObject.SetActive(false);
    }

    void ShowLevelLockedDialog()
    {
        levelLockedDialog.SetActive(true);
    }

    public void OkLevelLockedDialogClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        levelLockedDialog.SetActive(false);
    }

    public void StartIt(int levelNo)
    {
        ConsoliGSSUtills.showAd(5);
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        // A tile counts as unlocked when its lock overlay is inactive.
        if (!levels[levelNo].GetChild(0).GetChild(0).gameObject.activeInHierarchy)
        {
            this.levelNo = levelNo;
            // Level 2 gives 150 + 2 * 30 = 210; the same value fills both parameters of
            // SetLevelData, which uses only the coin one.
            int coin = GetCoinsForLevel(this.levelNo);
            Sprite img = GetGunForLevel(this.levelNo);
            SetLevelData(coin, coin, img);
            playButton.SetActive(true);
            if (SessionManager.isTutorial)
            {
                DisableALLExceptPlayButton();
            }
            // Index 19 is the only level that switches on free mode; any other level switches it
            // off.
            if (levelNo == 19)
            {
                SessionManager.isFreeMode = true;
            }
            else
            {
                SessionManager.isFreeMode = false;
            }
        }
        else
        {
            playButton.SetActive(false);
            // Zero coins and a null sprite hide both the coin text and the weapon image.
            SetLevelData(0, 0, null);
            ShowLevelLockedDialog();
        }
    }

    public void PlayClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SessionManager.currentLevel = levelNo;
        gunNo = GetGunNoForLevel(levelNo);
        // A matching equipped gun starts the level at once; otherwise the dialog is left open for
        // the player.
        if (SessionManager.gunNo == gunNo)
        {
            PlayHelperFunction();
        }
        else
        {
            recommendedGunDialog.SetActive(true);
        }
    }

    public void PlayHelperFunction()
    {
        SessionManager.screenToLoad = 3;
        if (OnShowLoading != null)
        {
            OnShowLoading();
        }
        gameObject.SetActive(false);
        // Loading happens after the event and the deactivation, so listeners run before the scene
        // changes.
        SceneManager.LoadScene(0);
    }

    public void SelectWeaponClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SessionManager.screenToLoad = 2;
        recommendedGunDialog.SetActive(false);
        if (OnShowLoading != null)
        {
            OnShowLoading();
        }

        if (SessionManager.isTutorial)
        {
            selectWeapon.GetComponent<Animation>().Stop();
            // Scaling to zero hides the button while its GameObject stays active.
            selectWeapon.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        }

        if (OnShowWeaponSelection != null)
        {
            // Passes the recommended gun if PlayClicked ran since the last enable, otherwise the 1
            // set in OnEnable.
            OnShowWeaponSelection(gunNo);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rises 30 per level: index 0 gives 150, index 19 gives 720.
    /// </summary>
    int GetCoinsForLevel(int no)
    {
        return (150 + (no * 30));
    }

    /// <summary>
    /// Bands match GetGunNoForLevel: indices 0-4 give sniper1, 5-10 sniper2, 11 and up sniper3.
    /// </summary>
    Sprite GetGunForLevel(int no)
    {
        if (no < 5)
        {
            return sniper1;
        }
        else if (no < 11)
        {
            return sniper2;
        }
        else
        {
            return sniper3;
        }
    }

    int GetGunNoForLevel(int no)
    {
        if (no < 5)
        {
            return 1;
        }
        else if (no < 11)
        {
            return 2;
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// The xp argument is not used.
    /// </summary>
    void SetLevelData(int xp, int coin, Sprite img)
    {
        if (coin > 0)
        {
            coinText.text = coin.ToString();
            coinText.enabled = true;
        }
        else
        {
            coinText.enabled = false;
        }

        // Unity's object-to-bool conversion is false for null, which is how the locked case hides
        // the image.
        if (img)
        {
            recommendedWeapon.sprite = img;
            recommendedWeapon.enabled = true;
        }
        else
        {
            recommendedWeapon.enabled = false;
        }

    }

    /// <summary>
    /// Storing the last index makes every earlier tile complete and the last one animated once
    /// UnlockLevels repaints.
    /// </summary>
    public void OnUnlockAllLevelsPurchased()
    {
        PlayerPrefs.SetInt(GameConstants.levelsUnlocked, (SessionManager.totalLevels - 1));
        unlockAllButton.SetActive(false);
        UnlockLevels();
    }

    public delegate void ShowLoading();
    public delegate void ShowMainMenu();
    public delegate void ShowWeaponSelection(int gunNo);
}
