/*
 * Holds one stock item entry of the user's inventory, keyed by a string Id in
 * MenuCommon.UserItem.Stock. Instance helpers look up the item's master data and its alchemy
 * recipes. The static helpers write server data or local additions into the shared Stock
 * dictionary. isPossibleAlchemyRecipe checks the user's owned items in
 * MenuCommon.UserItem.PossData against recipe materials to decide whether any recipe can be made
 * now.
 */
using System;
using System.Collections.Generic;


/**
 * ユーザーストックアイテム管理クラス.
 */
public class u_stock
{
	//-------------------------------------------------------------------------
	// Public Function.
	//-------------------------------------------------------------------------
	// Constructor.
	public u_stock() {}
	/// <summary>
	/// Reads the "id", "uid", "iid" and "num" keys. A missing key throws KeyNotFoundException.
	/// </summary>
	public u_stock( Dictionary<string, object> data )
	{
		this.Id = Convert.ToString( data[ "id"] );
		this.Uid	= Convert.ToUInt32( data[ "uid"] );
		this.Iid = Convert.ToInt32( data[ "iid"] );
		this.Num = Convert.ToUInt32( data[ "num" ] );
	}

	//-------------------------------------------------------------------------
	public string	Id { get; set; }
	public uint	Uid { get; set; }		// ユーザーユニークキー.
	public int	Iid { get; set; }		// マスターinstanceKey.
	public uint	Num { get; set; }		// 所持数.

	//-------------------------------------------------------------------------
	public m_unit_stock getStockData()
	{
		m_unit_stock data = null;
		// Returns null when the Iid has no master entry.
		if( MasterData.UnitStockData.ContainsKey( this.Iid) )
		{
			data = MasterData.UnitStockData[this.Iid];
		}
		return data;
	}

	//-------------------------------------------------------------------------
	public bool isTakeAlchemyRecipe()
	{
		bool boResult = false;
		// True as soon as any recipe ID listed for this item exists in the alchemy recipe table.
		// Material counts are not checked here.
		if( MasterData.UnitStockRecipeData.ContainsKey( this.Iid ) == true )
		{
			m_unit_recipe data = MasterData.UnitStockRecipeData[this.Iid];
			for( int recipeNo=0; recipeNo<data.RecipeID.Count; ++recipeNo )
			{
				int recipeID = data.RecipeID[recipeNo];
				if( MasterData.RecipeAlchemyData.ContainsKey( recipeID ) == true )
				{
					boResult = true;
					break;
				}
			}
		}
		return boResult;
	}

	//-------------------------------------------------------------------------
	public static void setLocal( Dictionary<string, object> data )
	{
		string id = Convert.ToString(data[ "id" ]);
		// An existing entry only has its count replaced. Otherwise a full entry is built from the
		// same data and added under its id.
		if (MenuCommon.UserItem.Stock.ContainsKey(id))
		{
			MenuCommon.UserItem.Stock[id].Num = Convert.ToUInt32(data["num"]);
		}
		else
		{
			u_stock work = new u_stock(data);
			MenuCommon.UserItem.Stock.Add(id, work);
		}
	}

	// ローカル情報追加
	public static void addLocalIid( string set_id, int iid, uint num )
	{
		// ストック情報が存在したら
		m_unit_stock stock_data = MasterData.UnitStockData[iid];
		// The master lookup above throws KeyNotFoundException for an unknown iid. An existing
		// count is raised and then clamped to Limits: Num 95 plus 10 with Limits 99 leaves 99.
		if( MenuCommon.UserItem.Stock.ContainsKey( set_id ) == true )
		{
			MenuCommon.UserItem.Stock[set_id].Num += num;
			// 所持数限界値はみ出しは修正する
			MenuCommon.UserItem.Stock[set_id].Num = Math.Min(MenuCommon.UserItem.Stock[set_id].Num, stock_data.Limits);
		}
		// 新規追加だったら
		else
		{
			// A new entry gets only Id, Iid and the clamped count, so Uid stays 0.
			u_stock data = new u_stock();
			data.Id = set_id;
			data.Iid = iid;
			data.Num = Math.Min( num, stock_data.Limits );
			MenuCommon.UserItem.Stock.Add(set_id, data);
		}
	}

	// アイテム錬金が可能か
	public bool isPossibleAlchemyRecipe()
	{
		bool boResult = false;
		m_unit_recipe recipeUnitData = null;
		// Items with no recipe list return false at once.
		if( MasterData.UnitStockRecipeData.ContainsKey( this.Iid ) == true )
		{
			recipeUnitData = MasterData.UnitStockRecipeData[this.Iid];
		}

		if( recipeUnitData == null )
		{
			return false;
		}

		//------------------------------------------------------------
		// 該当アイテムの錬金レシピが存在する？
		foreach(int recipeID in recipeUnitData.RecipeID)
		{
			if( MasterData.RecipeAlchemyData.ContainsKey(recipeID)==true )
			{
				// 錬金レシピ
				m_recipe_alchemy data = MasterData.RecipeAlchemyData[recipeID];

				//------------------------------------------------------------
				// 錬金できるだけの素材が足りる？
				if( data.BaseParam <= this.Num )
				{
					// Shared by all materials of this recipe, so one owned item cannot satisfy two
					// material slots.
					List<u_item> work = new List<u_item>();

					bool boMaterial = true;
					for( int matNo=0; matNo<data.MatKind.Count; ++matNo)
					{
						MasterData.RecipeItemKind kind = (MasterData.RecipeItemKind)data.MatKind[matNo];
						int iid = data.MatID[matNo];
						int num = data.MatParam[matNo];
						
						// 素材指定なし
						if( kind == MasterData.RecipeItemKind.None ){
							// Empty material slots are skipped, so a recipe whose slots are all
							// None passes on the stock count alone.
							continue;
						}

						// 素材が武器？防具？
						bool boFind = false;
						// Recipe kinds other than Weapon, Ability and MaterialObject map to
						// SlotItemKind.None and only match owned items of that kind.
						MasterData.SlotItemKind slotKind = MasterData.SlotItemKind.None;
						switch( kind )
						{
						case MasterData.RecipeItemKind.Weapon:			slotKind = MasterData.SlotItemKind.Weapon;			break;
						case MasterData.RecipeItemKind.Ability:			slotKind = MasterData.SlotItemKind.Ability;			break;
						case MasterData.RecipeItemKind.MaterialObject:	slotKind = MasterData.SlotItemKind.MaterialObject;	break;
						}

						int found = 0;
						foreach( var poss in MenuCommon.UserItem.PossData )
						{
							if( poss.Value.Kind == (int)slotKind && poss.Value.Iid == iid )
							{
								if( work.Contains( poss.Value ) == true ){
									continue;
								}

								work.Add( poss.Value );
								// Each matching, not yet used item raises found. With num 2, the
								// first match continues and the second sets boFind. A num of 0 or
								// less is still met by the first match.
								if( ++found < num ){
									continue;
								}
								boFind = true;
								break;
							}
						}

						// One unmet material rejects this recipe, and the loop moves on to the
						// next recipe ID.
						if( !boFind ){
							boMaterial = false;
							break;
						}
					}

					// The first recipe with enough stock and all materials makes the result true.
					if( boMaterial ){
						boResult = true;
						break;
					}
				}
			}
		}
		return boResult;
	}
}
