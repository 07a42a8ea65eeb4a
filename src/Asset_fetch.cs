/*
 * Downloads the asset master list and rebuilds the shared asset table from it. startFetch adds an
 * API_Access component and posts an empty parameter set. On success fetchSccess fills
 * MasterData.AssetData with one entry per record, keyed by id, and then destroys the host
 * GameObject. A timeout resends at once; any other failure shows a window whose "retry" callback
 * calls startFetch again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// アセット取得
/// </summary>
public class Asset_fetch : MasterFetchBase
{
	// ID認証のためのアクセサ
	private API_Access apiAccessor;

	// ポスト用データ
	private Dictionary<string, object> postData;

	/// <summary>
	/// 開始
	/// </summary>
	public override void startFetch()
	{
		// アクセサ作成
		apiAccessor = gameObject.AddComponent<API_Access>();

		// パラメータ作成
		postData = new Dictionary<string, object>();

		apiAccessor.StartAccess( DefineURL.Asset_fetch, postData, new DelegateSuccess( fetchSccess ), new DelegateFailure( fetchFailure ), false, false );
	}

	/// <summary>
	/// マスタの取得成功時
	/// </summary>
	private void fetchSccess(Dictionary<string, object> ret_data)
	{

		// The table is replaced before it is filled, so entries from an earlier fetch never
		// survive.
		MasterData.AssetData = new Dictionary<int, m_asset>();

		Dictionary<string, object>[] m_assetData = (Dictionary<string, object>[])ret_data["returnData"];
		foreach ( Dictionary<string, object> data in m_assetData )
		{
			m_asset mst = new m_asset();
			mst.Id = Convert.ToInt32( data["id"] );
			mst.Os = Convert.ToInt32( data["os"] );
			mst.AssetVersion = Convert.ToInt32( data["asset_version"] );
			mst.AssetRocation = Convert.ToString( data["asset_rocation"] );
			mst.AssetDay = Convert.ToString( data["asset_day"] );
			mst.AssetName = Convert.ToString( data["asset_name"] );
			mst.FirstLoading = Convert.ToInt32( data["first_loading"] );
			// A repeated id makes Dictionary.Add throw, which leaves the table holding only the
			// records before it.
			MasterData.AssetData.Add( mst.Id, mst );

		}

		Utility.Log( "AssetData:" + MasterData.AssetData.Count );

		cleanup();
	}

	
	/// <summary>
	/// マスタの取得失敗時
	/// </summary>
	private void fetchFailure(Dictionary<string, object> ret_data)
	{
		if(ret_data.ContainsKey("isTimeout"))
		{
			startFetch();
		}
		else
		{

			Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[ 65 ], Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true );
		}
	}


	/// <summary>
	/// 掃除
	/// </summary>
	private void cleanup()
	{
		// Destroying the GameObject also removes every API_Access component added to it.
		Destroy(gameObject);
	}

	/// <summary>
	/// リトライ
	/// </summary>
	private void retry()
	{
		// ウィンドウを閉じる
		Utility.HideUtilityWindow();
		// 終わったらリトライ
		startFetch();
	}
}
