using System.Globalization;
using UnityEngine;
using Xunit;

// What a user of the painting app does in its tests: taps and drags at world points, seen through the camera where
// it is now, and the way into the painter.
static class PaintUser
{
	public static StrokeRendererMain Strokes { get { return Camera.main.GetComponent<StrokeRendererMain>(); } }
	public static GameObject Find(string name) { return GameObject.Find(name); }

	// the pixel of a world point for the camera where it is now
	public static string At(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
	}

	// a tap at a world point, then seconds pass
	public static void Tap(float x, float y, float wait)
	{
		Program.Command("press " + At(x, y));
		Program.Command("release " + At(x, y));
		Driver.Wait(wait);
	}

	// from the menu: the pippi pack, then its first background paper (top left); the painter starts with the pencil
	public static void OpenPainter()
	{
		Tap(-80f, 40f, 1.5f);
		Tap(-80f, 45f, 2f);
		Assert.Equal(Main.PAINT, Camera.main.GetComponent<Main>().currentState);
	}
}
