// Stand-in for the device's local (push) notifications: nothing is shown; what is scheduled or cancelled is recorded.
using System.Collections.Generic;

public class Notifications
{
	private static readonly Notifications instance = new Notifications();

	// Pending notifications by id, and the ids cancelled, in order.
	public readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();
	public readonly List<int> Cancelled = new List<int>();

	public static Notifications getSingleton() { return instance; }

	public void SetNotification(int id, string title, string appName, string message, int delaySeconds)
	{
		Scheduled[id] = appName + ": " + title + " - " + message + " (in " + delaySeconds + " s)";
	}

	public void CancelNotification(int id)
	{
		Scheduled.Remove(id);
		Cancelled.Add(id);
	}
}
