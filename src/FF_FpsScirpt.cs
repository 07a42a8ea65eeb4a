/*
 * Shows frames per second on the same object's UILabel, refreshed after each half second or more
 * of real time as the frames counted divided by the time elapsed.
 */
using UnityEngine;


public class FF_FpsScirpt : MonoBehaviour {
	
	private const float INTERVAL = 0.5f;
	
	float oldTime;
	int frame;
	float frameRate;
	
	void Start() {
		oldTime = Time.realtimeSinceStartup;
	}

	void Update () {
		frame++;
		float workTime = Time.realtimeSinceStartup - oldTime;
		if(workTime >= INTERVAL) {
			frameRate = frame / workTime;
			gameObject.GetComponent<UILabel>().text = "FPS:"+ frameRate.ToString("f2");
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}
	}
}
