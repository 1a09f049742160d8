using UnityEngine;

/// <summary> 
/// Esse script deve ficar em uma sonda marcando uma area onde a musica deve acelerar
/// </summary>
public class MusicAccelerator : MonoBehaviour {
    // Para garantir o que a musica sera alterada apenas uma vez
    bool flagTriggered = false;
	/// <summary>
	/// Pitch is changed only once, on the first entry of whoActivate.
	/// </summary>
	public AudioSource audioSource;
    public CharacterMember whoActivate;
	[Range(0.5f, 1.5f)]
	public float newPitch = 1.0f;

	// Use this for initialization
	void Start () {
		// Missing references throw at Start so a misconfigured sensor fails early.
		if (whoActivate == null) throw new UnityException("O MusicAccelerator precisa saber quem [whoActivate] ativa o sensor");
		if (audioSource == null) throw new UnityException("O MusicAccelerator precisa saber qual [AudioSource] sera modificado");

        //se tiver render esconder ao rodar
        if (GetComponent<Renderer>() != null)
            GetComponent<Renderer>().enabled = false;
    }

    // Quando algum objeto mostrar sinais de vida acelerar a musica
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matches only when the entering object itself carries the CharacterMember, not a child or
        // parent of it.
        if (!flagTriggered && other.gameObject.GetComponent<CharacterMember>() == whoActivate)
        {
            flagTriggered = true;

            //Aplicar mudanca no componente escolhido
            if (audioSource != null)
                audioSource.pitch = newPitch;
        }
    }
}
