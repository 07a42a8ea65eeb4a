using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Save data for resuming interrupted quests, battles and pict puzzles. Array sizes fixed in the
/// constructors define the saved layout.
/// </summary>
public class ResumeData : MonoBehaviour
{
    /// <summary>
    /// クエストレジューム情報バージョン
    /// </summary>
    public static uint QuestResumeDataVersion = 1;

    /// <summary>
    /// クエストレジューム情報
    /// </summary>
    public class QuestResume
    {

        /// <summary>
        /// アクティブして表示していたメッセージ
        /// </summary>
        public string[] rootId;
        /// <summary>
        /// ミッションクリア更新の取得EP
        /// </summary>
        public int eP;

        /// <summary>
        /// ランダムドロップ
        /// </summary>
        public DropSet[] dropSet;

        /// <summary>
        /// ランダムドロップ
        /// </summary>
        public StealSet stealSet;
        /// <summary>
        /// 選択中のマップID
        /// </summary>
        public int SelectMapID {get; set;}

        /// <summary>
        /// 選択中のクエストID
        /// </summary>
        public int SelectQuestID { get; set; }

        /// <summary>
        /// 選択中のクエスト種類
        /// </summary>
        public int nowQuestCategorie { get; set; }

        /// <summary>
        /// バトル単位のギルDrop数
        /// </summary>
        public int[] battleGil { get; set; }

        /// <summary>
        /// バトル単位の属性Drop数
        /// </summary>
        public int[][] battleElement { get; set; }

        /// <summary>
        /// バトル召喚スロット
        /// </summary>
        public int[] slotSummonList { get; set; }

        /// <summary>
        /// ゲスト追加有効
        /// </summary>
        public bool IsGuestEnable { get; set; }

        /// <summary>
        /// ゲスト名前
        /// </summary>
        public string GuestName { get; set; }

        /// <summary>
        /// ゲスト階級
        /// </summary>
        public int GuestRank { get; set; }

        /// <summary>
        /// ゲストユーザーID
        /// </summary>
        public uint GuestUserID { get; set; }

        /// <summary>
        /// ゲストキャラクター
        /// </summary>
        public u_character GuestCharacterData { get; set; }

        /// <summary>
        /// ゲストアイテム
        /// </summary>
        public List<u_item> GuestItem { get; set; }

        /// <summary>
        /// ゲストがフレンドリスト登録済みか
        /// </summary>
        public bool IsGuestFriend { get; set; }

        /// <summary>
        /// 選択中の自分リーダーID
        /// </summary>
        public int leaderId { get; set; }

        /// <summary>
        /// 選択中のエンドレスID
        /// </summary>
        public int endlessId { get; set; }

        /// <summary>
        /// 選択中の自分サポートID
        /// </summary>
        public int[] supportId { get; set; }

        /// <summary>
        /// 使用済み回復の実EP数
        /// </summary>
        public int userFrog { get; set; }

        /// <summary>
        /// ゲスト使用済み回復の実EP数
        /// </summary>
        public int guestFrog { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestResume()
        {
            // Up to 32 entries for each per-battle array (messages, gil, elements, drops); six
            // element counts per battle.
            rootId = new string[32];
            slotSummonList = new int[10];
            battleGil = new int[32];
            battleElement = new int[32][];
            for (int i = 0; i < 32; i++)
            {
                battleElement[i] = new int[6];
            }
            dropSet = new DropSet[32];
            for (int i = 0; i < 32; i++)
            {
                dropSet[i] = new DropSet();
            }
            stealSet = new StealSet();

            leaderId = 0;
            // -1 means no endless stage and no support selection.
            this.endlessId = -1;
            supportId = new int[5];
            for (int i = 0; i < supportId.Length; i++)
            {
                supportId[i] = -1;
            }

            userFrog = 0;
            guestFrog = 0;
        }
    }

    /// <summary>
    /// ギル・属性の情報
    /// </summary>
    public class DropSet
    {
        /// <summary>
        /// 種類
        /// </summary>
        public int[] type;
        /// <summary>
        /// ID
        /// </summary>
        public int[] id;
        /// <summary>
        /// 個数
        /// </summary>
        public int[] num;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DropSet()
        {
            // Six drop slots; -1 in every field marks an empty slot.
            type = new int[6];
            id = new int[6];
            num = new int[6];
            for (int i = 0; i < 6; i++)
            {
                type[i] = -1;
                id[i] = -1;
                num[i] = -1;
            }
        }
    }

