// A plain stand-in for the push notification service's plug-in (NCMB): the device never registers and no
// notification arrives, so its events are never raised.
using System;

namespace NCMB
{
	public class NCMBPushPayload
	{
	}

	public static class NCMBManager
	{
		/// <summary>Raised when the device registers (null: success, else the reason it failed); never here.</summary>
		public static Action<string> onRegistration;
		/// <summary>Raised when a notification arrives; never here.</summary>
		public static Action<NCMBPushPayload> onNotificationReceived;
	}
}
