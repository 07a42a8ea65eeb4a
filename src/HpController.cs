/*
 * Tracks the party's base, maximum and current HP during a quest and mirrors every change onto an
 * HpNumber digit display, an HpGauge bar and a percent label. Initizalize, reached through
 * SetPlayerHp, must run first: it fills HP from the party total or from resume data and then sets
 * mIsInitialize, which the static getters check before they return real values. Damage, slip
 * damage, healing, max-HP scaling and the debug cycle each change mNowHp or mMaxHp, then call
 * UpdateChild and refresh the gauge and label. Static methods reach the one live instance through
 * thisObj, which Awake assigns. UsePotionRate only computes a heal amount from max HP,
 * intelligence bonuses, the break gauge, curse and memento rates.
 */
using UnityEngine;

public class HpController : MonoBehaviour 
{
    // 定数定義
    private const int c_HpCounterStop = 99999;

    // パブリック.
    public GameObject gobjHpNumber;    // HP数表示GameObject.
    public GameObject gobjHpGauge;     // HPゲージ表示GameObject.
    public GameObject gobjPlayerController; // PlayerControllerオブジェクト
    public GameObject gobjQuestMain;   // QuestMainオブジェクト
    public UILabel textHpRate;          // 割合表示.

    // スタティック.
    public static GameObject thisObj;  // 自身のオブジェクト.

    // プライベート.
    private int mBaseHp;               // 基礎HP.
    /// <summary>
    /// Differs from mBaseHp only after UpdateHpMaxSub scales it; ResetMaxHp and Reset(true) put it
    /// back to the base.
    /// </summary>
    private int mMaxHp;                // 最大HP.
    /// <summary>
    /// Can exceed mMaxHp after Heal with isOver true; GetHpRateSub then caps the ratio at 1 and
    /// GetMaxHp reports this value instead of the max.
    /// </summary>
    private int mNowHp;                // 現在HP.
    private int mTotalInt;             // 合計知性値.
    /// <summary>
    /// Added to mTotalInt in UsePotionRate; SetMementoIntBonus replaces it rather than adding to
    /// it.
    /// </summary>
    private int mMementoInt;           // メメント装備による知性値ボーナス.
    /// <summary>
    /// Set only at the end of Initizalize, so the static getters keep returning their defaults
    /// until all values are in place.
    /// </summary>
    private bool mIsInitialize;        // 初期化完了フラグ.

    /// <summary>
    /// 初期化完了を得る.
    /// </summary>
    public bool IsInitialize()
    {
        return mIsInitialize;
    }
    public int NowHp()
    {
        return mNowHp;
    }

    /// <summary>.
    /// ロード時に最初に実行.
    /// </summary>
    private void Awake()
    {
        // Every static wrapper goes through this field; the last HpController to wake replaces any
        // earlier one.
        thisObj = gameObject;

        mIsInitialize = false;

        mNowHp = 0;
        mMementoInt = 0;

        // Before Initizalize runs, the display shows a single 0 digit.
        gobjHpNumber.GetComponent<HpNumber>().UpdateHpNum(mNowHp);
    }

    /// <summary>.
    /// クエスト開始の時に一回だけ呼ぶすイニシャライズ.
    /// </summary>
    /// <param name="totalHp">合計HP.</param>
    /// <param name="totalInt">合計知性力.</param>
    public void Initizalize(int totalHp, int totalInt)
    {
        // All three start equal to the party total; on resume only mNowHp is replaced below, so
        // the maximum stays the full total.
        mBaseHp = mNowHp = mMaxHp = totalHp;
        mTotalInt = totalInt;
        gobjHpNumber.GetComponent<HpNumber>().Initialize(mMaxHp);

        if(GameResData.questData.isResume)
        {
            mNowHp = QuestResData.resumeBattle.totalHp;
            // Passing -1 keeps the maximum that HpNumber.Initialize just stored.
            gobjHpNumber.GetComponent<HpNumber>().SetHpNum(mNowHp, -1);
            // Initialize sets every gauge value to 1, so after SetHpRatio the red trail starts
            // full and drains down to the resumed ratio once the wait ends.
            gobjHpGauge.GetComponent<HpGauge>().Initialize();
            // Example: resuming at 300 of 1200 gives 0.25 and a 25% label; zero HP skips the
            // division and yields 0.
            float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
            SetHpRate(ratio);
        }else{
            gobjHpNumber.GetComponent<HpNumber>().SetHpNum(mNowHp, -1);
            gobjHpGauge.GetComponent<HpGauge>().Initialize();
            gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(1.0f, false);
        }
        // Set last so that a getter called during setup still sees the uninitialized defaults.
        mIsInitialize = true;
    }