    /// <summary>
    /// ランダムドロップ情報
    /// </summary>
    public class StealSet
    {
        /// <summary>
        /// 種類
        /// </summary>
        public int[] type;
        /// <summary>
        /// ID
        /// </summary>
        public int[] id;
        /// <summary>
        /// 個数
        /// </summary>
        public int[] num;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StealSet()
        {
            // Five slots; -1 marks an empty slot.
            type = new int[5];
            id = new int[5];
            num = new int[5];
            for (int i = 0; i < 5; i++)
            {
                type[i] = -1;
                id[i] = -1;
                num[i] = -1;
            }
        }
    }

    /// <summary>
    /// クエスト中断状態
    /// </summary>
    public enum eQuestResume
    {
        /// <summary>
        /// Quest resume points. max is a count, not a state.
        /// </summary>
        start,
        battle,
        clear,
        next,
        max,
    }

    /// <summary>
    /// クエスト中断情報ファイル名
    /// </summary>
    public static string QuestResumeDataFileName = Application.persistentDataPath + "/questrasume20160420.dat";

    /// <summary>
    /// エンドレス中断情報ファイル名
    /// </summary>
    public static string EndlessResumeDataFileName = Application.persistentDataPath + "/endlessrasume20160420.dat";

    /// <summary>
    /// クエストバトル中断情報ファイル名
    /// </summary>
    public static string QuestBattleResumeDataFileName = Application.persistentDataPath + "/questbattlerasume20160420.dat";

    /// <summary>
    /// エンドレスバトル中断情報ファイル名
    /// </summary>
    public static string EndlessBattleResumeDataFileName = Application.persistentDataPath + "/endlessbattlerasume20160420.dat";

    /// <summary>
    /// バトル中断情報
    /// </summary>
    public class BattleResume
    {
        /// <summary>
        /// ゲームフロー状態
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// バトル再生判定
        /// </summary>
        public bool IsPlaying { get; set; }

        /// <summary>
        /// 現在のバトル数
        /// </summary>
        public int BattleNum { get; set; }

        /// <summary>
        /// コンティニュー回数
        /// </summary>
        public int ContinueNum { get; set; }

        /// <summary>
        /// 先行判定
        /// </summary>
        public bool isTurnFirst { get; set; }

        /// <summary>
        /// プレイヤー合計HP
        /// </summary>
        public int totalHp { get; set; }

        /// <summary>
        /// 撤退不可
        /// </summary>
        public bool isBreak { get; set; }

        /// <summary>
        /// ゲージの値
        /// </summary>
        public float gaugeNum { get; set; }

        /// <summary>
        /// ゲージの割合
        /// </summary>
        public float gaugeRate { get; set; }

        /// <summary>
        /// ギルDrop数
        /// </summary>
        public int gil;

        /// <summary>
        /// 属性Drop数
        /// </summary>
        public int[] element;

        /// <summary>
        /// 合計ターン数
        /// </summary>
        public int totalTurn;

        /// <summary>
        /// バトル単位のターン数
        /// </summary>
        public int[] turnNum;

        /// <summary>
        /// メメント
        /// </summary>
        public int Memento;

        /// <summary>
        /// パズル速度
        /// </summary>
        public int puzzleSpeed;

        /// <summary>
        /// プレイヤーの能力値
        /// </summary>
        public int[][] playerAbility{ get; set; }

        /// <summary>
        /// デバフデータ
        /// </summary>
        public PlayerCharaDebuffController.DebuffData[][] playerDebuffData;

