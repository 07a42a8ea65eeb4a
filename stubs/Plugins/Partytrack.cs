// A plain stand-in for the Partytrack ad-tracking plug-in: nothing is tracked.
public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
	}
}
