/*
 * Gives the quest screen's background music and sound effects fixed string identifiers as public
 * constants, so callers name a cue by field instead of by literal. It holds no state and no
 * methods, and several fields share one identifier, so editing one value can change more than one
 * cue.
 */
using UnityEngine;

public class QuestSoundDef : MonoBehaviour
{
		//================================================================
		//BGM
		//----------------------------------------------------------------
		public const string BGM_BREAK = "plusp_bgm023"; //100ページ目超えた時
		
		//================================================================
		//SE
		//----------------------------------------------------------------
		public const string SE_OK                 = "se1001"; //肯定
		/// <summary>
		/// As C# constants, these values are copied into each calling assembly when it compiles, so
		/// a changed value reaches a caller only after that caller is rebuilt.
		/// </summary>
		public const string SE_CANCEL             = "se1002"; //否定
		public const string SE_BATTLE_START       = "se1034"; // 戦闘開始
		public const string SE_MEMENT_CHANGE      = "se1005"; //コマ移動一区間
		public const string SE_MEMENT_SET         = "se1006"; //コマ移動完了
		public const string SE_PAINT              = "se1007"; // マス塗った
		public const string SE_BATSU              = "se1008"; // ペインターうまくいかない
		public const string SE_LINE_COMPLETE      = "se1009"; // 縦線横線完成
		public const string SE_ABILITY_CHARGE     = "se1010"; // 必殺技チャージ効果音
		public const string SE_QUESTION_CLEAR     = "se1011"; // 問題クリア時
		/// <summary>
		/// Same identifier as SE_QUESTION_CLEAR, so clearing a question and moving to the next one
		/// play one sound.
		/// </summary>
		public const string SE_NEXT_QUESTION      = "se1011"; // 次の問題へ進む時 「1011」
		public const string SE_BREAK              = "se1012"; // 割る
		/// <summary>
		/// The seven break-paint entries run in order from se1013 to se1019.
		/// </summary>
		public const string SE_BREAK_PAINT1       = "se1013"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT2       = "se1014"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT3       = "se1015"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT4       = "se1016"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT5       = "se1017"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT6       = "se1018"; // 割り時ペインターで塗った
		public const string SE_BREAK_PAINT7       = "se1019"; // 割り時ペインターで塗った
		/// <summary>
		/// Level-up and rank-up reuse se1009, the value of SE_LINE_COMPLETE, so these three events
		/// sound alike.
		/// </summary>
		public const string SE_LEVEL_UP           = "se1009"; // レベルアップ
		public const string SE_RANK_UP            = "se1009"; // ランクアップ
		public const string SE_ENEMY_DEAD 				= "se1035"; // 雑魚が倒されたとき
		public const string SE_BOSS_DEAD 					= "se1036"; // ボスが倒されたとき
		public const string SE_BOSS_BATTLE 				= "se1039"; // ボス戦が始まったとき
		/// <summary>
		/// Shares se1039 with SE_BOSS_BATTLE.
		/// </summary>
		public const string SE_EXA_FEVER 				  = "se1039"; // エキストラフィーバー突入時
		public const string SE_PAGE_SEND 					= "se1038"; // 10ページクリア時
		public const string SE_QUEST_CLEAR 				= "se1040"; // クエストクリア時
		public const string SE_ITEM_GET           = "se1004";         // アイテム獲得
		public const string SE_ARITHMETIC         = "se1025";         // 計算開始
		/// <summary>
		/// Shares se1004 with SE_ITEM_GET.
		/// </summary>
		public const string SE_LEADER_SKILL_SET   = "se1004";         // リーダースキルセット
		public const string SE_PREMIUM_CUTIN      = "se2147";         // プレミアムダンジョンに突入時のぱおーん
		public const string SE_HISSATSU_INPUT     = "se1020";         // 必殺技の魔方陣で入力中
		/// <summary>
		/// Same identifier as SE_OK.
		/// </summary>
		public const string SE_HISSATSU_OK        = "se1001";         // 必殺技発動
}