        /// <summary>
        /// スロットの次のランダム初期値
        /// </summary>
        public int nextSlotRand { get; set; }
        /// <summary>
        /// スロットオフセット
        /// </summary>
        public int slotSummonOfs { get; set; }
        /// <summary>
        /// モンスターのモーフィング ID
        /// </summary>;
        public int[] monsterMorphId { get; set; }
        /// <summary>
        /// モンスターのHP
        /// </summary>
        public int[] monsterHp { get; set; }
        /// <summary>
        /// モンスターの最大HP
        /// </summary>
        public int[] monsterHpMax { get; set; }
        /// <summary>
        /// モンスターのAI行動カウント
        /// </summary>
        public float[] monsterActCnt { get; set; }
        /// <summary>
        /// モンスターのチャージ中のアビリティの数
        /// </summary>
        public int[] monsterAbilityCharge { get; set; }
        /// <summary>
        /// モンスターの召喚数カウント
        /// </summary>
        public int[] monsterInvocCnt { get; set; }
        /// <summary>
        /// モンスターのチャージ中のアビリティのID
        /// </summary>
        public int[] monsterPlayAbilityId { get; set; }
        /// <summary>
        /// モンスターは位置を操作されているか
        /// </summary>
        public bool[] monsterUseOpPosition { get; set; }
        /// <summary>
        /// モンスターの位置
        /// </summary>
        public Vector3[] monsterPosition { get; set; }
        /// <summary>
        /// モンスターは縮尺を操作されているか
        /// </summary>
        public bool[] monsterUseOpScale { get; set; }
        /// <summary>
        /// モンスターの縮尺
        /// </summary>
        public Vector3[] monsterScale { get; set; }
        /// <summary>
        /// モンスターが受けた能力操作の履歴
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<GameResData.CharaOperation>[] operationDataList { get; set; }
        // XMLのセーブは配列で持つ(.NETのXmlSerializerはリストの配列を読めない)
        public GameResData.CharaOperation[][] operationDataListXml {
            get { return operationDataList == null ? null : System.Array.ConvertAll(operationDataList, l => l == null ? null : l.ToArray()); }
            set { operationDataList = value == null ? null : System.Array.ConvertAll(value, a => a == null ? null : new List<GameResData.CharaOperation>(a)); }
        }
        /// <summary>
        /// モンスターの行動操作
        /// </summary>
        public GameResData.EnemyOperationWork[] operationEnemyWork { get; set; }
        /// <summary>
        /// スキル再生数
        /// </summary>
        public int[] skillPlayCnt { get; set; }
        /// <summary>
        /// スキル持続ターン数
        /// </summary>
        public int[] skillTurn { get; set; }
        /// <summary>
        /// スキル発動後の性能が三倍化しているか
        /// </summary>
        public bool[] skillSingExtension { get; set; }
        /// <summary>
        /// スキル再生クエストIDs
        /// </summary>
        public int[] skillQuest { get; set; }
        /// <summary>
        /// プレイヤーのアビリティの状態
        /// </summary>
        public GameResData.StateEffect[] playerAbilityState { get; set; }
        /// <summary>
        /// コスモスのスキルが発動したか
        /// </summary>
        public bool isPlayCosmosSkill { get; set; }
        /// <summary>
        /// プレミアムゲージのpoint
        /// </summary>
        public int[] premiumGaugePoint { get; set; }
        /// <summary>
        /// 召喚攻撃力UPアビリティ数
        /// </summary>
        public int masterSummon { get; set; }
        /// <summary>
        /// 欠片の岩肌
        /// </summary>
        public int stoneskin { get; set; }
        /// <summary>
        /// 鼓舞
        /// </summary>
        public int encouraged { get; set; }
        /// <summary>
        /// エアリアルパルス
        /// </summary>
        public int aerialPulse { get; set; }
        /// <summary>
        /// プレイヤーターン数カウント
        /// </summary>
        public int battleTurn { get; set; }
        /// <summary>
        /// 敵ターン数カウント
        /// </summary>
        public int monsterTurn { get; set; }
        /// <summary>
        /// プレミアムスキル発動数
        /// </summary>
        public int[] premCount { get; set; }
        /// <summary>
        /// エンドレスバトルか
        /// </summary>
        public bool isEndless { get; set; }
        /// <summary>
        /// プレミアムスキル確率
        /// </summary>
        public int[][] premSkillRandomAll { get; set; }
        /// <summary>
        /// リザレクション発動したか
        /// </summary>
        public bool isRevival { get; set; }
        /// <summary>
        /// equipアイテムエクセレントボーナス
        /// </summary>
        public int excellentNum { get; set; }
        /// <summary>
        /// リーダースキル発動回数
        /// </summary>
        public int[] leaderSkillCnt { get; set; }
        /// <summary>
        /// 回避アビリティ発動回数
        /// </summary>
        public int[] avoidCnt { get; set; }
        /// <summary>
        /// プレミアムスキルの発動数
        /// </summary>
        public int premiumSkillCnt { get; set; }
        /// <summary>
        /// プレミアム鼓舞のid
        /// </summary>
        public int premEnCourageId { get; set; }
        /// <summary>
        /// 現在再生中のbgm
        /// </summary>
        public int bgmId { get; set; }
        /// <summary>
        /// 明鏡止水の達成度
        /// </summary>
        public float meikyoNum { get; set; }

