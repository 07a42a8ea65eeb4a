/*
 * Counts play time in seconds while started and writes it as mm:ss to a label every frame, also
 * while stopped. TimerReset, SetTime and SetPenalty change the count directly, and Update caps it
 * at 5999.
 */
using UnityEngine;

public class PrsTimerScript : MonoBehaviour {

	public GameObject gobjTimer;
    private float timeFrame;
	private bool isActive;
	/// <summary>
	/// 5999 seconds is 99 minutes 59 seconds, the largest value the two-digit minute field can
	/// show.
	/// </summary>
	private const int limitTime = 5999;

	// Use this for initialization
	void Start () {
		isActive = false;
	}
	
	// Update is called once per frame
	void Update () {
		string time = string.Empty;
		if(isActive){
			timeFrame += Time.deltaTime;
		}

		// A penalty that pushes the total over the cap is clamped here on the next frame.
		if(timeFrame > limitTime){
			timeFrame = limitTime;
		}

		time = GetTimeToString(timeFrame);
		gobjTimer.GetComponent<UILabel>().text = time;
	}

	public void TimerStart()
	{
		isActive = true;
	}

	public void TimerStop()
	{
		isActive = false;
	}

	public void TimerReset()
	{
		timeFrame = 0;
	}
	
	public void SetTime(float setTime)
	{
		timeFrame = setTime;
	}
	
	public float GetTime()
	{
		return timeFrame;
	}
	
	public void SetPenalty(int time)
	{
		timeFrame += time;
	}

	public static string GetTimeToString( float time )
	{
		string timeString = string.Empty;

		// Only whole seconds count: 125.7 becomes 125, which is 2 minutes and 5 seconds, shown as
		// 02:05.
		int num = (int)time / 60;
		timeString += num.ToString("00");
		timeString += ":";
		num = (int)time % 60;
		timeString += num.ToString("00");

		return timeString;
	}

}
