/*
 * Fills and drives one additional-function item in the mystic menu from a Menu_Mystic.Additional
 * record. setAdditionalItem must run first, because it stores the record that pushItem and
 * runEffect read. It sets the frame, name, category and lock visuals from the learned state and
 * the Enable flag, and turns on the category particle once the function is learned. A click opens
 * the detail window only for enabled items. childRootEnable shows the branch-line children and
 * then asks Menu_Mystic to reset its animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdditionalItem : MonoBehaviour
{
	//ウィンドウスプライト
	public UISprite Window;

	//機能増設の名称表示場所
	public UILabel Name;

	//ロック用スプライト＆アニメーション
	public UISprite Lock;

	//機能追加のカテゴリスプライト
	public UISprite Category;

	//解放演出エフェクト
	public ParticleSystem Effect;

	//機能追加カテゴリ毎の演出パーティクル
	public ParticleSystem[] IdolEffect;

	//有効な機能の名称の色
	public Color NameColor_Enable;

	//無効な機能の名称の色
	public Color NameColor_Disable;

	//自身のデータ情報（が入っている階層構造体）
	public Menu_Mystic.Additional AdditionalData { get; set; }

	public List<GameObject> LineAnimations { get; set; }

	//データコンテンツを入れ込む
	public void setAdditionalItem(Menu_Mystic.Additional additional_data)
	{
		//データ挿入
		this.AdditionalData = additional_data;

		// The learned state picks frame sprite 0 or 1 and decides whether the category particle
		// plays.
		bool IsLearned = Menu_Mystic.SelectMysticWeapon.isLearningAdditional(this.AdditionalData.AdditionalData.Id);

		//ウィンドウ更新　習得済みかどうかで切り替え
		this.Window.spriteName = "Mystic_Frame_" + ((IsLearned == false) ? 0 : 1);

		//名称の更新
		this.Name.text = AdditionalData.AdditionalData.Name;

		//カテゴリシートの更新
		Category.spriteName = "Mystic_AddAbi_" + this.AdditionalData.AdditionalData.Category;
		// A disabled item hides its category sprite and shows the lock in its place.
		Category.gameObject.SetActive(this.AdditionalData.AdditionalData.Enable);

		//使用可能性表示更新
		this.Lock.gameObject.SetActive(!this.AdditionalData.AdditionalData.Enable);

		//演出オフ
		this.Effect.gameObject.SetActive(false);
		// Every category particle is switched off first, so calling this again leaves no effect
		// from an earlier state.
		foreach (ParticleSystem effect in this.IdolEffect)
		{
			effect.gameObject.SetActive(false);
		}

		//解放済み演出オン
		if (IsLearned == true)
		{
			// Category is also the index into IdolEffect, so it must fall within that array.
			this.IdolEffect[this.AdditionalData.AdditionalData.Category].gameObject.SetActive(true);
			this.IdolEffect[this.AdditionalData.AdditionalData.Category].Play();
		}

		//ロック　及びボタン行動の有効化切り替え
		this.GetComponent<ItemTemplateEnabledManager>().setEnabled(this.AdditionalData.AdditionalData.Enable);
		// With the collider disabled, a disabled item receives no clicks.
		this.GetComponent<Collider>().enabled = this.AdditionalData.AdditionalData.Enable;

		//テキスト表示色
		this.Name.color = (this.AdditionalData.AdditionalData.Enable == true) ? NameColor_Enable : NameColor_Disable;
	}

	//クリックすると、
	//詳細欄に機能増設の詳細表示処理
	private void pushItem(){
		// Does nothing before setAdditionalItem has run, or when the item is not enabled.
		if (this.AdditionalData != null) {

			//開けられるとき
			if (this.AdditionalData.AdditionalData.Enable == true) {
				SoundDrv.PlaySe ("se1001");

				//選択機能データに参照入れ込む
				Menu_Mystic.SelectAdditional = AdditionalData;

				//詳細画面表示処理（現状表示）
				MainMenuScript.dispMysticDetailWindow (AdditionalData.AdditionalData);
			}
		}
	}

	//選択したアイテムから周囲に花火みたいに速度の速いエフェクトを表示
	public void runEffect()
	{
        //エフェクトON
        this.Effect.gameObject.SetActive (true);
        this.Effect.Play ();

		//カテゴリ色別のエフェクトを表示
		this.IdolEffect[this.AdditionalData.AdditionalData.Category].gameObject.SetActive (true);
		// Uses Category as the IdolEffect index, the same way setAdditionalItem does.
		this.IdolEffect[this.AdditionalData.AdditionalData.Category].Play ();
	}

	public void childRootEnable(int child_num)
	{
		Transform trans = this.transform.Find ("BranchAnimBase");

		if (trans != null) {
            trans.gameObject.SetActive(true);
		}

        trans = this.transform.Find("BranchAnimHorizon" + child_num);

        if (trans != null)
        {
            trans.gameObject.SetActive(true);
        }

        // The loop is inclusive: a child_num of 2 turns on BranchAnimVertical0, 1 and 2, together
        // with BranchAnimHorizon2, and any missing child is skipped.
        for (int i = 0; i <= child_num; i++)
        {
            trans = this.transform.Find("BranchAnimVertical" + i);

            if (trans != null)
            {
                trans.gameObject.SetActive(true);
            }
        }
    
        // Runs however many branch children were found.
        Menu_Mystic.MenuMysticScriptObject.GetComponent<Menu_Mystic>().resetAnimation();
	}
}
