/*
 * Looks up dictionary values even when the dictionary is null or empty, and adds newly obtained
 * items to the local user's data according to their item type. AddItemDefault picks the handler by
 * type. Weapons, abilities and materials become u_item records built from their MasterData entry
 * and stored in MenuCommon.UserItem.PossData. Drops, elements and gil go through
 * MenuCommon.AddUserResource, gems raise MenuCommon.UserPoint.Gem, and stock goes to
 * u_stock.addLocalIid. Every u_item record gets the current user's NativeUserID, level 1, zero exp
 * and the local time as RegDate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class DictionaryExtensions
{
		/// <summary>
		/// Returns the value stored under key, or defaultVal when source is null, empty or has no
		/// such key. Because defaultVal is marked Optional, callers may leave it out and get
		/// default(TValue). For example, with {"a": 1}, key "b" and defaultVal 5, the result is 5.
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, [Optional] TValue defaultVal)
		{
			// These checks run first so that TryGetValue is never called on a null source.
			if (source == null || source.Count == 0)
			{
				return defaultVal;
			}

			TValue value;
			return source.TryGetValue(key, out value) ? value : defaultVal;
		}
}
/// <summary>ItemCommon</summary>
public class ItemCommon 
{
    public ItemCommon()
    {        
    }




    /// <summary>
    /// アイテムの初期化を行います。
    /// </summary>
    public static void AddItemDefault(Define.eItemType type, int id, int num = 1, string itemUniqueId = "", string ownerId = "", int slot = 0)
    {
        // Only the resource, gem and stock branches use num. The weapon, ability and material
        // branches add exactly one record per call whatever num is, and only weapons and abilities
        // use ownerId and slot. Types not listed here leave the switch without any effect.
        switch (type)
        {
            // Plate items are accepted but change nothing.
            case Define.eItemType.plate:
                break;
            case Define.eItemType.weapon:       // 武器

                AddDefaultWeapon(id, itemUniqueId, ownerId, slot);

                break;
            case Define.eItemType.ability:      // アビリティ

                AddDefaultAbility(id, itemUniqueId, ownerId, slot);

                break;
            case Define.eItemType.drop:         // ドロップ
            case Define.eItemType.element:      // 水晶
            case Define.eItemType.gil:          // ギル

                // The enum value itself is passed as the resource kind, so drop, element and gil
                // share one call and are told apart by (int)type.
                MenuCommon.AddUserResource((int)type, id, num);

                break;
            case Define.eItemType.gem:          // ジェム

                // Gems are kept as a single counter, so num is simply added with no record or id.
                MenuCommon.UserPoint.Gem += num;
                
                break;

            case Define.eItemType.material:     // 合成素材

                AddDefaultMaterial(id, itemUniqueId);

                break;

            case Define.eItemType.stock:     // ストック(羅針盤、アイテム)

                // num is cast to uint for the stock store.
                u_stock.addLocalIid(itemUniqueId, id, (uint)num);
                
                break;

        }
      
    }

    /// <summary>
    /// 武器の初期化を行います。
    /// </summary>
    public static void AddDefaultWeapon(int id, string itemUniqueId, string ownerId, int slot)
    {
        // Weapons are stored with Kind 0, abilities with 2 and materials with 3. A weapon copies
        // every base stat and attribute from its master entry.
        m_unit_weapon wep = MasterData.UnitWeaponData[id];
        u_item wItem = new u_item();
        wItem.Id = itemUniqueId;
        wItem.Uid = MenuCommon.UserCore.NativeUserID;
        wItem.Iid = wep.Id;
        wItem.Kind = 0;
        wItem.Exp = 0;
        wItem.Lv = 1;
        wItem.OwnerId = ownerId;
        wItem.EquipSlot = slot;
        wItem.Hp = wep.Hp;
        wItem.Str = wep.Str;
        wItem.Agi = wep.Agi;
        wItem.Int = wep.Int;
        wItem.Luk = wep.Luk;
        wItem.Def = wep.Def;
        wItem.Mdef = wep.Mdef;
        wItem.Attr1 = wep.Attr1;
        wItem.Attr2 = wep.Attr2;
        wItem.Attr3 = wep.Attr3;
        wItem.Attr4 = wep.Attr4;
        wItem.Attr5 = wep.Attr5;
        wItem.Attr6 = wep.Attr6;
        wItem.AttrFly = wep.AttrFly;
        wItem.RegDate = DateTime.Now;
        Utility.Log(
            "AddWeapon : " +
            id + " : " +
            wep.Id + " : " +
            wItem.Id + " : " +
            wItem.OwnerId
            );
        // The record is keyed by itemUniqueId, so callers must give each added item its own id.
        MenuCommon.UserItem.PossData.Add(wItem.Id, wItem);
    }

    /// <summary>
    /// アビリティの初期化を行います。
    /// </summary>
    public static void AddDefaultAbility(int id, string itemUniqueId, string ownerId, int slot)
    {
        // Abilities take only the master attribute fields, and all their base stats are zeroed.
        m_unit_ability ab = MasterData.UnitAbilityData[id];           
        u_item aItem = new u_item();
        aItem.Id = itemUniqueId;
        aItem.Uid = MenuCommon.UserCore.NativeUserID;
        aItem.Iid = ab.Id;
        aItem.Kind = 2;
        aItem.Exp = 0;
        aItem.Lv = 1;
        aItem.OwnerId = ownerId;
        aItem.EquipSlot = slot;
        aItem.Hp = 0;
        aItem.Str = 0;
        aItem.Agi = 0;
        aItem.Int = 0;
        aItem.Luk = 0;
        aItem.Def = 0;
        aItem.Mdef = 0;
        aItem.Attr1 = ab.Attr1;
        aItem.Attr2 = ab.Attr2;
        aItem.Attr3 = ab.Attr3;
        aItem.Attr4 = ab.Attr4;
        aItem.Attr5 = ab.Attr5;
        aItem.Attr6 = ab.Attr6;
        aItem.AttrFly = ab.AttrFly;
        aItem.RegDate = DateTime.Now;
        Utility.Log(
            "AddAbility : " +
            id + " : " +
            ab.Id + " : " +
			aItem.Id + " : " +
			aItem.OwnerId
            );
        MenuCommon.UserItem.PossData.Add(aItem.Id, aItem);
    }

    /// <summary>
    /// 合成素材アイテムの初期化を行います。
    /// </summary>
    public static void AddDefaultMaterial(int id, string itemUniqueId)
    {
        // Materials keep only the master id, with no owner, slot, stats or attributes.
        m_unit_material mat = MasterData.UnitMaterialData[id];
        u_item mItem = new u_item();
        mItem.Id = itemUniqueId;
        mItem.Uid = MenuCommon.UserCore.NativeUserID;
        mItem.Iid = mat.Id;
        mItem.Kind = 3;
        mItem.Exp = 0;
        mItem.Lv = 1;
        mItem.OwnerId = string.Empty;
        mItem.EquipSlot = 0;
        mItem.Hp = 0;
        mItem.Str = 0;
        mItem.Agi = 0;
        mItem.Int = 0;
        mItem.Luk = 0;
        mItem.Def = 0;
        mItem.Mdef = 0;
        mItem.Attr1 = 0;
        mItem.Attr2 = 0;
        mItem.Attr3 = 0;
        mItem.Attr4 = 0;
        mItem.Attr5 = 0;
        mItem.Attr6 = 0;
        mItem.AttrFly = 0;
        mItem.RegDate = DateTime.Now;
        Utility.Log(
            "AddMaterial : " +
            id + " : " +
            mat.Id + " : " +
            mItem.Id
            );
        // Keyed by itemUniqueId, like weapons and abilities.
        MenuCommon.UserItem.PossData.Add(mItem.Id, mItem);
    }
}
