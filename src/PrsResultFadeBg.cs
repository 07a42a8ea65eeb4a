/*
 * Plays the puzzle-clear sequence. Set places the solved picture, attaches a background under it
 * and computes per-unit move and shrink rates. Update then walks mStat from 0 to 7: stars and
 * sound, slide and shrink, white fade-in, character shown, then fade-out and the result window.
 * Apart from the texture load, nothing runs until Set turns mIsActive on. Waits count 60ths of a
 * second, since they drop by Time.deltaTime * 60.
 */
using UnityEngine;

public class PrsResultFadeBg : MonoBehaviour
{
	//演出速度
	const float c_moveTime = 25.0f;
	
	public GameObject gobjFadeObject;
	public GameObject gobjPaintBox;
	public GameObject gobjCharacter;
	public GameObject gobjResultWindow;
	public GameObject gobjEffect;
	public GameObject[] gobjBgObj;
	public GameObject[] gobjOutObjects;
	public GameObject gobjSplashEffect;
	private int mStat;
	private float mWaitCnt;
	private float mScaleCnt;
	private bool mIsActive;
	private Vector3 mMoveSpeed;
	private float mAlphaSpeed;
	private PictBgFade	mPictBgFade;
	private GameObject	mGoPictBgFadeTarget;
	
	//キャラクターテクスチャ読み込みフラグ
	private bool mIsLoadCharaTex;

	void Start ()
	{
		this.gameObject.transform.localPosition = Vector3.zero;
		// Makes Update try to load the character texture on each frame until a texture is
		// returned.
		mIsLoadCharaTex = true;
		gobjCharacter.SetActive (false);
		gobjResultWindow.SetActive (false);
		mGoPictBgFadeTarget = null;
		mPictBgFade = new PictBgFade();
		mIsActive = false;

	}
	
	void Update ()
	{
		//テクスチャ読み込みフラグがTrueなら
		if (mIsLoadCharaTex== true)
		{
			//クリアしたもんだいのキャラIDを取得
			int imageId = PictResData.mondaiData.grpId;
			//キャラクターオブジェクトを表示
			gobjCharacter.SetActive (true);
			//画像を差し替える
			Script_SpriteStudio_Root sprRoot = gobjCharacter.GetComponentInChildren<Script_SpriteStudio_Root>();
			// A null texture leaves the flag set, so the next frame tries again. The character is
			// switched on just before this because GetComponentInChildren skips inactive objects
			// by default.
			Texture2D charaTex = AssetLoader.GetCharaTexture( imageId );
			if( charaTex != null )
			{
				sprRoot.TableMaterial[8].mainTexture = charaTex;
				mIsLoadCharaTex = false;
			}
			//フェード演出終わりによる表示に変更する為非表示に戻す
			gobjCharacter.SetActive (false);
		}
		
		if (false == mIsActive) {
			return;
		}
		
		// The background fade advances on each frame, even while a wait below is counting down.
		mPictBgFade.Update();

		//待機中チェック
		if (0.0f < mWaitCnt) {
			mWaitCnt -= Time.deltaTime * 60.0f;
			return;
		}
		
		switch (mStat) {
		//開始
		case 0:
			gobjEffect.SetActive (true);
			//仮にケアルガする
			gobjCharacter.SetActive (true);
			mStat = 1;
			for(int i = 0; i < gobjOutObjects.Length; i++){
				gobjOutObjects[i].SetActive(false);
			}
			
			mPictBgFade.Start(mGoPictBgFadeTarget);
			// This is about half a second at any frame rate; state 1 plays its sound on the first
			// frame after it.
			mWaitCnt = 30.0f;
			break;
		case 1:
			mStat = 2;
			SoundDrv.PlaySe("se1025");
			break;
		//ケアルガ演出
		case 2:
		{
			//絵を移動
			Vector3 pos = gobjPaintBox.transform.localPosition;
			// The step is capped by the remaining count, so the last frame uses only what is left;
			// at 60 fps, 25.1 units take 25 full steps and one step of 0.1.
			float step = Mathf.Min (Time.deltaTime * 60.0f, mScaleCnt);
			pos.x += mMoveSpeed.x * step;
			pos.y += mMoveSpeed.y * step;
			gobjPaintBox.transform.localPosition = pos;
			//絵を小さく
			Vector3 sca = gobjPaintBox.transform.localScale;
			sca.x -= mAlphaSpeed * step;
			sca.y -= mAlphaSpeed * step;
			gobjPaintBox.transform.localScale = sca;
			//演出カウンタを減らす
			mScaleCnt -= step;
			//演出時間が過ぎたら終了
			if (0.0f >= mScaleCnt) {
				// Scale is snapped to the exact final value, since the extra 0.1 in the count (see Set)
				// overshoots it.
				mStat = 3;
				mWaitCnt = 5.0f;
				mScaleCnt = 0.0f;
				sca.x = 0.285f;
				sca.y = 0.285f;
				if (PictResData.mondaiData.size == 15) {
					sca.x = 0.428f;
					sca.y = 0.428f;
				}
				gobjPaintBox.transform.localScale = sca;
				Vector3 paintPos = gobjPaintBox.transform.localPosition;
				Vector3 pos2 = gobjSplashEffect.transform.localPosition;
				int adjust = 20;
				if (PictResData.mondaiData.size == 15) {
					adjust = 30;
				}
				// Moves the splash effect to the picture's x plus 20, or plus 30 for size 15, and
				// keeps the effect's own depth.
				gobjSplashEffect.transform.localPosition = new Vector3(paintPos.x + adjust, paintPos.y, pos2.z);
			}
		}
			break;
		//絵を拡大して白フェード
		case 3:
			if (0.0f >= mWaitCnt) {
				gobjCharacter.SetActive (true);
				mStat = 4;
				//黒塗分子が残っていたら削除しておく
				for (int i = 0; i < gobjPaintBox.transform.childCount; i++) {
					GameObject child = gobjPaintBox.transform.GetChild(i).gameObject;
					PrsPaintScript paintScript = child.GetComponent<PrsPaintScript>();
					if (paintScript == null) {
						child.SetActive (false);
					}
					else {
						paintScript.SetBreak ();
					}
				}
				gobjFadeObject.SetActive (true);
				gobjFadeObject.GetComponentInChildren<Animation> ().Play ("Mask_White_IN");
			}
			break;
		//白フェード完了してウィンドウ表示
		case 4:
			// Waits for the white fade-in animation to end, then starts a 30-unit wait before
			// state 5.
			if (!gobjFadeObject.GetComponentInChildren<Animation> ().isPlaying) {
				mWaitCnt = 30.0f;
				mStat = 5;
				//星効果終了
				gobjEffect.SetActive (false);
				//モーグリの位置を調整
				gobjCharacter.transform.localPosition = new Vector3 (0.0f, 131.0f, -5.0f);
				SoundDrv.PlaySe("se1026");
			}
				break;
				
				
		case 5:
			//白フェードアウト
			gobjFadeObject.GetComponentInChildren<Animation> ().Play ("Mask_White_OUT");
			//リザルトウィンドウオブジェクト表示
			gobjResultWindow.SetActive (true);
			gobjResultWindow.GetComponent<PrsResultWindow>().Initialize();
			mStat = 6;
			break;
		case 6:
			//演出が終わるまで待つ
			if (!gobjFadeObject.GetComponentInChildren<Animation> ().isPlaying) {
				mStat = 7;
			}
			break;
				
		
		//演出終わり
		case 7:
			break;
		}
	}

