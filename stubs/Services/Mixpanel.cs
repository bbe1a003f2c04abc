// Stand-in for Mixpanel in-app messages: there is never a message to show.
using System.Collections.Generic;

public static class Mixpanel
{
	public static Dictionary<string, string> CheckInAppNotification() { return null; }
}
