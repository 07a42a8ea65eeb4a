/*
 * Drives a black fade mask. SetInAnime resets the mask sprite to full size and plays the IN clip,
 * and SetOutAnime plays the OUT clip and marks the mask as leaving. Update deactivates the object
 * once that OUT clip has finished. SetLowMask and SetMsgWindow only resize the sprite, so they can
 * be called before or after a fade.
 */
using UnityEngine;

public class BlackMask : MonoBehaviour {
	//固有値
	private Vector3	mFullPosition		= new Vector3( 0, -419, 0 );
	private Vector3	mFullScale			= new Vector3( 720, 670, 0 );

	private Vector3	mLowPosition		= new Vector3( 0, -252, 0 );
	private Vector3	mLowScale			= new Vector3( 720, 502, 0 );

	private Vector3	mMsgPosition		= new Vector3( 0, -409, 0 );
	private Vector3	mMsgScale			= new Vector3( 600, 400, 0 );

	//現在状態
	private bool	isOut;				//OUTアニメが再生されたか


	//************************************************
	//	更新
	//************************************************
	void Update () {
		//OUTアニメが再生していて、
		//アニメが再生停止していたら自分は非アクティブにする
		if ( isOut == true ){
			Animation	animation	= this.gameObject.GetComponentInChildren<Animation>();
			if ( animation.isPlaying == false ){
				this.gameObject.SetActive( false );
				isOut		= false;
			}
		}
	}


	//************************************************
	//	演出制御
	//************************************************
	/*
	 * @brief	フェードが表示されているかどうか
	 */
	public bool IsIn()
	{
		return !isOut;
	}

	/*
	 * @brief	フェードイン演出設定
	 */
	public void SetInAnime()
	{
		//サイズ調整
		UISprite	sprite	= this.gameObject.GetComponentInChildren<UISprite>();
        if ( sprite != null )
        {
			sprite.transform.localPosition	= mFullPosition;
			sprite.transform.localScale		= mFullScale;
		}
		SetAnimation( "IN" );
		isOut = false;
	}
	
	/*
	 * @brief	フェードアウト演出設定
	 */
	public void SetOutAnime()
	{
		SetAnimation( "OUT" );
		isOut = true;
	}

	/*
	 * @brief	フェードサイズ設定
	 */
	public void SetLowMask()
	{
		UISprite	sprite	= this.gameObject.GetComponentInChildren<UISprite>();
        if ( sprite == null )
        {
			return;
		}
		sprite.transform.localPosition	= mLowPosition;
		sprite.transform.localScale		= mLowScale;
	}

	/*
	 * @brief	フェード演出の再生
	 */
	private void SetAnimation( string inout )
	{
		// The object is activated before the clip is played because animations do not run on
		// inactive objects. The clip name becomes CharaTapFade_IN or CharaTapFade_OUT.
		this.gameObject.SetActive( true );
		Animation	animation	= this.gameObject.GetComponentInChildren<Animation>();
		animation.Play( "CharaTapFade_" + inout );
	}

	/*
	 * @brief	ランクメッセージ用のサイズに変更	
	 */
	public void SetMsgWindow()
	{
		UISprite	sprite	= this.gameObject.GetComponentInChildren<UISprite>();
        if ( sprite == null )
        {
			return;
		}
		sprite.transform.localPosition		= mMsgPosition;
		sprite.transform.localScale			= mMsgScale;

	}
}
