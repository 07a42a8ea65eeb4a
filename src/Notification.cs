/*
 * Schedules or cancels local notifications per notification type and stores each scheduled id in
 * the saved option data, so the notification can be cancelled later. Scheduling returns -1 without
 * saving when no type is given or push notifications are off. Only Android calls the plugin;
 * whatever num holds afterwards is saved into that type's slot.
 */
using UnityEngine;

public class Notification {

	public static int SetScheduleNotification( long secondsFromNow, string title, string subtitle, string tickerText, UserData.Option.NotificationType type = UserData.Option.NotificationType.Max )
	{
		int num = -1;

		if( type == UserData.Option.NotificationType.Max )
		{
			return num;
		}
		if( MenuCommon.Option.PushNotification == false )
		{
			return num;
		}

		if(Application.platform == RuntimePlatform.Android) {
			
			num = Prime31.EtceteraAndroid.scheduleNotification( secondsFromNow, title, subtitle, tickerText, string.Empty, "small_icon", string.Empty, -1 );

		}else if(Application.platform == RuntimePlatform.IPhonePlayer) {

		}

		MenuCommon.Option.NotificationIDs[(int)type] = num;
		MenuCommon.SaveOption();
		return num;
	}


	public static void CancelScheduleNotification( UserData.Option.NotificationType type = UserData.Option.NotificationType.Max )
	{
		if(Application.platform == RuntimePlatform.Android) {
			
			// Passing Max, which is the default, cancels every stored id instead of one type's id.
			if( type == UserData.Option.NotificationType.Max ) {
				foreach( int num in MenuCommon.Option.NotificationIDs ) {
					Prime31.EtceteraAndroid.cancelNotification( num );
				}
			}else {
				Prime31.EtceteraAndroid.cancelNotification( MenuCommon.Option.NotificationIDs[(int)type] );
			}

		}else if(Application.platform == RuntimePlatform.IPhonePlayer) {

		}
	}
}
