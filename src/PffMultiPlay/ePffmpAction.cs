namespace PffMultiPlay
{
	/// <summary>
	/// マルチプレイでキューに積むプレイヤーの行動（RPCではintで送る）
	/// </summary>
	public enum ePffmpAction
	{
		/// <summary>
		/// Member order fixes the int sent over RPC. Reordering breaks peers.
		/// </summary>
		Normal,			//!< 通常攻撃
		Ability,		//!< アビリティ
		JobSkill,		//!< ジョブスキル
		PremiumSkill,	//!< プレミアムスキル
		LsGameOver		//!< リーダースキルでのゲームオーバー回避
	}
}
