/// <summary>
/// Part kinds: six vehicle parts numbered 1 to 6, then two more.
/// </summary>
public enum PartType {

	Chassi = 0x01,
	Motor = 0x02,
	Glass = 0X03,
	WheelB = 0x04,
	WheelF = 0x05,
	Escape = 0X06	,
	
	
	Support = 0x65,
	Fence = 0xC9	
	
	
}
