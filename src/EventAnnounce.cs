/*
 * Fetches event announcements from the server and plays each one not yet recorded locally as an
 * animation loaded from an asset bundle, waiting for a tap between them. GetEventAnnounce sends
 * the request, and successGetAnnounce fills MenuCommon.eventAnnounceListBuf and sets haveAnnounce.
 * StartEventAnnounce runs checkLocalData only after that has happened. checkLocalData matches the
 * buffer against the saved list by id and type, shows each new entry through StartAnimation, and
 * waits until ClickMask sets isAnnounce. The static flags are shared state: announceChecking is
 * true while the request is pending. Shown and already-seen entries are then saved as the new
 * local list.
 */
using System.Collections;
using System.Collections.Generic;

public class EventAnnounce : UnityEngine.MonoBehaviour
{
	public static bool haveAnnounce;

	public static bool isAnnounce;

	public static bool announceChecking;

	public API_Access apiAcs;

	public UnityEngine.GameObject parent;

	public UnityEngine.GameObject mask;

	private UnityEngine.GameObject bundle;

	private UnityEngine.GameObject child;

	public List<UnityEngine.AnimationState> anums = new List<UnityEngine.AnimationState>();

	private void Start()
	{
		this.mask.SetActive(false);
	}

	public void GetEventAnnounce()
	{
		this.mask.SetActive(false);
		// Both flags are reset before the request, so a failed or throwing response leaves
		// haveAnnounce false and StartEventAnnounce does nothing.
		EventAnnounce.haveAnnounce = false;
		EventAnnounce.announceChecking = true;
		Dictionary<string, object> sendInfo = new Dictionary<string, object>();
		sendInfo.Clear();
		this.apiAcs.StartAccess(DefineURL.EVENT_ANNOUNCE_GET, sendInfo, new DelegateSuccess(this.successGetAnnounce), new DelegateFailure(this.failureGetAnnounce), false, false);
	}

	private void successGetAnnounce(Dictionary<string, object> retDat)
	{
		// Each entry needs "file_path", "id" and "type". A missing key or a non-integer id or type
		// throws partway through, leaving haveAnnounce false.
		Dictionary<string, object>[] returnData = (Dictionary<string, object>[])retDat["returnData"];
		EventAnnounce.announceChecking = false;
		// Cleared first, so a repeated fetch replaces the buffer rather than appending to it.
		MenuCommon.eventAnnounceListBuf.list.Clear();
		foreach (Dictionary<string, object> data in returnData)
		{
			UserData.EventAnnounce e = new UserData.EventAnnounce();
			e.filePath = data["file_path"].ToString();
			e.id = int.Parse(data["id"].ToString());
			e.type = int.Parse(data["type"].ToString());
			MenuCommon.eventAnnounceListBuf.list.Add(e);
		}
		EventAnnounce.haveAnnounce = true;
	}

	private void failureGetAnnounce(Dictionary<string, object> retDat)
	{
		EventAnnounce.announceChecking = false;
		EventAnnounce.haveAnnounce = false;
	}

	public void StartEventAnnounce()
	{
		if (EventAnnounce.haveAnnounce)
		{
			EventAnnounce.isAnnounce = false;
			this.StartCoroutine(this.checkLocalData());
		}
	}

