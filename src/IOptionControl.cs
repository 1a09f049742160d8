/// <summary>
/// A selectable option identified by container and key, taking a listener and toggling its sound
/// effects.
/// </summary>
public interface IOptionControl {
	string GetContainerID();
	string GetOptionKey();

	void Select(bool selected);
	bool IsSelected { get; }

	void SetListener(IOnOptionChangedListener listener);
	void EnableSoundEffects(bool flagEnable);
	
}
