/*
 * Runs a skill gauge whose logical value and displayed value are kept apart. AddGauge and
 * ResetGauge change mGaugeNum at once, while Update moves mGaugeDisp one step per frame toward it
 * and redraws the sliders through UpdateGauge. Reaching the maximum latches mIsMax, which stops
 * further additions, switches the bar to the brighter memento color and starts the full-gauge
 * effects. Colors and the full effect depend on which memento slots are equipped and on the
 * player's memento type from QuestResData. Initialize must run first, since the other methods read
 * mMemento and the state it prepares.
 */
using UnityEngine;

public class PremiumSkillGauge : MonoBehaviour {

	public GameObject	gobjGauge;					//ゲージ本体
	public GameObject	gobjGaugeTop;				//ゲージの先端部分
	public GameObject	gobjGaugeAnim;				//満タン表示演出用ゲージ
	public GameObject	gobjGaugePoint;				//ゲージ演出用四角
	public GameObject	gobjParticle;				//ゲージ溜まり演出用パーティクル
	public GameObject	gobjFullAnimeMain;			//満タン演出本体
	public GameObject	gobjCosmosIcon;				//コスモスゲージ用アイコン
	public GameObject	gobjGaugeSet;				//全ゲージアイコンと本体
	

	private int		mGaugeDisp;							//表示ゲージ量
	private int		mGaugeNum;							//満タンまでのゲージ
	private int		mGaugeMax;							//ゲージ最大値
	/// <summary>
	/// Counts the frames left before the gauge tip is hidden; Update sets it to 15 on each
	/// displayed increment.
	/// </summary>
	private int		mGaugeTopCnt;						//上部ゲージ表示カウンタ
	/// <summary>
	/// -1 means no full effect is playing. 0 means animation 0 is playing because the player's
	/// memento is equipped, and 1 means animation 2 is playing otherwise.
	/// </summary>
	private int		mPremGaugeState;					//アニメーション再生状態
	private	bool	mIsMax;								//満タンかどうか
	private int[]	mMemento;							//メメントデータ
	private	bool	mIsCosmos;							//コスモスゲージかどうか

	//メメントの色
	private Color		colorPower = new Color( 210.0f/255.0f, 78.0f/255.0f, 0.0f/255.0f);			//メメントカラー橙		燃え上がれ！原初の力
	private Color		colorPowerFull = new Color( 255.0f/255.0f, 121.0f/255.0f, 41.0f/255.0f);		//メメントカラー橙		燃え上がれ！原初の力
	private Color		colorWizdom = new Color(	0.0f/255.0f, 186.0f/255.0f, 40.0f/255.0f); 		//メメントカラー緑		その身に刻み込め！古の知恵を
	private Color		colorWizdomFull = new Color(0.0f/255.0f, 255.0f/255.0f, 55.0f/255.0f);		//メメントカラー緑		その身に刻み込め！古の知恵を
	private Color		colorPrayer = new Color( 218.0f/255.0f, 000.0f/255.0f, 275.0f/255.0f);			//メメントカラー紫		幻影の欠片を集めよ！信心の力
	private Color		colorPrayerFull = new Color(255.0f/255.0f, 109.0f/255.0f, 227.0f/255.0f);	//メメントカラー桃		幻影の欠片を集めよ！信心の力
	private Color		colorDefence = new Color(	255.0f/255.0f, 206.0f/255.0f, 0.0f/255.0f);			//メメントカラー黄		無の境地へ挑め！覚悟の力
	private Color		colorDefenceFull = new Color(255.0f/255.0f, 237.0f/255.0f, 0.0f/255.0f);	//メメントカラー黄		無の境地へ挑め！覚悟の力


	//************************************************
	//	初期化
	//************************************************
	/*
	 *	@brief	初期化処理
	 */
	public void Initialize( int gaugeNow, int gaugeMax, int[] memento, bool isCosmos)
	{
		//ステータス初期化
		mIsCosmos		= isCosmos;
		mGaugeNum		= gaugeNow;
		mGaugeDisp		= 0;
		mGaugeMax		= gaugeMax;
		UpdateGauge();

		//非アクティブ化
		gobjFullAnimeMain.SetActive( false );
		gobjParticle.SetActive( false );

		//その他ステータス設定
		mIsMax			= false;
		mGaugeTopCnt	= 0;
		mPremGaugeState = -1;
		mMemento		= memento;

		//色設定
		SetColor();

		//強制で足してみて問題ないかを見る（先端指示ボタンの表示など）
		AddGauge( 0 );

		//ゲージ最大値が0なら表示しない
		if ( ( mGaugeMax == 0 ) || mIsCosmos ){
			gobjGaugeTop.SetActive( false );
		}

		//コスモスアイコンの非表示化
		gobjCosmosIcon.SetActive( false );

		//コスモスなら表示を切り替えておく
		if ( mIsCosmos ){
			gobjGaugeSet.SetActive( false );
			gobjCosmosIcon.SetActive( true );
		}
	}

