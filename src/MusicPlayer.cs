/*
 * Plays an AudioSource, taken from the inspector or from the same object, on Start and/or each
 * time the component is enabled, routing it through the music mixer group when one exists.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayer : MonoBehaviour
{
    public bool PlayOnStart;
    public bool PlayOnEnable;

    public AudioSource audioSource;


    private void Awake()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();

            if (audioSource == null)
            {
                throw new UnityException("O script[MusicPlayer] so pode ser usado em um gameObject com AudioSource");
            }
        }
        if (AudioMixerGroups.MixerGroup_Music != null)
        {
            audioSource.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Music;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (PlayOnStart)
        {
            audioSource.Play();
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            audioSource.Play();
        }
    }

    /// <summary>
    /// Stops only in PlayOnEnable mode, so playback started by PlayOnStart keeps going when the
    /// component is disabled.
    /// </summary>
    void OnDisable()
    {
        if (PlayOnEnable)
        {
            audioSource.Stop();
        }
    }
}
