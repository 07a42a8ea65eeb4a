/*
 * Keeps one quest background atlas cached in static fields; BgLoad replaces it when the id
 * changes, and GetAtlas returns whatever the last load found.
 */
using UnityEngine;

//=============================================================================
// クエスト背景のアトラス読み込み
//=============================================================================
public class QuestBgLoader
{
	private const string	c_bgPath = "QuestBg/QuestBgAtlas_";

	private static int		mLoadId = -1;
	private static UIAtlas	mAtlas;

	// 背景の読み込み開始。同じ背景なら読み込み済みのものを使う
	public static void BgLoad( int id )
	{
		if( mLoadId == id && mAtlas != null ){
			return;
		}
		mLoadId = id;
		mAtlas = null;
		// The id is padded to three digits, e.g. 7 loads 'QuestBg/QuestBgAtlas_007'; if that
		// prefab or its UIAtlas is missing, mAtlas stays null and the next call with the same id
		// tries again.
		GameObject prefab = Resources.Load( c_bgPath + id.ToString( "000" ) ) as GameObject;
		if( prefab != null ){
			mAtlas = prefab.GetComponent<UIAtlas>();
		}
	}

	// 読み込んだ背景のアトラス（読み込み中は null）
	public static UIAtlas GetAtlas()
	{
		return mAtlas;
	}
}
