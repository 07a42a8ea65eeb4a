/*
 * A fixed set of named instances, each bound to one scene name; the private constructor means no
 * others can be created.
 */
using UnityEngine.SceneManagement;

/// <summary>
/// The game's sequences: each entry stands for one scene, loaded by its name.
/// </summary>
public class SeqList
{
	public static readonly SeqList Menu_MakerLogo	= new SeqList("Menu_MakerLogo");
	public static readonly SeqList Title			= new SeqList("Title");
	public static readonly SeqList Menu_DownLoading	= new SeqList("Menu_DownLoading");
	public static readonly SeqList MainMenu			= new SeqList("MainMenu");
	public static readonly SeqList Opening			= new SeqList("QuestMain");		// バトルのオープニング（クエストのシーン）
	public static readonly SeqList TitleOP			= new SeqList("Opening");		// 初回起動のオープニング
	public static readonly SeqList Exa_OP			= new SeqList("Exa_OP");
	public static readonly SeqList Exa_Success		= new SeqList("Exa_Success");
	public static readonly SeqList Endless_End		= new SeqList("Endless_End");
	public static readonly SeqList ChocoboResult	= new SeqList("ChocoboResult");
	public static readonly SeqList EndleseTest		= new SeqList("EndleseTest");

	private readonly string sceneName;

	private SeqList(string sceneName)
	{
		this.sceneName = sceneName;
	}

	/// <summary>この画面のシーンを読み込む</summary>
	public void EntryLoading()
	{
		// Loads by name in the default single mode, so the current scenes are replaced. The name
		// must be in the build's scene list for Unity to load it.
		SceneManager.LoadScene(sceneName);
	}
}
