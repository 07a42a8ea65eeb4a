/*
 * Builds the quest-clear result rows for up to four party members and animates their experience
 * and weapon-experience gains. Initialize clones the template row into a vertical stack. It hides
 * members whose unit isn't owned or whose slot is disabled, and initializes the rest with the
 * earned experience. Every later method loops over only the rows still active and forwards the
 * call to each row's QuestClearChara. ExpUpdate and ExpUpdateAll can draw from the per-member
 * bonus pool in QuestResData, and both share a frame countdown with Update so the level-up sound
 * is not restarted for each member.
 */
using UnityEngine;

public class QuestClearCharaController : MonoBehaviour {

    private const int c_charaMax = 4;
	
	public GameObject gobjCharaBase;

    private GameObject[] gobjCharacters;

    private bool mIsInitialize = false;

    /// <summary>
    /// Vertical spacing between cloned rows; row i sits i times this distance below the template.
    /// </summary>
    public int c_panelLen = 170;

    // レベルアップし始めたときに行う処理の数をカウントする
    private int mLevelUpSeCnt = 0;


	// Use this for initialization
    public void Initialize(int exp) {

        // Initialize must run before any other public method, because they all index this array.
        gobjCharacters = new GameObject[c_charaMax];

        // オブジェクトをコピー
        gobjCharacters[0] = gobjCharaBase;
        for (int i = 1; i < c_charaMax; i++)
        {
            CopyCharacter(i);
        }

        // 各キャラの表示可否を設定
        for (int i = 0; i < 4; i++) {

            GameResData.CharaStatus pl = GameResData.player[i];

            // A member with a non-empty id that isn't among the owned units is hidden; an empty id
            // skips this check and falls through to the enable flag.
            if (!string.IsNullOrEmpty(pl.id) && (!MenuCommon.UserUnit.PossData.ContainsKey(pl.id)))
            {
                gobjCharacters[i].SetActive(false);
                continue;
            }

            if (!GameResData.player[i].enable) {
                gobjCharacters[i].SetActive(false);
                continue;
            }
        }

        // 各キャラのUIを設定
        for (int i = 0; i < gobjCharacters.Length; ++i)
        {
            GameObject gobjChara = gobjCharacters[i];

            if (!gobjChara.activeSelf)
            {
                continue;
            }
            // キャラクラスの初期化
            gobjChara.GetComponent<QuestClearChara>().Initialize(i, exp);
        }

        // Update does nothing until this flag is set, so the sound countdown is frozen before
        // initialization.
        mIsInitialize = true;

	}
	
	public void InitGilgamesh (int id) {
		gobjCharacters[id].GetComponent<QuestClearChara>().InitGilgamesh();
	}

    // キャラクターをコピー
    void CopyCharacter(int id) {
        Vector3 pos = gobjCharaBase.transform.localPosition;

        GameObject obj = Instantiate(gobjCharaBase) as GameObject;
        obj.transform.parent = gobjCharaBase.transform.parent;
        obj.transform.localScale = Vector3.one;

        // With the default spacing of 170, the copy for id 2 is placed 340 units below the
        // template.
        pos.y -= id * c_panelLen;

        obj.transform.localPosition = pos;

        gobjCharacters[id] = obj;
    }
    // Update is called once per frame

    void Update() {
        if (!mIsInitialize) {
            return;
        }

        // レベルアップし始めたときに行う処理の数をカウントする
        if (mLevelUpSeCnt > 0)
        {
            mLevelUpSeCnt--;
        }
    }

    public void ExpUpdate(int num, bool isBonus = false)
    {
        for (int i = 0; i < gobjCharacters.Length; ++i)
        {
            GameObject gobjChara = gobjCharacters[i];

            if (!gobjChara.activeSelf)
            {
                continue;
            }

            // ボーナス分加算用
            if (isBonus)
            {
                // A member with no bonus left is skipped entirely, so it gets no experience from
                // this call.
                if (QuestResData.dropData.bonusExp[i] == 0)
                {
                    continue;
                }

                QuestResData.dropData.bonusExp[i] -= num;

                // 0以下になったらここで終了
                if (QuestResData.dropData.bonusExp[i] < 0)
                {
                    // 増えすぎてる分を減らす
                    // マイナスだから足す
                    num += QuestResData.dropData.bonusExp[i];

                    // With 3 bonus left and num 5, the pool drops to -2, num becomes 3 and the
                    // pool resets to 0; the reduced num stays in effect for the members processed
                    // after this one.
                    if (num < 0)
                    {
                        num = 0;
                    }

                    // 減りすぎてるからリセット
                    QuestResData.dropData.bonusExp[i] = 0;
                }
            }

			if (gobjChara.GetComponent<QuestClearChara>().ExpUpdate(num))
            {
                if (mLevelUpSeCnt == 0)
                {
                    SoundDrv.PlaySe("se1009");
                    // The countdown lasts five frames, so when several members level up in one
                    // call or in nearby frames, only one sound is played.
                    mLevelUpSeCnt = 5;
                }
            }
        }
    }

    /// <summary>
    /// Advances each active member's weapon experience by one step and returns true only once no
    /// active member has weapon experience above zero.
    /// </summary>
    public bool WeaponExpUpdate()
    {
        bool isEnd = true;

        for (int i = 0; i < gobjCharacters.Length; ++i)
        {
            GameObject gobjChara = gobjCharacters[i];

            if (!gobjChara.activeSelf)
            {
                continue;
            }

            gobjChara.GetComponent<QuestClearChara>().WeaponExpUpdate();

            if (QuestResData.questClearData.charaParam[i].weaponExp > 0)
            {
                isEnd = false;
            }
        }

        return isEnd;
    }

    public void ExpUpdateAll(int num, bool isBonus = false)
    {
        for (int i = 0; i < gobjCharacters.Length; ++i)
        {
            GameObject gobjChara = gobjCharacters[i];

            if (!gobjChara.activeSelf)
            {
                continue;
            }

            // ボーナス分加算用
            if (isBonus)
            {
                if (QuestResData.dropData.bonusExp[i] == 0)
                {
                    continue;
                }

                // In bonus mode, the member's whole remaining pool is granted at once in place of
                // num, and the pool is emptied.
                num = QuestResData.dropData.bonusExp[i];
                QuestResData.dropData.bonusExp[i] = 0;
            }

			if (gobjChara.GetComponent<QuestClearChara>().ExpUpdateAll(num))
            {
                if (mLevelUpSeCnt == 0)
                {
                    SoundDrv.PlaySe("se1009");
                    mLevelUpSeCnt = 5;
                }
            }
        }
    }

    public void SetBonusIcon(int id, int twice) {
        gobjCharacters[id].GetComponent<QuestClearChara>().SetBonusIcon(twice);
    }

    public void SetEffect () {
		
		for (int i = 0; i < gobjCharacters.Length; ++i)
        {
			GameObject gobjChara = gobjCharacters[i];
            
            if (!gobjChara.activeSelf)
            {
                continue;
            }
            gobjChara.GetComponent<QuestClearChara>().SetEffect();
            
        }
	}
}
