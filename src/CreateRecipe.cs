/*
 * Opens the alchemy detail menu for the one recipe this frame holds, by resetting
 * Menu_PartyScript's material and recipe state before switching the body menu.
 */
using UnityEngine;

//錬金術メニュー上で使う作成する武器選択欄のフレームとして利用する
public class CreateRecipe : MonoBehaviour {

	//武器のID
	public int recipeID;

	//武器を選択した時に、武器の作成画面へ移動させる
	private void selectWeapon(){
		//SE再生
		SoundDrv.PlaySe ("se1001");
		
		//持ち物を再度取り込ませるのです
		Menu_PartyScript.MatInitFlag = false;
		
		//錬金術フラグtrue
		Menu_PartyScript.IsCreateMystic = true;
		
		//前準備
		if( Menu_PartyScript.AlchemyRecipeList == null )
		{
			// Created on first use; after that the list is cleared so that it holds only the
			// selected recipe, at index 0.
			Menu_PartyScript.AlchemyRecipeList = new System.Collections.Generic.List<m_recipe_alchemy>();
		}
		
		//今入っている情報自体をクリア
		Menu_PartyScript.AlchemyRecipeList.Clear();
		
		//選択武器番号初期化
		Menu_PartyScript.SelectRecipeIndex = 0;
		
		//一つだけデータを入れる
		Menu_PartyScript.AlchemyRecipeList.Add( MasterData.RecipeAlchemyData[recipeID] );
		
		//錬金術リストメニューへ移動
		MainMenuScript.changeBodyMenu("Menu_Party" , Menu_PartyScript.MenuPartyScriptObject , "setAlchemyMenu" , null , false , true );
		MenuCommon.nowMenuType = MenuCommon.MenuType.AlchemyDetail;
	}
}
