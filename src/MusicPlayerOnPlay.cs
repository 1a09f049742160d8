/*
 * Keeps a music AudioSource silent and its Renderer hidden until the game's start-play event, then
 * plays it if the current level is set to start music; volume is the player's music option times
 * customVolumeFactor.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayerOnPlay : MonoBehaviour
{
    AudioSource _audioSource;
    Renderer _renderer;
    public float customVolumeFactor = 1;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _renderer = GetComponent<Renderer>();
        if (_audioSource == null)
        {
            throw new UnityException("O script[MusicPlayer] so pode ser usado em um gameObject com AudioSource");
        }
        if (AudioMixerGroups.MixerGroup_Music != null)
        {
            _audioSource.outputAudioMixerGroup = AudioMixerGroups.MixerGroup_Music;
        }
        if (_renderer != null)
            _renderer.enabled = false;

        UpdateVolume();
        _audioSource.Stop();

        // Subscribing in Awake needs GameEvents.instance to exist already, and OnDestroy removes
        // the handler so the event no longer calls into a destroyed object.
        GameEvents.instance.OnStartPlay += OnStarPlay;
    }
    void OnDestroy()
    {
        GameEvents.instance.OnStartPlay -= OnStarPlay;
    }

    public void UpdateVolume()
    {
        _audioSource.volume = GameData.PlayerOptions.volume.Music * customVolumeFactor;
    }

    public void OnStarPlay()
    {
        if (GameFlags.LevelController != null && GameFlags.LevelController.levelDetails != null)
        {
            if (GameFlags.LevelController.levelDetails.StartPlayingMusic)
            {
                _audioSource.Play();
            }
        }
        
    }
}
