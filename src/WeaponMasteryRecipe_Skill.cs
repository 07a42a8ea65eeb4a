/*
 * Fills one training row for a u_gilgamesh mastery: icon, title, current Skill count, the master
 * SkillMax, and a gauge of Skill over SkillMax. When Skill reaches SkillMax, the row shows
 * SkillMaster and turns off its collider and template enablement so it cannot be picked.
 * Otherwise, selectItem copies Mastery into WeaponMasteryTop.SelectMastery and opens the party
 * menu's weapon mastery material screen with it.
 */
using UnityEngine;

public class WeaponMasteryRecipe_Skill : MonoBehaviour
{
    //----------------------------------------------------
	//
	//----------------------------------------------------
	public UISprite    Icon;
	public UILabel    Title;
	public UILabel    SkillNum;
	public UILabel    SkillMax;
	public SimpleGauge    Gauge;
	public GameObject SkillMaster;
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
        Icon.spriteName = string.Format("Menu_ArmsIcon_{0:D2}", Mastery.Weapon);
        // タイトル
        Title.text = string.Format("【{0}】カテゴリの鍛錬", Define.WeaponTypeStr [Mastery.Weapon]);
        // 鍛錬数
        SkillNum.text = string.Format("{0}", Mastery.Skill);
        // 上限
        SkillMax.text = string.Format("{0}", MasterData.GilgameshDefineData.SkillMax);
        // 鍛錬率
        float skillrate = (float)Mastery.Skill / (float)MasterData.GilgameshDefineData.SkillMax; 
        // 習得ゲージ
        Gauge.setGauge(skillrate, 0.0f, 0.0f);
		// With SkillMax 50, a Skill of 50 or more takes this branch; a Skill of 49 shows a 0.98
		// gauge and stays selectable.
		if (Mastery.Skill >= MasterData.GilgameshDefineData.SkillMax) {
			SkillMaster.SetActive(true);
			transform.gameObject.GetComponent<Collider> ().enabled = false;
			gameObject.GetComponent<ItemTemplateEnabledManager> ().setEnabled (false);
		} else {
			// Only the badge is set here; the collider and template enablement stay as they were
			// cloned.
			SkillMaster.SetActive(false);
		}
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