    /// <summary>.
    /// HP変更.
    /// </summary>
    public void SetTotalHp(int totalHp)
    {
        // Refills HP to the new total and hands the new maximum to the digit display; the percent
        // label is not refreshed here.
        mBaseHp = mNowHp = mMaxHp = totalHp;
        gobjHpNumber.GetComponent<HpNumber>().SetHpNum(mNowHp, mMaxHp);
        gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(1.0f, false);
    }

    /// <summary>.
    /// ダメージを系する.
    /// </summary>
    /// <param name="damageNum">ダメージ値.</param> 
    /// <param name="isDeath">ダメージを受けて死亡するか？.</param>
    public void SetDamage(int damageNum, bool isDeath = true)
    {
        // 無敵設定
        if (FFPrsDebug.invincibleMode > 0)
        {
            return;
        }

        // The input is not clamped, so a negative damageNum raises HP.
        mNowHp -= damageNum;
        if (mNowHp <= 0) 
        {
            mNowHp = 0;

            // HP floors at 0, but defeat is raised only when isDeath is true and the quest is not
            // multiplayer.
            if (isDeath&&!GameResData.questData.isMulti)
            {
                // プレイヤー全滅したから報酬画面に移動する
                gobjQuestMain.GetComponent<QuestMain>().PlayerLose();
            }
        }

        // No argument, so HpNumber keeps its stored maximum.
        UpdateChild();

        // Example: 450 of 1200 gives 0.375, which the label floors to 37%.
        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        SetHpRate(ratio);
    }

    /// <summary>
    /// 指定されたパーセント分のダメージを行いかつダメージ計算値を返す.
    /// ※HPが0になる場合はHPは最低1になる
    /// </summary>
    public int SetDamageRateSub(int rate)
    {
        // Multiplying before dividing keeps integer precision: max 1200 at rate 30 gives 360.
        int damage = mMaxHp * rate / 100;
        if (mNowHp <= damage)
        {
            // Example: with 200 HP left and 360 damage, damage becomes 199 and 1 HP remains, so
            // this path cannot cause a defeat from positive HP.
            damage = mNowHp - 1;    // HPは最小1になるよう設定
        }
        
        // When HP is already 0, the step above gives -1, which is clamped here to 0.
        if ( damage < 0 ){
            damage = 0;
        }
        
        SetDamage(damage, true);

        // Returns the computed amount even when invincible mode made SetDamage skip it.
        return damage;
    }

    /// <summary>
    /// ＨＰ設定.
    /// </summary>
    public void SetHpSub(int hp)
    {
        // Taken as given, with no clamp to 0 or to mMaxHp and no defeat check; DeadCheck handles
        // defeat separately.
        mNowHp = hp;

        // Passing mMaxHp lets the display pick up a maximum changed by UpdateHpMaxSub.
        UpdateChild(mMaxHp);

        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        SetHpRate(ratio);
    }

    public void DeadCheck( )
    {
        // Same defeat rule as SetDamage without the isDeath switch, for callers that set HP
        // directly.
        if (mNowHp <= 0)
        {
            mNowHp = 0;
            
            if(!GameResData.questData.isMulti)
            {
                // プレイヤー全滅したから報酬画面に移動する
                gobjQuestMain.GetComponent<QuestMain>().PlayerLose();
            }
        }
    }

    /// <summary>
    /// 減るゲージのHP割合を調整する
    /// </summary>
    private void SetHpRate(float raito)
    {
        // isFast false, so the red trail waits and then drains toward the new ratio.
        gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(raito, false);
        // The label is recomputed from GetHpRateSub instead of the ratio argument, so HP above max
        // still reads 100%.
        SetHpRateNum();
    }

