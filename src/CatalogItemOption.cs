/*
 * Component that carries one catalog entry's character status, item data and stock data, each
 * exposed as a plain get/set property for other code to fill and read.
 */
using UnityEngine;

//商品の情報
public class CatalogItemOption : MonoBehaviour
{
	//キャラクターのステータス
	private u_character characterStatus;
	public u_character CharacterStatus
	{
		get
		{
			return this.characterStatus;
		}
		set
		{
			this.characterStatus = value;
		}
	}

	//商品のデータ
	private u_item itemData;
	public u_item ItemData
	{
		get
		{
			return this.itemData;
		}
		set
		{
			this.itemData = value;
		}
	}

	//商品の個数
	private u_stock stockData;
	public u_stock StockData
	{
		get
		{
			return this.stockData;
		}
		set
		{
			this.stockData = value;
		}
	}

	/// <summary>
	/// Empty constructor, so all three values stay at their defaults until assigned.
	/// </summary>
	public CatalogItemOption()
	{
	}
}
