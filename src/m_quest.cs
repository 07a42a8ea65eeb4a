using System;
using System.Collections.Generic;

/// <summary>
/// Quest master record, with lookup and sort helpers.
/// </summary>
[Serializable]
public class m_quest
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public m_quest()
	{
		// The condition lists start empty rather than null, so callers can enumerate them without
		// a null check.
		this.QuestOpenAND = new List<int>();
		this.QuestOpenOR = new List<int>();
		this.QuestCloseAND = new List<int>();
		this.QuestCloseOR = new List<int>();
		// A ClearNumLimit of 0 means unlimited clears, according to its remarks.
		this.ClearNumLimit = 0;
		this.OneDayQuest = false;
		this.Gil = 0;
		this.Minutes = 0;
	}

	//
	// Properties
	//

	/// <summary>
	/// クエストID
	/// </summary>
	///  <remarks>
	/// （グループID、レベル）はユニーク制約とする
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Qid { get; set; }

	/// <summary>
	/// グループID
	/// </summary>
	///  <remarks>
	/// （グループID、レベル）はユニーク制約とする
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Gid { get; set; }

	/// <summary>
	/// レベル
	/// </summary>
	///  <remarks>
	/// （グループID、レベル）はユニーク制約とする
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Lv { get; set; }

	/// <summary>
	/// グループ名称
	/// </summary>
	///  <remarks>
	/// グループで同じ名称とする
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string GTitle { get; set; }

	/// <summary>
	/// クエスト名称
	/// </summary>
	///  <remarks>
	/// （グループ＋レベル）でユニーク名称とする
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string QTitle { get; set; }

	/// <summary>
	/// クエストスクリプト
	/// </summary>
	///  <remarks>
	/// 前後関連、事前演出スクリプトのアセットファイル名
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string Script { get; set; }

	/// <summary>
	/// スタミナ消費
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Stamina { get; set; }

	/// <summary>
	/// 周回消費倍率
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Round { get; set; }

	/// <summary>
	/// リーダー獲得人気
	/// </summary>
	///  <remarks>
	/// クエストクリア時の獲得できる人気の量(初期値0)
	///  </remarks>
	///  <example>
	/// 100
	///  </example>
	public int UserExp { get; set; }

	/// <summary>
	/// ぴくとろじかタイプ
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 0：通常，10：カウント系1，11：カウント系2，20：失敗系１，
	///  </example>
	public int PicDifficulty { get; set; }

	/// <summary>
	/// 初期BM
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Bgm { get; set; }

	/// <summary>
	/// 種別
	/// </summary>
	///  <remarks>
	/// Item:0->Item:0
	/// Materia:3->Fighter:1
	/// </remarks>
	///  <example>
	/// ０：アイテム，1：武器，2：防具
	///  </example>
	public int ItemType { get; set; }

	/// <summary>
	/// アイテムID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ItemId { get; set; }

	/// <summary>
	/// 開催期限設定
	/// </summary>
	///  <remarks>
	/// 0：限定条件無し，1：期限限定：開始期限を，2：開始期限のみ設定，3：終了期限のみ設定
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int LimitedType { get; set; }

	/// <summary>
	/// 開始日時
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public System.DateTime? LimitedStart { get; set; }

	/// <summary>
	/// 終了日時
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public System.DateTime? LimitedEnd { get; set; }

	/// <summary>
	/// 開放条件
	/// </summary>
	///  <remarks>
	/// 全を踏破済みの場合に解放する
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int FullOpen { get; set; }

	/// <summary>
	/// 難易度
	/// </summary>
	///  <remarks>
	/// 0:通常，1:上級，2:超級
	///  </remarks>
	///  <example>
	/// 0,1,2
	///  </example>
	public int Difficulty { get; set; }

	/// <summary>
	/// 詳細説明
	/// </summary>
	///  <remarks>
	/// クエストの詳細説明を行う
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public string DetailText { get; set; }

	/// <summary>
	///下限ランク
	/// </summary>
	///  <remarks>
	/// リーダーの下限(0指定で解放条件無し)
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int LowerLimitRank { get; set; }

	/// <summary>
	///上限ランク
	/// </summary>
	///  <remarks>
	/// リーダーの上限(0指定で解放条件無し)
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int UpperLimitRank { get; set; }

	/// <summary>
	/// クエスト開放条件（AND条件）
	/// </summary>
	///  <remarks>
	/// 全クエストクリアで解放（緩和条件）
	///  </remarks>
	///  <example>
	/// 10：序章-2,20：消えた男-3（序章2と消えた男3がクリアでクエストが解放）
	///  </example>
	public List<int> QuestOpenAND { get; set; }

	/// <summary>
	/// クエスト開放条件（OR条件）
	/// </summary>
	///  <remarks>
	/// いずれかクリアで解放（厳しい条件）
	///  </remarks>
	///  <example>
	/// 10,20（序章2、消えた男3いずれかクリアでクエストが解放）
	///  </example>
	public List<int> QuestOpenOR { get; set; }

	/// <summary>
	/// クエスト消可条件（AND条件）
	/// </summary>
	///  <remarks>
	/// 全クエストクリアで消去し、挑戦対象せず（緩和条件）
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public List<int> QuestCloseAND { get; set; }

	/// <summary>
	/// クエスト消可条件（OR条件）
	/// </summary>
	///  <remarks>
	/// いずれかクリアで消去し、挑戦対象せず（厳しい条件）
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public List<int> QuestCloseOR { get; set; }

	/// <summary>
	/// クリア上限回数
	/// </summary>
	///  <remarks>
	/// クエストを指定回数クリアしたら非表示（0指定は無制限）
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int ClearNumLimit { get; set; }

	/// <summary>
	/// 一日一回クエスト
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public bool OneDayQuest { get; set; }

	/// <summary>
	/// コラボID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int CollaboID { get; set; }

	/// <summary>
	/// バナーID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int BannerID { get; set; }

	/// <summary>
	/// 表示優先度
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Priority { get; set; }

	/// <summary>
	/// 経験値上限
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Gil { get; set; }

	/// <summary>
	/// 制限時間
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Minutes { get; set; }

	/// <summary>
	/// 効率gilランク
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int GilRank { get; set; }

	/// <summary>
	/// マルチ人数
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int MultiPlayerNum { get; set; }

	/// <summary>
	/// マルチ推奨ヘイト
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int MultiHateLv { get; set; }

	/// <summary>
	/// 詳細表示バナーID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int DetailBannerID { get; set; }

	/// <summary>
	/// グループIDとレベルを指定して、クエストマスタから検索する。
	/// </summary>
	/// <param name="gid">グループID</param>
	/// <param name="lv">レベル</param>
	/// <returns>検索されたマスタデータ。失敗したら null　</returns>
	static public m_quest findQuest( int gid, int lv )
	{
		// Searches QuestRData first and falls back to QuestSData only when nothing is found there,
		// so an R entry shadows an S entry with the same group and level. If QuestRData is null,
		// both tables are skipped and null is returned.
		m_quest r_qst = null;

		if (null != MasterData.QuestRData) {
            foreach (KeyValuePair<int, m_quest> obj in MasterData.QuestRData) {
					if (obj.Value.Gid == gid && obj.Value.Lv == lv) {
						r_qst = obj.Value;
						break;
					}
			}//foreach

            if (r_qst == null)
            {
                foreach (KeyValuePair<int, m_quest> obj in MasterData.QuestSData)
                {
                    if (obj.Value.Gid == gid && obj.Value.Lv == lv)
                    {
                        r_qst = obj.Value;
                        break;
                    }
                }//foreach
            }
        }//if

		return r_qst;
	}

	/// <summary>
	/// Comparison delegate that orders by Priority ascending, then by group and level. Entries from
	/// the new tutorial group sort after all others that share the same Priority. Subtraction can
	/// overflow for extreme int values.
	/// </summary>
	static public int QuestSort( m_quest a, m_quest b ){
		if( a.Priority != b.Priority ){
			return a.Priority - b.Priority;
		}
        // Two tutorial entries are ordered by level alone, for example Lv 2 before Lv 5.
        if (a.Gid == Define.NEW_TUTORIAL_GID && b.Gid == Define.NEW_TUTORIAL_GID)
        {
            return a.Lv - b.Lv;
        }
        else if (a.Gid == Define.NEW_TUTORIAL_GID)
        {
            return 1;
        }
        else if (b.Gid == Define.NEW_TUTORIAL_GID)
        {
            return -1;
        }
        else if (a.Gid == b.Gid)
		{
			return a.Lv - b.Lv;
		}
		return a.Gid - b.Gid;
	}
};