        /// <summary>
        /// 各モンスターの状態異常情報が入ったリスト
        /// </summary>
        public EnemyDebuffIcon.IconData[][] monsterDebuffData;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleResume()
        {
            int i;

            // -1 means no flow state has been saved yet.
            State = -1;
            IsPlaying = false;
            turnNum = new int[32];
            totalTurn = 0;
            element = new int[6];
            isTurnFirst = false;
            // Each of the five player rows holds this many debuff entries.
            int playerMax = 9;
            skillPlayCnt = new int[5];
            skillTurn = new int[5];
            skillSingExtension = new bool[5];
            skillQuest = new int[5];
            premiumGaugePoint = new int[5];
            premCount = new int[5];
            leaderSkillCnt = new int[5];
            avoidCnt = new int[5];
            int p, j;
            // Five rows of twelve values each, all starting at 0.
            premSkillRandomAll = new int[5][];
            for (p = 0; p < 5; p++)
            {
                premSkillRandomAll[p] = new int[12];
                for (j = 0; j < 12; j++)
                {
                    premSkillRandomAll[p][j] = 0;
                }
            }
            for (i = 0; i < 5; i++)
            {
                skillPlayCnt[i] = 0;
                skillTurn[i] = 0;
                skillSingExtension[i] = false;
                skillQuest[i] = 0;
                premiumGaugePoint[i] = 0;
                premCount[i] = 0;
                leaderSkillCnt[i] = 0;
                avoidCnt[i] = 0;
            }
            premiumSkillCnt = 0;
            slotSummonOfs = 0;
            nextSlotRand = 0;
            meikyoNum = 0;
            playerAbilityState = new GameResData.StateEffect[8];
            for(i = 0; i < 8; i++)
            {
                playerAbilityState[i] = new GameResData.StateEffect();
            }
            playerAbility = new int[5][];
            playerDebuffData = new PlayerCharaDebuffController.DebuffData[5][];
            for (i = 0; i < 5; i++)
            {
                playerAbility[i] = new int[4];
                playerDebuffData[i] = new PlayerCharaDebuffController.DebuffData[playerMax];
                for(j = 0; j < playerMax; j++)
                {
                    // Initialize is called on each array element in place.
                    playerDebuffData[i][j].Initialize();
                }
            }
            // Six entries per monster array, matching MultiEnemyMax. A morph ID of -1 means no
            // morph.
            monsterMorphId = new int[6];
            for (i = 0; i < 6; i++)
            {
                monsterMorphId[i] = -1;
            }
            monsterHp = new int[6];
            monsterHpMax = new int[6];
            monsterActCnt = new float[6];
            monsterAbilityCharge = new int[6];
            monsterInvocCnt = new int[6];
            monsterPlayAbilityId = new int[6];
            monsterUseOpPosition = new bool[6];
            monsterPosition = new Vector3[6];
            monsterUseOpScale = new bool[6];
            monsterScale = new Vector3[6];
            for (i = 0; i < 6; i++)
            {
                monsterUseOpPosition[i] = false;
                monsterPosition[i] = new Vector3(0.0f,0.0f,0.0f);
                monsterUseOpScale[i] = false;
                // Scale defaults to 1 so that an unmodified monster keeps its normal size.
                monsterScale[i] = new Vector3(1.0f,1.0f,1.0f);
            }
            operationDataList = new List<GameResData.CharaOperation>[6];
            operationEnemyWork = new GameResData.EnemyOperationWork[6];
            monsterDebuffData = new EnemyDebuffIcon.IconData[6][];
            // Six debuff icon slots for each of the six monsters.
            int debuffMaxNum = 6;
            for (j = 0; j < 6; j++)
            {
                monsterDebuffData[j] = new EnemyDebuffIcon.IconData[debuffMaxNum];
                for (int k = 0; k < debuffMaxNum; k++)
                {
                    monsterDebuffData[j][k].Initialize();
                }
            }
            stoneskin = 0;
            masterSummon = 0;
            encouraged = 0;
            aerialPulse = 0;
            battleTurn = 0;
            monsterTurn = 0;
            isRevival = false;
            isPlayCosmosSkill = false;
            // -1 means none is active or playing.
            premEnCourageId = -1;
            bgmId = -1;
        }
    }

