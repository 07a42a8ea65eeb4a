/*
 * Moves a label leftwards from a fixed start by actMoveSpeed units each frame. Once the offset
 * passes the label width plus 200 plus a scroll length, the label restarts. The scroll length is
 * the screen width times the camera's orthographic size. New text also restarts it.
 */
using UnityEngine;

public class ScrollActivity : MonoBehaviour
{
	
	public float actMoveSpeed = 1.5f;
	public UILabel actLabel;
	readonly Vector3 ActBasePosition = new Vector3(375, 2, -11);
	float actOffset;
	float scrollLength;
	int finishCount;
	
	void Awake ()
	{
		float orthographicSize = GameResData.cameraOrthographicSize;
		// Zero means no cached size. The code then reads the Camera object's size, or uses 1 if
		// that object or its camera component is missing.
		if (orthographicSize == 0f) {
			GameObject cameraObject = GameObject.Find ("Camera");
			if (cameraObject == null) {
				orthographicSize = 1;
			} else {
				Camera camera = cameraObject.GetComponent <Camera> ();
				if (camera == null) {
					orthographicSize = 1;
				} else {
					orthographicSize = camera.orthographicSize;
				}
			}
		}

		float screenWidth = Screen.width * orthographicSize;
		scrollLength = screenWidth;

		resetAction ();
	}

	void Update ()
	{

		// Width is recomputed each frame, so a text change that alters the label's size moves the
		// restart point at once.
		float actLabelWidth = actLabel.relativeSize.x * actLabel.transform.localScale.x;
		
		// The step is per frame, not per second. For example, with a width of 300 and a scroll
		// length of 800 the limit is 1300, which at 1.5 per frame takes about 867 frames before
		// the reset.
		if (actOffset < actLabelWidth + 200 + scrollLength) {
			actOffset += actMoveSpeed;
		} else {
			resetAction ();
		}
		
		Vector3 actPosition = ActBasePosition;
		actPosition.x -= actOffset;
		actLabel.transform.localPosition = actPosition;
	}

	public void resetAction ()
	{
		actOffset = 0f;
		actLabel.transform.localPosition = ActBasePosition;
	}

	public void updateActivityText (string text)
	{
		actLabel.text = text;
		resetAction ();
	}
}
