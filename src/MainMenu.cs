/*
 * Runs the main menu: each enable starts menu music and a looping ambiance coroutine, then either
 * locks all buttons for the tutorial while animating Play, or counts visits toward the rate-us
 * prompt. Escape requests the exit ad at most once per second while no dialog is showing. Play
 * raises the loading and level-selection events and deactivates the menu, and OnDisable then stops
 * the ambiance loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject rateUs;
    public GameObject aboutUs;
    public Transform playButton;
    public UnityEngine.UI.Button[] mainMenuButtons;

    /// <summary>
    /// Kept so OnDisable can stop the loop started by each OnEnable.
    /// </summary>
    Coroutine ambianceCo;
    /// <summary>
    /// Debounces Escape: stays true for one second after an exit-ad request.
    /// </summary>
    bool once;

    public static event ShowLoading OnShowLoading;
    public static event ShowLevelSelection OnShowLevelSelection;

    void OnEnable()
    {
        SoundManager.SetMusic(SoundManager.Music.MainMenu, SoundManager.MusicState.Play);
        ambianceCo = StartCoroutine(PlayAmbiance());
        if (SessionManager.isTutorial)
        {
            DisableAllButtons();
            playButton.GetComponent<Animation>().Play();
        }
        else
        {
            // A stored rateUs of 0 keeps the prompt possible; the rateIt counter starts at 1 and
            // grows on each non-tutorial enable, so the dialog opens when it reads 3, 6, 9 and so
            // on.
            if (PlayerPrefs.GetInt(GameConstants.rateUs, 0) == 0)
            {
                if ((PlayerPrefs.GetInt(GameConstants.rateIt, 1) % 3) == 0)
                    rateUs.SetActive(true);
                PlayerPrefs.SetInt(GameConstants.rateIt, PlayerPrefs.GetInt(GameConstants.rateIt, 1) + 1);
            }
        }
    }

    void OnDisable()
    {
        if (ambianceCo != null)
        {
            StopCoroutine(ambianceCo);
        }
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so without the once flag the ad would be
        // requested each frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!once && mainMenu.activeInHierarchy && !aboutUs.activeInHierarchy && !rateUs.activeInHierarchy)
            {
                once = true;
                ConsoliGSSUtills.showExitAd();
                StartCoroutine(EnableOnce());
            }
        }
    }

    IEnumerator EnableOnce()
    {
        yield return new WaitForSeconds(1);
        once = false;
    }

    IEnumerator PlayAmbiance()
    {
        // Each 25-second cycle waits 15 seconds, picks 0, 1 or 2 (the integer Range excludes 3),
        // plays that sound for 10 seconds and stops the same one; the loop ends only when the
        // coroutine is stopped.
        while (true)
        {
            yield return new WaitForSeconds(15);
            int random = Random.Range(0, 3);
            if (random == 0)
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Siren, SoundManager.MusicState.Play);
            }
            else if (random == 1)
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Chopper, SoundManager.MusicState.Play);
            }
            else
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Traffic, SoundManager.MusicState.Play);
            }
            yield return new WaitForSeconds(10);
            if (random == 0)
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Siren, SoundManager.MusicState.Stop);
            }
            else if (random == 1)
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Chopper, SoundManager.MusicState.Stop);
            }
            else
            {
                SoundManager.SetAmbiance(SoundManager.Ambiance.Traffic, SoundManager.MusicState.Stop);
            }
        }
    }

    void DisableAllButtons()
    {
        for (int i = 0; i < mainMenuButtons.Length; i++)
        {
            mainMenuButtons[i].interactable = false;
        }
    }

    public void PlayClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SessionManager.screenToLoad = 1;
        if (OnShowLoading != null)
        {
            OnShowLoading();
        }
        SoundManager.SetMusic(SoundManager.Music.MainMenu, SoundManager.MusicState.Stop);
        if (OnShowLevelSelection != null)
        {
            OnShowLevelSelection();
        }
        // Deactivating triggers OnDisable, which stops the ambiance coroutine.
        gameObject.SetActive(false);
    }

    public void AboutUsClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        aboutUs.SetActive(true);
    }

    public void PrivacyPolicyClicked()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        // Opens the privacy page outside the game through Application.OpenURL.
        Application.OpenURL("http://studio.example/privacy/");
    }

    public delegate void ShowLoading();
    public delegate void ShowLevelSelection();
}
