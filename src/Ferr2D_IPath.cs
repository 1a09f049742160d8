/// <summary>
/// Contract for a path that can be built, with a flag requesting full rebuild.
/// </summary>
public interface Ferr2D_IPath {
	void Build(bool aFullRebuild);
}
