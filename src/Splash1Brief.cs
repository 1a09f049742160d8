using UnityEngine;

public class Splash1Brief : MonoBehaviour {

	/// <summary>Tempo da splash em segundos</summary>
	private float splashTime = 0.0f;

	/// <summary>Anotando o tempo inicial da splah</summary>
	private float starttime;

	/// <summary>Anotando o tempo do fim da splah</summary>
	private float endTime;

	/// <summary>Anotando o tempo dintre a splah que a imagem está inteira no display</summary>
	private float timeInPictureEnds;

	/// <summary>Anotando o tempo dintre a splah o final da espera na hora de começar</summary>
	private float timeOutInit;
	
	/// <summary>Descrição da cena que será carregada (colocar "" para ser a próxima , que é a padrão)</summary>
	public string nextSceneName = "Splash2Logo";
	
	public float splashTimeiPhone = 4.0f;
	public float splashTimeAndroid = 0.5f;
	public float splashTimeWindowsPhone = 0.5f;
	public float splashTimeStandAlone = 0.5f; //desktop
	public float splashTimeDefault = 0.5f;
	
	void Awake () {	
		// Screen.SleepTimeout.NeverSleep is -1, so the display stays awake while the splash waits.
		Screen.sleepTimeout = -1;
		AlnoRo.Screen.Orientation.SetScreenAutoRotate(true);
		// Read in Awake so the timer started in Start already uses the value picked for this
		// platform.
		splashTime = GetSplashTimeForThisPlatform ();
	}
	
	void Start ()
	{		
		StartTimer();
	}
	
	private void OnLevelWasLoaded(int index)
	{
	}
			
	/// <summary>
	/// Only Android, WP8, iPhone and Windows desktop get their own field; every other platform,
	/// macOS and the editor included, uses splashTimeDefault.
	/// </summary>
	private float GetSplashTimeForThisPlatform() {
		
		switch (Application.platform) {
		case RuntimePlatform.Android:
			return splashTimeAndroid;
		case RuntimePlatform.WP8Player:
			return splashTimeWindowsPhone;
		case RuntimePlatform.IPhonePlayer:
			return splashTimeiPhone;
		case RuntimePlatform.WindowsPlayer:
			return splashTimeStandAlone;
		default:
			return splashTimeDefault;
		}
				
	}
	
	private void StartTimer() {
		// Measured in unscaled real time, so a Time.timeScale of 0 left by an earlier scene does
		// not stall the splash.
		starttime = Time.realtimeSinceStartup;
		endTime = starttime + splashTime;
	}
	
	void Update () {
		// starttime stays 0 until StartTimer runs, so this keeps a load from firing before Start.
		if (starttime > 0 && Time.realtimeSinceStartup > endTime) {
			Application.LoadLevel (nextSceneName);
			// Disabling stops Update from asking for the load again on the frames before the scene
			// switches.
			this.enabled = false;
		}
	}
	
}