	private IEnumerator checkLocalData()
	{
		MenuCommon.LoadEventAnnounce();
		UserData.EventAnnounceList startList = new UserData.EventAnnounceList();
		UserData.EventAnnounceList endList = new UserData.EventAnnounceList();
		// With no saved history every fetched entry is new, and startList becomes the buffer
		// itself.
		if (MenuCommon.eventAnnounceList.list.Count <= 0)
		{
			Utility.Log("All Announce Start");
			startList = MenuCommon.eventAnnounceListBuf;
		}
		else
		{
			foreach (UserData.EventAnnounce anWeb in MenuCommon.eventAnnounceListBuf.list)
			{
				bool start = true;
				foreach (UserData.EventAnnounce anLocal in MenuCommon.eventAnnounceList.list)
				{
					// A match needs both id and type, so the same id with a different type still
					// counts as new.
					if (anLocal.id == anWeb.id && anLocal.type == anWeb.type)
					{
						start = false;
						Utility.Log("Already : id=" + anLocal.id + ", type=" + anLocal.type);
					}
				}
				if (start)
				{
					startList.list.Add(anWeb);
				}
				else
				{
					endList.list.Add(anWeb);
				}
			}
		}
		// saveList holds only entries from the fetched list, so saved entries the server no longer
		// returns are dropped whenever a save happens.
		UserData.EventAnnounceList saveList = new UserData.EventAnnounceList();
		if (endList.list.Count > 0)
		{
			foreach (UserData.EventAnnounce anEnd in endList.list)
			{
				saveList.list.Add(anEnd);
			}
		}
		this.bundle = null;
		this.child = null;
		if (startList.list.Count > 0)
		{
			this.mask.SetActive(true);
			foreach (UserData.EventAnnounce anStart in startList.list)
			{
				// LoadFromCacheOrDownload is only started once Unity's cache is ready.
				while (!UnityEngine.Caching.ready)
				{
					yield return null;
				}
				Utility.Log("Start : id=" + anStart.id + ", type=" + anStart.type);
				string url = DefineURL.AssetBundleURL + "eventannounce/" + anStart.filePath;
				Utility.Log("AssetBundleURL : " + url);
				UnityEngine.WWW www = UnityEngine.WWW.LoadFromCacheOrDownload(url, DefineURL.IUnityVersion);
				yield return www;
				UnityEngine.AssetBundle ab;
				if (www.error == null)
				{
					ab = www.assetBundle;
				}
				else
				{
					Utility.Log(www.error);
					Utility.Log("Eventannounce AssetBundle Load Error");
					// A failed download skips the entry without recording it, so it is tried again
					// on the next run.
					continue;
				}
				UnityEngine.GameObject pic = ab.mainAsset as UnityEngine.GameObject;
				this.StartAnimation(pic);
				// StartAnimation clears isAnnounce, so this waits for ClickMask. Yielding a bool
				// just waits one frame.
				while (!EventAnnounce.isAnnounce)
				{
					yield return EventAnnounce.isAnnounce;
				}
				// After the tap, this also waits for the second clip, which ClickMask started, to
				// finish before moving on.
				if (this.child != null)
				{
					while (this.child.GetComponent<UnityEngine.Animation>().IsPlaying(this.anums[1].name))
					{
						yield return EventAnnounce.isAnnounce;
					}
				}
				// An entry is recorded as seen only after it has been shown and dismissed.
				saveList.list.Add(anStart);
				if (this.child != null)
				{
					this.child.SetActive(false);
				}
				UnityEngine.Object.Destroy(this.bundle);
				pic = null;
				this.bundle = null;
				this.child = null;
				// Passing true also unloads the assets loaded from the bundle, after the
				// instantiated clone has been destroyed.
				ab.Unload(true);
			}
		}
		// The saved list is only overwritten when there is something to write, so an empty fetch
		// keeps the old history.
		if (saveList.list.Count > 0)
		{
			MenuCommon.eventAnnounceList = saveList;
			MenuCommon.SaveEventAnnounce();
		}
		this.mask.SetActive(false);
		yield break;
	}

	private void StartAnimation(UnityEngine.GameObject src)
	{
		this.bundle = null;
		this.child = null;
		// The clone is parented under parent. Its first child, if any, carries the Animation whose
		// clips are collected in their enumeration order.
		this.bundle = (UnityEngine.Object.Instantiate(src) as UnityEngine.GameObject);
		this.bundle.transform.parent = this.parent.transform;
		this.bundle.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		this.bundle.transform.localPosition = new UnityEngine.Vector3(1f, 1f, 1f);
		if (this.bundle.transform.childCount > 0)
		{
			this.child = this.bundle.transform.GetChild(0).gameObject;
			this.child.transform.localPosition = new UnityEngine.Vector3(10000f, 1f, 1f);
			this.anums.Clear();
			foreach (UnityEngine.AnimationState anum in this.child.GetComponent<UnityEngine.Animation>())
			{
				Utility.Log(anum.name);
				this.anums.Add(anum);
			}
			// The first clip plays as the opening animation. ClickMask later plays the second, so
			// a child with fewer than two clips cannot be dismissed normally.
			this.child.GetComponent<UnityEngine.Animation>().Play(this.anums[0].name);
		}
		EventAnnounce.isAnnounce = false;
	}

	private void ClickMask()
	{
		if (this.child == null)
		{
			// Without an animated child, one tap dismisses the announcement at once.
			EventAnnounce.isAnnounce = true;
			return;
		}
		// Taps are ignored while the opening clip is still playing.
		if (!this.child.GetComponent<UnityEngine.Animation>().IsPlaying(this.anums[0].name))
		{
			this.child.GetComponent<UnityEngine.Animation>().Play(this.anums[1].name);
			EventAnnounce.isAnnounce = true;
		}
	}
}
