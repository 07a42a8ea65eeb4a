/*
 * Keeps a single persistent listener for push-service events. The first instance to wake survives
 * scene loads, and any later instance destroys itself. While enabled, each instance subscribes
 * logging handlers to registration and notification events, and it unsubscribes on disable.
 */
using UnityEngine;

public class NCMBEventListener : MonoBehaviour {
	
	private static bool _isInitialized = false;
	
	void OnEnable()
	{
		NCMB.NCMBManager.onRegistration += OnRegistration;
		NCMB.NCMBManager.onNotificationReceived += OnNotificationReceived;
	}
	
	void OnDisable()
	{
		NCMB.NCMBManager.onRegistration -= OnRegistration;
		NCMB.NCMBManager.onNotificationReceived -= OnNotificationReceived;
	}
	
	//端末登録時呼ばれるコールバック
    private void OnRegistration(string errorMessage)
	{
		// A null message means registration succeeded.
		if(errorMessage == null) {
			Debug.Log("OnRegistrationSucceeded");
		} else {
			Debug.Log ("OnRegistrationFailed:" + errorMessage);
		}
    }

	//通知受信時呼ばれるコールバック
    private void OnNotificationReceived (NCMB.NCMBPushPayload payload)
	{
		Debug.Log ("OnNotificationReceived");
    }
	
	
	public virtual void Awake()
	{
		if (!_isInitialized) {
			_isInitialized = true;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
}
