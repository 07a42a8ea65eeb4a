/*
 * Turns a held press into repeated messages. OnPress and OnDrag update the press state, and
 * LateUpdate counts frames while the press lasts. After longtapFrame frames, LateUpdate sends
 * touchContinueCallMethod to touchContinueCallReceiver once, then sends it again every
 * longtapContinueFrame frames. A large enough drag cancels the hold, and releasing ends repeat
 * mode.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour
{
	private bool isPressing;
	private bool isPressingContinue;

	public int longtapFrame = 30;
	public int longtapContinueFrame = 5;
	public float touchCancellDistance = 10f;
	
	public GameObject touchBeginCallReceiver;
	public string touchBeginCallMethod = string.Empty;
	
	public GameObject touchContinueCallReceiver;
	public string touchContinueCallMethod = string.Empty;
	
	int tapCounter = 0;
	
	/// <summary>
	/// Static, so it is shared by every instance of this component.
	/// </summary>
	static bool isEnabled;
	
	void Awake()
	{
		isEnabled = true;
	}
	
	void LateUpdate()
	{
		if( isEnabled )
		{
			if( isPressing )
			{
				tapCounter++;
				if( !isPressingContinue )
				{
					// With the defaults, the first message goes out on the 30th held frame. The
					// counter then restarts, so later messages go out on frames 35, 40, and so on.
					if( tapCounter >= longtapFrame )
					{
						isPressingContinue = true;
						tapCounter = 0;
						if( touchContinueCallReceiver != null && !string.IsNullOrEmpty(touchContinueCallMethod) )
						{
							touchContinueCallReceiver.SendMessage( touchContinueCallMethod , null, SendMessageOptions.DontRequireReceiver );
						}
					}
				}
				else
				if( tapCounter >= longtapContinueFrame )
				{
					tapCounter = 0;
					if( touchContinueCallReceiver != null && !string.IsNullOrEmpty(touchContinueCallMethod) )
					{
						touchContinueCallReceiver.SendMessage( touchContinueCallMethod , null, SendMessageOptions.DontRequireReceiver );
					}
				}
			}
			else
			{
				// Not pressing resets the count, so a later press starts the long-tap wait over
				// from zero.
				tapCounter = 0;
			}
		}
	}
	
	void OnPress( bool isPressed )
	{
		isPressing = isPressed;
		if( !isPressed )
		{
			isPressingContinue = false;
		}
	}
	
	void OnDrag( Vector2 delta )
	{
		// Only the delta of a single drag callback is compared, not the total distance since the
		// press began.
		if( delta.magnitude >= touchCancellDistance )
		{
			Utility.Log( "move dist:" + delta.magnitude );
			this.tapCounter = 0;
			this.isPressing = false;
			this.isPressingContinue = false;
		}
	}
	
	void OnEnable()
	{
		this.tapCounter = 0;
		isEnabled = true;
		this.isPressing = false;
		this.isPressingContinue = false;
	}
}
