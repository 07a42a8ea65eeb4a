/*
 * Shows the result of a weapon mastery update. Start compares the current values in
 * WeaponMasteryTop.SelectMastery with WeaponMasteryMaterial.UpdatedMastery, for either the
 * learning rate or the skill points. Once initWaitCount runs out, Escape acts as the OK button.
 * pushOKButton passes the name waitOKFade to the deploy menu. waitOKFade hides the fusion effects
 * and then either returns to the party top menu, when the cap was reached, or copies the updated
 * values into SelectMastery and reopens the material menu.
 */
using UnityEngine;

public class Gilgamesh : BodyMenuBase {
	/// <summary>
	/// Awake and Initialize both set this, so the static accessor returns the object of the most
	/// recently awakened or initialized instance.
	/// </summary>
	private static GameObject gilgameshScriptObject;

	/// <summary>
	/// Frames to wait before Escape is accepted. The frame on which the count reaches zero still
	/// skips the Escape check, which starts on the next frame.
	/// </summary>
	public int initWaitCount = 0;

	public UISprite weaponIcon = null;
	public UISprite memoriaIcon = null;
	public UILabel Title = null;
	public UILabel NowPoint = null;
	public UILabel NowUnit = null;
	public UILabel NextPoint = null;
	public UILabel NextUnit = null;

	public GameObject okButton = null;

	public UILabel LittleText = null;
	public UISprite MaximumAnim = null;
	/// <summary>
	/// True when the updated value reached its cap. It decides whether the maximum group is shown
	/// and which menu waitOKFade opens.
	/// </summary>
	private bool isMaximum;
	/// <summary>
	/// Set on the first press and never cleared, so the deploy menu is cleared at most once per
	/// instance.
	/// </summary>
	private bool isOKPushed;

	public static GameObject GilgameshScriptObject {
		get { return gilgameshScriptObject; }
	}

	public override GameObject Initialize() {
		gilgameshScriptObject = gameObject;
		return gameObject;
	}

	// Use this for initialization
	void Awake () {
		gilgameshScriptObject = gameObject;
		isMaximum = false;
		isOKPushed = false;
	}

	// Use this for initialization
	void Start () {
		SoundDrv.PlaySe("se1032");
		m_unit_character unitData = Menu_PartyScript.FusionTarget.getUnitData();
		weaponIcon.spriteName = string.Format("Menu_ArmsIcon_{0:D2}", WeaponMasteryMaterial.UpdatedMastery.Weapon);
		memoriaIcon.atlas = AssetLoader.GetCharaAtlas();
		memoriaIcon.spriteName = string.Format("Menu_Job_{0:D3}_0", unitData.Gid);

		string title = string.Empty;
		string nowPoint = string.Empty;
		string nowUnit = string.Empty;
		string nextPoint = string.Empty;
		string nextUnit = string.Empty;
		string littleText = string.Empty;
		string maximumSprite = string.Empty;

		switch (WeaponMasteryMaterial.UpdatedMasteryType) {
		case WeaponMasteryMaterial.MasteryType.Lerning:
			title = string.Format("【{0}】の習得", Define.WeaponTypeStr[WeaponMasteryMaterial.UpdatedMastery.Weapon]);
			// Learning is shown as a percentage of LerningMax with at most one decimal place. For
			// example, 1 of 3 gives 33.333 and prints "33.3", and 30 of 200 prints "15".
			float nowRate = (float)WeaponMasteryTop.SelectMastery.Lerning / (float)MasterData.GilgameshDefineData.LerningMax * 100f;
			nowPoint = string.Format("{0:0.#}", nowRate);
			nowUnit = "％";
			float nextRate = (float)WeaponMasteryMaterial.UpdatedMastery.Lerning / (float)MasterData.GilgameshDefineData.LerningMax * 100f;
			nextPoint = string.Format("{0:0.#}", nextRate);
			nextUnit = "％";
			littleText = "習得率";
			maximumSprite = "Menu_GillGameEX_0";
			// The check uses the updated value, not the current one, and reaching the cap counts
			// as well as passing it.
			if (WeaponMasteryMaterial.UpdatedMastery.Lerning >= MasterData.GilgameshDefineData.LerningMax) {
				isMaximum = true;
			}
			break;
		case WeaponMasteryMaterial.MasteryType.Skill:
			title = string.Format("【{0}】の熟練度アップ", Define.WeaponTypeStr[WeaponMasteryMaterial.UpdatedMastery.Weapon]);
			nowPoint = WeaponMasteryTop.SelectMastery.Skill.ToString();
			nowUnit = "pt.";
			nextPoint = WeaponMasteryMaterial.UpdatedMastery.Skill.ToString();
			nextUnit = "pt.";
			littleText = "熟練度";
			maximumSprite = "Menu_GillGameEX_1";
			if (WeaponMasteryMaterial.UpdatedMastery.Skill >= MasterData.GilgameshDefineData.SkillMax) {
				isMaximum = true;
			}
			break;
		}
		Title.text = title;
		NowPoint.text = nowPoint;
		NowUnit.text = nowUnit;
		NextPoint.text = nextPoint;
		NextUnit.text = nextUnit;
		LittleText.text = littleText;
		MaximumAnim.spriteName = maximumSprite;
		// The animation's parent is toggled, so the whole maximum group is hidden when the cap was
		// not reached.
		MaximumAnim.transform.parent.gameObject.SetActive(isMaximum);
	}

