/*
 * Turns screen touches into driving commands for a two-handed touch layout and draws its buttons.
 * Start sets the phase filter and pixel region cuts and switches drawing on; SetPilot then fetches
 * the vehicle info and motor status, and the vehicle's custom buttons may replace rects, textures
 * and cuts. Before driving, ProcessStandBy watches the first touch. After that,
 * Transform_Inputs_Into_Commands maps each active touch to accelerate, brake, reverse or turbo and
 * sends the rest to a scene raycast. The IsRegion_ tests are virtual so a subclass can rearrange
 * the layout, and OnGUI draws through a delegate that pausing swaps out.
 */
#pragma warning disable 429
using UnityEngine;
using System.Collections.Generic;
using System;
using TelleVia.Entities.Joystick;

/*
 * Joystick usado pelo sistema Android
 */
public class Joystick_1_TwoHands : IJoystick
{
	/// <summary>
	/// Button rectangles as authored; with no custom buttons, CalculateRectangles converts each
	/// through CalculateProporcional into slot 0 of the matching fixed array.
	/// </summary>
	public Rect apparentButtonReverse;
	public Rect apparentButtonBrake;
	public Rect apparentButtonAccelerate;
	public Rect apparentButtonTurbo;
	/// <summary>
	/// Passed to every GUI.DrawTexture call when drawing the buttons.
	/// </summary>
	public ScaleMode scaleMode = ScaleMode.StretchToFill;	
	/// <summary>
	/// Area where touches that hit no driving button are raycast into the scene;
	/// CalculateRectangles converts it into sceneTouchableFixed.
	/// </summary>
	public Rect sceneTouchableApparent = new Rect(50,50,700, 380);

	/////////////////////////////////////////////////////////////////
	// TEXTURES
	public Texture2D[] textureReverse;
	/// <summary>
	/// Each texture array is indexed like the fixed rect arrays, 0 idle and 1 pressed, so it needs
	/// two entries; custom vehicle textures overwrite these slots and do not resize the array.
	/// </summary>
	public Texture2D[] textureBrake;
	public Texture2D[] textureAccelerate;
	public Texture2D[] textureTurbo;

	/////////////////////////////////////////////////////////////////
	// POSIÇÃO DOS BOTOES
	private Rect[] fixedButtonReverse = new Rect[2];	// 0 parado ; 1 tocado
	private Rect[] fixedButtonBrake = new Rect[2];
		
	private Rect[] fixedButtonAccelerate = new Rect[2];
	private Rect[] fixedButtonTurbo = new Rect[2];

	/// <summary>
	/// Stays a 1x1 rect until CalculateRectangles replaces it, so before then almost no touch
	/// passes the scene check.
	/// </summary>
	private Rect sceneTouchableFixed = new Rect (0,0,1,1);

	/////////////////////////////////////////////////////////////////
	// REGIÕES
	protected float secondRegionStart;
	/// <summary>
	/// secondRegionStart and this are x boundaries in pixels: a fraction times Screen.width.
	/// </summary>
	protected float thirdRegionStart;

	/// <summary>
	/// y boundaries in pixels, a fraction times Screen.height; the region tests compare touch y
	/// directly against them.
	/// </summary>
	public float screenHorizontalCut1;
	public float screenHorizontalCut2;
	public float screenHorizontalCutBrake;

	/// <summary>
	/// Default fractions, used when the vehicle has no custom buttons. On a 1000x600 screen they
	/// put x splits at 400 and 600 and y cuts at 210 (cut1), 360 (cut2) and 120 (brake).
	/// </summary>
	public float region2Start = 0.4f;
	public float region3Start = 0.6f;
	public float horizontalCut1 = 0.35f;
	public float horizontalCut2 = 0.6f;
	public float horizontalCutBrake = 0.2f;

	/// <summary>
	/// Fetched in Start; ProcessStandBy and Transform_Inputs_Into_Commands read touches through it,
	/// so they depend on Start having run.
	/// </summary>
	protected ITouchPositionGetter touchPositionGetter;
	/// <summary>
	/// This frame's slot for each button, used to pick both the rect and the texture when drawing.
	/// </summary>
	private int indexTextureReverse;
	private int indexTextureBrake;
	private int indexTextureAccelerate;
	private int indexTextureTurbo;
	private IVehicleInfo vehicleInfo;
	private bool wasBreaking;