	/*
	 *	@brief	初期化処理
	 */
	public void SetCosmos()
	{
		//ステータス初期化
		mIsMax				= false;

		//強制で足してみて問題ないかを見る（先端指示ボタンの表示など）
		AddGauge( 0 );

		//先端ボタン非表示
		gobjGaugeTop.SetActive( false );

		//表示を切り替えておく
		gobjGaugeSet.SetActive( false );
		gobjCosmosIcon.SetActive( true );
	}

	/*
	 *	@brief	色を設定
	 */
	private void SetColor()
	{
		Color	colorNew	= new Color( 0.0f, 0.0f, 0.0f );
		
		//メメント取得
		int		use_memnto	= 0;
		// The player's own memento type wins when that slot is equipped. For example, mMemento
		// {1,1,0,0} with player type 2 skips this branch and takes the next one, giving 1.
		if( mMemento[(int)QuestResData.memento.type] == 1 ){		//プレイヤーのメメントを装備している場合
			use_memnto	= (int)QuestResData.memento.type;
		}else if( ( mMemento[0] == 1 ) && ( mMemento[1] == 1 ) && ( mMemento[2] == 0 ) && ( mMemento[3] == 0 ) ){
			if( (int)QuestResData.memento.type == 0 ){
				use_memnto	= 0;
			}else{
				use_memnto	= 1;
			}
		}else{	//装備しているメメントを取る
			// Otherwise the lowest equipped slot is used, and 0 remains when none is equipped.
			for( int i=0;i<4;i++ ){
				if( mMemento[i] == 1 ){
					use_memnto	= i;
					break;
				}
			}
		}
		
		//メメントから色を取得
		switch( use_memnto ){
		case 0:
			colorNew = ( mIsMax == false ) ? colorPower : colorPowerFull;
			break;
		case 1:
			colorNew = ( mIsMax == false ) ? colorWizdom : colorWizdomFull;
			break;
		case 2:
			colorNew = ( mIsMax == false ) ? colorPrayer : colorPrayerFull;
			break;
		case 3:
			colorNew = ( mIsMax == false ) ? colorDefence : colorDefenceFull;
			break;
		}
		
		//適応
		UISlicedSprite	slicedSprite	= gobjGauge.GetComponent<UISlicedSprite>();
		slicedSprite.color				= colorNew;
		
		//演出リセット
		gobjGaugePoint.SetActive( true );
		UISprite		pointSprite	= gobjGaugePoint.GetComponent<UISprite>();
		pointSprite.spriteName		= "Bat_MeMark_" + use_memnto.ToString( "0" );
		gobjGaugePoint.GetComponent<Animation>().Stop();
		gobjGaugePoint.SetActive( false );
	}

	//************************************************
	//	更新処理
	//************************************************
	/*
	 *	@brief	移動中処理
	 */
	private void Update()
	{
		//先端表示ボタンカウンタがあれば
		if ( mGaugeTopCnt > 0 ){
			//先端表示ボタンを減らす
			mGaugeTopCnt--;
			
			//カウンタが終了したら非表示に
			if ( mGaugeTopCnt == 0 ){
				gobjGaugeTop.SetActive( false );
			}
		}

		//表示と実際の数値が違う場合
		if(mGaugeNum > mGaugeDisp){
			//表示をインクリメント
			mGaugeDisp++;

			//表示ONにして
			gobjGaugeTop.SetActive( true );

			//ゲージ属性の変更
			UpdateGauge();

			//カウンタ値をセットすることで次回更新時にOFFになる
			mGaugeTopCnt = 15;
		}
		else if(mGaugeNum < mGaugeDisp){	//違う場合でincrementしてない場合はデクリメント
			//表示をデクリメント
			mGaugeDisp--;

			//ゲージ属性の変更
			UpdateGauge();
		}
	}


	//************************************************
	//	ゲージ制御
	//************************************************
	/*
	 *	@brief	ゲージ値を取得
	 */
	public int GetGaugeNum()
	{
		return mGaugeNum;
	}
	/*
	 *	@brief	ゲージが満タンかどうかを取得
	 */
	public bool IsGaugeMax()
	{
		return mIsMax;
	}


