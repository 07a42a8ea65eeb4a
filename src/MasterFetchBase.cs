/// <summary>
/// マスター取得の基底。取得が終わると自分のGameObjectを消す(待つ側はそれで終わりを知る)
/// </summary>
public abstract class MasterFetchBase : API_ActionBase
{
	/// <summary>
	/// Each subclass starts its own fetch here; nothing in this base calls it.
	/// </summary>
	public abstract void startFetch();
}
