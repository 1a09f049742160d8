/*
 * Measures elapsed real time with a state pattern. The Chronometer hands every call to a stopped,
 * running or paused state object, and each transition replaces that object. The states read and
 * write the parent's startTime, stopTime and updateTime fields. Update must be called every frame
 * while running. It removes long frame gaps from the total and slows counting under a time scale
 * below 1.
 */
using UnityEngine;

[System.Serializable]
public class Chronometer
{
	/// <summary>
	/// Frame gap, in real seconds, above which the whole gap is treated as a pause and removed from
	/// the elapsed time.
	/// </summary>
	public float updateDelayTolerance = 0.5f;
	
	public interface IState
	{
		void Stop(); 
		void Run(); 
		void Pause();
		float Seconds { get; }
		bool IsRunning();
		bool IsStopped();
		bool IsPaused();
		void Update();
	}
	
	/// <summary>
	/// Starts as stopped. A transition swaps in a new state object instead of changing the current
	/// one.
	/// </summary>
	protected IState state;
	/// <summary>
	/// Real-time origin. While running, Seconds is now minus this value, so moving it forward takes
	/// time off the count.
	/// </summary>
	protected float startTime;
	/// <summary>
	/// Real time of the last Stop or Pause. Together with startTime it freezes Seconds while not
	/// running.
	/// </summary>
	protected float stopTime;
	/// <summary>
	/// Real time of the previous running Update, used to measure the gap between updates.
	/// </summary>
	protected float updateTime;
	protected float currentTime;
	protected float currentUpdateDelay = 0f;
	
	public Chronometer ()
	{
        this.state = new StateStopped(this);
    }
	
	public void Stop()
	{
		this.state.Stop();
	}
	
	public void Run()
	{
		this.state.Run();
	}
	
	public void Pause()
	{
		this.state.Pause();
	}
	
	public float Seconds
	{
		get 
		{
			return this.state.Seconds;
		}
	}
	
	public bool IsRunning()
	{
		return this.state.IsRunning();
	}
	
	public bool IsStopped()
	{
		return this.state.IsStopped();
	}
	
	public bool IsPaused()
	{
		return this.state.IsPaused();
	}
	
	public void Update ()
	{
		this.state.Update();
	}
	#region StateStopped
	public class StateStopped : IState
	{
		private Chronometer _chronometer;
		
		public StateStopped (Chronometer chronometer)		
		{
			this._chronometer = chronometer;
		}
		
		public void Stop()
		{
			// do nothing
		}
		
		/// <summary>
		/// Run from stopped starts again from zero by taking a fresh origin. The earlier stopped
		/// value is lost.
		/// </summary>
		public void Run()
		{			
			this._chronometer.startTime = Time.realtimeSinceStartup;
			this._chronometer.state = new Chronometer.StateRunning(this._chronometer);
		}
		
		public void Pause()
		{
			// do nothing
		}
		
		public void Update ()
		{
			
		}
		
		public float Seconds
		{
			get
			{
				// Before any run both fields are 0, so a new chronometer reports 0.
				return this._chronometer.stopTime - this._chronometer.startTime;
			}
		}
		
		public bool IsRunning()
		{
			return false;
		}
		
		public bool IsStopped()
		{
			return true;
		}
		
		public bool IsPaused()
		{
			return false;
		}
	}
	#endregion
	
	#region StateRunning
	public class StateRunning : IState
	{
		private Chronometer _chronometer;
		
		public StateRunning (Chronometer chronometer)		
		{
			this._chronometer = chronometer;
			// Resets updateTime so the first Update after a start or resume measures no gap
			// against an old frame.
			this._chronometer.currentTime = Time.realtimeSinceStartup;
			chronometer.updateTime = this._chronometer.currentTime; // Initial config
		}
		
		public void Stop()
		{
			this._chronometer.stopTime = Time.realtimeSinceStartup;
			this._chronometer.state = new Chronometer.StateStopped(this._chronometer);
		}
		
		public void Run()
		{
			// do nothing
		}
		
		public void Pause()
		{
			this._chronometer.stopTime = Time.realtimeSinceStartup;
			this._chronometer.state = new Chronometer.StatePaused(this._chronometer);
		}
		
		/// <summary>
		/// Example with tolerance 0.5. A 2 s gap since the last Update adds 2 to startTime, so that
		/// gap is not counted. A 0.1 s gap at timeScale 0.25 moves startTime by 0.075, so Seconds
		/// grows by only 0.025. At timeScale 0, or at 1 and above, small gaps count in full.
		/// </summary>
		public void Update ()
		{
            this._chronometer.currentTime = Time.realtimeSinceStartup;
            this._chronometer.currentUpdateDelay = this._chronometer.currentTime - this._chronometer.updateTime;
            if (this._chronometer.currentUpdateDelay > this._chronometer.updateDelayTolerance) {
                // Se houve uma duração, remove a duração do tempo inicial
                this._chronometer.startTime += this._chronometer.currentUpdateDelay;
           } else if ((Time.timeScale < 1) && Time.timeScale > 0f) {
                // Em execução do tipo "slowing"
                this._chronometer.startTime += this._chronometer.currentUpdateDelay * (1f - Time.timeScale);
            }
            // Must be set after the adjustment, or the next frame would subtract the same gap
            // again.
            this._chronometer.updateTime = this._chronometer.currentTime;
		}
		
		public float Seconds
		{
			get
			{
				// Computed live from real time, so it keeps advancing between Update calls. Gaps
				// and slowdowns are only taken off when Update runs.
				return Time.realtimeSinceStartup - this._chronometer.startTime;
			}
		}
		
		public bool IsRunning()
		{
			return true;
		}
		
		public bool IsStopped()
		{
			return false;
		}
		
		public bool IsPaused()
		{
			return false;
		}
	}
	#endregion
	
	#region StatePaused
	public class StatePaused : IState
	{
		private Chronometer _chronometer;
		public StatePaused (Chronometer chronometer)		
		{
			this._chronometer = chronometer;
		}
		
		/// <summary>
		/// Stop is ignored while paused, so the chronometer has to be resumed before it can be
		/// stopped.
		/// </summary>
		public void Stop()
		{
			// do nothing
		}
		
		public void Run()
		{
			// Keeps the elapsed time by moving the origin. For example, 10 s elapsed and resumed
			// at real time 50 gives startTime 40.
			float elapsedTime = this.Seconds;
			this._chronometer.startTime = Time.realtimeSinceStartup - elapsedTime;
			this._chronometer.state = new Chronometer.StateRunning(this._chronometer);
		}
		
		public void Pause()
		{
			// do nothing
		}
		
		public void Update ()
		{
			
		}
		
		public float Seconds
		{
			get
			{
				// Frozen at the value reached when Pause was called.
				return this._chronometer.stopTime - this._chronometer.startTime;
			}
		}
		
		public bool IsRunning()
		{
			return false;
		}
		
		public bool IsStopped()
		{
			return false;
		}
		
		public bool IsPaused()
		{
			return true;
		}
	}
	#endregion
}