    /// <summary>
    /// ＨＰ割合数値を設定する
    /// </summary>
    private void SetHpRateNum()
    {
        #region 
        // 以下のテーブルになるようにＨＰ割合を取得する
        //| ------     ------     -----   |
        //  割合％     現在ＨＰ    計算結果
        //  変化無     変化有      補正(繰り上げ)
        //| ------     ------     -----   |
        //  0      -> 0       ->   0  	
        //  0-1    -> 0       ->   1
        //  1-100  -> 0       ->   1
        //  0      -> 1--     ->   1   
        //  0-1    -> 1--     ->   1
        //  1-100  -> 1--     ->   1
        //  1-99   -> 100     ->   99
        //  100    -> 100     ->   100
        #endregion

        float num = GetHpRateSub()*100;
        // num keeps the fraction and num2 is floored. Example: 5 of 1000 gives 0.5, floored to 0,
        // then bumped to 1, so any positive HP shows at least 1%; 999 of 1000 gives 99, so 100%
        // appears only at full.
        float num2 = (Mathf.FloorToInt(GetHpRateSub()*100));

        if ((num2 <= 0) && (num > 0))
        {
            num2 = 1;
        }
        else if (num <= 0)
        {
            // Zero or negative HP always shows 0%.
            num2 = 0;
        }

        textHpRate.text = num2.ToString() + "%";
    }

    /// <summary>
    /// ＨＰ増減処理.
    /// </summary>
    /// <param name="rate">増減.</param>
    /// <param name="nowHpUpdate">今のＨＰにも反映するか？ true:反映する false:しない.</param>
    public void UpdateHpMaxSub(float rate, bool nowHpUpdate)
    {
        // rate is a percentage of base HP; a zero rate is ignored instead of setting the max to 0.
        if ( 0.0f == rate ){
            return;
        }
        rate = rate / 100;
        // Always relative to base, so repeated calls do not compound. Example: base 1000 at rate
        // 120 gives 1200, and subHp is 1200 minus the previous max of 1000, which is 200.
        int hp = (int)(mBaseHp * rate);
        int subHp = hp - mMaxHp;

        mMaxHp = hp;

        if ( nowHpUpdate ){
            // 減った分を現在ＨＰにも反映する
            mNowHp = mNowHp + subHp;
        }

        // Redraws the digits with the new maximum, the gauge and the label.
        SetHpSub( mNowHp );
    }

    /// <summary>.
    /// 知性力上昇値を取得.
    /// </summary>
    public void SetMementoIntBonus(int bonus)
    {
        mMementoInt = bonus;
    }

    /// <summary>.
    /// 回復を行う.
    /// </summary>
    /// <param name="num">数.</param>
    public void Heal(int num,bool isOver)
    {
        // 現在のHPと回復分を足して、最大HPを超えていたら回復はキャンセルして終了（最大を超えないよう調整して、差分が0以下になったら回復はキャンセルして終了）
        if ( !isOver && mNowHp + num > mMaxHp ) {
            num = mMaxHp - mNowHp;
            if ( num < 0 ) {
                return;
            }
        }
        
        mNowHp = mNowHp + num; 

        UpdateChild();
        // ゲージ更新.
        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        // Uses the heal animation, which raises the blue bar over frames instead of snapping it.
        gobjHpGauge.GetComponent<HpGauge>().HealHpRaito(ratio);
        SetHpRateNum();
    }

    /// <summary>.
    /// 回復量を最大HPから得る.
    /// </summary>
    /// <returns>回復量.</returns>
    /// <param name="rate">回復要求率.</param>
    public int GetHealRateSub(int rate)
    {
        // Float division keeps fractions for a small max: max 150 at rate 10 gives 1.5 × 10, which
        // is 15 after truncation.
        float rate100 = mMaxHp / 100.0f;
        return (int)(rate100 * rate);
    }
    
    /// <summary>.
    /// HP割合を取得（現在HP/HPMAX）
    /// </summary>
    /// <returns>
    /// 現在HPがHPMAX以下なら、現在HP/HPMAX<br />
    /// 現在HPがHPMAXより大なら、1.0<br />
    /// 上記を返す
    /// </returns>
    public float GetHpRateSub()
    {

        if (mNowHp > mMaxHp)
        {
            // HP above max counts as a full 1.0.
            return 1.0f;
        }

        return ((float)mNowHp/(float)mMaxHp);
    }

