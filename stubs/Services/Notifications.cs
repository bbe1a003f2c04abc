// Stand-in for the device's local (push) notifications: nothing is shown.
public class Notifications
{
	private static readonly Notifications instance = new Notifications();

	public static Notifications getSingleton() { return instance; }

	public void SetNotification(int id, string title, string appName, string message, int delaySeconds) { }

	public void CancelNotification(int id) { }
}
