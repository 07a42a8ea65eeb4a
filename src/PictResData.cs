/*
 * Keeps static state shared across the puzzle and result screens: the current puzzle record, clear
 * and record flags, clear time, penalty count, and resume and system data.
 */
using UnityEngine;

public class PictResData : MonoBehaviour
{
	public class MondaiData
	{
		public bool	isFirst;		// そのサイズを初めてクリアしたかどうか
		public bool	isReward;		// 報酬フラグ
		public bool isMoogle;		// モーグリかどうか
		public int  rarity;			// レアリティ
		public int id;				// 問題ID
		public int grpId;			// キャラ,問題作成者ID
		public int dispId;			// 挿絵ID
		public string title;		// タイトル
		public int size;			// 召喚獣の効果判定に必要
		public int[] score;			// スコア設定
		public int rewordElementId;	// 報酬：要素ID
		public int rewordElementNum;// 報酬：数量
		public int rewordGilNum;	// 報酬：ギル
		public int rewordEpNum;		// 報酬：EP
		public int listId;			// マスタデータindex

		public MondaiData()
		{
			// Fields not set here keep their defaults, such as false for isReward and 0 for grpId,
			// dispId and listId.
			isFirst = true;
			isMoogle = false;
			rarity = 0;
			id = 0;
			title = "UNIT";
			size = 10;
			score = new int[c_ScoreRankMax];
			// The five score thresholds are 30 + i * 30, which gives 30, 60, 90, 120 and 150.
			for(int i=0; i < c_ScoreRankMax; ++i)
			{
				score[i] = 30 + i * 30;
			}
		}
	}

	private const int c_ScoreRankMax = 5;

	public static MondaiData mondaiData;

	public static bool resumeBack;

	public static bool isNew;
	public static int plateColor;
	public static bool isPlayPaintSe = true;

	public static PrsEditor.Prs_Play prs;

	public static PrsRes.PrsResData resData;
	public static int penaltyCount;
	public static bool isFirstPlay;//初めて解ける難易度か
	public static bool isPerfect;	// 完全クリア
	public static bool isFirstPerfect;	// 初めての完全クリア
	public static bool isNewRecord;	// 新記録
	public static bool isGiveUp;	// あきらめた

	/// <summary>
	/// Reset to -1 by ResultParamInit; PrsWindowNext formats this value as the shown clear time.
	/// </summary>
	public static int clearTime = -1;

	public static ResumeData.PictResume resumeData;
	public static ResumeData.PictSystemData systemData;

	/// <summary>
	/// Resets only the clear time and the give-up flag; the other result flags keep their values.
	/// </summary>
	public static void ResultParamInit() {
		clearTime = -1;
		isGiveUp = false;
	}
}
