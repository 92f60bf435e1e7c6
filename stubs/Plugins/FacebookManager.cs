// Stand-in for the social-network plug-in's FacebookManager: the event raised when a login succeeds.
using System;

public static class FacebookManager
{
	public static event Action loginSucceededEvent;

	internal static void RaiseLoginSucceeded()
	{
		Action handlers = loginSucceededEvent;
		if (handlers != null) handlers();
	}
}
