/// <summary>
/// Languages of the info screen texts.
/// </summary>
public enum A0029_Language {
	sv,
	de,
	en
}
