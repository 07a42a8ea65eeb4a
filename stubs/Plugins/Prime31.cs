// A plain stand-in for the Prime31 Android plug-in's local notifications: nothing is scheduled on this device,
// so a schedule answers -1 (no notification) and a cancel does nothing.
namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
		{
			return -1;
		}

		public static void cancelNotification(int notificationId)
		{
		}
	}
}
