/*
 * Holds the clip assets and AudioSources for the more-games screen, exposed through a static
 * Instance. OnEnable applies the volume to the sources, and PlaySingle plays a clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class BMG_Sounds : MonoBehaviour
{
    public AudioSource[] soundSources;

    [Header("Clips")]
    public AudioClip openMoreGames;
    public AudioClip shopLoaded;
    public AudioClip infoBox;
    public AudioClip headerButton;
    public AudioClip exit;

    /// <summary>
    /// Set by whichever instance wakes last; null before any instance has run Awake.
    /// </summary>
    public static BMG_Sounds Instance { get; private set; }
    public static float soundsVol = 1f;

    public static string SoundVolumePrefName = "SoundVolume";

    void Awake()
    {
        Instance = this;
    }

    public void OnEnable()
    {
        LoadSoundsPrefs();
    }

    public void LoadSoundsPrefs()
    {
        soundsVol = PlayerPrefs.GetFloat(SoundVolumePrefName);
        soundsVol = 1f;
        // Set sound volume
        for (int i = 0; i < soundSources.Length; i++)
        {
            // Every source in the array gets the same volume.
            soundSources[i].volume = soundsVol;
        }
    }

    public void PlaySingle(AudioClip audioClip)
    {
        for (int i = 0; i < soundSources.Length; i++)
        {
            soundSources[i].clip = audioClip;
            soundSources[i].Play();
            // The break ends the loop after the first pass, so only soundSources[0] plays, cutting
            // off its previous clip. An empty array plays nothing.
            break;
        }
    }
}
