// A plain stand-in for the game's native (device) plug-in that hands over the link the app was opened with: here
// the app is never opened through a link, so there is no URL to copy.
public static class PictlogicaPlugins
{
	/// <summary>The launch link copied by copyUrlScheme; null when there is none.</summary>
	public static string Url { get; private set; }

	public static void copyUrlScheme()
	{
		Url = null;
	}

	public static void deleteUrlScheme()
	{
		Url = null;
	}
}
