// Stand-in for the rooted-device check: this device is not rooted, so the check passes.
public class CheckRoot
{
	private static readonly CheckRoot instance = new CheckRoot();

	public static CheckRoot getSingleton() { return instance; }

	public bool DeviceIsRooted() { return false; }
}
