using UnityEngine;

public class SlowTimeAction : ActionGeneric
{

	/// <summary>
	/// Static and shared by every instance in the game, so the alternation runs across all of them.
	/// </summary>
	private static bool skipThisTime = false;
	
	/// <summary>Can skip some times the action. 
	/// Each second time is created, next time is not (because each onther).</summary> 
	public bool skipSomeTimes;

	/// <summary>
	/// Valor normal do escalonamento de tempo
	/// </summary>
	public float timeScale_Normal = 1f;

	/// <summary>
	/// Valor do escalonamento de tempo no momento da explosão
	/// </summary>
	public float targetTimeScale = 1f;

	/// <summary>Atualizar os calculos de sincronismo em quantos pulsos por segundo. Menos, mais econômico, mais, mais preciso</summary>
	public int applyFPS = 50;

	public float fixedDeltaTime_Normal;

	/// <summary>Inchang time specify how much time the game must slow to try emulate the explosions impacts at proper time.</summary>
	public float inChangingTime = 1f;

	/// <summary>The time that game keep the new scale.</summary>
	public float betweenTime = 1f;

	/// <summary>Un change time specify how much time the game must reset to normal speed.</summary>
	public float outChangingTime = 1f;

	private float enteringStartTime, betweenStartTime, endingStargTime;
	private bool isEntering, isBetween, isEnding;

	void Awake ()
	{
		// With skipSomeTimes set, every second instance disables its own GameObject on Awake.
		if (skipSomeTimes) {
			if (skipThisTime) {
				this.gameObject.SetActive (false);
			}
			skipThisTime = !skipThisTime;
		}
	}

	void OnDestroy ()
	{
		// Restores the time scale on destroy so it does not stay slowed; fixedDeltaTime_Normal
		// must be set or physics gets a step of 0.
		this.BackToNormal ();	
	}

	void BackToNormal ()
	{
		Time.timeScale = timeScale_Normal;
		Time.fixedDeltaTime = fixedDeltaTime_Normal;
	}

	void Update ()
	{
		if (isEntering) {
			//if still need to slow down
			if (Time.timeScale > targetTimeScale) { 
				// The real time fraction of inChangingTime, capped at 1, so the slow-down ignores
				// its own scale.
				float factor = Mathf.Min ((Time.realtimeSinceStartup - enteringStartTime) / inChangingTime, 1);
				// Normal 1, target 0.2, factor 0.5 gives 0.6.
				float newTimeScale = timeScale_Normal - (timeScale_Normal - targetTimeScale) * factor;
				newTimeScale = Mathf.Max (newTimeScale, targetTimeScale);
				Time.timeScale = newTimeScale;					
				// Keeps about applyFPS physics steps per scaled second; 0.6/50 gives 0.012.
				Time.fixedDeltaTime = newTimeScale / applyFPS;

			} else {
				SetBetween ();
			}
		} else if (isBetween) {
			//wait between time
			if (Time.realtimeSinceStartup - betweenStartTime >= betweenTime) {				
				EndingEffect ();	
			}
		} else if (isEnding) {
			
			//if need time speed > normal
			if (Time.timeScale < timeScale_Normal) { 
				float factor = Mathf.Min ((Time.realtimeSinceStartup - endingStargTime) / outChangingTime, 1);
				// Mirrors the entering ramp, going from target back up to normal.
				float newTimeScale = targetTimeScale + (timeScale_Normal - targetTimeScale) * factor;
				newTimeScale = Mathf.Min (newTimeScale, timeScale_Normal);

				Time.timeScale = newTimeScale;
				Time.fixedDeltaTime = newTimeScale / applyFPS;

			} else {
				isEntering = false;
				isEnding = false;
				this.enabled = false;
			}
		
		} else {
			// Reached when no phase is active, for example when the component is enabled without
			// Execute.
			isEntering = false;
			isEnding = false;
			this.enabled = false;
		}


	}

	override public void Execute ()
	{
		//if game not in normal scale yet
		if (Time.timeScale != timeScale_Normal) {
			return;
		}
			
		StartingEffect();
	}

	private void StartingEffect() {
		
		enteringStartTime = Time.realtimeSinceStartup;
		endingStargTime = 0;

		isEntering = true;
		isBetween = false;
		isEnding = false;

		// Enabling lets Update drive the phases in order: entering, between, ending.
		this.enabled = true;
	}

	private void SetBetween() {
		isEntering = false;
		isBetween = true;
		isEnding = false;

		betweenStartTime = Time.realtimeSinceStartup;
	}

	private void EndingEffect() {
		enteringStartTime = 0;
		endingStargTime = Time.realtimeSinceStartup;

		isEntering = false;
		isBetween = false;
		isEnding = true;
	}
	
}
