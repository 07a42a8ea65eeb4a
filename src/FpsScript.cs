using UnityEngine;

public class FpsScript : MonoBehaviour {
	//計測間隔
	const float INTERVAL = 0.5f;
	// 前回計測した時間
	float oldTime;
	// フレームカウント
	int frame;
	// 1秒あたりのフレーム数
	float frameRate;
	
	/// <summary>
	/// Initializes the <see cref="FpsScript"/> class.
	/// </summary>
	void Start () {
		oldTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
		frame++;
		
		float nowTime = Time.realtimeSinceStartup - oldTime;
		if(nowTime >= INTERVAL){
			// The rate is averaged over at least 0.5 s of real time, so it does not depend on
			// timeScale.
			frameRate = frame / nowTime;
			this.GetComponent<GUIText>().text = "FPS:"+frameRate.ToString("f2");
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}
	}
}