	// Update is called once per frame
	void Update() {
		if (initWaitCount > 0) {
			--initWaitCount;
			if (initWaitCount > 0) {
				return;
			}
		} else {
			if (Input.GetKeyDown(KeyCode.Escape) && okButton.activeSelf){
				pushOKButton();
			}
		}
	}

	private void pushOKButton() {
		if (!isOKPushed) {
			isOKPushed = true;
			SoundDrv.PlaySe("se1001");
			// waitOKFade is not called directly anywhere in this class. Its name is passed here
			// together with this object.
			DeployMenuScript.DeployMenuScriptObject.clearAllDeployMenuObject(gameObject, "waitOKFade");
		}
	}

	private void waitOKFade() {
		Menu_PartyScript.MatInitFlag = false;
		MainMenuScript.FusionEffect.SetActive(false);
		MainMenuScript.ExFusionEffect.SetActive(false);
		MainMenuScript.AlchemyEffect.SetActive(false);
		MainMenuScript.SpAlchemyEffect.SetActive(false);
		MainMenuScript.SkillFusionEffect.SetActive(false);
		MainMenuScript.OverFusionEffect.SetActive(false);
		MainMenuScript.PremiumSkillFusionEffect.SetActive(false);
		MainMenuScript.PlusFusionEffect.SetActive(false);

		if (isMaximum) {
			MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPartyTopMenu", null, true, true);
		} else {
			// A new object receives each field of UpdatedMastery, so the next comparison treats
			// the post-update values as current.
			WeaponMasteryTop.SelectMastery = new u_gilgamesh();
			WeaponMasteryTop.SelectMastery.Id = WeaponMasteryMaterial.UpdatedMastery.Id;
			WeaponMasteryTop.SelectMastery.Weapon = WeaponMasteryMaterial.UpdatedMastery.Weapon;
			WeaponMasteryTop.SelectMastery.Lerning = WeaponMasteryMaterial.UpdatedMastery.Lerning;
			WeaponMasteryTop.SelectMastery.Skill = WeaponMasteryMaterial.UpdatedMastery.Skill;
			WeaponMasteryTop.SelectMastery.Exp = WeaponMasteryMaterial.UpdatedMastery.Exp;
			MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setWeaponMasteryMaterialMenu", WeaponMasteryTop.SelectMastery, false, false);
		}
	}
}