    /// <summary>.
    /// ポーション使用.
    /// </summary>
    /// <returns>回復数.</returns>
    public int UsePotionRate(bool isPrayer, bool breakCut = false)
    {
        // ブレイク割合.
        float bAdd = BreakGauge.GetBreakGaugeNum(false) / 100.0f;
        if (breakCut)
        {
            // breakCut forces the full multiplier instead of gauge value / 100.
            bAdd = 1.0f;
        }
        // 知性ボーナス.
        float skillRate
            = PlayerJobSkillBonus.GetSkillRate(PlayerJobSkillBonus.eBonus.inte);

        // 合計.
        // 精霊装備による知性増減計算
        float intelligence = mTotalInt + mMementoInt;
        // プレマジョブでの上昇（大精霊）
        for (int loop = 0;loop < 5;loop++)
        {
            // 使用者限定
            if(!GameResData.player[loop].enable)
            {
                continue;
            }
            // The same party premium intelligence value is added once per enabled slot among five:
            // three enabled players and a value of 20 add 60.
            intelligence += QuestResData.partyBonus.premStatus.intr;
        }
        // The leader skill adjusts the total, and the result is truncated to an int before the job
        // skill rate multiplies it.
        intelligence = (int)LeaderSkill.GetCalcParam(
            Define.eLeaderSkillOut.lo003_IntUp, intelligence);
        int addInt = (int)(intelligence * skillRate);

        // 回復数.
        int healRate = BattleCommon.GetHealRate(mMaxHp, addInt, bAdd);

        // 祈り.
        if (isPrayer)
        {
            // 祈りボーナス
            healRate = (int)(healRate * QuestResData.partyBonus.prayerRate);

            // 呪い率に応じて減少
            int curRate = gobjPlayerController.GetComponent<PlayerCharaController>().GetCurseRate();
            // A curse of 100 or more forces the heal to 1; a partial curse scales it, so curse 25
            // keeps 75%.
            if (curRate >= 100)
            {
                healRate = 1;
            }
            else if (curRate > 0)
            {
                healRate = (int)(healRate * ((100 - curRate) / 100.0f));
            }

            // 回復量増減装備効果 x 祈り効果
            float mementoRate = 1.0f;
            // Starts at 1.0 and adds each enabled player's positive memento heal rate / 100: rates
            // of 10 and 20 give 1.3.
            for (int loop = 0;loop < 5;loop++)
            {
                // 使用者限定
                if(!GameResData.player[loop].enable)
                {
                    continue;
                }

                // 装備中のメメントによる倍率加算
                if (GameResData.player[loop].mementoParam.healRate > 0)
                {
                    mementoRate += (GameResData.player[loop].mementoParam.healRate / 100.0f);
                }
            }
            // 最小値
            if (mementoRate < 0.1f)
            {
                mementoRate = 0.1f;
            }

            healRate = (int)(healRate * mementoRate);
        }

        // Only computes the amount; HP is not changed here. Without isPrayer this is the
        // BattleCommon result unchanged.
        return healRate;
    }

    /// <summary>.
    /// HP最大値を現在のHPにするリセットを行う.<br/>
    /// 条件有で。
    /// </summary>
    public void ResetMaxHp()
    {
        // The current HP is trimmed and the gauge snapped full only when HP was above the restored
        // max; the label is not refreshed.
        mMaxHp = mBaseHp;
        if (mNowHp > mMaxHp)
        {
            mNowHp = mMaxHp;
            gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(1.0f, false);
        }

        UpdateChild();
    }

    /// <summary>.
    /// HPをリセットする.
    /// </summary>
    /// <param name="isBase">TRUE:基礎HPをリセット.</param>
    public void Reset(bool isBase = false)
    {
        if (isBase)
        {
            mMaxHp = mBaseHp;
        }
        // Refills to the current max, or to the base when isBase is true, then snaps the gauge and
        // label to full.
        mNowHp = mMaxHp;
        UpdateChild();
        gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(1.0f, false);
        SetHpRateNum();
    }

