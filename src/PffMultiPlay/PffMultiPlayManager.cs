/*
 * Holds the shared state for one multiplayer battle of up to four players: a phase manager with
 * one record per player slot, plus helpers for hate, alliance bonuses, action queues and timeouts.
 * The hate and alliance managers take the phase manager in their constructors and read its player
 * array. Both treat a slot as present when its phase is neither None nor Disconnect. Both also
 * index their tables with the Photon room's maxPlayers minus 2, so rooms of 2, 3 or 4 players pick
 * row 0, 1 or 2. The timeout manager keeps its own deadline in real time since startup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//-------------------------------------------
// PffMultiPlayの定数
//-------------------------------------------
namespace PffMultiPlay
{
    public class PffmpDefine
    {
        public const int MultiPlayerMax = 4;                    // マルチプレイヤー最大数
        public const int MultiCharacterMax = 4;                 // マルチで使用するキャラクター数
        public const int MultiEnemyMax = 6;                     // マルチで使用する敵最大数

        public static Dictionary<string, int> PlayerIDs;
    }

    //-------------------------------------------
    // フェーズ管理
    //-------------------------------------------
    public class PffmpPhaseManager
    {
        //-------------------------------------------
        // プレイヤー情報クラス
        //-------------------------------------------
        public class PffmpPlayer
        {
            public uint userID;                     // ユーザーID
            public string userName;                 // ユーザー名
            public int hp;                          // HP
            public int[] cids;

            //-------------------------------------------
            // コンストラクタ
            //-------------------------------------------
            public PffmpPlayer()
            {
                // A new player starts with phase None, so the hate and alliance managers skip the
                // slot until a phase is set.
                this.phase = ePffmpPhase.None;
                this.isPhaseEnd = false;
                this.isExistence = false;
                this.memento = Define.eMemento.power;
                this.userID = 0;                        // ユーザーID
                this.hp = 0;                            // HP
                this.userName = string.Empty;           // ユーザー名
                // Each character slot is then filled with -1, so an unset slot reads -1 rather
                // than 0.
                cids = new int[PffmpDefine.MultiCharacterMax];

                for (int cnt = 0; cnt < cids.Length; cnt++)
                {
                    cids[cnt] = -1;
                }
            }
            public ePffmpPhase phase { get; set; }
            public bool isPhaseEnd { get; set; }
            public Define.eMemento memento { get; set; }
            public bool isExistence { get; set; }
        }

        /// <summary>
        /// One record per slot, indexed by player number 0 to 3; the constructor fills every slot.
        /// </summary>
        public PffmpPlayer[] player = new PffmpPlayer[PffmpDefine.MultiPlayerMax];

        //-------------------------------------------
        // プロパティ
        //-------------------------------------------
        public bool isExec { get; set; }
        public bool isError { get; set; }
        public int activeClient { get; set; }

        //-------------------------------------------
        // コンストラクタ
        //-------------------------------------------
        public PffmpPhaseManager()
        {
            this.isError = false;
            this.isExec = false;
            // Starts at -1, outside the valid slot range of 0 to 3.
            this.activeClient = -1;
            for (int cnt = 0; cnt < PffmpDefine.MultiPlayerMax; cnt++)
            {
                player[cnt] = new PffmpPlayer();
            }
        }

        /// <summary>
        /// An out-of-range id gets a fresh default player that is not stored, so changes made to it
        /// are lost and the real slots stay untouched.
        /// </summary>
        public PffmpPlayer GetPlayer(int playerID)
        {
            if (playerID < 0 || playerID >= PffmpDefine.MultiPlayerMax)
            {
                return new PffmpPlayer();
            }
            return player[playerID];
        }
    }

    //-------------------------------------------
    // プレイヤーの行動を管理する
    //-------------------------------------------
    public class PffmpPlayerAction
    {
        public PffmpPlayerAction() {}
        public int Id { get; set; }
        public int Owner { get; set; }
        public int Memoria { get; set; }
        public ePffmpAction Action { get; set; }

        public void SetAll(int id, int owner, int memoria, ePffmpAction action)
        {
            this.Id = id;
            this.Owner = owner;
            this.Memoria = memoria;
            this.Action = action;
        }
    }

    //-------------------------------------------
    // 敵の行動を管理する
    //-------------------------------------------
    public class PffmpEnemyAction
    {
        public PffmpEnemyAction() { }
        public int Id { get; set; }
        public int Target { get; set; }
        public int EnemyId { get; set; }

        public void SetAll(int id, int target, int enemyId)
        {
            this.Id = id;
            this.Target = target;
            this.EnemyId = enemyId;
        }
    }
    //-------------------------------------------
    // ヘイト量管理
    //-------------------------------------------
    public class PffmpHateManager
    {
        private PffmpPhaseManager phaseMng;

        /// <summary>
        /// Hate per player slot, starting at 0; the accessors below index it directly, so callers
        /// must pass a slot from 0 to 3.
        /// </summary>
        public int[] Hate = new int[PffmpDefine.MultiPlayerMax];
        public Dictionary<string, int> hateAtPlayerAction;

        public PffmpHateManager(PffmpPhaseManager phase)
        {
            this.phaseMng = phase;
            for (int i = 0; i < PffmpDefine.MultiPlayerMax; i ++)
            {
                Hate[i] = 0;
            }
            hateAtPlayerAction = new Dictionary<string, int>();
        }


        /// <summary>
        /// Row is room size minus 2 and column is hate rank, with 0 the highest. Column 0 is 1.0 in
        /// every row, so the top-ranked player receives the full level correction and lower ranks
        /// receive less or a reduction.
        /// </summary>
        float[,] OrderCorrection = new float[,]
        { 
            {1.0f,  0.0f,  0.0f, 0.0f},
            {1.0f,  0.2f, -0.2f, -0.2f},
            {1.0f,  0.4f, -0.2f, -0.4f},
        };

        public int enemyNum{ get; set;}
        /// <summary>
        /// Static, so a single level is shared by every hate manager instance.
        /// </summary>
        public static int level{ get; set;}
        public int GetHate(int player)
        {
            return Hate[player];
        }

        public void SetHate(int player, int hate)
        {
            Hate[player] = hate;
        }

        public void AddHate(int player, int hate)
        {
            Hate[player] += hate;
        }

        /// <summary>
        /// Returns the given player's position in the hate order, 0 for the highest. A player that
        /// is absent, or whose number is not found, also gets 0.
        /// </summary>
        public int GetHateRank(int player)
        {
            // ソート用配列
            int[,] sortHate = new int[PffmpDefine.MultiPlayerMax, 2];

            // 存在しているプレイヤーの数だけ移し変える
            for (int i = 0; i < PffmpDefine.MultiPlayerMax; i ++)
            { 
                if (phaseMng.player[i].phase != ePffmpPhase.None &&
                    phaseMng.player[i].phase != ePffmpPhase.Disconnect)
                {
                    sortHate[i, 0] = i;                  // プレイヤー番号
                    sortHate[i, 1] = GetHate(i);
                }
                else
                {
                    // An absent slot keeps hate 0 and takes part in the sort with that value, but
                    // its id of -1 never matches a player number.
                    sortHate[i, 0] = -1;
                }
            }
            // Swaps the pair whenever slot i holds more than slot j, for every i and j. The result
            // ends up in descending order, and ties are not reordered.
            for (int i  = 0; i < PffmpDefine.MultiPlayerMax; i ++)
            {
                for (int j = 0; j < PffmpDefine.MultiPlayerMax; j ++)
                {
                    if (i != j && sortHate[i, 1] > sortHate[j, 1])
                    {
                        // 降順ソート
                        int tmp = sortHate[i, 0];
                        int tmpHate = sortHate[i, 1];
                        sortHate[i, 0] = sortHate[j, 0];
                        sortHate[j, 0] = tmp;
                        sortHate[i, 1] = sortHate[j, 1];
                        sortHate[j, 1] = tmpHate;
                    }
                }
            }
            int returnResult = 0;
            for (int i = 0; i < PffmpDefine.MultiPlayerMax; i ++)
            {
                if (sortHate[i, 0] == player)
                {
                    returnResult = i;
                    break;
                }
            }
            return returnResult;
        }

        public float GetHateRatio(int player)
        {
            // Each level adds 0.25 to the correction strength, so level 4 gives 1.0.
            float CorrectionLevel = (float)PffmpHateManager.level * 0.25f;
            int myRank = GetHateRank(player);
            // Example: level 2 gives 0.5; in a 3-player room the row is 1, and rank 1 reads 0.2,
            // so the ratio is 1.0 + 0.5 * 0.2 = 1.1. Rank 3 in a 4-player room reads -0.4, giving
            // 1.0 + 0.5 * -0.4 = 0.8.
            float orderCorrection = OrderCorrection[PhotonNetwork.room.maxPlayers - 2, myRank];
            float result = 1.0f + CorrectionLevel * orderCorrection;

            return result;
        }
    }

    /// <summary>
    /// Three per-player action lists, an execution list and an enemy list, all created empty;
    /// nothing in this class moves actions between them.
    /// </summary>
    public class PffmpQueueManager
    {
        public List<PffmpPlayerAction> queuePlayerA;
        public List<PffmpPlayerAction> queuePlayerB;
        public List<PffmpPlayerAction> queuePlayerC;

        public List<PffmpPlayerAction> queueExec;
        public List<PffmpEnemyAction> queueEnemy;

        public PffmpQueueManager()
        {
            queuePlayerA = new List<PffmpPlayerAction>();
            queuePlayerB = new List<PffmpPlayerAction>();
            queuePlayerC = new List<PffmpPlayerAction>();
            queueExec = new List<PffmpPlayerAction>();
            queueEnemy = new List<PffmpEnemyAction>();

        }
    }

    //-------------------------------------------
    // タイムアウト管理
    //-------------------------------------------
    public class PffmpTimeoutManager
    {
        private float baseTime;
        private float limitTime;
        /// <summary>
        /// Stays false until the first SetLimit, so a fresh manager never times out and reports 0
        /// time remaining.
        /// </summary>
        private bool isCount { get; set; }

        public PffmpTimeoutManager()
        {
        }

        //-------------------------------------------
        // カウント開始
        //-------------------------------------------
        public void SetLimit(float sec)
        {
            // The candidate deadline, not the current time.
            float now = Time.realtimeSinceStartup + sec;

            if (this.isCount == true)
            {
                // While counting, a new limit only replaces the old one if it ends later. Example:
                // at time 100 with a deadline of 130, SetLimit(20) keeps 130, but SetLimit(40)
                // resets the base to 100 and the deadline to 140.
                if (now > this.limitTime)
                {
                    this.baseTime = Time.realtimeSinceStartup;
                    this.limitTime = baseTime + sec;
                }
            }
            else
            {
                this.baseTime = Time.realtimeSinceStartup;
                this.limitTime = baseTime + sec;
            }
            this.isCount = true;
        }

        //-------------------------------------------
        // 時間切れ
        //-------------------------------------------
        public bool IsTimeout()
        {
            // Uses real time since startup, so the deadline is unaffected by Time.timeScale.
            return isCount && (limitTime - Time.realtimeSinceStartup < 0.0f);
        }

        public float remainTime()
        {
            if(isCount == true)
            {
                float revalue = limitTime - Time.realtimeSinceStartup;
                return (revalue > 0.0f)? revalue : 0.0f;
            }

            return 0.0f;
        }
    }

    //-------------------------------------------
    // 同盟管理
    //-------------------------------------------
    public class PffmpAllianceManager
    {
        private PffmpPhaseManager phaseMng;

        /// <summary>
        /// Each table is indexed by room size minus 2 and by the number of matching players minus
        /// 2, so 2, 3 or 4 matching players map to columns 0 to 2.
        /// </summary>
        float[,] Physical = new float[,]
        { 
            {1.2f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.3f},
        };

        float[,] BlackMagic = new float[,]
        { 
            {1.2f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.3f},
        };

        float[,] WhiteMagic = new float[,]
        { 
            {1.2f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.2f},
            {1.1f,  1.2f,  1.3f},
        };

        /// <summary>
        /// Unlike the other tables, the defence values are below 1.0 and never rise as more players
        /// share the memento.
        /// </summary>
        float[,] Defence = new float[,]
        { 
            {0.8f,  0.8f,  0.8f},
            {0.9f,  0.8f,  0.8f},
            {0.9f,  0.8f,  0.7f},
        };

        float[,] Rement = new float[,]
        { 
            {1.1f,  1.1f,  1.1f},
            {1.05f,  1.1f,  1.1f},
            {1.05f,  1.1f,  1.15f},
        };

        float[,] BreakGage = new float[,]
        { 
            {1.1f,  1.1f,  1.1f},
            {1.05f,  1.1f,  1.1f},
            {1.05f,  1.1f,  1.15f},
        };

        /// <summary>
        /// Counts present players holding the given memento, capped at the room's maxPlayers. With
        /// four slots, count minus 2 stays within columns 0 to 2.
        /// </summary>
        int mementCount(Define.eMemento  mement)
        {
            int retCount = 0;
            foreach(PffmpPhaseManager.PffmpPlayer pl in phaseMng.player)
            {
                if (pl.memento == mement && 
                   (pl.phase != ePffmpPhase.None && pl.phase != ePffmpPhase.Disconnect))
                {
                    ++retCount;
                }
            }
            if (retCount > PhotonNetwork.room.maxPlayers)
                retCount = PhotonNetwork.room.maxPlayers;

            return retCount;
        }

        /// <summary>
        /// Returns the size of the largest group of present players sharing any one memento. The
        /// histogram is indexed by the memento's integer value, which must be 0 to 3. Example: two
        /// power and two wisdom players give 2.
        /// </summary>
        int mementCountL()
        {
            int[] mements = new int[4];
            for (int n = 0; n < 4; ++ n)
                mements[n] = 0;

            foreach(PffmpPhaseManager.PffmpPlayer pl in phaseMng.player)
            {
                if (pl.phase != ePffmpPhase.None && pl.phase != ePffmpPhase.Disconnect)
                {
                    ++mements[(int)pl.memento];
                }
            }

            int Max = 0;
            for (int n = 0; n < 4; ++n)
            {
                if (mements[n] > Max)
                    Max = mements[n];
            }
            return Max;
        }

        /// <summary>
        /// A count of 0 or 1 gives no bonus. Example: a 4-player room with three power players
        /// reads Physical[2, 1] = 1.2.
        /// </summary>
        public float powMul
        {
            get
            {
                int count = mementCount(Define.eMemento.power);
                if (count <= 1)
                    return 1.0f;
                return Physical[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        public float wisMul
        {
            get 
            {
                int count = mementCount(Define.eMemento.wisdom);
                if (count <= 1)
                    return 1.0f;
                return BlackMagic[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        public float prayMul
        {
            get
            {
                int count = mementCount(Define.eMemento.prayer);
                if (count <= 1)
                    return 1.0f;
                return WhiteMagic[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        public float defMul
        {
            get
            {
                int count = mementCount(Define.eMemento.defence);
                if (count <= 1)
                    return 1.0f;
                return Defence[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        /// <summary>
        /// Unlike the four multipliers above, this uses the largest same-memento group of any kind.
        /// Example: a 3-player room with two prayer players reads Rement[1, 0] = 1.05.
        /// </summary>
        public float reMul
        {
            get
            {
                int count = mementCountL();
                if (count <= 1)
                    return 1.0f;
                return Rement[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        public float breakMul
        {
            get
            {
                int count = mementCountL();
                if (count <= 1)
                    return 1.0f;
                return BreakGage[PhotonNetwork.room.maxPlayers - 2, count - 2];
            }
        }

        public int hp { get; set; }

        public PffmpAllianceManager(PffmpPhaseManager phase)
        {
            this.phaseMng = phase;
        }
    }
}
