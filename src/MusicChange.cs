using UnityEngine;

/// <summary> 
/// Esse script deve ficar em uma sonda marcando uma area onde a pode mussar
/// </summary>
public class MusicChange : MonoBehaviour
{
    // Para garantir o que a musica sera alterada apenas uma vez
    bool flagTriggered = false;
    public AudioSource audioSource;
    public CharacterMember whoActivate;
    public bool play;
    public bool pause;
    public bool stop;
    public bool autoDestroy = true;
    [Range(0.5f, 1.5f)]
    public float newPitch = 1.0f;
    [Range(0.0f, 1.5f)]
    public float newVolume = 1.0f;

    // Use this for initialization
    void Start()
    {
        // Same checks as MusicAccelerator; the messages name that class.
        if (whoActivate == null) throw new UnityException("O MusicAccelerator precisa saber quem [whoActivate] ativa o sensor");
        if (audioSource == null) throw new UnityException("O MusicAccelerator precisa saber qual [AudioSource] sera modificado");

        //se tiver render esconder ao rodar
        if (GetComponent<Renderer>() != null)
            GetComponent<Renderer>().enabled = false;
    }

    // Quando algum objeto mostrar sinais de vida alterar a musica
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Runs at most once per instance because flagTriggered is set first.
        if (!flagTriggered && other.gameObject.GetComponent<CharacterMember>() == whoActivate)
        {
            flagTriggered = true;

            //Aplicar mudanca no componente escolhido
            if (audioSource != null)
            {
                audioSource.pitch = newPitch;
                // Scaled by the music option, as MusicPlayerOnPlay does; e.g. 0.8 with music 0.5 gives 0.4.
                audioSource.volume = newVolume * GameData.PlayerOptions.volume.Music;
                // Only one action runs, with stop winning over pause and pause over play.
                if (stop)
                    audioSource.Stop();
                else if (pause)
                    audioSource.Pause();
                else if (play)
                    audioSource.Play();
                // Destroys only when audioSource exists, so without it the object stays.
                if (autoDestroy)
                    Destroy(this.gameObject);
            }   
        }
    }
}
