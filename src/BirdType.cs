/// <summary>
/// Lists three bird kinds: a small bird, a fat bird, and a fat evil one.
/// </summary>
public enum BirdType {
	SmallBird,
	FatBird,
	FatAndEvil
}
