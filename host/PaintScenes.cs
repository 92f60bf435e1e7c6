// The paint program's scenes, as its scene files would hold them: placeholders with just what the scripts look up.
public static class PaintScenes
{
	// registers the scenes and returns the name of the first one; null while the program has none
	public static string Register()
	{
		return null;
	}
}
