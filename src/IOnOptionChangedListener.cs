/// <summary>
/// Callback told which option control changed, receiving that control itself as argument.
/// </summary>
public interface IOnOptionChangedListener {
	void OnOptionChange(IOptionControl optionChanged);
}