	private Vector2 touchPosition1 = new Vector2(0.0f, 0.0f);
	private Vector2 touchPosition2 = new Vector2(0.0f, 0.0f);
	private Vector2 checkingTouch;
	/// <summary>
	/// When true, any touch starts driving in ProcessStandBy, not only a touch on the reverse,
	/// brake or accelerate regions.
	/// </summary>
	public bool	AnyTouchToBegin;
	/// <summary>
	/// Phases handed to getAllTouches as the filter; Ended and Canceled are not in the set.
	/// </summary>
	private HashSet<TouchPhase> phaseFiltering = new HashSet<TouchPhase> ();
	/// <summary>
	/// Reused list that getAllTouches refills each frame.
	/// </summary>
	private List<TouchInfo> currentTouches = new List<TouchInfo>();
	/////////////////////////////////////////////////////////////////
	// VISIBILIDADE
	public bool reverseVisible = true;
	public Color reverseColor = Color.white;
	public bool brakeVisible=true;
	public Color brakeColor = Color.white;
	public bool acceleratorVisible=true;
	public Color accelerateColor = Color.white;
	public bool turboVisible = true;
	public Color turboColor = Color.white;

	/// <summary>
	/// Given to CalculateProporcional_KeepCenter to build each pressed rect (slot 1) from its idle
	/// rect (slot 0).
	/// </summary>
	public float sizeFactorWhenActive = 1.1f;

	/// <summary>
	/// What OnGUI runs: OnGUI_Activated while playing, DoNothing while paused.
	/// </summary>
	private Action OnGUI_Current;
	private enum RegionEnum
	{
		None			= 0,
		Region1_Reverse	= 1,
		Region2_Brake	= 2,
		Region3_Accelerate	= 3
	};

