using UnityEngine;

public class Utils
{
	public static float DefaultDPI = 320f;
	private static float nativeDPI;
	private static int nativeWidth;
	private static int nativeHeight;
	private static float scale;
	private static string suffix;
	
	static Utils()
	{
		nativeWidth = Screen.width;
		nativeHeight = Screen.height;
		// Linear fit on screen height only, e.g. 320 px gives 0.602 and 768 px gives 1.14; width
		// never enters it.
		scale = 0.0012f * Screen.height + 0.2178f;
		
		// See Unity docs for resolution-dependent resource loading:
		// http://unity3d.com/support/documentation/Manual/Resolution%20Dependent%20Resources.html
		
		if ((NativeWidth >= 2048) || (NativeHeight >= 1536))
		{
			// The branches are checked widest first, so a screen matching either dimension of a
			// tier takes that tier's suffix; every tier from 800x480 up to below 2048x1536 shares
			// "-hd".
			suffix = "-hd2";
		}
		else if ((NativeWidth >= 1920) || (NativeHeight >= 1200))
		{
			// 1920x1200 -- full HD
			suffix = "-hd";
		}
		else if ((NativeWidth >= 1280) || (NativeHeight >= 800))
		{
			// 1280x800 -- 16:10 HD
			suffix = "-hd";
		}
		else if ((NativeWidth >= 1024) || (NativeHeight >= 768))
		{
			// 1024x768 -- iPad non-retina
			suffix = "-hd";
		}
		else if ((NativeWidth >= 960) || (NativeHeight >= 640))
		{
			// 960x640 -- iPhone 4
			suffix = "-hd";
		}
		else if ((NativeWidth >= 800) || (NativeHeight >= 480))
		{
			// 800x480 -- Motorola Droid
			suffix = "-hd";
		}
		else if ((NativeWidth >= 480) || (NativeHeight >= 320))
		{
			// 480x320 -- iPhone 3G/3GS
			// 320x480 -- like above but defaults to portrait
			suffix = string.Empty;
		}
		else
		{
			// just in case
			suffix = string.Empty;
		}
	}
	
	/// <summary>
	/// The native DPI of the current device's screen, or DefaultDPI if it can't be determined.
	/// </summary>
	public static float NativeDPI
	{
		get
		{
			// Zero marks "not yet read", so the device DPI is looked up once and cached; a device
			// reporting 0 falls back to DefaultDPI.
			if (nativeDPI == 0f)
			{
				nativeDPI = (Screen.dpi == 0f) ? DefaultDPI : Screen.dpi;
			}
			return nativeDPI;
		}
	}
	
	/// <summary>
	/// The width of the current device's screen.
	/// </summary>
	public static int NativeWidth
	{
		get
		{
			return nativeWidth;
		}
	}
	
	/// <summary>
	/// The height of the current device's screen.
	/// </summary>
	public static int NativeHeight
	{
		get
		{
			return nativeHeight;
		}
	}
	
	/// <summary>
	/// Recommended scaling factor for GUIText fonts and GUITexture images.
	/// </summary>
	public static float Scale
	{
		get
		{
			return scale;
		}
	}
	
	/// <summary>
	/// Wrapper around Resources.Load that appends the suffix for resolution-dependent resources.
	/// </summary>
	/// <param name="path">a path to the resource without any suffix</param>
	/// <returns>a Texture2D object, or null if load was unsuccessful</returns>
	public static Texture2D LoadTexture(string path)
	{
		// The suffix chosen at startup is appended, so "ui/button" on a 1024x768 screen loads
		// "ui/button-hd"; a missing asset or one of another type yields null.
		return Resources.Load(path + suffix, typeof(Texture2D)) as Texture2D;
	}
	
