/*
 * Scales an effect by the inverse of a named UI camera's orthographic size. It also offsets the
 * effect so that a tracked transform's position appears scaled the same way. The offset is set at
 * Start and, when isUpdate is on, recomputed every frame.
 */
using UnityEngine;

/// <summary>
/// エフェクトに対して、マップ画面との差異を埋める
/// </summary>
public class ParticleScaling : MonoBehaviour {

	public Transform transObject;
	public bool isUpdate = false;

	private float scaleTmp;
	
	private void Start()
	{
		SetScale();
	}

	/// <summary>
	/// 初期化時に、スケール比と座標設定を行う
	/// </summary>
	private void SetScale()
	{
		GameObject cameraObj = GameObject.Find( "UI Root (Picross)/Camera" );
		if( null == cameraObj )
		{
			return;
		}
		float orthographicSize = cameraObj.GetComponent<Camera>().orthographicSize;

		// カメラサイズに合わせたスケーリング
		Vector3 scale = new Vector3( 1/orthographicSize, 1/orthographicSize, 1 );

		// オブジェクトに設定
		gameObject.transform.localScale = scale;
		
		// 座標補正
		if( null != transObject )
		{
			Vector3 pos = transObject.localPosition;
			scaleTmp = 1/orthographicSize;
			pos *= scaleTmp;
			// For example, orthographic size 2 and tracked position (4,0,0) give a scaled position
			// of (2,0,0) and an offset of (-2,0,0).
			gameObject.transform.localPosition = pos - transObject.localPosition;
		}
	}

	private void Update()
	{
		if( false == isUpdate )
			return;

		if( null == transObject )
			return;

		// ズレた分をスケールに合わせて座標補正
		Vector3 pos = transObject.localPosition;
		pos *= scaleTmp;
		gameObject.transform.localPosition = pos - transObject.localPosition;
	}
}