    /// <summary>.
    /// 子供の更新.
    /// </summary>
    private void UpdateChild(int maxHp = -1)
    {
        // The default of -1 tells HpNumber to keep its stored maximum.
        gobjHpNumber.GetComponent<HpNumber>().SetHpNum(mNowHp, maxHp);
    }

    /// <summary>.
    /// プレイヤーのＨＰをセットする.
    /// </summary>
    /// <param name='hp'>HP.</param>
    /// <param name='inte'>合計知性値.</param>
    public static void SetPlayerHp(int hp, int inte)
    {
        if (thisObj == null)
        {
            // Does nothing when no instance has woken.
            return;
        }

        thisObj.GetComponent<HpController>().Initizalize(hp, inte);
    }

    /// <summary>.
    /// ダメージ率計算.
    /// </summary>
    /// <param name='rate'>ダメージ率（0〜100).</param>
    /// <returns>ダメージ値.</returns>
    public static int SetDamageRate(int rate)
    {
        if (thisObj == null)
        {
            // Returns 0 damage when no instance exists.
            return 0;
        }

        return thisObj.GetComponent<HpController>().SetDamageRateSub(rate);   
    }

    /// <summary>
    /// ＨＰセット.
    /// </summary>
    /// <param name='hp'>ＨＰ.</param>
    public static void SetHp(int hp)
    {
        if (thisObj == null)
        {
            return;
        }

        thisObj.GetComponent<HpController>().SetHpSub(hp);
    }

    /// <summary>.
    /// 現在HPを取得する.
    /// </summary>
    /// <returns>現在HP.</returns>
    public static int GetNowHp()
    {
        if (thisObj == null)
        {
            // A missing or uninitialized controller reports 1, which is nonzero, rather than 0.
            return 1;
        }
        if (!thisObj.GetComponent<HpController>().IsInitialize())
        {
            return 1;
        }

        return thisObj.GetComponent<HpController>().NowHp();
    }

    /// <summary>.
    /// 回復量を最大HPから得る.
    /// </summary>
    /// <returns>回復量.</returns>
    /// <param name="rate">回復要求率.</param>
    public static int GetHealRate(int rate)
    {
        if (!thisObj.GetComponent<HpController>().IsInitialize())
        {
            // Returns 0 before Initizalize has run.
            return 0;
        }

        return thisObj.GetComponent<HpController>().GetHealRateSub(rate);
    }

    /// <summary>.
    /// HP割合を取得（現在HP/HPMAX）
    /// </summary>
    /// <returns>
    /// 現在HPがHPMAX以下なら、現在HP/HPMAX<br />
    /// 現在HPがHPMAXより大なら、1.0<br />
    /// 上記を返す
    /// </returns>
    public static float GetHpRate()
    {
        if (!thisObj.GetComponent<HpController>().IsInitialize())
        {
            // Reports full HP before Initizalize has run.
            return 1.0f;
        }

        return thisObj.GetComponent<HpController>().GetHpRateSub();
    }

    /// <summary>.
    /// 最大値を取得. NowHPがMaxHp以上の場合はNowHPを返す<br />
    /// 未初期化の場合は-1を返す<br />
    /// </summary>
    /// <returns>最大値.</returns>
    public static int GetMaxHp()
    {
        if (!thisObj.GetComponent<HpController>().IsInitialize())
        {
            return -1;
        }

        // NowHPとMaxHp、比較してMAX値返す
        if( thisObj.GetComponent<HpController>().mMaxHp < thisObj.GetComponent<HpController>().mNowHp )
        {
            return thisObj.GetComponent<HpController>().mNowHp;
        }

        return thisObj.GetComponent<HpController>().mMaxHp;
    }

    /// <summary>.
    /// ＨＰ増減処理.
    /// </summary>
    /// <params name="rate">増減.</params>
    public static void UpdateHpMax(float rate, bool nowHpUpdate = true)
    {
        // nowHpUpdate defaults to true here, while the instance method requires it.
        thisObj.GetComponent<HpController>().UpdateHpMaxSub(rate, nowHpUpdate);
    }

