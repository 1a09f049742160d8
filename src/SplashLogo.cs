using UnityEngine;

public class SplashLogo : MonoBehaviour {

	/// <summary>Tempo da splash em segundos</summary>
	public float splashTime = 3f;

	/// <summary>Anotando o tempo inicial da splah</summary>
	private float starttime;

	/// <summary>Anotando o tempo do fim da splah</summary>
	private float endTime;

	/// <summary>Anotando o tempo dintre a splah que a imagem está inteira no display</summary>
	private float timeInPictureEnds;

	/// <summary>Anotando o tempo dintre a splah o final da espera na hora de começar</summary>
	private float timeOutInit;
	
	/// <summary>Descrição da cena que será carregada (colocar "" para ser a próxima , que é a padrão)</summary>
	public string nextSceneName = "SplashGame";
	
	
	/// <summary>Executado uma vez quando o script é instanciado</summary>
	void Awake () {	
		// Keeps the screen from dimming during the logo, as -1 equals SleepTimeout.NeverSleep.
		Screen.sleepTimeout = -1;
		AlnoRo.Screen.Orientation.SetScreenAutoRotate(true);
	}
	
	/// <summary>Executado uma vez quando o objeto é ativado na cena</summary>
	void Start ()
	{			
		StartTimer();
	}
	
	private void StartTimer() {
		// Real time since startup ignores Time.timeScale, so the wait holds even when game time is
		// paused.
		starttime = Time.realtimeSinceStartup;
		endTime = starttime + splashTime;
	}
	
	/// <summary>Executado em todo Frame</summary>
	void Update () {
		// Waits until splashTime seconds have passed; for example a start at 2.0 with splashTime 3
		// loads after 5.0.
		if (starttime > 0 && Time.realtimeSinceStartup > endTime) {
			Application.LoadLevel (nextSceneName);
			// Turned off so the load is asked for only once.
			this.enabled = false;
		}
	}
	
}
