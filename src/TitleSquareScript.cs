using UnityEngine;

/// <summary>
/// Shows for dispTime seconds, then starts the assigned fade tween.
/// </summary>
public class TitleSquareScript : MonoBehaviour {

	// 表示時間(秒)
	public float	dispTime;

	// カウント
	private float	count;
	// alpha
	public TweenAlpha	alpha;


	// Use this for initialization
	void	Start () {
		count	= 0.0f;
	}
	
	// Update is called once per frame
	void	Update () {
		// Once the fade has started, counting stops.
		if (alpha.enabled != false)		return;

		// カウント
		count	+= Time.deltaTime;
		if (count >= dispTime) {
			alpha.enabled	= true;
		}
	}

	// 削除
	void	DestroyThis() {
		Destroy(gameObject);
	}
}
