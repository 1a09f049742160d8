/*
 * Rearranges the two-handed touch layout for a second player by testing the regions with opposite
 * comparisons. CalcRegions always uses this component's own fractions, though the base SetPilot
 * can still apply a vehicle's custom cuts. With the 1000x600 defaults, accelerate covers x<=400
 * and y>=210.
 */
using UnityEngine;

public class Joystick_1_TwoHands_2P : Joystick_1_TwoHands
{
	protected override void CalcRegions()
	{
		secondRegionStart = Screen.width * region2Start;
		thirdRegionStart = Screen.width * region3Start;
		
		screenHorizontalCut1 = Screen.height * horizontalCut1;
		screenHorizontalCut2 = Screen.height * horizontalCut2;
		screenHorizontalCutBrake = Screen.height * horizontalCutBrake;
	}

	protected override bool IsRegion_Reverse (ref Vector2 touch)
	{
		return touch.x > thirdRegionStart && touch.y >= screenHorizontalCut2;
	}
	
	protected override bool IsRegion_Accelerate (ref Vector2 touch)
	{
		return touch.x <= secondRegionStart && touch.y >= screenHorizontalCut1;
	}
	
	protected override bool IsRegion_Brake (ref Vector2 touch)
	{
		return touch.x <= thirdRegionStart && touch.x > secondRegionStart && touch.y >= screenHorizontalCutBrake;
	}
	
	protected override bool IsRegion_Turbo (ref Vector2 touch)
	{
		return touch.y > screenHorizontalCut1 && touch.y <= screenHorizontalCut2 && touch.x < secondRegionStart;
	}
}
