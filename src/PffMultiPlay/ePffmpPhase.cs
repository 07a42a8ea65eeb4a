namespace PffMultiPlay
{
	/// <summary>
	/// マルチプレイの各プレイヤーのフェーズ（RPCではintで送る）
	/// None と Disconnect は部屋にいないプレイヤー
	/// </summary>
	public enum ePffmpPhase
	{
		/// <summary>
		/// Member order fixes the int sent over RPC. None is 0, the default value.
		/// </summary>
		None,					//!< 未参加
		Awake,					//!< 自分の戦闘開始準備
		Init,					//!< 戦闘開始準備完了
		MementSelect,			//!< メメント選択
		BattleStartPlayer,		//!< 戦闘開始時のプレイヤー処理
		BattleStartEnemy,		//!< 戦闘開始時の敵処理
		JsEffectBeforeAction,	//!< 行動前のジョブスキル効果
		ActionPlayer,			//!< プレイヤー行動
		ActionEnemy,			//!< 敵行動
		JsEffectAfterAction,	//!< 行動後のジョブスキル効果
		Disconnect				//!< 切断
	}
}
