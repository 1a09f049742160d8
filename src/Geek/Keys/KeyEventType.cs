namespace Geek.Keys
{
	/// <summary>
	/// When a key runs its actions: on the frame it goes down, on every frame it is held, or on the
	/// frame it is released.
	/// </summary>
	public enum KeyEventType
	{
		Down,
		Keep,
		Up
	}
}
