/*
 * Fills one learning-progress row for a u_gilgamesh mastery. When the row is selected, it opens
 * the party menu's weapon mastery material screen for that mastery. Initialize shows the row and
 * sets the icon, title, percentage and gauge from Mastery.Lerning against the master LerningMax.
 * selectItem stores a new u_gilgamesh built from the kept Mastery in
 * WeaponMasteryTop.SelectMastery, then changes menus.
 */
using UnityEngine;

public class WeaponMasteryRecipe_Lerning : MonoBehaviour
{
    //----------------------------------------------------
	//
	//----------------------------------------------------
	public UISprite    Icon;
	public UILabel    Title;
	public UILabel    LerningRate;
	public SimpleGauge    Gauge;
	//--------------------------------------------------------------------------
	private u_gilgamesh Mastery;
    //----------------------------------------------------
	//
	//----------------------------------------------------
	private void Awake() {
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	public void Initialize(u_gilgamesh mastery)
	{
        //ギルガメッシュマスター情報
        Mastery = mastery;
        //表示状態
        gameObject.SetActive(true);
        // アイコン
        Icon.spriteName = string.Format("Menu_ArmsNotOpen_{0:D2}", Mastery.Weapon);
        // タイトル
        Title.text = string.Format("【{0}】カテゴリの習得", Define.WeaponTypeStr [Mastery.Weapon]);
        // 習得率
        float lerningRate = (float)Mastery.Lerning / (float)MasterData.GilgameshDefineData.LerningMax; 
        // For example, Lerning 37 with LerningMax 200 gives 0.185. The label shows 18.5, while the
        // gauge receives the unscaled 0.185.
        float lerningRatePercent = lerningRate * 100.0f;
        LerningRate.text = string.Format("{0:F1}", lerningRatePercent);
        // 習得ゲージ
        Gauge.setGauge(lerningRate,0.0f, 0.0f);
    }
	//--------------------------------------------------------------------------
	private void selectItem() {
        SoundDrv.PlaySe("se1001");
        //ギルガメッシュ武種マスター
        WeaponMasteryTop.SelectMastery = new u_gilgamesh( Mastery );
        Menu_PartyScript.MatInitFlag = false;
        MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setWeaponMasteryMaterialMenu", Mastery, false, true);
	}

}
