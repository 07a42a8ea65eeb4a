/*
 * Fetches the news list, keeps only entries whose dates put the current time inside their window,
 * and hands them to the Menu_OthersScript if one was given. On success the whole GameObject is
 * destroyed. On failure a retry window stays up, and retry runs startFetch again with the same
 * menu, adding a new API_Access.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// お知らせの取得.
//*****************************************************************************
public class News_fetch : MasterFetchBase
{
	API_Access apiAccessor = null;
	Menu_OthersScript otherMenu;

	/// <summary>取得だけ行う(表示先なし)</summary>
	public override void startFetch()
	{
		startFetch(null);
	}

	public void startFetch(Menu_OthersScript other)
	{
		startIndicator();
		otherMenu = other;
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.News_fetch, new Dictionary<string, object>(), fetchSccess, fetchFailure, false, false);
	}

	void fetchSccess(Dictionary<string, object> ret_data)
	{
		var news = new List<m_news>();
		if (ret_data.ContainsKey("news"))
		{
			DateTime now = DateTime.Now;
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])ret_data["news"])
			{
				m_news data = new m_news();
				data.Os = Convert.ToInt32(d["os"]);
				data.Kind = Convert.ToInt32(d["kind"]);
				data.Title = Convert.ToString(d["title"]);
				data.From = Convert.ToString(d["from"]);
				data.DateString = Convert.ToString(d["date"]);
				data.Body = Convert.ToString(d["body"]);
				DateTime tmp;
				// A date that fails to parse becomes null, and a null bound never drops the entry.
				data.StartDate = DateTime.TryParse(Convert.ToString(d["start_date"]), out tmp) ? tmp : (DateTime?)null;
				data.EndDate = DateTime.TryParse(Convert.ToString(d["end_date"]), out tmp) ? tmp : (DateTime?)null;
				// 掲載期間外のものは出さない
				if ((data.StartDate.HasValue && data.StartDate.Value > now) || (data.EndDate.HasValue && data.EndDate.Value < now))
				{
					continue;
				}
				news.Add(data);
			}
		}
		endIndicator();
		if (otherMenu != null)
		{
			otherMenu.dispInfoProc(news);
		}
		Destroy(gameObject);
	}

	void fetchFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		// The object stays alive after a failure so the window's retry message can reach it.
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startFetch(otherMenu);
	}
}