	/*
	 *	@brief	ゲージの増減
	 */
	public int AddGauge( int addPoint )
	{
		//ゲージ満タンなら返す
		if ( mIsMax == true ){
			// Once full, additions are ignored and the maximum is returned until ResetGauge clears
			// the flag. While the gauge is not full, a negative addPoint lowers the value.
			return mGaugeMax;
		}
		
		//数値を追加する
		mGaugeNum += addPoint;

		//ゲージが満タンを超えたら
		if( mGaugeNum >= mGaugeMax ){
			//満タンフラグをON
			mIsMax = true;
			
			//マックスを超えないように補正
			mGaugeNum = mGaugeMax;

			//ゲージ満タン演出のアクティブ化
			gobjParticle.SetActive( true );
			gobjParticle.GetComponentInChildren<ParticleSystem>().Play();

			//満タン時メメント色に変更
			SetColor();

			//満タンアニメーション再生（アクティブと入れ替えているので再生はできない）
			gobjGaugePoint.SetActive( true );

			//満タン演出の表示
			FullAnimeActive( true );
		}

		//加算後の値を返す
		return mGaugeNum;
	}

	/*
	 *	@brief	ゲージリセット
	 */
	public void ResetGauge( bool isFast = false )
	{
		//ゲージリセット
		mGaugeNum = 0;

		//満タンフラグを戻す
		mIsMax = false;

		//演出が始まっていたら終了
		gobjFullAnimeMain.SetActive( false );

		//表示状態を戻す
		mPremGaugeState = -1;

		//早送りの場合はゲージのアニメが終わるのを待たずに表示値を戦闘値と揃える
		if ( isFast == true ){
			// Without isFast, the display counts down from its current value by one per frame in
			// Update.
			mGaugeDisp = 0;
			UpdateGauge();
		}

		//色をリセット
		SetColor();
	}


	/*
	 *	@brief	ゲージ数更新
	 */
	private void UpdateGauge()
	{
		//最大値レートを取得
		float			barRate		= (float)mGaugeDisp / (float)mGaugeMax;

		//ゲージ最大値が0なら満タン表示にする
		if ( mGaugeMax == 0 ){
			barRate = 1;
			gobjGaugeTop.SetActive( false );
		}

		//メインゲージ
		UISlider	slider			= gobjGauge.GetComponent<UISlider>();
		slider.sliderValue			= barRate;

		//サブゲージ
		slider			= gobjGaugeAnim.GetComponent<UISlider>();
		slider.sliderValue			= barRate;

		//先端ゲージ表示中のみ
		if ( gobjGaugeTop.activeSelf == true ){
			//先端ゲージ
			slider			= gobjGaugeTop.GetComponent<UISlider>();
			slider.sliderValue			= barRate;
		}
	}


	/*
	 *	@brief	装備メメント変更時の処理
	 */
	public void ChangeMemento()
	{
		//コスモスの場合は色の変更無し
		if ( mIsCosmos == true ){
			return;
		}

		//プレイヤーのメメントを取得
		int	playerMemento	= (int)QuestResData.memento.type;

		//メメントが変更された場合
		if ( mMemento[playerMemento] == 1 ){
			//色をセット
			SetColor();

			//ゲージが満杯の場合はアイコン表示
			if ( mIsMax == true ){
				gobjGaugePoint.SetActive( true );
			}
		}

		//表示状態の変更を実施
		FullAnimeActive( true );
	}

	/*
	 *	@brief	満タン演出の変更
	 */
	public void FullAnimeActive( bool active )
	{
		//プレイヤーのメメントを取得
		int	playerMemento	= (int)QuestResData.memento.type;

		//表示アクティブ化
		if ( active == true ){
			//ゲージが満足していなければ処理しない
			if ( mIsMax == false ){
				return;
			}

			//演出再生処理
			Script_SpriteStudio_Root sssRoot = gobjFullAnimeMain.GetComponentInChildren<Script_SpriteStudio_Root>();

			//アクティブ化
			gobjFullAnimeMain.SetActive( true );

			//満タン演出再生
			if ( mMemento[playerMemento] == 1 ){
				//状態が違えば再生
				if ( mPremGaugeState != 0 ){
					sssRoot.AnimationPlay( 0, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue );
				}

				//状態変更
				mPremGaugeState	= 0;

				//メメントアイコンのアニメーションを止める（表示しか使ってない）
				gobjGaugePoint.GetComponent<Animation>().Stop();
			}else{
				//状態が違えば再生
				if ( mPremGaugeState != 1 ){
					sssRoot.AnimationPlay( 2, -1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue );
				}

				//状態変更
				mPremGaugeState	= 1;

				//メメントアイコンのアニメーションさせる（表示だけだが一応アニメーションをつかっておく）
				gobjGaugePoint.GetComponent<Animation>().Play();
			}
		}
	}
}
