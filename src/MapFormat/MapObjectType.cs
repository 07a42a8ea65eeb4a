namespace MapFormat
{
	/// <summary>
	/// マップ設置オブジェクトの種類（サーバーからは名前で届く）
	/// </summary>
	public enum MapObjectType
	{
		/// <summary>
		/// Values follow declaration order from 0, so inserting a member renumbers the later ones.
		/// </summary>
		non,			//!< なし
		start,			//!< 開始位置
		enemy,			//!< モンスター
		boss,			//!< ボス
		item,			//!< アイテム
		treasure,		//!< 宝箱
		trap,			//!< 罠
		transfer,		//!< 脱出
		stairway		//!< 次の層への階段
	}
}
