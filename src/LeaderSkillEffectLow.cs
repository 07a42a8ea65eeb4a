/*
 * Drives the leader-skill indicator for one party slot: wait/active filter sprites and an invoke
 * effect drawn at the slot or in front of everything. Initialize positions it by slot id and
 * records whether that player has a leader skill. InSet starts the effect when
 * LeaderSkill.IsActive reports the slot, and Update polls each frame to start it or turn it off.
 * OutSet marks the character as out of position, so the next effect uses the front layer; CharaIn
 * clears that and runs InSet again.
 */
using UnityEngine;

public class LeaderSkillEffectLow : MonoBehaviour {

    public GameObject gobjCharaFilterBase;      //無効
    public GameObject gobjCharaFilterWait;      //条件待ち
    public GameObject gobjCharaFilterActive;    //発動中

    public GameObject gobjInvocEffect;          //持ち場エフェクト
    public GameObject gobjInvocEffectHigh;      //画面最前面エフェクト

    private int mId;

    private bool mIsOut;

    private bool mIsSkillPlaying;               //スキルを使用中？
    private bool mIsActive;                     //アクティブ？
    private bool mIsSkillSet;                   //リーダースキルがセットされているか
    private bool mIsInitialize;

	// Use this for initialization
	void Awake () {
        // Only gobjInvocEffect is checked, but all four objects are then hidden.
        if( gobjInvocEffect != null )
        {
            gobjInvocEffect.SetActive(false);
            gobjInvocEffectHigh.SetActive(false);
            gobjCharaFilterWait.SetActive(false);
            gobjCharaFilterActive.SetActive(false);
        }
	}
	
	public void Initialize(int id)
    {
        mId = id;

        gobjInvocEffect.SetActive(false);
        gobjInvocEffectHigh.SetActive(false);
        mIsSkillPlaying = false;
        mIsActive = false;

        Vector3 CharaFilterBasePos = this.gameObject.transform.localPosition;
        // Slots stack downward: the root at −60 − 80×id and the filter base at −54 − 78×id.
        // Example id 2: −220 and −210.
        CharaFilterBasePos.y = -60.0f - (mId * 80.0f);
        this.gameObject.transform.localPosition = CharaFilterBasePos;
        CharaFilterBasePos = gobjCharaFilterBase.transform.localPosition;
        CharaFilterBasePos.y = -54.0f - (mId * 78.0f);
        gobjCharaFilterBase.transform.localPosition = CharaFilterBasePos;

        // The front effect sits 45 above the character's default position for this slot.
        gobjInvocEffectHigh.transform.localPosition = new Vector3(PlayerCharaController.charaDefaultPos[mId,0], PlayerCharaController.charaDefaultPos[mId,1] + 45.0f, 0.0f);

        if (GameResData.player[id].enable)
        {
            gobjCharaFilterWait.SetActive(true);
        }

        // A leader-skill id above 0 counts as a skill; without one, InSet, OutSet, EffectOff and
        // Update all do nothing.
        mIsSkillSet = (GameResData.player[mId].leaderSkillData.id > 0);

        mIsInitialize = true;
    }

    /// <summary>
    /// 隠れる設定
    /// </summary>
    public void SetHide(int id)
    {
        // Disabled players are left alone; the wait filter shows only if the player has a skill.
        if (!GameResData.player[id].enable) return;

        mIsSkillSet = GameResData.player[id].leaderSkillData.id > 0;
        gobjCharaFilterWait.SetActive(mIsSkillSet);
        gobjCharaFilterActive.SetActive(false);
    }

    public void CharaIn()
    {
        mIsOut = false;

        //プレイヤー派入った時の処理
        InSet();
    }

    public void SetEffect(bool isSelf)
    {
        // Animation 0 is used for slot 4 and animation 1 for every other slot.
        int i = mId != 4 ? 1 : 0;
        if (mIsOut || isSelf)
        {
            gobjInvocEffectHigh.SetActive(true);
            gobjInvocEffectHigh.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(i, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        else
        {
            gobjInvocEffect.SetActive(true);
            gobjInvocEffect.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(i, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
        }
        SoundDrv.PlaySe("se1004");
    }

    public void InSet()
    {
        //条件満たして入れば
        if(!mIsInitialize)
            return;
        
        if(!mIsSkillSet) return;

        if (LeaderSkill.IsActive(mId))
        {
            // The effect and sound fire once per activation; mIsSkillPlaying stays set until
            // EffectOff clears it.
            if (!mIsSkillPlaying)
            {
                int i = mId != 4 ? 1 : 0;
                //演出開始
                if (mIsOut)
                {
                    gobjInvocEffectHigh.SetActive(true);
                    gobjInvocEffectHigh.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(i, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                }
                else
                {
                    gobjInvocEffect.SetActive(true);
                    gobjInvocEffect.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay(i, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue);
                }

                gobjCharaFilterWait.SetActive(false);
                gobjCharaFilterActive.SetActive(true);

                SoundDrv.PlaySe("se1004");

                // Marks in the turn data that the leader skill applied this turn, when turn data
                // exists.
                if (QuestResData.exaTurnData != null)
                {
                    QuestResData.exaTurnData.leader_skill = 1;  //リーダースキル乗った
                }
            }
            mIsSkillPlaying = true;
        }

        // Set even when the skill is not active, so Update keeps polling.
        mIsActive = true;
    }

    public void OutSet()
    {
        if(!mIsSkillSet) return;
        //キャラがポジションから出るときの処理

        mIsOut = true;

        //（むしろ継続してアクティブなら持ち場に戻ってきた時の処理か）
    }

    /// <summary>
    /// Returns to the wait state and clears mIsSkillPlaying, so the next activation plays the
    /// effect again.
    /// </summary>
    public void EffectOff()
    {
        if(!mIsSkillSet) return;
        gobjInvocEffect.SetActive(false);
        gobjInvocEffectHigh.SetActive(false);
        gobjCharaFilterWait.SetActive(true);
        gobjCharaFilterActive.SetActive(false);

        mIsSkillPlaying = false;
    }

	// Update is called once per frame
    void Update()
    {
        // Nothing runs until InSet has run once; after that, a playing skill is checked for
        // ending, and a non-playing one retries InSet every frame.
        if (!mIsSkillSet) return;

        if (!mIsActive) return;

        if (mIsSkillPlaying)
        {
            if (!LeaderSkill.IsActive(mId))
            {
                EffectOff();
            }
        }
        else
        {
            InSet();
        }
    }
}
