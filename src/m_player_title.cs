using System.Collections.Generic;

/// <summary>
/// 称号情報
/// </summary>
public class m_player_title
{
	/// <summary>
	/// 条件分岐子クラス
	/// </summary>
	public class reward
    {
        /// <summary>
        /// オブジェクト識別ＩＤ
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// オブジェクト名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 報酬種別
        /// </summary>
        public int RewardKind { get; set; }
        /// <summary>
        /// 報酬種別対象ＩＤ
        /// </summary>
        public int RewardId { get; set; }
        /// <summary>
        /// 報酬種別個数
        /// </summary>
        public int RewardAmount { get; set; }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public m_player_title()
    {
        // Reward starts as an empty list so getRewardName can read Count without a null check.
        this.Reward = new List<reward>();
    }

	/// <summary>
	/// 称号ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id { get; set; }

	/// <summary>
	/// 名称
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Name { get; set; }

	/// <summary>
	/// 効果説明
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Info { get; set; }

	/// <summary>
	/// 獲得報酬情報
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public List<reward> Reward { get; set; }

	/// <summary>
	/// 報酬名称の取得
	/// </summary>
	/// <returns>報酬名称</returns>
	public string getRewardName()
    {
        // Joins reward names with commas and no spaces, so names "A" and "B" give "A,B". An empty
        // list gives MenuCommon.NoString instead of an empty string.
        string name = string.Empty;

        if (this.Reward.Count > 0)
        {
            int index = 0;
            foreach (reward rew in this.Reward)
            {
                // The comma goes before every name except the first, so there is never a leading
                // or trailing comma.
                if (index > 0)
                {
                    name += ",";
                }
                name += rew.Name;

                ++index;
            }
        }
        else
        {
            name = MenuCommon.NoString;
        }

        return name;
    }
}
