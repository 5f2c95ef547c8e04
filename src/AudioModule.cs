using UnityEngine;

public class AudioModule
{
    public bool musicOn { get; private set; }

    public bool sfxOn { get; private set; }

    public static AudioModule Instance()
    {
        if (AudioModule._instance == null)
        {
            AudioModule._instance = new AudioModule();
        }
        return AudioModule._instance;
    }

    public void ToggleMusic()
    {
        this.musicOn = !this.musicOn;
    }

    public void ToggleSFX()
    {
        this.sfxOn = !this.sfxOn;
    }

    private static AudioModule _instance;
}
