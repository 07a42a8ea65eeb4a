/*
 * Holds one map's settings and its quests keyed by int in ascending order. Two helpers scan the
 * quests' questEnabled flags: one checks whether any quest is enabled, the other counts them.
 */
using System.Collections.Generic;

/** マップデータ */
public class MapData
{
    public MapData()
    {
        // Starting with an empty list lets both helpers loop without a null check and return false
        // or 0 for a map with no quests.
        QuestList = new SortedList<int,QuestStageData>();
    }

    /** マップ名 */
    public string MapName { set; get; }
    /** このマップのクエスト一覧 */
    public SortedList<int,QuestStageData> QuestList { set; get; }
    /** 新規か？ */
    public bool IsNew { set; get; }
    /** このマップはゲームクリアしているか */
    public bool IsClear { set; get; }
    /** 全ミッションコンプリート */
    public bool AllMissionComplete { set; get; }
    /** コラボID */
    public int CollaboID { set; get; }
    /** バナーID */
    public int BannerID { set; get; }
    /** ギル */
    public int Gil { set; get; }
    /** クリアにかかる標準時間 */
    public int Minutes { set; get; }
    /** ギル稼ぎランキング */
    public int GilRank { set; get; }
    /** ギル稼ぎ処理が有効か？ */
    public bool GilEnabled { set; get; }
    public int MultiPlayerNum{ get; set; }

    /** マップ設定が有効か？ */
	public bool isEnableGroup()
	{
        bool state = false;
        foreach( KeyValuePair<int, QuestStageData> pair in QuestList ){
            if( pair.Value.questEnabled ){
                state = true;
                // One enabled quest is enough, so the scan stops early.
                break;
            }
        }
        return state;
	}
    /** このマップの有効なクエスト数 */
    public int getEnableQuestCount()
    {
        int count = 0;
        // For example, quests 1, 2 and 3 with only 1 and 3 enabled give 2.
        foreach( KeyValuePair<int, QuestStageData> pair in QuestList ){
            if( pair.Value.questEnabled ){
                count++;
            }
        }
        return count;
    }
}
