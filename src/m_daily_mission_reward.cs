using System;
using System.Collections.Generic;

/// <summary>
/// Daily mission reward built from one raw row.
/// </summary>
public class m_daily_mission_reward
{
    /// <summary>
    /// 空のコンストラクタ
    /// </summary>
    public m_daily_mission_reward()
    {
    }

    /// <summary>
    /// 連携用コンストラクタ（Masterのみ呼び出し可能）
    /// </summary>
    /// <param name="data"></param>
    public m_daily_mission_reward(Dictionary<string, object> data)
    {
        // Both lists are created before any parsing, so they are empty rather than null even if a
        // key later throws.
        this.Element = new List<int>();
        this.Item = new List<MenuCommon.ItemData>();

        int index = 0;
        // 必須
        this.Gil = Convert.ToInt32(data["gil"]);
        // Exactly six element keys, ele0 to ele5, are required; a missing one throws
        // KeyNotFoundException.
        for (index = 0; index < 6; ++index)
        {
            this.Element.Add(Convert.ToInt32(data["ele" + index]));
        }
        this.eP = Convert.ToInt32(data["ep"]);

        // 不定
        for (index = 0; data.ContainsKey("item" + index + "_type"); ++index)
        {
            // Item slots are read from item0 upward and stop at the first missing type key, so a
            // gap in the numbering ends the scan.
            int type = Convert.ToInt32(data["item" + index + "_type"]);
            // A type of 0 or less skips the slot without ending the loop, so later slots are still
            // read.
            if (type > 0)
            {
                this.Item.Add(new MenuCommon.ItemData((Define.eItemType)type
                    , Convert.ToInt32(data["item" + index + "_id"])
                    , Convert.ToInt32(data["item" + index + "_amount"])));
            }
        }
    }

    /// <summary>
    /// 報酬gil
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public int Gil { get; set; }

    /// <summary>
    /// 報酬element
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public List<int> Element { get; set; }

    /// <summary>
    /// 報酬ep
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public int eP { get; set; }

    /// <summary>
    /// 報酬アイテム
    /// </summary>
    /// <remarks>
    /// 
    /// </remarks>
    /// <example>
    /// 
    /// </example>
    public List<MenuCommon.ItemData> Item { get; set; }
}
