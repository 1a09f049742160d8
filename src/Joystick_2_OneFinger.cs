/*
 * Digital one-finger control drawn as a button texture near the bottom-right corner. Start places
 * a centre point inset by the scaled margins and builds a GUI rectangle of the scaled texture size
 * centred on it. Each Process call measures the touch angle around that centre and gives the pilot
 * one of four commands: drive forward, brake, reverse or turbo forward; with no touch the gear is
 * freed. OnGUI draws the texture while the joystick is visible and the game is not paused.
 */
using UnityEngine;

public class Joystick_2_OneFinger : IJoystick {

	public Texture2D buttonTexture;

	public float 	touchRelativeAngle;

	public float   CenterHorizontalMargin = 20;
	public float   CenterVerticalMargin = 20;

	public float	button1_AngleStart = 45.0f;
	public float	button2_AngleStart = 115.0f;
	public float	button3_AngleStart = 160.0f;
	public float	button4_AngleStart = 270.0f;

	public float	button_Texture_WIDTH_apparent = 100.0f;
	public float	button_Texture_HEIGHT_apparent = 100.0f;

	public Vector2 centerPosition = new Vector2(0, 0);
	public Vector2 touchPosition = new Vector2(0, 0);
	public Vector2 touchRelativePosition = new Vector2(0, 0);

	private Rect imagePosition = new Rect();


	protected override	void Start()
	{
		base.Start ();

		//	Centro dos botoes (no Canto Inferior Direito)

		float centerPositionX = Screen.width  - (this.CenterHorizontalMargin * GUI_BASE.screenFactor.x);
		// The centre's y is measured up from the screen bottom; imageY below flips it into GUI
		// space, whose origin is the top-left.
		float centerPositionY = (this.CenterVerticalMargin * GUI_BASE.screenFactor.y);
		centerPosition = new Vector2(centerPositionX, centerPositionY);

		//	Posicao do Pivo dos Botoes
		float imageX, imageY, imageWIDTH, imageHEIGHT;

		imageHEIGHT = GUI_BASE.screenFactor.y * this.button_Texture_HEIGHT_apparent;
		imageWIDTH  = GUI_BASE.screenFactor.x * this.button_Texture_WIDTH_apparent;

		imageX = centerPosition.x - (imageWIDTH / 2.0f);
		// Example: an 800x480 screen, factor (1,1), margins 20 and a 100 texture give centre
		// (780,20) and a rect at x=730, y=480-(20+50)=410, size 100x100.
		imageY = Screen.height - (centerPosition.y + (imageHEIGHT / 2.0f));

		imagePosition.Set(imageX, imageY, imageWIDTH, imageHEIGHT);

	}//_____________________________________________________________________________________

	public override JoystickID	getJoystickID()
	{
		return JoystickID.JOYSTICK_2_OneFinger_Digital;
	}//_____________________________________________________________________________________

	protected override void	ProcessStandBy()
	{
		throw new UnityEngine.UnityException("Implementar");
	}//_____________________________________________________________________________________


	protected override void	Process()
	{
		if (null != this._pilot)
		{
			// When no touch is reported, the else branch frees the gear instead of repeating the
			// last command.
			if (this.touchPositionGetter.GetTouchPosition(ref touchPosition))
			{
				touchRelativePosition.Set(touchPosition.x - centerPosition.x,
				                          touchPosition.y - centerPosition.y);

				// The bands below assume the four start angles ascend; with the defaults, 130
				// falls in [115,160) and brakes, while 300 gives turbo forward.
				touchRelativeAngle = MyMath.Angle(touchRelativePosition);

				if (touchRelativeAngle >= this.button1_AngleStart){
					if (touchRelativeAngle < this.button2_AngleStart){
						this._pilot.ReleaseBrake ();
						this._pilot.GearOnAhead ();
						this._pilot.Accelerate (1.0f);
					}
					else
						if (touchRelativeAngle < this.button3_AngleStart){
							this._pilot.Brake();
						}
						else
							if (touchRelativeAngle < this.button4_AngleStart){
								this._pilot.ReleaseBrake();
								this._pilot.GearOnReverse();
								this._pilot.Accelerate(1.0f);
							}
							else{
								this._pilot.Turbo();
								this._pilot.ReleaseBrake ();
								this._pilot.GearOnAhead ();
								this._pilot.Accelerate (1.0f);
							}
				}
				else{
					// Angles below button1_AngleStart get the same turbo forward command as angles
					// at or above button4_AngleStart.
					this._pilot.Turbo();
					this._pilot.ReleaseBrake ();
					this._pilot.GearOnAhead ();
					this._pilot.Accelerate (1.0f);
				}
			}
			else{
				this._pilot.GearFree ();
			}

		}//if (null != this._pilot)

	}//_____________________________________________________________________________________


	void	OnGUI()
	{
		// Drawing is skipped while hidden or paused; StretchToFill scales the texture to fill
		// imagePosition.
		if (this.visible){
			if (false == GameFlags.IsPaused){
				GUI.DrawTexture(imagePosition, this.buttonTexture, ScaleMode.StretchToFill);
			}
		}
	}//_____________________________________________________________________________________





}//EOF
