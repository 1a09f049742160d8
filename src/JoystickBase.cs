/*
 * Base joystick holding the pilot and a start delay; Start records real time, and Update switches
 * active on once waitToStart seconds have passed.
 */
using UnityEngine;


public class JoystickBase : MonoBehaviour
{
	public	Pilot	 	pilot;
	public	float		waitToStart;

	private	float		timeStart;
	private	bool		_active;
	#region Properties
	protected bool active
	{
		get
		{
			return this._active;
		}
	}//_______________________________________________________
	#endregion


	#region Methods
	protected	virtual	void Start()
	{
		this.timeStart = Time.realtimeSinceStartup;
	}//_____________________________________________________________________________________

	protected	virtual	void Update()
	{
		if (false == this._active)
		{

			// Checked only while inactive, so it stays true once set; realtimeSinceStartup ignores
			// timeScale, e.g. waitToStart 2 means just over 2 real seconds.
			this._active = (Time.realtimeSinceStartup - this.timeStart) > this.waitToStart;

		}//if

	}//_____________________________________________________________________________________
	#endregion

}//EOF
