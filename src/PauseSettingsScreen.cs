/*
 * Runs the pause and settings overlay. SetupScreen localises it and picks the title and visible
 * buttons depending on whether it was opened from gameplay. OnEnable syncs the SFX and music
 * toggle sprites with AudioModule each time it is shown. Button handlers delegate to the HUD
 * manager, NavModule, AudioModule or PlayerModule, and Music_Btn also restarts the track that
 * suits the current scene when music is switched back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseSettingsScreen : MonoBehaviour
{
    public tk2dTextMesh titleLabel;
    public GameObject languageButton;
    public GameObject splashButton;
    public GameObject cheatButtonsHolder;
    public tk2dSprite sfxButtonSprite;
    public tk2dSprite musicButtonSprite;



    /// <summary>
    /// This runs on every activation, so the sprites pick up audio settings changed elsewhere since
    /// the screen was last shown.
    /// </summary>
    private void OnEnable()
    {
        //update the music/sfx sprites
        if (AudioModule.Instance().sfxOn)
        {
            sfxButtonSprite.SetSprite("shared_button_Sfx-Up");
        }
        else
        {
            sfxButtonSprite.SetSprite("shared_button_Sfx-Off");
        }
        if (AudioModule.Instance().musicOn)
        {
            musicButtonSprite.SetSprite("shared_button_Music-Up");
        }
        else
        {
            musicButtonSprite.SetSprite("shared_button_Music-Off");
        }
    }


    /// <summary>
    /// With fromGame true the title is PAUSE_TITLE and the splash button is shown; with false it is
    /// SETTINGS_TITLE and the splash button is hidden. The language button is shown in both cases.
    /// </summary>
    public void SetupScreen(bool fromGame)
    {
        Localiser.DoTextLocalisations(gameObject);

        if (fromGame)
        {
            titleLabel.text = Language.Get("PAUSE_TITLE");
            titleLabel.Commit();
            languageButton.SetActive(true);
            splashButton.SetActive(true);
        }
        else
        {
            titleLabel.text = Language.Get("SETTINGS_TITLE");
            titleLabel.Commit();
            languageButton.SetActive(true);
            //cannot go back to spash from here
            splashButton.SetActive(false);
        }

        // Cheat button visibility follows a GameBalancing flag and is checked again on every
        // SetupScreen call.
        if (GameBalancing.Instance().settingsCheatButtonsOn)
        {
            cheatButtonsHolder.SetActive(true);
        }
        else
        {
            cheatButtonsHolder.SetActive(false);

        }

    }

    //triggered when a language was chosen
    public void Relocalise()
    {
        Localiser.DoTextLocalisations(gameObject);
    }

    void Splash_Btn()
    {
        //track
        if (FrameworkRunner.Instance != null)
        {
            // The property records the scene being left as the enum name, for example "Wardrobe".
            Dictionary<string, string> propertyDic = new Dictionary<string, string>();

            propertyDic.Add("Locationscreen", string.Empty + NavModule.Instance().currentScene);
            FrameworkRunner.Instance.TrackEvent("game.quit", false, propertyDic);
        }

        // The overlay is hidden before the scene change is requested, whether or not tracking ran.
        WorldModule.Instance().currentHUDManager.HidePauseSettingsScreen();
        NavModule.Instance().GoToScene(NavModule.SceneType.Splash);
    }

    void Language_Btn()
    {
        WorldModule.Instance().currentHUDManager.ShowLanguageScreen();
    }

    void Credits_Btn()
    {
        WorldModule.Instance().currentHUDManager.ShowCreditsScreen();
    }

    void SFX_Btn()
    {
        // The setting is toggled first and then sfxOn is read back, so the sprite shows the new
        // state.
        AudioModule.Instance().ToggleSFX();

        if (AudioModule.Instance().sfxOn)
        {
            sfxButtonSprite.SetSprite("shared_button_Sfx-Up");
        }
        else
        {
            sfxButtonSprite.SetSprite("shared_button_Sfx-Off");
        }
    }

    void Music_Btn()
    {
        AudioModule.Instance().ToggleMusic();

        Debug.Log("Toggled music: setting now" + AudioModule.Instance().musicOn);

        if (AudioModule.Instance().musicOn)
        {
            musicButtonSprite.SetSprite("shared_button_Music-Up");
        }
        else
        {
            musicButtonSprite.SetSprite("shared_button_Music-Off");
        }

        //check what music to trigger
        if (!AudioModule.Instance().musicOn)
        {
            AudioController.StopMusic();
        }
        else
        {
            if (NavModule.Instance().currentScene == NavModule.SceneType.ShoeCatcher)
            {
                if (ShoeCatcherManager.Instance.inGame)
                {
                    AudioController.PlayMusic("mini_game");
                }
                else
                {
                    AudioController.PlayMusic("background");
                }
            }
            else if (NavModule.Instance().currentScene == NavModule.SceneType.Wardrobe || NavModule.Instance().currentScene == NavModule.SceneType.Album)
            {
                AudioController.PlayMusic("living_room");
            }
            else if (NavModule.Instance().currentScene == NavModule.SceneType.Splash || NavModule.Instance().currentScene == NavModule.SceneType.Profile)
            {
                AudioController.PlayMusic("main_menu2");
            }
            else if (
                NavModule.Instance().currentScene == NavModule.SceneType.EventShow ||
               NavModule.Instance().currentScene == NavModule.SceneType.Splash ||
               NavModule.Instance().currentScene == NavModule.SceneType.Street ||
               NavModule.Instance().currentScene == NavModule.SceneType.Store
              )
            {
                AudioController.PlayMusic("background");
            }
            
        }

    }

    void RestorePurchases_Btn()
    {
    }

    void Close_Btn()
    {
        // This hides the overlay the same way Splash_Btn does, but stays in the current scene.
        WorldModule.Instance().currentHUDManager.HidePauseSettingsScreen();
    }


    /// <summary>
    /// Each cheat handler forwards directly to the matching PlayerModule cheat method.
    /// </summary>
    void CheatCoins_Btn()
    {
        PlayerModule.Instance().CheatCoins();
    }

    void CheatDiamonds_Btn()
    {
        PlayerModule.Instance().CheatDiamonds();
    }

    void CheatLaundry_Btn()
    {
        PlayerModule.Instance().CheatLaundry();
    }

    void CheatPowerups_Btn()
    {
        PlayerModule.Instance().CheatPowerups();
    }
}
