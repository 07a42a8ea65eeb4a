/*
 * Holds plain data for scene returns, quest stages, plates, level-up and rank-up gains and recipe
 * materials, and provides a comparer that reverses another comparer's order. Callers set most
 * values, and nothing here validates them. Beyond storage, PlateData checks elapsed time against
 * an interval read from MenuCommon.UserCore, and RecipeMaterial starts each instance with a
 * default Drop array.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

public class ReturnData
{
    public string returnScene;
    public GameObject returnGameObject;
    public string returnMethodName;
    public object returnArgumentObject;

    /// <summary>
    /// Stores the four arguments exactly as passed; null or empty values are kept.
    /// </summary>
    public ReturnData(string ret_scene, GameObject game_obj, string method_name, object arg_obj)
    {
        returnScene = ret_scene;
        returnGameObject = game_obj;
        returnMethodName = method_name;
        returnArgumentObject = arg_obj;
    }
}

public class QuestStageData
{
    public string QuestName             {get; set;}
    public int UseStamina               {get; set;}
    public bool IsCleared               {get; set;}
    public string ControlScript         {get; set;}
    public int GetExp                   {get; set;}
    public int PicDifficulty            {get; set;}
    public int Bgm                      {get; set;}     // BGM
    public int ItemType                 {get; set;}
    public int ItemId                   {get; set;}
    public bool IsNew                   {get; set;}
    public int QuestDifficulty          {get; set;}
    public int BattleNum                {get; set;}
    public int LimitedType              {get; set;}
    public System.DateTime? LimitedStart {get; set;}
    public System.DateTime? LimitedEnd  {get; set;}
    public string QuestInformation      {get; set;}
    public int LowerRankLimit           {get; set;}
    public int UpperRankLimit           {get; set;}
    public System.DateTime? BoostedEnd  {get; set;}
    public bool questEnabled            {get; set;}
    public int DetailBannerID           {get; set;}
}

/// <summary>
/// Display id, name and picture id are fixed at construction, while clear state, last play time,
/// perfect flag and record can change later.
/// </summary>
public class PlateData
{
    private int dispId;
    private string plateName;
    private int pictId;
    private bool isClear;
    private DateTime lastPlay;
    private bool isPerfect;
    private int clearRecord;

    public PlateData(int disp_id, string plate_name, int pict_id, bool is_clear, DateTime last_play, bool perfect, int record)
    {
        dispId = disp_id;
        plateName = plate_name;
        pictId = pict_id;
        isClear = is_clear;
        lastPlay = last_play;
        isPerfect = perfect;
        clearRecord = record;
    }

    public int DispId { get { return dispId; } }
    public string PlateName { get { return plateName; } }
    public int PictId { get { return pictId; } }
    public bool IsClear { get { return isClear; } set { isClear = value; } }
    public DateTime LastPlay { get { return lastPlay; } set { lastPlay = value; } }
    public bool IsPerfect { get { return isPerfect; } set { isPerfect = value; } }
    public int ClearRecord
    {
        get { return clearRecord; }
        set { clearRecord = value; }
    }

    /// <summary>
    /// Has the same effect as assigning LastPlay.
    /// </summary>
    public void UpdateTime(DateTime last_play)
    {
        lastPlay = last_play;
    }

    /// <summary>
    /// True only for a cleared plate whose LastPlay plus HarvestInterval seconds is earlier than
    /// DateTime.Now. For example, with LastPlay 10:00:00 and an interval of 3600, it stays false
    /// until after 11:00:00. An uncleared plate is always false.
    /// </summary>
    public bool isHervest()
    {
        if (isClear)
        {
            DateTime time = LastPlay;
            time = time.AddSeconds(MenuCommon.UserCore.HarvestInterval);
            return (time < DateTime.Now);
        }
        else
        {
            return false;
        }
    }
}

public class LvUpData
{
    public int Hp       { get; set; }
    public int Str      { get; set; }
    public int Agi      { get; set; }
    public int Int      { get; set; }
    public int Luk      { get; set; }
}

public class UserRankUpData
{
    public int Stamina  { get; set; }
}

public class RecipeMaterial
{
    public RecipeMaterial()
    {
        // A new instance always has null here, so each instance starts with eight zeroed entries.
        // The setter can still replace Drop with another length or null.
        if (Drop == null)
            Drop = new int[8];
    }

    public bool IsCharacter { get; set; }
    public u_character CharacterData { get; set; }
    public bool IsItem { get; set; }
    public u_item ItemData { get; set; }
    public int[] Drop { get; set; }
}

internal class ReverseComparer<T> : IComparer<T>
{
	private IComparer<T> comparer;
	public ReverseComparer(IComparer<T> comp)
	{
		comparer = comp;
	}
	/// <summary>
	/// Swapping the arguments flips the sign of the result, so a sort runs in descending order.
	/// With an ascending int comparer, Compare(1, 2) calls Compare(2, 1) and returns a positive
	/// value. The wrapped comparer must not be null.
	/// </summary>
	public int Compare(T x, T y)
	{
		return comparer.Compare(y, x);
	}
}
