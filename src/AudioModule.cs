/*
 * Keeps music and sound-effect on/off flags in one lazily created instance, loaded from SaveModule
 * on creation and saved after each toggle.
 */
using UnityEngine;

public class AudioModule
{
    public bool musicOn { get; private set; }

    public bool sfxOn { get; private set; }

    private AudioModule()
    {
        this.musicOn = SaveModule.LoadMusic();
        this.sfxOn = SaveModule.LoadSFX();
    }

    public static AudioModule Instance()
    {
        // Created on first use, so the saved flags are read only once.
        if (AudioModule._instance == null)
        {
            AudioModule._instance = new AudioModule();
        }
        return AudioModule._instance;
    }

    public void ToggleMusic()
    {
        this.musicOn = !this.musicOn;
        SaveModule.SaveMusic();
    }

    public void ToggleSFX()
    {
        this.sfxOn = !this.sfxOn;
        SaveModule.SaveSFX();
    }

    private static AudioModule _instance;
}
