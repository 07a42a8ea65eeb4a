/*
 * Defines record types for unit master data: leader skills, materials, monsters and their
 * operations, fusion tables, premium skills, stock items and support memoria. Most types only hold
 * values, and a few add helpers that read the global MasterData tables to answer lookups or build
 * display text. Text helpers use a record's own string as a string.Format template and fill it
 * with a value chosen by range or level. m_unit_monster and m_unit_monster_operation can also be
 * built from a string-keyed dictionary, converting each entry with Convert. The helpers share no
 * state beyond the MasterData tables they read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class m_unit_leader_skill{
  public int Id { get; set; }
  public int SkillKind { get; set; }
  public int SkillLv { get; set; }
  public string Name { get; set; }
  public int InParam { get; set; }
  public int InNum { get; set; }
  public int OutExpId { get; set; }
  public int OutParam { get; set; }
  public int OutNum { get; set; }
  public int OutType { get; set; }
  public int Weapon { get; set; }
  public int JobSkill { get; set; }
  public int Trigger { get; set; }
  public string Info { get; set; }
  public int UpLimit { get; set; }
  /// <summary>
  /// Uses Info as a format template. OutExpId selects a per-level value table and SkillLv picks its
  /// column. The first replace-text entry whose inclusive Min..Max range holds that value supplies
  /// {0}. For example, SkillLv 3 with exp.Lv3 = 25 and an entry with Min 20, Max 29 substitutes
  /// that entry's Text. With no exp row or no matching range, Info comes back unformatted, braces
  /// included.
  /// </summary>
  public string getInfoText(bool is_chocobo_guest = false)
  {
    string target_text = Info;
    if (MasterData.UnitLeaderSkillExpData.ContainsKey(OutExpId)) {
      m_unit_leader_skill_exp exp = MasterData.UnitLeaderSkillExpData[OutExpId];
      int param = 0;
      // SkillLv values outside 1..10 leave param at 0, so they match only a replace entry whose
      // range covers 0.
      switch (SkillLv)
      {
        case 1: param = exp.Lv1; break;
        case 2: param = exp.Lv2; break;
        case 3: param = exp.Lv3; break;
        case 4: param = exp.Lv4; break;
        case 5: param = exp.Lv5; break;
        case 6: param = exp.Lv6; break;
        case 7: param = exp.Lv7; break;
        case 8: param = exp.Lv8; break;
        case 9: param = exp.Lv9; break;
        case 10: param = exp.Lv10; break;
      }
      // 置換文字列
      m_unit_leader_skill_replace_text replace = null;
      // Stops at the first match, so where ranges overlap the list order decides which text wins.
      foreach (m_unit_leader_skill_replace_text txt in MasterData.UnitLeaderSkillReplaceTextData)
      {
        if (txt.Min <= param && param <= txt.Max) {
          replace = txt;
          break;
        }
      }
      if (replace != null) {
        // Info may reference only {0}, since one argument is passed; a higher index makes
        // string.Format throw FormatException, and literal braces must be doubled.
        target_text = string.Format(target_text, replace.Text);
      }
    }
    if (is_chocobo_guest) {
      int[] gysahl_params = ChocoboCommon.getGysahlParam();
      // The text built so far goes in as an argument rather than as the template, so braces it
      // contains are not reinterpreted. getGysahlParam must return at least five values or the
      // indexing throws.
      target_text = string.Format("{0}\nHP+{1}% 力+{2}% 知性+{3}%素早さ+{4}% 幸運+{5}%",
        target_text, gysahl_params[0], gysahl_params[1], gysahl_params[2], gysahl_params[3], gysahl_params[4]);
    }
    return target_text;
  }
}

public class m_unit_leader_skill_ability{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int BattleNum { get; set; }
  public int Param { get; set; }
}

public class m_unit_leader_skill_cosmos{
  public int Id { get; set; }
  public int Lv1 { get; set; }
  public int Lv2 { get; set; }
  public int Lv3 { get; set; }
  public int Lv4 { get; set; }
  public int Lv5 { get; set; }
  public int Lv6 { get; set; }
  public int Lv7 { get; set; }
  public int Lv8 { get; set; }
  public int Lv9 { get; set; }
  public int Lv10 { get; set; }
}

public class m_unit_leader_skill_enemy{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int Lv { get; set; }
  public int Mon1 { get; set; }
  public int Mon2 { get; set; }
  public int Mon3 { get; set; }
  public int Mon4 { get; set; }
  public int Mon5 { get; set; }
}

/// <summary>
/// Ten per-level values, one per skill level; getInfoText reads the column matching SkillLv.
/// </summary>
public class m_unit_leader_skill_exp{
  public int Id { get; set; }
  public int Lv1 { get; set; }
  public int Lv2 { get; set; }
  public int Lv3 { get; set; }
  public int Lv4 { get; set; }
  public int Lv5 { get; set; }
  public int Lv6 { get; set; }
  public int Lv7 { get; set; }
  public int Lv8 { get; set; }
  public int Lv9 { get; set; }
  public int Lv10 { get; set; }
}

/// <summary>
/// Maps an inclusive integer range Min..Max to a display Text. Both getInfoText and
/// getChargeSpeedText scan lists of these and take the first entry whose range holds their value.
/// </summary>
public class m_unit_leader_skill_replace_text{
  public int Min { get; set; }
  public int Max { get; set; }
  public string Text { get; set; }
}

public class m_unit_leader_skill_sortie{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int SortieNum { get; set; }
  public int Base { get; set; }
  public int LimitBreak { get; set; }
  public int Of1 { get; set; }
  public int Of2 { get; set; }
  public int Of3 { get; set; }
  public int Of4 { get; set; }
  public int Of5 { get; set; }
}

public class m_unit_leader_skill_speed{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int Lv { get; set; }
  public int Nice { get; set; }
  public int Great { get; set; }
  public int Excellent { get; set; }
}

public class m_unit_leader_skill_turn{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int Turn { get; set; }
  public int Param { get; set; }
  public int Of1 { get; set; }
  public int Of2 { get; set; }
  public int Of3 { get; set; }
  public int Of4 { get; set; }
  public int Of5 { get; set; }
}

public class m_unit_material{
  public int Id { get; set; }
  public int DispId { get; set; }
  public string Name { get; set; }
  public int Rare { get; set; }
  public int BaseExp { get; set; }
  public int SellPrice { get; set; }
  public string Info { get; set; }
  public string DropPlace { get; set; }
  public decimal SkillFusionRatio { get; set; }
  public int ExRare { get; set; }
  public bool Treasure { get; set; }

  /// <summary>
  /// True only when this Id has a recipe entry and at least one of its RecipeID values is a key of
  /// RecipeAlchemyData. The loop stops at the first hit, and a missing entry or an empty RecipeID
  /// list gives false.
  /// </summary>
  public bool isTakeAlchemyRecipe(){
    bool result = false;
    if (MasterData.UnitMaterialRecipeData.ContainsKey(Id)) {
      m_unit_recipe recipe = MasterData.UnitMaterialRecipeData[Id];
      for(int i=0; i<recipe.RecipeID.Count; i++){
        if (MasterData.RecipeAlchemyData.ContainsKey(recipe.RecipeID[i])) {
          result = true;
          break;
        }
      }
    }
    return result;
  }
}

public class m_unit_material_use{
  /// <summary>
  /// Creates both reward lists up front so callers can Add to them without null checks.
  /// </summary>
  public m_unit_material_use()
  {
    Reward_Element = new List<int>();
    Reward_Item = new List<Menu_DailyBonusScript.PrizeData>();
  }
  public int MatId { get; set; }
  public List<int> Reward_Element { get; set; }
  public int Reward_eP { get; set; }
  public List<Menu_DailyBonusScript.PrizeData> Reward_Item { get; set; }
}

[Serializable]
public class m_unit_monster{
  public m_unit_monster()
  {
    AtkAddition = new List<int>();
  }
  
  /// <summary>
  /// Builds a monster from a row keyed by column name. Keys read with a plain indexer are required,
  /// and a missing one throws KeyNotFoundException. exp, gil, element_id, element_num, drop_id and
  /// drop_rate are optional and default to 0. Note that RegistData is filled from the "resist_data"
  /// key.
  /// </summary>
  public m_unit_monster(Dictionary<string, object> data)
  {
    AtkAddition = new List<int>();
    Id = Convert.ToInt32(data["id"]);
    Name = Convert.ToString(data["name"]);
    Gid = Convert.ToInt32(data["gid"]);
    Gsize = Convert.ToInt32(data["gsize"]);
    Kind = Convert.ToInt32(data["kind"]);
    HP = Convert.ToInt32(data["hp"]);
    Exp = data.ContainsKey("exp") ? Convert.ToInt32(data["exp"]) : 0;
    Gil = data.ContainsKey("gil") ? Convert.ToInt32(data["gil"]) : 0;
    ElementID = data.ContainsKey("element_id") ? Convert.ToInt32(data["element_id"]) : 0;
    ElementNum = data.ContainsKey("element_num") ? Convert.ToInt32(data["element_num"]) : 0;
    DropID = data.ContainsKey("drop_id") ? Convert.ToInt32(data["drop_id"]) : 0;
    DropRate = data.ContainsKey("drop_rate") ? Convert.ToSingle(data["drop_rate"]) : 0.0f;
    AtkName = Convert.ToString(data["atk_name"]);
    Atk = Convert.ToInt32(data["atk"]);
    AtkKind = Convert.ToInt32(data["atk_kind"]);
    AtkGid = Convert.ToInt32(data["atk_gid"]);
    AtkInterval = Convert.ToSingle(data["atk_interval"]);
    Def = Convert.ToInt32(data["def"]);
    AbiId = Convert.ToInt32(data["abi_id"]);
    AbiTurn = Convert.ToInt32(data["abi_turn"]);
    AbiParam = Convert.ToSingle(data["abi_param"]);
    RegistData = Convert.ToString(data["resist_data"]);
    WeakData = Convert.ToString(data["weak_data"]);
    AddParam = Convert.ToString(data["add_param"]);
    DispOfsY = Convert.ToInt32(data["disp_ofs_y"]);
    ActParam0 = Convert.ToInt32(data["act_param0"]);
    ActParam1 = Convert.ToInt32(data["act_param1"]);
    DamageType = Convert.ToInt32(data["damage_type"]);
    DefRate = Convert.ToInt32(data["def_rate"]);
    Mdef = Convert.ToInt32(data["mdef"]);
    MdefRate = Convert.ToInt32(data["mdef_rate"]);
    // An atk_addition of -1 adds nothing; any other value becomes the list's first element, ahead
    // of the multi values appended below. For example, 5 with atk_addition_multi "7,9" gives [5,
    // 7, 9], while -1 with an empty multi string gives an empty list.
    int add = Convert.ToInt32(data["atk_addition"]);
    if (add != -1) AtkAddition.Add(add);
    Csize = Convert.ToInt32(data["csize"]);
    Scale = Convert.ToSingle(data["scale"]);
    ActParam2 = Convert.ToInt32(data["act_param2"]);
    AddOperation = Convert.ToString(data["add_operation"]);
    // Stays at zero when abi_gauge_ofs is empty; Convert.ToString turns a null value into an empty
    // string, so null lands here too.
    AbiOfs = Vector3.zero;
    string abi_ofs = Convert.ToString(data["abi_gauge_ofs"]);
    if(abi_ofs != string.Empty){
      // Reads up to three comma-separated floats as x, y, z; missing parts stay 0 and parts beyond
      // the third are ignored, so "0.5,1" gives (0.5, 1, 0).
      string[] param = abi_ofs.Split(',');
      Vector3 v3 = Vector3.zero;
      for(int i=0; i<param.Length; i++)
      {
        switch(i)
        {
          case 0: v3.x = float.Parse(param[i]); break;
          case 1: v3.y = float.Parse(param[i]); break;
          case 2: v3.z = float.Parse(param[i]); break;
        }
      }
      AbiOfs = v3;
    }
    
    //マルチ用
    string atk_add = Convert.ToString(data["atk_addition_multi"]);
    // Each comma-separated part goes through int.Parse, so an empty part (such as from a trailing
    // comma) or a non-numeric part throws FormatException.
    if(atk_add != string.Empty){
      string[] add_list = atk_add.Split(',');
      foreach(string a in add_list){
        int val = int.Parse(a);
        AtkAddition.Add(val);
      }
    }
    AttrPriority = Convert.ToString(data["attr_priority"]);
    ProtectData = Convert.ToString(data["protect_data"]);
  }
  public int Id { get; set; }
  public string Name { get; set; }
  public int Gid { get; set; }
  public int Gsize { get; set; }
  public float Scale { get; set; }
  public int Csize { get; set; }
  public int Kind { get; set; }
  public int HP { get; set; }
  public int Exp { get; set; }
  public int Gil { get; set; }
  public int ElementID { get; set; }
  public int ElementNum { get; set; }
  public int DropID { get; set; }
  public float DropRate { get; set; }
  public string AtkName { get; set; }
  public int Atk { get; set; }
  public int AtkKind { get; set; }
  public int AtkGid { get; set; }
  public float AtkInterval { get; set; }
  public List<int> AtkAddition { get; set; }
  public int DamageType { get; set; }
  public int Def { get; set; }
  public int DefRate { get; set; }
  public int Mdef { get; set; }
  public int MdefRate { get; set; }
  public int AbiId { get; set; }
  public int AbiTurn { get; set; }
  public float AbiParam { get; set; }
  public string RegistData { get; set; }
  public string WeakData { get; set; }
  public string AttrPriority { get; set; }
  public string AddParam { get; set; }
  public int DispOfsY { get; set; }
  public Vector3 AbiOfs { get; set; }
  public int ActParam0 { get; set; }
  public int ActParam1 { get; set; }
  public int ActParam2 { get; set; }
  public string AddOperation { get; set; }
  public string ProtectData { get; set; }
}

public class m_unit_monster_operation{
  public m_unit_monster_operation()
  {
  }
  /// <summary>
  /// Every key is read with a plain indexer, so a row missing any of these columns throws
  /// KeyNotFoundException.
  /// </summary>
  public m_unit_monster_operation(Dictionary<string, object> data)
  {
    Id = Convert.ToInt32(data["id"]);
    InId = Convert.ToInt32(data["in_id"]);
    InScript = Convert.ToString(data["in_script"]);
    OutId = Convert.ToInt32(data["out_id"]);
    OutScript = Convert.ToString(data["out_script"]);
    PlayNum = Convert.ToInt32(data["play_num"]);
    LockOp = Convert.ToString(data["lock_op"]);
    UnlockOp = Convert.ToString(data["unlock_op"]);
    OverrideOp = Convert.ToString(data["override_op"]);
    ContinueLock = Convert.ToInt32(data["continue_lock"]);
  }
  public int Id { get; set; }
  public int InId { get; set; }
  public string InScript { get; set; }
  public int OutId { get; set; }
  public string OutScript { get; set; }
  public int PlayNum { get; set; }
  public string LockOp { get; set; }
  public string UnlockOp { get; set; }
  public string OverrideOp { get; set; }
  public int ContinueLock { get; set; }
}

public class m_unit_over_fusion{
  /// <summary>
  /// Creates Mat empty so callers can add material ids without a null check.
  /// </summary>
  public m_unit_over_fusion()
  {
    Mat = new List<int>();
  }
  public int Id { get; set; }
  public int UpHP { get; set; }
  public int UpStr { get; set; }
  public int UpAgi { get; set; }
  public int UpInt { get; set; }
  public int UpLuk { get; set; }
  public int Gil { get; set; }
  public List<int> Mat { get; set; }
}

public class m_unit_plus_fusion{
  public int UpHp { get; set; }
  public int UpStr { get; set; }
  public int UpAgi { get; set; }
  public int UpInt { get; set; }
  public int UpLuk { get; set; }
  public int LimitHp { get; set; }
  public int LimitStr { get; set; }
  public int LimitAgi { get; set; }
  public int LimitInt { get; set; }
  public int LimitLuk { get; set; }
  public int Gil { get; set; }
}

public class m_unit_plus_fusion_overlimit{
  public int Num { get; set; }
  public int LimitHp { get; set; }
  public int LimitStr { get; set; }
  public int LimitAgi { get; set; }
  public int LimitInt { get; set; }
  public int LimitLuk { get; set; }
  public int Gil { get; set; }
}

public class m_unit_premium_adversity{
  public int Id { get; set; }
  public int HpRate { get; set; }
  public int Damage { get; set; }
  public int Cid { get; set; }
}

public class m_unit_premium_break{
  public int Id { get; set; }
  public int BreakNum { get; set; }
  public int Damage { get; set; }
  public int Cid { get; set; }
}

public class m_unit_premium_cosmos{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int BreakNum { get; set; }
  public int Param { get; set; }
}

public class m_unit_premium_debuff{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int Turn { get; set; }
  public int Param { get; set; }
  public int Limit { get; set; }
  public int Rate { get; set; }
}

public class m_unit_premium_num{
  public int Id { get; set; }
  public int PlayNum { get; set; }
  public int Rate { get; set; }
  public int Cid { get; set; }
}

public class m_unit_premium_proc{
  public int Id { get; set; }
  public int HpRate { get; set; }
  public int ProcRate { get; set; }
}

public class m_unit_premium_skill{
  public m_unit_premium_skill()
  {
  }
  public int Id { get; set; }
  public int Cid { get; set; }
  public int SkillId { get; set; }
  public string Name { get; set; }
  public int GaugeMax { get; set; }
  public int[] DamageNum { get; set; }
  public int DamageType { get; set; }
  public int DamageArea { get; set; }
  public int[] Param0 { get; set; }
  public int[] Param1 { get; set; }
  public int Param2 { get; set; }
  public int Rate { get; set; }
  public int[] Attr { get; set; }
  public int AttrFly { get; set; }
  public int[] Memento { get; set; }
  public float[] StrRate { get; set; }
  public float[] IntRate { get; set; }
  public float[] AgiRate { get; set; }
  public float[] LukRate { get; set; }
  public string Text { get; set; }
  public int DamageLimit { get; set; }
  /// <summary>
  /// Returns the Text of the first entry in UnitPremiumSkillReplaceTextData whose inclusive range
  /// holds GaugeMax, or an empty string when none does. For example, GaugeMax 150 with an entry Min
  /// 100, Max 199 returns that entry's Text.
  /// </summary>
  public string getChargeSpeedText(){
    string txt = string.Empty;
    foreach (m_unit_leader_skill_replace_text replace in MasterData.UnitPremiumSkillReplaceTextData)
    {
      if (replace.Min <= GaugeMax && GaugeMax <= replace.Max) {
        txt = replace.Text;
        break;
      }
    }
    return txt;
  }
  /// <summary>
  /// Checks in priority order. First, a character of Kind CHAOS returns MEMENTO_VILLAIN whatever
  /// Memento holds. Next, all four slots positive returns MEMENTO_GEM, and then slots 0 and 1
  /// positive returns MEMENTO_EVERYONE. Otherwise it returns the index of the first positive slot,
  /// or -1 when none is. For example, {0,0,3,0} returns 2. Memento needs at least four elements,
  /// and getCharacterData must return a record for Cid.
  /// </summary>
  public int getMemento(){
    m_unit_character chara = m_unit_character.getCharacterData(Cid);
    if(chara.Kind == (int)CharacterChipWindowListScript.TYPE.CHAOS){
      return (int)CharacterChipWindowListScript.TYPE.MEMENTO_VILLAIN;
    }
    else if(this.Memento[0]>0 && this.Memento[1]>0 && this.Memento[2]>0 && this.Memento[3]>0){
      return (int)CharacterChipWindowListScript.TYPE.MEMENTO_GEM;
    }
    else if(this.Memento[0]>0 && this.Memento[1]>0){
      return (int)CharacterChipWindowListScript.TYPE.MEMENTO_EVERYONE;
    }
    else{
      for(int i=0; i<4; i++){
        if(this.Memento[i] > 0){
          return i;
        }
      }
    }
    return -1;
  }
  /// <summary>
  /// Appends whatever getMemento returns to the icon prefix; -1 yields an empty name.
  /// </summary>
  public string getMementoIconName(){
    string result = string.Empty;
    int memento = getMemento();
    if(memento != -1){
      result = string.Format("Menu_MeIcon_{0}", memento);
    }
    return result;
  }
}

public class m_unit_premium_status{
  public int Id { get; set; }
  public int Cid { get; set; }
  public int Param { get; set; }
  public int Str { get; set; }
  public int Intr { get; set; }
  public int Agi { get; set; }
  public int Luk { get; set; }
  public int Def { get; set; }
  public int Mdef { get; set; }
}

public class m_unit_preparation{
  public m_unit_preparation()
  {
  }
  public int Id { get; set; }
  public int Param { get; set; }
  public float Coefficient { get; set; }
}

public class m_unit_quest_bonus{
  public int Id { get; set; }
  public int QuestGid { get; set; }
  public int QuestLv { get; set; }
  public int UnitId { get; set; }
  public int ItemType { get; set; }
  public int ItemId { get; set; }
  public int WeaponId { get; set; }
  public float DropRate { get; set; }
  public float GilRate { get; set; }
  public float ExpRate { get; set; }
  public float ElementRate { get; set; }
  public float HpRate { get; set; }
  public float StrRate { get; set; }
  public float IntrRate { get; set; }
  public float AgiRate { get; set; }
  public float LukRate { get; set; }
  public float DefRate { get; set; }
  public float MdefRate { get; set; }
  public int IsOwner { get; set; }
}

public class m_unit_slot{
  public m_unit_slot()
  {
  }
  public int Id { get; set; }
  public string Name { get; set; }
  public int Rate { get; set; }
  public int Rate2 { get; set; }
  public int Rate3 { get; set; }
  public int Param { get; set; }
}


public class m_unit_specialy{
  /// <summary>
  /// Starts with Id at -1, every numeric bonus at 0 and IsBonus false, so a new instance carries no
  /// stat or attribute bonus until its fields are set.
  /// </summary>
  public m_unit_specialy()
  {
    Id = -1;
    HpNum = 0;
    StrNum = 0;
    IntNum = 0;
    AgiNum = 0;
    LukNum = 0;
    DefNum = 0;
    MdefNum = 0;
    EffectParam0 = 0;
    EffectParam1 = 0;
    EffectParam2 = 0;
    EffectParam3 = 0;
    InvocCount = 0;
    Attr1 = 0;
    Attr2 = 0;
    Attr3 = 0;
    Attr4 = 0;
    Attr5 = 0;
    Attr6 = 0;
    Attr7 = 0;
    Attr8 = 0;
    AttrFly = 0;
    CrtNum = 0;
    EvaNum = 0;
    IsBonus = false;
  }
  public int Id { get; set; }
  public int UnitId { get; set; }
  public int ItemType { get; set; }
  public int ItemId { get; set; }

  /// <summary>
  /// Seven stat slots from hp through mdef; max sits after them and so equals 7, the count of those
  /// slots.
  /// </summary>
  public enum eType{
    hp=0,
    str,
    intr,
    agi,
    luk,
    def,
    mdef,
    max,
  }
  public int HpNum { get; set; }
  public int StrNum { get; set; }
  public int IntNum { get; set; }
  public int AgiNum { get; set; }
  public int LukNum { get; set; }
  public int DefNum { get; set; }
  public int MdefNum { get; set; }

  public int EffectParam0 { get; set; }
  public int EffectParam1 { get; set; }
  public int EffectParam2 { get; set; }
  public int EffectParam3 { get; set; }
  public int InvocCount { get; set; }

  public int Attr1 { get; set; }
  public int Attr2 { get; set; }
  public int Attr3 { get; set; }
  public int Attr4 { get; set; }
  public int Attr5 { get; set; }
  public int Attr6 { get; set; }
  public int Attr7 { get; set; }
  public int Attr8 { get; set; }
  public int AttrFly { get; set; }

  public int CrtNum { get; set; }
  public int EvaNum { get; set; }

  public bool IsBonus { get; set; }
}

public class m_unit_stock{
  public m_unit_stock()
  {
  }
  public int Id { get; set; }
  public int DispId { get; set; }
  public string Name { get; set; }
  public int Rare { get; set; }
  public string Info { get; set; }
  public int ExRare { get; set; }
  public uint Limits { get; set; }
  public bool Treasure { get; set; }
  public int TradeCategory { get; set; }
  public DateTime? ValidStart { get; set; }
  public DateTime? ValidEnd { get; set; }
  /// <summary>
  /// Same check as on m_unit_material: true only when this Id has an entry in
  /// UnitMaterialRecipeData and at least one of its recipe ids is a key of RecipeAlchemyData.
  /// </summary>
  public bool isTakeAlchemyRecipe(){
    bool result = false;
    if (MasterData.UnitMaterialRecipeData.ContainsKey(Id)) {
      m_unit_recipe recipe = MasterData.UnitMaterialRecipeData[Id];
      for(int i=0; i<recipe.RecipeID.Count; i++){
        if (MasterData.RecipeAlchemyData.ContainsKey(recipe.RecipeID[i])) {
          result = true;
          break;
        }
      }
    }
    return result;
  }
  
  /// <summary>
  /// Returns true unless both bounds are set; then it tests an inclusive window against local
  /// DateTime.Now. When only one bound is set, the item counts as valid.
  /// </summary>
  public bool checkValidDate(){
    bool result = true;
    if(ValidStart != null && ValidEnd != null){
      result = (ValidStart.Value <= DateTime.Now && ValidEnd.Value >= DateTime.Now);
    }
    return result;
  }
  
  /// <summary>
  /// Formats as "M/D HH:MM～M/D HH:MM" with month and day unpadded, hour and minute zero-padded, and
  /// no year, so a start of March 5, 9:07 renders "3/5 09:07". Returns empty unless both bounds are
  /// set.
  /// </summary>
  public string getValidDateString(){
    string result = string.Empty;
    if(ValidStart != null && ValidEnd != null){
      result = string.Format( "{0}/{1} {2:D2}:{3:D2}～{4}/{5} {6:D2}:{7:D2}", 
          ValidStart.Value.Month, ValidStart.Value.Day, ValidStart.Value.Hour, ValidStart.Value.Minute, 
          ValidEnd.Value.Month, ValidEnd.Value.Day, ValidEnd.Value.Hour, ValidEnd.Value.Minute );
    }
    return result;
  }
}

public class m_unit_support_memoria{
  public m_unit_support_memoria(){
  }
  /// <summary>
  /// Unity's three-argument Color sets alpha to 1, giving RGB (0, 250, 230) out of 255 at full
  /// opacity.
  /// </summary>
  public static Color UpperColor = new Color(0f, 250f / 255f, 230f / 255f);
  public int Cid { get; set; }
  public int Num { get; set; }
  public int Param0_Id { get; set; }
  public int Param1_Id { get; set; }
  public string Title { get; set; }
  public string Text { get; set; }
  public int SkillKind { get; set; }
  /// <summary>
  /// Looks up the UnitSupportMemoria entry for this object's Cid and takes its parameter ids and
  /// Text from that entry, not from this instance's own Param0_Id, Param1_Id or Text. lv is
  /// 1-based: with lv 3 and an LvList of [5, 10, 15] the value is 15. A LvList shorter than lv
  /// leaves the value 0. Returns empty when Cid is absent or lv is 0 or below.
  /// </summary>
  public string getInfoText(int lv, Color? color = null)
  {
    string target_text = string.Empty;
    if(MasterData.UnitSupportMemoria.ContainsKey(Cid) && lv > 0)
    {
      int setting_id0 = MasterData.UnitSupportMemoria[Cid].Param0_Id;
      int setting_id1 = MasterData.UnitSupportMemoria[Cid].Param1_Id;
      
      int param0 = 0;
      int param1 = 0;

      if(MasterData.UnitSupportMemoriaExp.ContainsKey(setting_id0) && MasterData.UnitSupportMemoriaExp[setting_id0].LvList.Count >= lv) {
        param0 = MasterData.UnitSupportMemoriaExp[setting_id0].LvList[lv-1];
      }
      if(MasterData.UnitSupportMemoriaExp.ContainsKey(setting_id1) && MasterData.UnitSupportMemoriaExp[setting_id1].LvList.Count >= lv) {
        param1 = MasterData.UnitSupportMemoriaExp[setting_id1].LvList[lv-1];
      }

      // Zero means a parameter is absent. With both parameters present, two arguments are passed;
      // with only param0 present, one is passed. Otherwise, including when only param1 is nonzero,
      // Text is returned without formatting. The template must not reference more placeholders
      // than the arguments given.
      if(param0 != 0 && param1 != 0){
        target_text = string.Format(MasterData.UnitSupportMemoria[Cid].Text, getColoredParam(param0, color), getColoredParam(param1, color));
      }
      else if(param0 != 0){
        target_text = string.Format(MasterData.UnitSupportMemoria[Cid].Text, getColoredParam(param0, color));
      }
      else{
        target_text = MasterData.UnitSupportMemoria[Cid].Text;
      }
    }
    return target_text;
  }

  /// <summary>
  /// With a color, wraps the number in an NGUI color tag. ColorToInt packs the color into an int,
  /// X8 prints eight hex digits, and the first six are kept while the last two, for alpha, are
  /// dropped. For UpperColor and 12 this gives "[00FAE6]12[-]". With no color, the plain number is
  /// returned.
  /// </summary>
  private string getColoredParam(int param, Color? color)
  {
    string result;
    if(color != null){
      string colorCode = string.Format("{0:X8}", NGUIMath.ColorToInt((Color)color));
      string targetCode = colorCode.Substring(0, 6);
      result = string.Format("[{0}]{1}[-]", targetCode, param);
    }
    else{
      result = param.ToString();
    }
    return result;
  }
}

public class m_unit_support_memoria_book{
  public m_unit_support_memoria_book(){
  }
  public int Cid { get; set; }
  public string Title { get; set; }
  public string Info { get; set; }
  public int WeaponType { get; set; }
  public int Hp { get; set; }
  public int Str { get; set; }
  public int Int { get; set; }
  public int Agi { get; set; }
  public int Luk { get; set; }
  public int Def { get; set; }
  public int Mdef { get; set; }
  public int Avoid { get; set; }
  public int Critical { get; set; }
  
  /// <summary>
  /// Pads WeaponType to two digits, so 3 gives "MultiMemoriaArm_03" and values of 100 or more print
  /// in full.
  /// </summary>
  public string getIconName()
  {
    return string.Format("MultiMemoriaArm_{0:D2}", WeaponType);
  }
  
  /// <summary>
  /// Starts from Info and appends " label+value" for each stat above zero, in the fixed order hp,
  /// str, int, agi, luk, def, mdef, avoid, critical. Zero or negative stats are skipped. For
  /// example, Str 5 and Def 2 add " &lt;str label&gt;+5 &lt;def label&gt;+2". Each label key must
  /// exist in MenuCommon.StatusTextDataDict or the lookup throws.
  /// </summary>
  public string getInfo()
  {
    string result = Info;
    if(Hp > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["hp"], Hp);
    }
    if(Str > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["str"], Str);
    }
    if(Int > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["int"], Int);
    }
    if(Agi > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["agi"], Agi);
    }
    if(Luk > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["luk"], Luk);
    }

    if(Def > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["def"], Def);
    }
    if(Mdef > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["mdef"], Mdef);
    }
    
    if(Avoid > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["avoid"], Avoid);
    }
    if(Critical > 0){
      result += string.Format(" {0}+{1}", MenuCommon.StatusTextDataDict["critical"], Critical);
    }
    return result;
  }
}
