/*
 * Comparison functions for menu lists of characters, equipment items, stock entries, quests and
 * quest rewards, each shaped like Comparison<T>: a negative result puts a before b, a positive one
 * puts b first, and zero treats them as equal. Most compare one field and break ties with a base
 * order, MenuCharaSort_ID_Asc for characters and MenuItemSort_Type_Asc for items. The party and
 * equipment sorts read MenuCommon.UserUnit.CurrentPartyNo and the preset lookups on every
 * comparison, so that state must stay unchanged while a sort runs.
 */
using UnityEngine;
using System;

/// <summary>
/// メニュー系のソート関数
/// </summary>
public class MenuSort
{
    //ソート　昇順
    /// <summary>キャラ一覧・出撃選択　図鑑番号順にソート</summary>
    public static int MenuCharaSort_ID_Asc( SortClass_Memoria a, SortClass_Memoria b )
    {
        // Subtracting the numbers gives ascending No order: No 3 against No 7 returns -4, so 3
        // comes first.
        return a.No - b.No;
    }

    //ソート　降順
    /// <summary>キャラ一覧・出撃選択　レベルの高い順にソート</summary>
    public static int MenuCharaSort_Lv_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Lv == b.Lv) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        // Reversed subtraction puts higher levels first: Lv 50 against Lv 30 returns -20, placing
        // a ahead; equal levels fall back to No ascending.
        return b.Lv - a.Lv;
    }

    /// <summary>キャラ一覧・出撃選択　HPの高い順にソート</summary>
    public static int MenuCharaSort_HP_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Hp == b.Hp) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        // The HP, Str, Int, Agi and Luk sorts all follow the level pattern, each on its own field.
        return b.Hp - a.Hp;
    }

    /// <summary>キャラ一覧・出撃選択　攻撃力の高い順にソート</summary>
    public static int MenuCharaSort_Str_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Str == b.Str) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        return b.Str - a.Str;
    }

    /// <summary>キャラ一覧・出撃選択　魔力の高い順にソート</summary>
    public static int MenuCharaSort_Int_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Int == b.Int) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        return b.Int - a.Int;
    }

    /// <summary>キャラ一覧・出撃選択　敏捷性の高い順にソート</summary>
    public static int MenuCharaSort_Agi_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Agi == b.Agi) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        return b.Agi - a.Agi;
    }

    /// <summary>キャラ一覧・出撃選択　運の高い順にソート</summary>
    public static int MenuCharaSort_Luk_Des( SortClass_Memoria a, SortClass_Memoria b )
    {
        if (a.Luk == b.Luk) {
            return MenuCharaSort_ID_Asc( a, b );
        }
        return b.Luk - a.Luk;
    }

    /// <summary>キャラ一覧・出撃選択　お気入りソート</summary>
    public static int MenuCharaSort_Favorite_Asc(SortClass_Memoria a, SortClass_Memoria b)
    {
        //両方お気に入りに登録しているか
        if( (a.Favorite && b.Favorite) || (!a.Favorite && !b.Favorite) ){
            // Equal flags, both set or both clear, are ordered by No, so favorites form one block
            // ahead of the rest, each block in No order.
            return MenuCharaSort_ID_Asc( a, b );
        }
        //お気に入り登録しているのを優先表示
        if( a.Favorite ){
            return -1;
        }
        if( b.Favorite ){
            return 1;
        }
        
        return 0;
    }

    /// <summary>キャラ一覧・出撃選択　入手日ソート</summary>
    public static int MenuCharaSort_RegDate_Asc( SortClass_Memoria a, SortClass_Memoria b )
    {
        // Comparing b with a puts newer dates first; when either date has no value the pair counts
        // as equal and No is not consulted.
        if (a.RegDate.HasValue && b.RegDate.HasValue) {
            int res = b.RegDate.Value.CompareTo( a.RegDate.Value );
            if (res == 0) {
                return MenuCharaSort_ID_Asc( a, b );
            }
            return res;
        }
        
        return 0;
    }
    
    /// <summary>キャラ一覧・出撃選択　編成ソート</summary>
    public static int MenuCharaSort_Party (SortClass_Memoria a, SortClass_Memoria b)
    {
        //両方の所属隊を取得
        int aCurrentPartyIndex = MenuCommon.isPresetPartyMember(MenuCommon.UserUnit.CurrentPartyNo, a.Id);
        // The code treats -1 as not in that party and any other value as a position within it.
        int bCurrentPartyIndex = MenuCommon.isPresetPartyMember(MenuCommon.UserUnit.CurrentPartyNo, b.Id);

        //どちらも今の編成が見つからなかった場合め、他の隊に絞って探す
        if( aCurrentPartyIndex == -1 && bCurrentPartyIndex == -1 ){
            // Other parties are scanned only when neither is in the current party, from index 0
            // upwards, and the first party holding either one decides. Example: current party 2, a
            // at index 1 of party 0, b in party 3: party 0 is reached first, b gives -1 there, so
            // a comes first.
            for (int partyIndex = 0; partyIndex < 5; partyIndex++) {
                //今の隊は既に探したので二度手間になるから除き
                if( partyIndex != MenuCommon.UserUnit.CurrentPartyNo ){
                    
                    //隊の見つけたメモリアのIndexを取得する
                    aCurrentPartyIndex = MenuCommon.isPresetPartyMember( partyIndex, a.Id );
                    bCurrentPartyIndex = MenuCommon.isPresetPartyMember( partyIndex, b.Id );

                    //どちらも見つからなかったらそのまま探す
                    if (aCurrentPartyIndex == -1 && bCurrentPartyIndex == -1) {
                        continue;
                    }

                    if( aCurrentPartyIndex != -1 && bCurrentPartyIndex != -1 ){//どちらも見つかった場合はキャラのIndex比較する
                        // Both in the same party: the lower position comes first, e.g. positions 0
                        // and 3 give -3.
                        return aCurrentPartyIndex - bCurrentPartyIndex;
                    }

                    //どちらか見つかったかの場合は見つかった方を先に返す
                    if( aCurrentPartyIndex != -1 ){
                        return -1;
                    }else{
                        return 1;
                    }
                    
                }
            }
            //どこからも見つからなかったらID番号に変える
            return MenuCharaSort_ID_Asc(a, b);
        }else{
            //両方とも見つかった場合はキャラのIndex比較する
            if( aCurrentPartyIndex != -1 && bCurrentPartyIndex != -1 ){
                // Both in the current party: the lower position comes first.
                return aCurrentPartyIndex - bCurrentPartyIndex;
            }
            
            //どちらか見つかったかの場合は見つかった方を先に返す
            if( aCurrentPartyIndex != -1 ){
                // Only one is in the current party, so it leads no matter where the other appears
                // in other parties.
                return -1;
            }else{
                return 1;
            }
        }
    }

    /// <summary>キャラ一覧・出撃選択　グレードソート</summary>
    public static int MenuCharaSort_Grade_Des(SortClass_Memoria a, SortClass_Memoria b)
    {
        //神は先頭
        if (a.Kind == 3 && b.Kind == 3){
            // Kind 3 entries lead the list and are ordered among themselves by level, skipping the
            // grade comparison.
            return MenuCharaSort_Lv_Des(a, b);
        }else if (a.Kind == 3){
            return -1;

        }else if (b.Kind == 3){
            return 1;
        }
        
        if( a.Grade == b.Grade ){
            return MenuCharaSort_Lv_Des( a, b );
        }
        // Every other pair: higher Grade first, then level descending, then No.
        return b.Grade - a.Grade;
    }
    
    /// <summary>キャラ一覧・出撃選択　超無限凸ソート</summary>
    public static int MenuCharaSort_OverFusion_Des(SortClass_Memoria a, SortClass_Memoria b)
    {
        // OverFusion decides first, then OverFusionMax, both higher first, then level and No.
        if( a.OverFusion == b.OverFusion ){
            if( a.OverFusionMax == b.OverFusionMax ){
                return MenuCharaSort_Lv_Des( a, b );
            }
            return b.OverFusionMax - a.OverFusionMax;
        }
        return b.OverFusion - a.OverFusion;
    }
    
    /* ここから装備アイテム */
    public static int MenuItemSort_Type_Asc( SortClass_Item a, SortClass_Item b )
    {
        // Base item order: DispId, then Kind, then AbiType only when both are Kind 2, then Iid,
        // all ascending. Example: same DispId, both Kind 2, AbiType 1 against 4 returns -3 before
        // Iid is looked at.
        if (a.DispId == b.DispId) {
            if (a.Kind == b.Kind) {
                if (a.Kind == 2) {
                    if (a.AbiType == b.AbiType) {
                        return a.Iid - b.Iid;
                    } else {
                        return a.AbiType - b.AbiType;
                    }
                } else {
                    return a.Iid - b.Iid;
                }
            } else {
                return a.Kind - b.Kind;
            }
        } else {
            return a.DispId - b.DispId;
        }
    }

    //ソート　降順
    public static int MenuItemSort_Rare_Des( SortClass_Item a, SortClass_Item b )
    {
        // ExRare outranks Rare; both sort higher first, then the base type order.
        if( a.ExRare == b.ExRare ){
            if( a.Rare == b.Rare ){
                return MenuItemSort_Type_Asc( a, b );
            }
            return b.Rare - a.Rare;
        }
        return b.ExRare - a.ExRare;
    }

    /// <summary>アイテム一覧・装備変更・アイテム合成 取得日ソート</summary>
    public static int MenuItemSort_RegDate_Asc( SortClass_Item a, SortClass_Item b )
    {
        if (a.RegDate.HasValue && b.RegDate.HasValue) {
            // Newest first with no tie-breaker; a missing date on either side makes the pair
            // equal.
            return b.RegDate.Value.CompareTo( a.RegDate.Value );
        }
        return 0;
    }

    /// <summary>アイテム一覧・装備変更・アイテム合成　レベルの高い順にソート</summary>
    public static int MenuItemSort_Lv_Des( SortClass_Item a, SortClass_Item b )
    {
        if( a.Lv == b.Lv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return b.Lv - a.Lv;
    }

    /// <summary>装備変更　装備済→未装備（現在のパーティ優先）</summary>
    public static int MenuItemSort_Owned_Asc( SortClass_Item a, SortClass_Item b )
    {
        // Items equipped in the current party come first, ordered by their equip index there, with
        // the base order for equal indexes.
        bool aEquip = MenuCommon.isPresetEquip( MenuCommon.UserUnit.CurrentPartyNo, a.Id );
        bool bEquip = MenuCommon.isPresetEquip( MenuCommon.UserUnit.CurrentPartyNo, b.Id );
        if( aEquip && bEquip ){
            int aIdx = MenuCommon.getPartyEquipItemIndex( MenuCommon.UserUnit.CurrentPartyNo, a.Id );
            int bIdx = MenuCommon.getPartyEquipItemIndex( MenuCommon.UserUnit.CurrentPartyNo, b.Id );
            if( aIdx == bIdx ){
                return MenuItemSort_Type_Asc( a, b );
            }
            return aIdx - bIdx;
        }
        else if( aEquip ){
            return -1;
        }
        else if( bEquip ){
            return 1;
        }
        // Neither is equipped in the current party, so parties 0 to 4 are checked in order,
        // skipping the current one; the first party where either is equipped decides the pair the
        // same way.
        for( int i = 0; i <5; i++ )
        {
            if( i != MenuCommon.UserUnit.CurrentPartyNo )
            {
                aEquip = MenuCommon.isPresetEquip( i, a.Id );
                bEquip = MenuCommon.isPresetEquip( i, b.Id );
                if( aEquip && bEquip ){
                    int aIdx = MenuCommon.getPartyEquipItemIndex( i, a.Id );
                    int bIdx = MenuCommon.getPartyEquipItemIndex( i, b.Id );
                    if( aIdx == bIdx ){
                        return MenuItemSort_Type_Asc( a, b );
                    }
                    return aIdx - bIdx;
                }
                else if( aEquip ){
                    return -1;
                }
                else if( bEquip ){
                    return 1;
                }
            }
        }
        // Not equipped in any party: items with a non-empty OwnerId come before those without, and
        // items on the same side fall back to the base order.
        if ((String.IsNullOrEmpty(a.OwnerId) && String.IsNullOrEmpty(b.OwnerId)) || (!String.IsNullOrEmpty(a.OwnerId) && !String.IsNullOrEmpty(b.OwnerId))){
            return MenuItemSort_Type_Asc(a, b);
        }else if (String.IsNullOrEmpty(a.OwnerId)){
            return 1;
        }else if (String.IsNullOrEmpty(b.OwnerId)){
            return -1;
        }
        return 0;
    }

    /// <summary>アイテム一覧・装備変更・アイテム合成 所持経験値ソート</summary>
    public static int MenuItemSort_AlchemyExp_Des( SortClass_Item a, SortClass_Item b )
    {
        // Higher AlcExp first; a zero difference falls to the base type order.
        int ret = b.AlcExp - a.AlcExp;
        if( ret == 0 ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return ret;
    }
    
    /// <summary>装備変更　お気入りソート</summary>
    public static int MenuItemSort_Favorite_Asc(SortClass_Item a, SortClass_Item b)
    {
        //両方お気に入りに登録しているか
        if( (a.Favorite && b.Favorite) || (!a.Favorite && !b.Favorite) ){
            // Same favorite grouping as the character version, with the item base order inside
            // each group.
            return MenuItemSort_Type_Asc( a, b );
        }
        //お気に入り登録しているのを優先表示
        if( a.Favorite ){
            return -1;
        }
        if( b.Favorite ){
            return 1;
        }
        
        return 0;
    }

    public static int MenuItemSort_HP_Des( SortClass_Item a, SortClass_Item b ){
        // For Kind 2 the main stat is ignored, and a zero value falls back to HpDef, then HpRate.
        // Example: Kind 2 with HpDef 0 and HpRate 15 ranks as 15, while another kind with Hp 0 and
        // HpDef 8 ranks as 8, so the first comes ahead.
        int av = (a.Kind == 2 ? 0 : a.Hp);
        int bv = (b.Kind == 2 ? 0 : b.Hp);
        if( av == 0 ) av = a.HpDef;
        if( av == 0 ) av = a.HpRate;
        if( bv == 0 ) bv = b.HpDef;
        if( bv == 0 ) bv = b.HpRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    /// <summary>
    /// The Str, Int, Agi, Luk, Def and Mdef sorts repeat the HP rule with their own Def and Rate
    /// fields.
    /// </summary>
    public static int MenuItemSort_Str_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Str);
        int bv = (b.Kind == 2 ? 0 : b.Str);
        if( av == 0 ) av = a.StrDef;
        if( av == 0 ) av = a.StrRate;
        if( bv == 0 ) bv = b.StrDef;
        if( bv == 0 ) bv = b.StrRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Int_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Int);
        int bv = (b.Kind == 2 ? 0 : b.Int);
        if( av == 0 ) av = a.IntDef;
        if( av == 0 ) av = a.IntRate;
        if( bv == 0 ) bv = b.IntDef;
        if( bv == 0 ) bv = b.IntRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Agi_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Agi);
        int bv = (b.Kind == 2 ? 0 : b.Agi);
        if( av == 0 ) av = a.AgiDef;
        if( av == 0 ) av = a.AgiRate;
        if( bv == 0 ) bv = b.AgiDef;
        if( bv == 0 ) bv = b.AgiRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Luk_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Luk);
        int bv = (b.Kind == 2 ? 0 : b.Luk);
        if( av == 0 ) av = a.LukDef;
        if( av == 0 ) av = a.LukRate;
        if( bv == 0 ) bv = b.LukDef;
        if( bv == 0 ) bv = b.LukRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Def_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Def);
        int bv = (b.Kind == 2 ? 0 : b.Def);
        if( av == 0 ) av = a.DefDef;
        if( av == 0 ) av = a.DefRate;
        if( bv == 0 ) bv = b.DefDef;
        if( bv == 0 ) bv = b.DefRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Mdef_Des( SortClass_Item a, SortClass_Item b ){
        int av = (a.Kind == 2 ? 0 : a.Mdef);
        int bv = (b.Kind == 2 ? 0 : b.Mdef);
        if( av == 0 ) av = a.MdefDef;
        if( av == 0 ) av = a.MdefRate;
        if( bv == 0 ) bv = b.MdefDef;
        if( bv == 0 ) bv = b.MdefRate;
        if( av == bv ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return bv - av;
    }
    
    public static int MenuItemSort_Charge_Asc( SortClass_Item a, SortClass_Item b ){
        if( a.Charge == b.Charge ){
            return MenuItemSort_Type_Asc( a, b );
        }
        // Returning b minus a puts higher Charge first.
        return b.Charge - a.Charge;
    }
    
    public static int MenuItemSort_Avoid_Des( SortClass_Item a, SortClass_Item b ){
        if( a.Avoid == b.Avoid ){
            return MenuItemSort_Type_Asc( a, b );
        }
        // Avoid here and Cri below both sort higher first, with the base order on ties.
        return b.Avoid - a.Avoid;
    }
    
    public static int MenuItemSort_Critical_Des( SortClass_Item a, SortClass_Item b ){
        if( a.Cri == b.Cri ){
            return MenuItemSort_Type_Asc( a, b );
        }
        return b.Cri - a.Cri;
    }
    
    public static int MenuItemSort_Element( SortClass_Item a, SortClass_Item b ){
        // Element flags are scanned from index 0 to 7, and the first index set on either item
        // decides: set on both falls to the base order, set on one puts that item first. Example:
        // a has only index 4 and b only index 2, so at index 2 only b is set and b comes first.
        for( int e=0; e<8; e++ ){
            if( a.Ele[e] && b.Ele[e] ){
                return MenuItemSort_Type_Asc( a, b );
            }
            else if( a.Ele[e] ){
                return -1;
            }
            else if( b.Ele[e] ){
                return 1;
            }
        }
        //両方とも持っている、または両方とも持っていない場合
        if ((a.Fly && b.Fly) || (!a.Fly && !b.Fly)) {
            return MenuItemSort_Type_Asc(a, b);
        } else if (a.Fly) {//一つだけ持っている時、持っているのを先
            return -1;
        } else if (b.Fly) {
            return 1;
        }
        return 0;
    }
    
    public static int MenuItemSort_SlotPlus( SortClass_Item a, SortClass_Item b ){
        // Items with SlotPlus set come first, and equal flags fall to the base order; Special
        // below works the same way.
        if ((a.SlotPlus && b.SlotPlus) || (!a.SlotPlus && !b.SlotPlus)) {
            return MenuItemSort_Type_Asc(a, b);
        } else if (a.SlotPlus) {
            return -1;
        } else if (b.SlotPlus) {
            return 1;
        }
        return 0;
    }
    
    public static int MenuItemSort_LimitBreak_Des( SortClass_Item a, SortClass_Item b ){
        if( a.LimitBreak == b.LimitBreak ){
            return MenuItemSort_Type_Asc( a, b );
        }
        // Higher LimitBreak first.
        return b.LimitBreak - a.LimitBreak;
    }
    
    public static int MenuItemSort_Special( SortClass_Item a, SortClass_Item b ){
        if ((a.Special && b.Special) || (!a.Special && !b.Special)) {
            return MenuItemSort_Type_Asc(a, b);
        } else if (a.Special) {
            return -1;
        } else if (b.Special) {
            return 1;
        }
        return 0;
    }
    
    public static int MenuScripSort_ID_Asc( u_stock a, u_stock b )
    {
        // Order comes from the m_unit_stock data each u_stock returns, by Id ascending.
        m_unit_stock StockA = a.getStockData();
        m_unit_stock StockB = b.getStockData();

        return StockA.Id - StockB.Id;
    }

    public static int MenuScripSort_DispID_Asc( u_stock a, u_stock b )
    {
        m_unit_stock StockA = a.getStockData();
        m_unit_stock StockB = b.getStockData();

        // DispId ascending, with Id breaking ties.
        if( StockA.DispId == StockB.DispId )
        {
            return MenuScripSort_ID_Asc( a, b );
        }
        return StockA.DispId - StockB.DispId;
    }

    //クエストグループ　Idソート
    public static int QuestSort_Group_Asc(m_quest a, m_quest b)
    {
        // Quests whose Gid equals Define.NEW_TUTORIAL_GID lead whatever their numeric Gid and are
        // ordered by Lv; the rest sort by Gid, then Lv, ascending.
        if (a.Gid == Define.NEW_TUTORIAL_GID && b.Gid == Define.NEW_TUTORIAL_GID) {
            return a.Lv - b.Lv;
        } else if (a.Gid == Define.NEW_TUTORIAL_GID) {
            return -1;
        } else if (b.Gid == Define.NEW_TUTORIAL_GID) {
            return 1;
        } else if( a.Gid == b.Gid ){
            return a.Lv - b.Lv;
        }
        return a.Gid - b.Gid;
    }
    
    ///<summary>
    ///ドロップアイテムの並び替え：レア度＞種類＞ID
    ///・昇順
    ///</summary>
    public static int DropItemSort(Menu_QuestScript.QuestRewardInfo a, Menu_QuestScript.QuestRewardInfo b)
    {
        // Ascending throughout: lower Rare first, then Type as an integer, then Id. Example: equal
        // Rare with Type values 2 and 0 returns 2, so b goes first.
        if (a.Rare == b.Rare) {
            if (a.Type == b.Type) {
                return a.Id - b.Id;
            }
            return (int)a.Type - (int)b.Type;
        }
        return a.Rare - b.Rare;
    }
}
