/// <summary>
/// Progress of a level.
/// </summary>
public enum A0029_LevelStatus {
	Locked,
	Unlocked,
	Solved
}