	public void Set() {
		mIsActive = true;
		gobjPaintBox.transform.localPosition = new Vector3 (0.0f, 0.0f, -50.0f);
		//黒塗マスを黒くする
		for (int i=0; i < gobjPaintBox.transform.childCount; i++) {
			// Each child needs PrsPaintScript here. The background is attached only after this
			// loop, so it is not among the children.
			GameObject child = gobjPaintBox.transform.GetChild(i).gameObject;
			//batuアウト
			child.GetComponent<PrsPaintScript>().SetBatuOut();
		}
		
		//背景オブジェクトをマスの下に置く
		int bgNo = PictResData.mondaiData.size == 10 ? 0 : 1;
		
		// Size 10 uses background 0, and any other size uses background 1.
		gobjBgObj[bgNo].transform.parent = gobjPaintBox.transform;
		mGoPictBgFadeTarget = gobjBgObj[bgNo];

		//マスの開始位置と終了位置を絵柄の座標から設定する
		int setchipsize = 12;
		int startX = -152;
		int startY = 136;
		float masuscale = 0.285f;

		if (PictResData.mondaiData.size == 15) {
			startX = -120;
			startY =  100;
			setchipsize =  10;
			masuscale = 0.428f; 
		}

		int id = PictResData.mondaiData.id;
		
		// The master data grid position times the chip size gives a pixel offset. For size 10 with
		// PosX 5 and PosY 3, that is 60 and 36, so endpos is (-92, 100), and Y goes down as PosY
		// grows.
		int pictX = MasterData.PictlogicaData[id].PosX * setchipsize;
		int pictY = MasterData.PictlogicaData[id].PosY * setchipsize;
		
		Utility.Log("id:" + id + " x" + pictX + " y" + pictY);
		Vector2 endpos = new Vector2(startX + pictX, startY - pictY);
		
		// The box starts at (0, 0), so dividing by 25 gives the move per unit; the example above
		// moves (-3.68, 4).
		mMoveSpeed.x = endpos.x / c_moveTime;
		mMoveSpeed.y = endpos.y / c_moveTime;
		
		// For size 10 the scale drops by 0.715 / 25 = 0.0286 per unit. Over 25.1 units it ends
		// near 0.282.
		mAlphaSpeed = (1.0f - masuscale) / c_moveTime;

		//演出時間カウンタセット
		mScaleCnt = c_moveTime + 0.1f;
	}

	/// <summary>
	/// 背景フェード管理クラス
	/// </summary>
	private class PictBgFade
	{
		private const float c_timeSec = 0.2f;
		private UISprite[] m_sprites;
		private float m_timeSec;

		/// <summary>
		/// 演出開始
		/// </summary>
		/// <param name="target">対象GameObject</param>
		public void Start( GameObject target ) 
		{
			// A null target leaves m_sprites unchanged, so Update keeps using the earlier list, or
			// nothing if none was set.
			if( target == null )	return;

			m_sprites = target.GetComponentsInChildren<UISprite>();
			m_timeSec = 0;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			if( m_sprites == null )	return;
		
			// This counts real seconds, not 60ths. Alpha falls from 1 to 0 over 0.2 s, so it is
			// 0.5 at 0.1 s. After that, all sprites are deactivated and the list is dropped.
			m_timeSec += Time.deltaTime;
			if( c_timeSec < m_timeSec )
			{
				foreach( UISprite spr in m_sprites )
				{
					spr.gameObject.SetActive( false );
				}
				m_sprites = null;
				return;
			}
			
			float alpha = 1f-(m_timeSec/c_timeSec);
			foreach( UISprite spr in m_sprites )
			{
				spr.alpha = alpha;
			}
		}
	}
}
