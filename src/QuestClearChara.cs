using UnityEngine;

//=============================================================================
// クリア画面のキャラ1人分（経験値とレベルアップ）
//=============================================================================
public class QuestClearChara : MonoBehaviour
{
	public UILabel				textName;
	public UILabel				textLv;
	public UILabel				textExp;		// 次のレベルまで
	public UISprite				sprExpGauge;
	public GameObject			gobjLvUp;
	public GameObject			gobjBonusIcon;
	public GameObject			gobjEffect;
	public GameObject			gobjWeapon;
	public UILabel				textWeaponExp;

	private int					mId;
	private string				mCharaId;
	private int					mLv;
	private int					mExp;
	private int					mLvUpCnt;
	private bool				mIsLvMax;

	// 初期化
	//	exp		獲得した経験値（全員同じ）
	public void Initialize( int id, int exp )
	{
		mId = id;
		mCharaId = GameResData.player[id].id;
		mLvUpCnt = 0;
		mLv = GameResData.player[id].lv;
		mExp = 0;
		mIsLvMax = false;
		if( !string.IsNullOrEmpty( mCharaId ) && MenuCommon.UserUnit.PossData.ContainsKey( mCharaId ) ){
			u_character chara = MenuCommon.UserUnit.PossData[mCharaId];
			mLv = chara.Lv;
			mExp = chara.Exp;
			mIsLvMax = chara.isLimitLv();
		}
		textName.text = GameResData.player[id].name;
		gobjLvUp.SetActive( false );
		gobjBonusIcon.SetActive( false );
		gobjEffect.SetActive( false );
		gobjWeapon.SetActive( QuestResData.questClearData.charaParam[id].weaponExp > 0 );
		UpdateLabel();
	}

	// オリジン（ギルガメッシュ）の武器熟練度表示
	public void InitGilgamesh()
	{
		gobjWeapon.SetActive( true );
		textWeaponExp.text = QuestResData.questClearData.charaParam[mId].weaponExp.ToString();
	}

	// 経験値の加算。レベルが上がったら true
	public bool ExpUpdate( int num )
	{
		if( num <= 0 || mIsLvMax ) return false;
		mExp += num;
		bool isLvUp = false;
		int need = NeedExp();
		while( need > 0 && mExp >= need ){
			mLv++;
			mLvUpCnt++;
			isLvUp = true;
			int lvMax = QuestResData.questClearData.charaParam[mId].lvUpData.Length;
			if( lvMax > 0 && mLvUpCnt >= lvMax ){
				// サーバーで上がったレベルまで
				mIsLvMax = false;
			}
			need = NeedExp();
		}
		if( isLvUp ){
			gobjLvUp.SetActive( true );
			GameResData.player[mId].lv = mLv;
		}
		UpdateLabel();
		return isLvUp;
	}

	// 一度に加算
	public bool ExpUpdateAll( int num )
	{
		return ExpUpdate( num );
	}

	// 武器熟練度の加算（1フレーム1割ずつ）
	public void WeaponExpUpdate()
	{
		int rest = QuestResData.questClearData.charaParam[mId].weaponExp;
		if( rest <= 0 ) return;
		int step = Mathf.Max( 1, rest / 10 );
		QuestResData.questClearData.charaParam[mId].weaponExp = rest - step;
		textWeaponExp.text = ( rest - step ).ToString();
	}

	// 経験値ボーナスのアイコン（twice 2 で2倍）
	public void SetBonusIcon( int twice )
	{
		gobjBonusIcon.SetActive( twice > 1 );
	}

	// レベルアップした時の演出
	public void SetEffect()
	{
		if( mLvUpCnt > 0 ) gobjEffect.SetActive( true );
	}

	// 次のレベルに必要な経験値（合計）
	private int NeedExp()
	{
		if( string.IsNullOrEmpty( mCharaId ) || !MenuCommon.UserUnit.PossData.ContainsKey( mCharaId ) ) return 0;
		return MenuCommon.NeedExp( mCharaId, mLv );
	}

	private void UpdateLabel()
	{
		textLv.text = mLv.ToString();
		int need = NeedExp();
		if( need <= 0 || mIsLvMax ){
			textExp.text = MenuCommon.LvMaxString;
			sprExpGauge.fillAmount = 1f;
			return;
		}
		textExp.text = ( need - mExp ).ToString();
		sprExpGauge.fillAmount = need > 0 ? Mathf.Clamp01( (float)mExp / need ) : 1f;
	}
}
