/*
 * Swaps the picture background between a normal and a fever version each time ChangeBg is called.
 * Each swap plays a transition animation on a separate effect object, and Update hides that object
 * once the animation ends.
 */
using UnityEngine;

/// <summary>
/// ペイント背景制御クラス
/// </summary>
public class PictBgController : MonoBehaviour {
	public GameObject gobjEffect	= null;		// 演出
	public GameObject gobjNormal	= null;		// ノーマル
	public GameObject gobjFever		= null;		// フィーバー

	/// <summary>
	/// 0 means the normal background is showing and 1 means fever. Each ChangeBg call flips it.
	/// </summary>
	private int nowBg = 0;

	void Update()
	{
		if( gobjEffect.activeSelf && 
			!gobjEffect.GetComponentInChildren<Animation>().isPlaying )
		{
			gobjEffect.SetActive( false );
		}
	}
	
	public void ChangeBg()
	{
		gobjEffect.SetActive( true );
		
		gobjEffect.GetComponentInChildren<Animation>().Play( "FeverFade_Pic" );
		
		if( nowBg == 0 )
		{
			gobjNormal.SetActive( false );
			gobjFever.SetActive( true );
			nowBg = 1;
		}
		else
		{
			gobjNormal.SetActive( true );
			gobjFever.SetActive( false );
			nowBg = 0;
		}
	}
}