	/// <summary>
	/// Casts from the screen to determine whether a given position is hitting a GameObject.
	/// </summary>
	/// <param name="obj">an object to test for raycast hits</param>
	/// <param name="vecPosition">a point on the screen, or fingerPos from OnFingerUp() etc.</param>
	/// <returns>true if the object was hit, false otherwise</returns>
	public static bool RaycastHits(Transform obj, Vector2 vecPosition)
	{
		// Casts through the prioritised camera, as PickObject does; Camera.current is set only while
		// a camera renders. With no enabled camera it returns false.
		Camera cameraObj = CurrentCamera();
		if (cameraObj)
		{
			var ray = cameraObj.ScreenPointToRay(vecPosition);
			// RaycastAll is used so the object counts as hit even when something nearer lies in
			// front of it; hits beyond 1000 units are ignored.
			var hits = Physics.RaycastAll(ray, 1000.0f);
			foreach (RaycastHit hit in hits)
			{
				if (hit.transform == obj)
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Allows translation from screen coordinates (futureTouchPt) to world coordinates for drawing in the world
	/// This sets the world position (magic number is based on z position of the "plane" the 3d objects are drawn on)
	/// IMPORTANT: Assumes the camera does not move around, like in Track 3 Or if it does it moves around 
	/// keeping the same angle.
	/// </summary>
	/// <param name="screenPos">a point on the screen, or fingerPos from OnFingerUp() etc.</param>
	/// <returns></returns>
	public static Vector3 GetWorldPos(Vector2 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		
		// Solves origin.z + t * direction.z = 0, so the point returned lies on the z = 0 plane; a
		// ray parallel to that plane divides by zero.
		float t = -ray.origin.z / ray.direction.z; // calculate distance from camera to z:0
		
		// t is the position to a given z:0.  y and x will need to set.
		return ray.GetPoint(t);
		
	}
	
	/// <summary>
	/// Casts from the screen position to find the GameObject that was hit.
	/// </summary>
	/// <param name="screenPos">a point on the screen, or fingerPos from OnFingerUp() etc.</param>
	/// <returns>the GameObject that was hit, or null if none</returns>
	public static GameObject PickObject(Vector2 screenPos)
	{
		// Uses the prioritised camera rather than Camera.current, so picking works outside
		// rendering; with no enabled camera it returns null.
		Camera cameraObj = CurrentCamera();
		if (cameraObj)
		{
			var ray = cameraObj.ScreenPointToRay(screenPos);
			
			RaycastHit hit;
			// Only the nearest collider is reported, unlike RaycastHits.
			if (Physics.Raycast(ray, out hit))
			{
				return hit.collider.gameObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Casts from the screen position to find the GameObject that was hit AND the position on its mesh it was hit in.
	/// </summary>
	/// <param name="screenPos">a point on the screen, or fingerPos from OnFingerUp() etc.</param>
	/// <param name="localHitPosition">Variable that will receive the local hit position of the returned GameObject</param>
	/// <returns>the GameObject that was hit, or null if none</returns>
	public static GameObject PickObject(Vector2 screenPos, ref Vector3 localHitPosition)
	{
		Camera cameraObj = CurrentCamera();
		if (cameraObj)
		{
			var ray = cameraObj.ScreenPointToRay(screenPos);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				// Solve for the local hit position
				localHitPosition = hit.collider.transform.worldToLocalMatrix.MultiplyPoint(hit.point);
				return hit.collider.gameObject;
				
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gets the more important camera currently active. Basically used to cast behind things in the first person player view.
	/// </summary>
	/// <returns>The active camera, given some priority.</returns>
	public static Camera CurrentCamera()
	{
		// Priority order is first person, then third person, then fixed; the first one that exists
		// and is enabled wins.
		if (CameraController.FirstPersonCamera && CameraController.FirstPersonCamera.enabled)
		{
			return CameraController.FirstPersonCamera;
		}
		if (CameraController.ThirdPersonCamera && CameraController.ThirdPersonCamera.enabled)
		{
			return CameraController.ThirdPersonCamera;
		}
		if (CameraController.FixedCamera && CameraController.FixedCamera.enabled)
		{
			return CameraController.FixedCamera;
		}
		return null;
	}
	
	public static float ClampAngle(float a, float min, float max)
	{
		while (max < min) max += 360;
		
		while (a > max) a -= 360;
		while (a < min) a += 360;
		
		// Still above max means the angle falls in the gap outside the range; it snaps to max if
		// within 180 degrees of the range middle, otherwise to min.
		if (a > max)
		{
			if ((a - (max + min) * 0.5f) < 180f)
			{
				return max;
			}
			else
				return (min);
			
		}
		return a;
	}
	
	// Unity would have you believe you can't modify the GUI directly anymore.
	// Also, having a respect for resolution means you never have some 300 pixel measurements.
	
	public static Vector2 ScaleScreenUnits(Vector2 input)
	{
		// Screen works differently in Unity 3.0:
		// http://unity3d.com/support/documentation/Components/class-GUITexture.html
		
		Vector2 scaleVec = new Vector2(
			640.0f / Screen.width,
			480.0f / Screen.height);
		
		// Maps pixel sizes to a 640x480 reference, e.g. 320 px wide on a 1280-wide screen becomes
		// 160.
		return Vector2.Scale(input, scaleVec);
	}
	
	public static void SetAlpha(ref GameObject go, float alpha)
	{
		Color c = go.guiTexture.color;
		c.a = alpha;
		go.guiTexture.color = c;
	}

    public static Rect ScaleRect(Rect rect, float scale)
    {
        return new Rect(rect.x*scale, rect.y*scale, rect.width*scale, rect.height*scale);
    }
	
	/// <summary>
	/// Calculates the distance between two 0 to 1 numbers defining a cycle. (like the percent distance along a closed spline)
	/// </summary>
	/// <returns>The distance between them</returns>
	public static double TimeDistance(float timeA, float timeB)
	{
		// Forward distance from B to A around a 0..1 cycle: 0.2 and 0.9 gives (1 - 0.9) + 0.2 =
		// 0.3.
		double diff = (timeA - timeB);
		
		if (diff < 0)
		{
			diff = (1-timeB)+timeA;
		}
		
		return diff;
	}
}