    /// <summary>.
    /// プレイヤー再開処理で使用.<br />
    /// デッキ変更画面終了だけど、使われている変数の初期化をした後でないと使われてしまうため、<br />
    /// HpController.Initializeの保持データ(HP,INT)の変更のみ行う.
    /// </summary>
    public void UpdateTotalHpIntMax(int totalHp, int totalInt)
    {
        // Changes base and max but keeps current HP. Example: 600 HP with a new total of 1500
        // gives 0.4, and isFast true snaps the red trail straight to it.
        mBaseHp = mMaxHp = totalHp;
        mTotalInt = totalInt;

        // ゲージ更新.
        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        gobjHpGauge.GetComponent<HpGauge>().SetHpRatio(ratio, true);
        SetHpRateNum();
    }

    /// <summary>.
    /// モンスターのHPの配列を取得する、
    /// </summary>
    /// <returns>
    /// モンスターの配列<br />
    /// </returns>
    public static int[] GetMonsterHp()
    {
        // モンスター数数える
        int nMonsterHpCount = 0;
        int[] nMonsterHpInitWork = new int[6];
        
        // The count always reaches 6, so the result is a copy of each of the six enemy slots' hp,
        // truncated to int.
        for (int i = 0; i < 6; i++)
        {
            nMonsterHpInitWork[nMonsterHpCount] = (int)GameResData.enemy[i].hp;
            nMonsterHpCount++;
        }
        
        int[] nMonsterHp = new int[nMonsterHpCount];
        
        // 配列作成
        for (int i = 0; i < nMonsterHpCount; i++)
        {
            nMonsterHp[i] = nMonsterHpInitWork[i];
        }

        return nMonsterHp;
    }

    /// <summary>
    /// バトル画面、パーティメンバーの ＨＰ の表示切り替え（デバッグ機能）
    /// デバッグ専用機能
    /// </summary>
    public void SetDebugHp1()
    {
        // Cycles 0 to 1 HP, 1 to half max, 2 to full, then advances the index and wraps it after
        // 2; any other value leaves HP unchanged but still advances.
        switch( FFPrsDebug.debugHpRate )
        {
            case 0:
                mNowHp = 1;
                break;
                
            case 1:
                mNowHp = mMaxHp / 2;
                break;
                
            case 2:
                mNowHp = mMaxHp;
                break;
        }
        
        UpdateChild( -1 );
        
        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        SetHpRate(ratio);

        FFPrsDebug.debugHpRate++;
        if ( FFPrsDebug.debugHpRate > 2 )
        {
            FFPrsDebug.debugHpRate = 0;
        }
    }
    public static void DebugDamage()
    {
        if(thisObj == null)
        {
            return;
        }

        thisObj.GetComponent<HpController>().SetDebugHp1(  );
    }

    /// <summary>.
    /// スリップダメージ処理.<br />
    /// HP最低１にする
    /// </summary>
    /// <param name="damageNum">ダメージ値.</param> 
    public void SetSlipDamage(int damageNum)
    {
        // 無敵設定
        if (FFPrsDebug.invincibleMode > 0)
        {
            return;
        }
        
        // Slip damage is never lethal: at 1 HP or below it does nothing, and otherwise it floors
        // at 1, so 30 HP hit for 50 leaves 1.
        if (mNowHp <= 1)
        {
            return;
        }
        
        mNowHp -= damageNum;
        if (mNowHp <= 0)
        {
            mNowHp = 1;
        }

        UpdateChild();
        // Turns the visible digits red for HpNumber's color timer.
        gobjHpNumber.GetComponent<HpNumber>().SetDamageColor();

        float ratio = mNowHp != 0 ? (float)mNowHp / (float)mMaxHp : 0.0f;
        SetHpRate(ratio);
    }

    /// <summary>.
    /// 上限以上回復ラッピング.
    /// </summary>
    /// <returns><c>true</c> if this instance is over hp; otherwise, <c>false</c>.</returns>
    public bool IsOverHp()
    {
        // Compares the displayed value, so it lags behind HP while the digits count.
        return gobjHpNumber.GetComponent<HpNumber>().IsOverHp();
    }
}
