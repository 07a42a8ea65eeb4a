/*
 * Rebuilds the weapon mastery list for one character. It clears MasteryList's children, collects
 * the distinct first StrWeapon values of every Gilgamesh master record in ascending order, and
 * lays out one row per category. The first pass adds training rows for categories whose Lerning
 * already reaches LerningMax. The second pass adds learning rows for every category not yet
 * placed. ItemList tracks placed categories across both passes and disp_num sets each row's slot,
 * so training rows come before learning rows. The two templates are hidden in Awake and cloned,
 * and SelectMastery is the static hand-off filled by each row's selectItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponMasteryTop : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 習得テンプレートの設置場所
	//--------------------------------------------------------------------------
    public Vector3 RecipeBasePosition;
    /// <summary>
    /// Row n sits at RecipeBasePosition.y + RecipeHeightOffset * n. For example, base y 0 and
    /// offset -120 put the third row at -240.
    /// </summary>
    public float RecipeHeightOffset;
    public WeaponMasteryRecipe_Lerning LerningTemplate;
    public WeaponMasteryRecipe_Skill SkillTemplate;
    /// <summary>
    /// Initialize destroys every child here, so anything else parented under it is removed too.
    /// </summary>
    public GameObject MasteryList;

	//--------------------------------------------------------------------------
	// 選択されたマテリアル情報
	//--------------------------------------------------------------------------
	static public u_gilgamesh SelectMastery {get; set;}

    //----------------------------------------------------
	//
	//----------------------------------------------------
	private void Awake() {
        // Templates stay inactive as clone sources; each row's Initialize activates its own clone.
        LerningTemplate.gameObject.SetActive(false);
        SkillTemplate.gameObject.SetActive(false);
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	public void Initialize(u_character gilgamesh) {
        // 表示済みのリストを削除
        int num = MasteryList.transform.childCount;
        // Destroy removes objects only at the end of the frame, so the old rows still exist while
        // the new ones are added below.
        for (int i = num - 1; i >= 0; i--)
        {
            Destroy(MasteryList.transform.GetChild(i).gameObject);
        }

        // 武器カテゴリリスト取得
        List<m_unit_character> GilgameshLists = MasterData.getAllGilgameshMaster();

        // リスト追加済ID(同じ武器カテゴリの生成防止用)
        List<int> ItemList = new List<int>();
        // 表示数カウント
        int disp_num = 0;

        // 武器カテゴリごとのID生成
        List<int> Weapon = new List<int>();
        // Only the first StrWeapon entry counts as a record's category. For example, records with
        // 3, 1, 3 yield [1, 3] after sorting.
        foreach(m_unit_character mm in GilgameshLists) {
            if(!Weapon.Contains(mm.StrWeapon[0])) {
                Weapon.Add(mm.StrWeapon[0]);
            }
        }
        // IDごとに並び替え
        Weapon.Sort ();

        // 武器カテゴリ数分処理
        for(int i = 0 ; i < Weapon.Count; i++) {
            // リスト追加済IDならコンティニュー
            if (ItemList.Contains(Weapon[i]))
            {
                // Weapon holds distinct values, so this check matters only in the second pass.
                continue;
            }

            m_unit_character MstMasteryList = null;
            foreach(m_unit_character mm in GilgameshLists) {
                // マスターリストに武器カテゴリがあるか
                if(Weapon[i] == mm.StrWeapon[0]) {
                    // 武器カテゴリ
                    MstMasteryList = mm;
                    break;
                }
            }

            // マスターリストに武器カテゴリが無かったらコンティニュー
            if(MstMasteryList == null) {
                continue;
            }

            // ギルガメッシュの武器カテゴリ習得情報
            u_gilgamesh gMastery = gilgamesh.getWeaponMastery(Weapon[i]);

            // A character with no mastery data for a category gets no training row here.
            if( gMastery != null ) {
                // 習得済みなら鍛錬ボタン表示
                if (gMastery.Lerning >= MasterData.GilgameshDefineData.LerningMax )
                {
                    // 鍛錬ボタン表示
                    GameObject obj = UnityEngine.Object.Instantiate(SkillTemplate.gameObject) as GameObject;

                    // オブジェクトのボタンに設定
                    obj.GetComponent<WeaponMasteryRecipe_Skill>().Initialize(gMastery);

                    //マスタリストの子供に
                    obj.transform.parent = MasteryList.transform;
                    //オブジェクトの位置
                    obj.transform.localPosition = new Vector3(RecipeBasePosition.x, (RecipeBasePosition.y + RecipeHeightOffset * disp_num), RecipeBasePosition.z);
                    //オブジェクトのスケール
                    obj.transform.localScale = Vector3.one;

                    // Marks the category as placed so the second pass skips it, and advances the
                    // row slot.
                    ItemList.Add(Weapon[i]);
                    disp_num++;
                }
            }
        }

        // 武器カテゴリ数分処理
        for(int i = 0 ; i < Weapon.Count; i++) {
            // リスト追加済IDならコンティニュー
            if (ItemList.Contains(Weapon[i]))
            {
                // Skips categories that already received a training row in the first pass.
                continue;
            }

            m_unit_character MstMasteryList = null;
            foreach(m_unit_character mm in GilgameshLists) {
                // マスターリストに武器カテゴリがあるか
                if(Weapon[i] == mm.StrWeapon[0]) {
                    // 武器カテゴリ
                    MstMasteryList = mm;
                    break;
                }
            }

            // マスターリストに武器カテゴリが無かったらコンティニュー
            if(MstMasteryList == null) {
                continue;
            }

            // ギルガメッシュの武器カテゴリ習得情報
            u_gilgamesh gMastery = gilgamesh.getWeaponMastery(Weapon[i]);

            // 習得ボタン表示
            GameObject obj = UnityEngine.Object.Instantiate(LerningTemplate.gameObject) as GameObject;

            // オブジェクトのボタンに設定
            obj.GetComponent<WeaponMasteryRecipe_Lerning>().Initialize(gMastery);

            //マスタリストの子供に
            obj.transform.parent = MasteryList.transform;
            //オブジェクトの位置
            obj.transform.localPosition = new Vector3(RecipeBasePosition.x, (RecipeBasePosition.y + RecipeHeightOffset * disp_num), RecipeBasePosition.z);
            //オブジェクトのスケール
            obj.transform.localScale = Vector3.one;

            // disp_num carries over from the first pass. For example, two training rows put the
            // first learning row at slot 2.
            ItemList.Add(Weapon[i]);
            disp_num++;
        }
	}
}