	// Use this for initialization
	protected override void Start ()
	{
		// If SetPilot has not run yet, vehicleInfo is null and CalcRegions uses the default
		// fractions; ObtainVehicleInfoFromPilot later replaces the cuts when custom buttons exist.
		base.Start ();
		touchPositionGetter = TouchFunctions.getTouchPositionGetter();
		phaseFiltering.Add (TouchPhase.Began);
		phaseFiltering.Add (TouchPhase.Moved);
		phaseFiltering.Add (TouchPhase.Stationary);	
		CalcRegions();
		float width_config = Screen.width;
		float width_now = Screen.currentResolution.width;
		SetFunctionsInitialState ();
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	//*********************************************
	protected override  void CalculateRectangles ()
	{
		GameData.Tracer.Write ("Joystick_1_TwoHands.CalculateRectangles()");
		// An exception is logged and swallowed: rects assigned before it keep their new values,
		// and the rest keep their old ones.
		try
		{

			// With custom buttons, only buttons whose enable flag is set are changed. A visible
			// one gets both rects and up to two textures; a hidden one only clears its visible
			// flag. A disabled one keeps whatever rects it already had and does not fall back to
			// the apparent rects.
			if((vehicleInfo != null) && (vehicleInfo.CustomButtons != null))
			{
				
				VehicleCustomButtons c = vehicleInfo.CustomButtons;
				if( c.customReverse.enable )
				{
					if(c.customReverse.visible)
					{
						fixedButtonReverse [0] = CalculateProporcional (c.customReverse.apparentButtonRect);
						fixedButtonReverse [1] = CalculateProporcional_KeepCenter (ref fixedButtonReverse [0], sizeFactorWhenActive);
						// Textures fill slots 0 and 1 in order: a one-texture list changes only
						// the idle image, and an empty list keeps both.
						if(c.customReverse.textures.Count>0)
						{
							textureReverse[0] = c.customReverse.textures[0];
							if(c.customReverse.textures.Count>1)
							{
								textureReverse[1] = c.customReverse.textures[1];
							}
						}
					}
					else
					{
						// Hiding only stops the drawing: OnGUI_Activated skips the button, but its
						// touch region still responds because regions come from the cuts, not the
						// rects.
						reverseVisible = false;
					}
				}

				if( c.customBrake.enable )
				{
					if(c.customBrake.visible)
					{
						fixedButtonBrake [0] = CalculateProporcional (c.customBrake.apparentButtonRect);
						fixedButtonBrake [1] = CalculateProporcional_KeepCenter (ref fixedButtonBrake [0], sizeFactorWhenActive);
						if(c.customBrake.textures.Count>0)
						{
							textureBrake[0] = c.customBrake.textures[0];
							if(c.customBrake.textures.Count>1)
							{
								textureBrake[1] = c.customBrake.textures[1];
							}
						}
					}
					else
					{
						brakeVisible = false;
					}
				}

				if( c.customAccelerator.enable )
				{
					if(c.customAccelerator.visible)
					{
						fixedButtonAccelerate [0] = CalculateProporcional (c.customAccelerator.apparentButtonRect);
						fixedButtonAccelerate [1] = CalculateProporcional_KeepCenter (ref fixedButtonAccelerate [0], sizeFactorWhenActive);
						if(c.customAccelerator.textures.Count>0)
						{
							textureAccelerate[0] = c.customAccelerator.textures[0];
							if(c.customAccelerator.textures.Count>1)
							{
								textureAccelerate[1] = c.customAccelerator.textures[1];
							}
						}
					}
					else
					{
						acceleratorVisible = false;
					}
				}

				if( c.customTurbo.enable )
				{
					if(c.customTurbo.visible)
					{
						fixedButtonTurbo [0] = CalculateProporcional (c.customTurbo.apparentButtonRect);
						fixedButtonTurbo [1] = CalculateProporcional_KeepCenter (ref fixedButtonTurbo [0], sizeFactorWhenActive);
						if(c.customTurbo.textures.Count>0)
						{
							textureTurbo[0] = c.customTurbo.textures[0];
							if(c.customTurbo.textures.Count>1)
							{
								textureTurbo[1] = c.customTurbo.textures[1];
							}
						}
					}
					else
					{
						turboVisible = false;
					}
				}




			}
			else
			{
				fixedButtonReverse [0] = CalculateProporcional (apparentButtonReverse);
				fixedButtonBrake [0] = CalculateProporcional (apparentButtonBrake);
				fixedButtonAccelerate [0] = CalculateProporcional (apparentButtonAccelerate);
				fixedButtonTurbo [0] = CalculateProporcional (apparentButtonTurbo);

				fixedButtonReverse [1] = CalculateProporcional_KeepCenter (ref fixedButtonReverse [0], sizeFactorWhenActive);
				fixedButtonBrake [1] = CalculateProporcional_KeepCenter (ref fixedButtonBrake [0], sizeFactorWhenActive);
				fixedButtonAccelerate [1] = CalculateProporcional_KeepCenter (ref fixedButtonAccelerate [0], sizeFactorWhenActive);
				fixedButtonTurbo [1] = CalculateProporcional_KeepCenter (ref fixedButtonTurbo [0], sizeFactorWhenActive);
			}

			// The scene area is recomputed on both paths.
			sceneTouchableFixed = CalculateProporcional_KeepCenter (ref sceneTouchableApparent,true);
		}
		catch(System.Exception e)
		{
			GameData.Tracer.Write ("Joystick_1_TwoHands.CalculateRectangles() Erro: " + e.Message);
		}
	}

	//*********************************************
	protected virtual void CalcRegions()
	{
		// Custom fractions come from the vehicle's VehicleCustomButtons; otherwise this
		// component's own region and cut fields are used.
		if ((vehicleInfo != null) && (null != vehicleInfo.CustomButtons)) 
		{
			Debug.Log ("CalcRegions() CUSTOM");
			VehicleCustomButtons c = vehicleInfo.CustomButtons;
			secondRegionStart = Screen.width * c.region2Start;
			thirdRegionStart = Screen.width * c.region3Start;
			
			screenHorizontalCut1 = Screen.height * c.horizontalCut1;
			screenHorizontalCut2 = Screen.height * c.horizontalCut2;
			screenHorizontalCutBrake = Screen.height * c.horizontalCutBrake;
		} 
		else 
		{
			Debug.Log ("CalcRegions() PADRAO");
			secondRegionStart = Screen.width * region2Start;
			thirdRegionStart = Screen.width * region3Start;
			
			screenHorizontalCut1 = Screen.height * horizontalCut1;
			screenHorizontalCut2 = Screen.height * horizontalCut2;
			screenHorizontalCutBrake = Screen.height * horizontalCutBrake;
		}
	}

	//*********************************************
	public override JoystickID getJoystickID()
	{
		return JoystickID.JOYSTICK_1_TouchScreen_TwoHands;
	}

	protected override void OnPauseGame()
	{
		base.OnPauseGame ();
		// Drawing stops while paused; OnResumeGame restores it through SetFunctionsInitialState.
		OnGUI_Current = DoNothing;
	}

	protected override void OnResumeGame()
	{
		base.OnResumeGame ();
		SetFunctionsInitialState ();
	}

	private void SetFunctionsInitialState()
	{
		OnGUI_Current = OnGUI_Activated;
	}

	/// <summary>
	/// After the base stores the pilot, this pulls in the vehicle info so custom buttons and the
	/// motor status are ready for input and drawing.
	/// </summary>
	public override void SetPilot(Pilot pilot)
	{
		base.SetPilot (pilot);
		ObtainVehicleInfoFromPilot ();
	}

	/// <summary>
	/// Checked for turbo availability in Transform_Inputs_Into_Commands and for drawing the turbo
	/// button; it is not assigned when the pilot returns no vehicle info.
	/// </summary>
	private IMotorStatus currentMotorStatus;
	/// <summary>
	/// Obtem as informações do veículo que esta associado ao mesmo pilo que do joystick
	/// </summary>
	private void ObtainVehicleInfoFromPilot ()
	{
		Debug.Log ("ObtainVehicleInfoFromPilot()");
		// A null vehicleInfo leaves rects, textures, cuts and motor status as they were.
		vehicleInfo = _pilot.getVehicleInfo ();
		if (vehicleInfo != null) 
		{
			currentMotorStatus = vehicleInfo.getMotorStatusReference();

			if(vehicleInfo.CustomButtons != null)
			{
				VehicleCustomButtons c = vehicleInfo.CustomButtons;
				if( c.customReverse.enable )
				{
					if(c.customReverse.visible)
					{
						fixedButtonReverse [0] = CalculateProporcional (c.customReverse.apparentButtonRect);
						fixedButtonReverse [1] = CalculateProporcional_KeepCenter (ref fixedButtonReverse [0], sizeFactorWhenActive);
						if(c.customReverse.textures.Count>0)
						{
							textureReverse[0] = c.customReverse.textures[0];
							if(c.customReverse.textures.Count>1)
							{
								textureReverse[1] = c.customReverse.textures[1];
							}
						}
					}
					else
					{
						reverseVisible = false;
					}
				}
				
				if( c.customBrake.enable )
				{
					if(c.customBrake.visible)
					{
						fixedButtonBrake [0] = CalculateProporcional (c.customBrake.apparentButtonRect);
						fixedButtonBrake [1] = CalculateProporcional_KeepCenter (ref fixedButtonBrake [0], sizeFactorWhenActive);
						if(c.customBrake.textures.Count>0)
						{
							textureBrake[0] = c.customBrake.textures[0];
							if(c.customBrake.textures.Count>1)
							{
								textureBrake[1] = c.customBrake.textures[1];
							}
						}
					}
					else
					{
						brakeVisible = false;
					}
				}
				
				if( c.customAccelerator.enable )
				{
					if(c.customAccelerator.visible)
					{
						fixedButtonAccelerate [0] = CalculateProporcional (c.customAccelerator.apparentButtonRect);
						fixedButtonAccelerate [1] = CalculateProporcional_KeepCenter (ref fixedButtonAccelerate [0], sizeFactorWhenActive);
						if(c.customAccelerator.textures.Count>0)
						{
							textureAccelerate[0] = c.customAccelerator.textures[0];
							if(c.customAccelerator.textures.Count>1)
							{
								textureAccelerate[1] = c.customAccelerator.textures[1];
							}
						}
					}
					else
					{
						acceleratorVisible = false;
					}
				}
				
				if( c.customTurbo.enable )
				{
					if(c.customTurbo.visible)
					{
						fixedButtonTurbo [0] = CalculateProporcional (c.customTurbo.apparentButtonRect);
						fixedButtonTurbo [1] = CalculateProporcional_KeepCenter (ref fixedButtonTurbo [0], sizeFactorWhenActive);
						if(c.customTurbo.textures.Count>0)
						{
							textureTurbo[0] = c.customTurbo.textures[0];
							if(c.customTurbo.textures.Count>1)
							{
								textureTurbo[1] = c.customTurbo.textures[1];
							}
						}
					}
					else
					{
						turboVisible = false;
					}
				}

				// Unlike CalculateRectangles, this also recomputes the pixel cuts from the custom
				// fractions, replacing what CalcRegions set, including in subclasses that override
				// CalcRegions.
				secondRegionStart = Screen.width * c.region2Start;
				thirdRegionStart = Screen.width * c.region3Start;
				
				screenHorizontalCut1 = Screen.height * c.horizontalCut1;
				screenHorizontalCut2 = Screen.height * c.horizontalCut2;
				screenHorizontalCutBrake = Screen.height * c.horizontalCutBrake;
			}
		}
	}

	protected override void ProcessStandBy()
	{ 
		if (null != _pilot) 
		{
			bool beginToDrive = false;
			// Only the touch at index 0 is checked while waiting.
			bool gotOneTouch = touchPositionGetter.GetTouchPosition(ref touchPosition1, 0);

			// All buttons draw idle while waiting to start.
			indexTextureReverse = 0;
			indexTextureBrake = 0;
			indexTextureAccelerate = 0;
			indexTextureTurbo = 0;

			if(gotOneTouch)
			{
				// The turbo region does not start driving. Example with the 1000x600 defaults: a
				// touch at (700,100) has x>=600 and y<=210, so it is in the accelerate region and
				// driving begins.
				if (AnyTouchToBegin || 
				    IsRegion_Reverse (ref touchPosition1) ||
				    IsRegion_Brake (ref touchPosition1) ||
				    IsRegion_Accelerate (ref touchPosition1)) {
					beginToDrive = true;
				}
			}
			if(beginToDrive)
			{
				ProcessJoystickUsed();
				Enable();
			} 
		}
	}

	protected override void Transform_Inputs_Into_Commands ()
	{ 
		if (null != _pilot) 
		{
			// Fills currentTouches with this frame's touches in the filtered phases.
			touchPositionGetter.getAllTouches (ref currentTouches, phaseFiltering);
			if(playerNumber == PlayerNumber.Player2)
			{ _pilot = _pilot; }
			// The turbo index is not reset here; OnGUI_Activated sets it from the motor status.
			indexTextureReverse = 0;
			indexTextureBrake = 0;
			indexTextureAccelerate = 0;
			foreach (TouchInfo ti in currentTouches)
			{
				Vector2 pos = ti.position;
				bool isReverseOrBrakeOrAccelerated = false;

				// Each touch sets at most one of accelerate, brake and reverse, tried in that
				// order, and skips a flag that is already set. A second finger on the accelerate
				// region therefore sets nothing and goes on to the scene check.
				if(!command.Accelerator && IsRegion_Accelerate(ref pos))
				{
					command.Accelerator = isReverseOrBrakeOrAccelerated = true;
				}
				else if(!command.Brake && IsRegion_Brake(ref pos))
				{
					command.Brake = isReverseOrBrakeOrAccelerated = true;
				}
				else if(!command.Reverse && IsRegion_Reverse(ref pos))
				{
					command.Reverse = isReverseOrBrakeOrAccelerated = true;
				}
				
				
				// && binds tighter than ||, so a touch turns turbo on only in the turbo region and
				// only while the motor has charges or time left; once true it stays true for the
				// rest of the loop. The next line makes turbo force the accelerator on.
				command.Turbo = command.Turbo || IsRegion_Turbo(ref pos) && (currentMotorStatus!=null && (currentMotorStatus.TurboCount>0 || currentMotorStatus.TurboTimeLeft>0));
				command.Accelerator = command.Accelerator || command.Turbo;

				// Touches on the turbo region or on no region are tried against the scene.
				if(!isReverseOrBrakeOrAccelerated)
				{
					VerifyTouchInScene (ti);
				}
			}


			// Touch input is on or off, so acceleration is always full.
			command.accelerationFactor = 1f;
			indexTextureAccelerate = (command.Accelerator) ? 1:0;
			// The brake image stays idle while holdBrakeTillPlayersReady is set, even when brake
			// is pressed.
			indexTextureBrake = (holdBrakeTillPlayersReady) ? 0:((command.Brake) ? 1:0);
			indexTextureReverse = (command.Reverse) ? 1:0;

			// Accelerate and reverse pressed together become a brake. The texture indices are set
			// above this, so both buttons still draw pressed.
			if (command.Accelerator && command.Reverse) 
			{
				command.Reverse = false;
				command.Brake = true;
			}
		}
	}
	
	/// <summary>
	/// Touch y is compared directly with the cuts. With the 1000x600 defaults: reverse is x&lt;400
	/// and y&lt;210, accelerate x&gt;=600 and y&lt;=210, brake 400&lt;=x&lt;600 and y&lt;120, and
	/// turbo x&gt;=600 and 210&lt;y&lt;=360.
	/// </summary>
	protected virtual bool IsRegion_Reverse (ref Vector2 touch)
	{
		return touch.x < secondRegionStart && touch.y < screenHorizontalCut1;
	}

	protected virtual bool IsRegion_Accelerate (ref Vector2 touch)
	{
		return touch.x >= thirdRegionStart && touch.y <= screenHorizontalCut1;
	}

	protected virtual bool IsRegion_Brake (ref Vector2 touch)
	{
		return touch.x >= secondRegionStart && touch.x < thirdRegionStart && touch.y < screenHorizontalCutBrake;
	}

	protected virtual bool IsRegion_Turbo (ref Vector2 touch)
	{
		return touch.y > screenHorizontalCut1 && touch.y <= screenHorizontalCut2 && touch.x >= thirdRegionStart;
	}

	/// <summary>
	/// Buffer for the flipped position, reset with Set on each call.
	/// </summary>
	private Vector2 posInvertY = new Vector2 (0, 0);
	/// <summary>
	/// Verifica se o toque esta no Raycast da cena para fazer algo
	/// </summary>
	/// <returns><c>true</c>, if touch in scene was verifyed, <c>false</c> otherwise.</returns>
	/// <param name="touchInfo">Touch info.</param>
	private bool VerifyTouchInScene(TouchInfo touchInfo)
	{
		bool valid = false;
		// GUI rectangles measure y from the top, so y is flipped against Screen.height before the
		// Contains test; the raycast below uses the unflipped position.
		posInvertY.Set (touchInfo.position.x, Screen.height-touchInfo.position.y);
		if (sceneTouchableFixed.Contains (posInvertY)) 
		{
			// Valid means the touch lies inside the scene area, whether or not the raycast hits
			// anything.
			valid = true;
			Vector2 posAux = touchInfo.position;
			GameObject gO = EVRERA.Physics3D.Raycast.Do (playerCamera, ref posAux);
			if (gO != null) 
			{

				TouchableObject tO = TouchableObject.Get (gO);
				if (null != tO) 
				{
					// The touch is tagged with this joystick's player before it is handed to the
					// touched object.
					touchInfo.playerNumber = playerNumber;
					tO.Touching(touchInfo);	
				}
			}
		}
		return valid;
	}

	#region GUI
	void OnGUI () 
	{
		// Runs the current delegate, so pausing turns drawing off without a flag check here.
		OnGUI_Current ();
	}

	void OnGUI_Activated ()
	{
		// Nothing is drawn until the joystick is visible and the pilot has a vehicle.
		if ( (visible) && (null != _pilot.vehicle) )
		{
			if(reverseVisible)
			{GUI.color = reverseColor;
			GUI.DrawTexture (fixedButtonReverse[indexTextureReverse], textureReverse[indexTextureReverse], scaleMode);}

			if(brakeVisible)
			{GUI.color = brakeColor;
			GUI.DrawTexture (fixedButtonBrake[indexTextureBrake], textureBrake[indexTextureBrake], scaleMode);}

			if(acceleratorVisible)
			{GUI.color = accelerateColor;
			GUI.DrawTexture (fixedButtonAccelerate[indexTextureAccelerate], textureAccelerate[indexTextureAccelerate], scaleMode);}

			if(turboVisible && currentMotorStatus!= null && currentMotorStatus.IsBroken == false)
			{
				// The turbo button always uses the idle rect, and its texture slot is 1 while
				// turbo time remains. It is not drawn when there is no motor status, when the
				// motor is broken, or when there are no charges and no time left.
				indexTextureTurbo = (currentMotorStatus.TurboTimeLeft> 0)? 1:0;
				if( currentMotorStatus.TurboCount > 0 || indexTextureTurbo==1)
				{
					GUI.color = turboColor;
					GUI.DrawTexture (fixedButtonTurbo[0], textureTurbo[indexTextureTurbo], scaleMode);
				}
			}

			// Resets the tint so later GUI drawing is not coloured.
			GUI.color = Color.white;
		}
	}
	#endregion
}
