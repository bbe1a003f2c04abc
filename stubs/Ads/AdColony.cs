// Stands in for the AdColony SDK: no video ad is ever available.
public static class AdColony
{
	public static bool IsVideoAvailable(string zoneID)
	{
		return false;
	}
}