    /// <summary>
    /// ピクトレジューム情報バージョン
    /// </summary>
    public static uint PictResumeDataVersion = 1;

    /// <summary>
    /// ピクトレジューム情報ファイル名
    /// </summary>
    public static string PictResumeDataFileName = Application.persistentDataPath + "/pictrasume.dat";

    /// <summary>
    /// Pict resume points. max is a count, not a state.
    /// </summary>
    public enum ePictResume
    { 
        hintRoulette,   // ヒントルーレット
        pause,          // ポーズ停止
        pictlogica,     // ピクトロジカ
        clear,          // クリア演出表示
        max,
    }

    /// <summary>
    /// ピクト中断情報
    /// </summary>
    public class PictResume
    {
        /// <summary>
        /// ピクトロジカ状態(State)
        /// </summary>
        public enum ePictResumeState
        {
            NoAction,   // まだ塗っていない
            Playing,    // プレイ中
            Clear,      // クリア
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PictResume()
        {
            int sheet_size = 15;

            // The property is always null here at construction, so the 15x15 sheet is always
            // allocated.
            if (NuriData == null)
            {
                NuriData = new int[sheet_size][];
            }

            Ver = 1;
            IsPlaying = false;
            State = 0;
            MondaiId = 0;
            PlayTime = 0;

            // Every cell starts at 0.
            for (int i = 0; i < sheet_size; ++i)
            {
                NuriData[i] = new int[sheet_size];
                for (int j = 0; j < sheet_size; ++j)
                {
                    NuriData[i][j] = 0;
                }
            }

            // -1 means no penalty count has been recorded yet.
            PenaltyCount = -1;
        }

        /// <summary>
        /// 　セーブデータバージョン
        /// </summary>
        public uint Ver { get; set; }

        /// <summary>
        /// プレイ状態
        /// </summary>
        public bool IsPlaying { get; set; }

        /// <summary>
        /// ピクトロジカ状態
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 問題ID
        /// </summary>
        public int MondaiId { get; set; }

        /// <summary>
        /// プレイ時間
        /// </summary>
        public float PlayTime { get; set; }

        /// <summary>
        /// 塗りデータ
        /// </summary>
        public int[][] NuriData { get; set; }

        /// <summary>
        /// ペナルティ数
        /// </summary>
        public int PenaltyCount { get; set; }
    }

    /// <summary>
    /// ピクトシステムデータバージョン
    /// </summary>
    public static uint PictSystemDataVersion = 1;

    /// <summary>
    /// ピクトシステムデータファイル名
    /// </summary>
    public static string PictSystemDataFileName = Application.persistentDataPath + "/pictsystem.dat";

    /// <summary>
    /// ピクトシステムデータ
    /// 中断しても、違う問題を遊んでいても、保持されるデータ
    /// </summary>
    public class PictSystemData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PictSystemData()
        {
            // Kept across interruptions and across different puzzles, unlike PictResume.
            Ver = 1;
            HintRoulette = true;
            InputMode = 0;
        }

        /// <summary>
        /// セーブデータバージョン
        /// </summary>
        public uint Ver { get; set; }

        /// <summary>
        /// ヒントルーレット
        /// </summary>
        public bool HintRoulette { get; set; }

        /// <summary>
        /// 入力モード
        /// </summary>
        public int InputMode { get; set; }
    }
}
