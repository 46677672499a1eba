/*
 * Plays every music track, ambient loop and sound effect through static methods that route through
 * one shared Instance. Each enum value is mapped to an inspector-assigned AudioSource. Music and
 * ambient sources get the music volume, effects get the sound volume. Both volumes are stored in
 * PlayerPrefs. The static methods dereference Instance, so a SoundManager must have been enabled
 * before any of them is called.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum Music
    {
        MainMenu,
        SelectionScreen,
        GamePlay
    }

    public enum Ambiance
    {
        Siren,
        Chopper,
        Traffic,
		Timer
    }

    /// <summary>
    /// PlayFX maps each value here to one AudioSource field.
    /// </summary>
    public enum FX
    {
        ButtonClick,
        LevelFail,
        LevelComplete,
        ApplePick,
		MeatPick,
        Jump,
        Dialogue,
        Coin,
        HeadShot,
        BodyShot,
        BulletSlowMo,
		GlassBreak
    }

    /// <summary>
    /// SetMusic acts on all four states. SetAmbiance acts only on Play and Stop.
    /// </summary>
    public enum MusicState
    {
        Play,
        Pause,
        UnPause,
        Stop
    }
    
    public AudioSource mainMenu;
    public AudioSource selectionScreen;
    public AudioSource gamePlay1;
    public AudioSource gamePlay2;
   
    public AudioSource policeSirenAmbiance;
    public AudioSource chopperAmbiance;
    public AudioSource trafficAmbiance;

    public AudioSource buttonClick;
    public AudioSource levelFail;
    public AudioSource levelComplete;
    public AudioSource applePick;
	public AudioSource meatPick;
    public AudioSource jump;
    public AudioSource dialogue;
    public AudioSource coin;
    public AudioSource headShot;
    public AudioSource bodyShot;
    public AudioSource bulletSlowMo;
	public AudioSource glassBreak;
    /// <summary>
    /// Although listed with the effects, this source is driven by Ambiance.Timer and uses the music
    /// volume.
    /// </summary>
    public AudioSource timer;
    
    /// <summary>
    /// Set by the first SoundManager to be enabled. Later instances do not replace it, so the
    /// static methods keep using the first one's sources.
    /// </summary>
    public static SoundManager Instance;

    private float soundVolume = 0.8f;
    /// <summary>
    /// Overwritten in OnEnable, where the stored music volume defaults to 0.4, not 0.6.
    /// </summary>
    private float musicVolume = 0.6f;

    /// <summary>
    /// Remembers which gameplay track the last Play picked, so Pause, UnPause and Stop act on that
    /// same track.
    /// </summary>
    private bool isGP1;
    
    void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Assigning through the properties rather than the fields also writes the values back to
        // PlayerPrefs. The music setter also pushes the value to the four music sources.
        this.SoundVolume = PlayerPrefs.GetFloat("SoundVolume",0.8f);
        this.MusicVolume = PlayerPrefs.GetFloat("MusicVolume",0.4f);
    }
    
    public float SoundVolume
    {
        get
        {
            return this.soundVolume;
        }

        // Saves to disk on every assignment. Effects pick up the new value the next time PlayFX
        // runs, since the volume is applied per call.
        set
        {
            this.soundVolume = value;
            PlayerPrefs.SetFloat("SoundVolume", value);
            PlayerPrefs.Save();
        }
    }

    public float MusicVolume
    {
        get
        {
            return this.musicVolume;
        }

        // Only the four music sources are updated here. Ambient sources take the music volume the
        // next time SetAmbiance is called.
        set
        {            
            PlayerPrefs.SetFloat("MusicVolume", value);
            PlayerPrefs.Save();
            this.musicVolume = value;
            this.mainMenu.volume = this.musicVolume;
            this.selectionScreen.volume = this.musicVolume;
            this.gamePlay1.volume = this.musicVolume;
            this.gamePlay2.volume = this.musicVolume;
        }
    }

	public static void SetMusic(Music music, MusicState musicState)
    {
        AudioSource audioToPlay = null;

        switch (music)
        {
            case Music.MainMenu:
                audioToPlay = Instance.mainMenu;
                break;

            case Music.SelectionScreen:
                audioToPlay = Instance.selectionScreen;
                break;

            // Only a Play request rerolls the track. Random.Range with integer bounds excludes the
            // upper bound, so it returns 0 or 1, giving each track an even chance.
            case Music.GamePlay:
                if (musicState == MusicState.Play)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        Instance.isGP1 = true;
                    }
                    else
                    {
                        Instance.isGP1 = false;
                    }
                }

                if (Instance.isGP1)
                {
                    audioToPlay = Instance.gamePlay1;
                }
                else
                {
                    audioToPlay = Instance.gamePlay2;
                }
                break;
        }

        // Volume is reapplied on every call, so a track started before a volume change still
        // follows the current setting.
        if (audioToPlay != null)
        {
            audioToPlay.volume = Instance.musicVolume;

            if (musicState == MusicState.Play)
            {
                audioToPlay.Play();
            }
            else if (musicState == MusicState.Pause)
            {
                audioToPlay.Pause();
            }
            else if (musicState == MusicState.UnPause)
            {
                audioToPlay.UnPause();
            }
            else if (musicState == MusicState.Stop)
            {
                audioToPlay.Stop();
            }
        }
    }

	public static void SetAmbiance(Ambiance ambiance, MusicState musicState)
    {
        AudioSource audioToPlay = null;

        switch (ambiance)
        {
            case Ambiance.Siren:
                audioToPlay = Instance.policeSirenAmbiance;
                break;

            case Ambiance.Chopper:
                audioToPlay = Instance.chopperAmbiance;
                break;

            case Ambiance.Traffic:
                audioToPlay = Instance.trafficAmbiance;
                break;

		case Ambiance.Timer:
			audioToPlay = Instance.timer;
			break;
        }

        // Pause and UnPause match no branch below, so for ambient sources they only reset the
        // volume.
        if (audioToPlay != null)
        {
            audioToPlay.volume = Instance.musicVolume;

            if (musicState == MusicState.Play)
            {
                audioToPlay.Play();
            }
            else if (musicState == MusicState.Stop)
            {
                audioToPlay.Stop();
            }
        }
    }

	public static void PlayFX(FX fx)
    {
        AudioSource audioToPlay = null;

        switch (fx)
        {
               case FX.ButtonClick:               
                   audioToPlay = Instance.buttonClick;
                   break;

               case FX.LevelFail:                      
                   audioToPlay = Instance.levelFail;
                   break;

               case FX.LevelComplete:                                
                   audioToPlay = Instance.levelComplete;
                   break;

				case FX.ApplePick:			
                    audioToPlay = Instance.applePick;
					break;

				case FX.MeatPick:			
					audioToPlay = Instance.meatPick;
					break;

               case FX.Jump:               
                   audioToPlay = Instance.jump;
                    break;

               case FX.Dialogue:               
                   audioToPlay = Instance.dialogue;
                    break;

               case FX.Coin:               
                   audioToPlay = Instance.coin;
                    break;

               case FX.HeadShot:               
                   audioToPlay = Instance.headShot;
                    break;

               case FX.BodyShot:               
                   audioToPlay = Instance.bodyShot;
                    break;

               case FX.BulletSlowMo:               
                   audioToPlay = Instance.bulletSlowMo;
                    break;

			case FX.GlassBreak:				
				audioToPlay = Instance.glassBreak;
				break;
        }

        // Play restarts the source from the beginning, so a repeated effect cuts off its previous
        // playback on the same source.
        if (audioToPlay != null)
        {
            audioToPlay.volume = Instance.SoundVolume;
            audioToPlay.Play();
        }
    }
}
