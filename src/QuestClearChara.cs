/*
 * Animates one party member's experience on the quest clear screen. Initialize rebuilds the
 * pre-quest experience and level from the owned unit data, ExpUpdate then adds experience in
 * pieces while recomputing the level and counting level-ups, and UpdateLabel redraws level,
 * remaining experience and gauge after each change. WeaponExpUpdate separately counts down the
 * weapon proficiency stored in QuestResData.
 */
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
			// クリアAPIで加算済みの経験値から、クエスト前の経験値に戻して数え上げる（上限レベルでは加算されていない）
			u_character chara = MenuCommon.UserUnit.PossData[mCharaId];
			int limitLv = chara.getUnitData().LimitLv;
			mIsLvMax = GameResData.player[id].lv >= limitLv;
			// Below the cap, e.g. 1500 stored minus 300 gained minus a 100 bonus starts the count
			// at 1100; the result is never below 0.
			mExp = mIsLvMax ? chara.Exp : Mathf.Max( 0, chara.Exp - exp - QuestResData.dropData.bonusExp[id] );
			// The starting level comes from that rebuilt experience, replacing the level read from
			// GameResData.
			mLv = MenuCommon.calcLv( chara.getExpID(), mExp, limitLv );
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
		// Returns false without any change for zero or negative amounts, at the level cap, or when
		// the unit is not in the owned data.
		if( num <= 0 || mIsLvMax || string.IsNullOrEmpty( mCharaId ) || !MenuCommon.UserUnit.PossData.ContainsKey( mCharaId ) ) return false;
		mExp += num;
		u_character chara = MenuCommon.UserUnit.PossData[mCharaId];
		int lv = MenuCommon.calcLv( chara.getExpID(), mExp, chara.getUnitData().LimitLv );
		bool isLvUp = lv > mLv;
		// Several levels can be gained in one call, so the whole difference is added to the count
		// SetEffect checks.
		mLvUpCnt += lv - mLv;
		mLv = lv;
		mIsLvMax = mLv >= chara.getUnitData().LimitLv;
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
		// Each call removes a tenth of what is left, at least 1, and writes the rest back into
		// QuestResData: 25 becomes 23, and anything below 20 drops by 1.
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

	private void UpdateLabel()
	{
		textLv.text = mLv.ToString();
		int need = 0;
		int rest = 0;
		if( !string.IsNullOrEmpty( mCharaId ) && MenuCommon.UserUnit.PossData.ContainsKey( mCharaId ) ){
			// 今のレベルから次のレベルまでの経験値と、その残り
			need = MenuCommon.NeedExp( mCharaId, mLv );
			rest = MenuCommon.RestExp( MenuCommon.UserUnit.PossData[mCharaId].getMasterID(), mExp );
		}
		// With no requirement for the next level or at the cap, the label shows the max-level text
		// and a full gauge.
		if( need <= 0 || mIsLvMax ){
			textExp.text = MenuCommon.LvMaxString;
			sprExpGauge.fillAmount = 1f;
			return;
		}
		textExp.text = rest.ToString();
		// The gauge shows progress through the current level: need 200 with 50 left fills 0.75.
		sprExpGauge.fillAmount = Mathf.Clamp01( (float)( need - rest ) / need );
	}
}
