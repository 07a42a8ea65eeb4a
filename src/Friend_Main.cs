/*
 * Runs the friend and mail screens. Each screen method sets the header UI, calls
 * rootAnc.setActive(null, false), posts to a server URL through access, and its success callback
 * parses the reply into the static lists before loading the matching prefab. Screen methods are
 * reached by name through MainMenuScript.changeBodyMenu and UIButtonMessage, and dialog buttons
 * call back by method name, so renaming a private method breaks them. The static selections
 * (friend, request, mail, search id, delete ids) are what later actions such as
 * deleteFriendAccept, requestAgree, sendMailStart and GetMultiItem post.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Friend用 メインメニュー制御スクリプト
/// <summary>フレンドメニュー(フレンド一覧・申請・検索・招待・メール・ギフト)を表示する時に使用するスクリプト。</summary>
public class Friend_Main : BodyMenuBase
{
	/// <summary>フレンド一人分のデータ</summary>
	public class Friend
	{
		public uint id;
		public string name;
		public int rank;
		/// <summary>最終ログインからの日数</summary>
		public int last_login;
		public string message;
		/// <summary>リーダーキャラ</summary>
		public u_character friend;
		/// <summary>リーダーの装備</summary>
		public List<u_item> itemList = new List<u_item>();
	}

	/// <summary>フレンド申請(申請者と申請メール)</summary>
	public class RequestFriend
	{
		public Friend friend;
		public Mail mail;
	}

	/// <summary>メール一通分のデータ</summary>
	public class Mail
	{
		public int id;
		public uint from_id;
		public string from_name;
		public string title;
		public string body;
		/// <summary>0:未確認 1:未保存 2:タップ済み未保存 3:保存済 4:削除済</summary>
		public int state;
		public timeStamp reg_date;
		public int gift_num;
		/// <summary>新仕様のギフト(JSON配列)、旧仕様ならnull</summary>
		public string gift_script;
		// 旧仕様のギフト
		public int item_category;
		/// <summary>
		/// Holds the reply's item_no value for old-style gifts (see parseMail).
		/// </summary>
		public int item_setNum;
		public int item_quantity;

		/// <summary>
		/// Gives an empty string when no date is set; otherwise the text of timeStamp.ToString(2).
		/// </summary>
		public string toStringRegDate()
		{
			return reg_date == null ? string.Empty : reg_date.ToString(2);
		}
	}

	/// <summary>メールのギフト一つ分</summary>
	public class Gift
	{
		public int id;
		public int item_category;
		public int item_no;
		public int item_quantity;
		/// <summary>0:未受取 1:受取済</summary>
		public int flag;
	}

	/// <summary>招待コード情報</summary>
	public class Invite
	{
		public int rem_num;
		public string code = string.Empty;
		public string scheme_line = string.Empty;
		public string scheme_twitter = string.Empty;
		public string scheme_mail = string.Empty;
	}

	/// <summary>
	/// Set in Awake. The top-page buttons pass it to changeBodyMenu as the object whose screen
	/// method is called by name, so the last instance to wake is the one that handles them.
	/// </summary>
	private static GameObject gobjMyself;
	public static GameObject GobjMyself { get { return gobjMyself; } }

	/// <summary>
	/// These lists are static, so they outlive the menu object; each success handler clears and
	/// refills its own list.
	/// </summary>
	public static List<Friend> friendList = new List<Friend>();
	public static List<RequestFriend> reqFriendList = new List<RequestFriend>();
	public static List<Mail> mailList = new List<Mail>();
	public static Invite inviteDat = new Invite();

	/// <summary>
	/// The current selections. The actions that read them dereference them without a null check, so
	/// each must be set before its action runs.
	/// </summary>
	public static Friend selectFriendDat;
	public static RequestFriend selectReqFriendDat;
	public static Mail selectMailDat;
	public static string searchFrienfID = string.Empty;
	/// <summary>
	/// Mail ids for multi-delete. They are joined with commas by deleteMultiMail and cleared only
	/// after the server succeeds.
	/// </summary>
	public static List<int> deleteIdList = new List<int>();

	/// <summary>
	/// Page number sent to MAIL_GET_ACTIVE_MAIL; pushMailList resets it to 1.
	/// </summary>
	public static int mail_now_page = 1;
	/// <summary>
	/// Holds page_max from the last mail-list reply (1 when absent); a value above 1 adds the
	/// page-change button.
	/// </summary>
	public static int mail_next_page = 0;
	/// <summary>
	/// Set to true after a multi-delete; nothing in this class sets it back.
	/// </summary>
	public static bool multi_delete = false;

	/// <summary>
	/// Held between setMailDat and sendMailStart, which posts them.
	/// </summary>
	private static string sendMailTitle = string.Empty;
	private static string sendMailBody = string.Empty;

	/// <summary>JSON問い合わせ用スクリプト格納コンポーネント</summary>
	public API_Access apiAcs;
	/// <summary>画面(プレハブ)の切り替え</summary>
	public Menu_Root rootAnc;

	/// <summary>
	/// Last search hit. requestStart reads its id, so a successful successSearch must come first; a
	/// failed search leaves the previous value.
	/// </summary>
	private Friend searchUser;

	private void Awake()
	{
		gobjMyself = this.gameObject;
	}

	public override GameObject Initialize()
	{
		return this.gameObject;
	}

	/// <summary>送信するメールの内容を保持する(送信はsendMailStartで行う)</summary>
	public static void setMailDat(string title, string body)
	{
		sendMailTitle = title;
		sendMailBody = body;
	}

	//==================================================================
	// 通信共通
	//==================================================================
	private void access(string url, Dictionary<string, object> post, DelegateSuccess success)
	{
		// The indicator and input mask go up before the request. Both the success wrapper and
		// accessFailure take them down, so every call shows and hides them once.
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAcs.StartAccess(url, post, (ret) => {
			Menu_DownloadingScript.endIndicator();
			MainMenuScript.closeMenuInputMask();
			success(ret);
		}, accessFailure, false, false);
	}

	private void accessFailure(Dictionary<string, object> retDat)
	{
		Menu_DownloadingScript.endIndicator();
		MainMenuScript.closeMenuInputMask();
		// The button calls returnBack on this object, so a failed request leaves the screen.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "通信に失敗しました", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
	}

	private void returnBack()
	{
		MainMenuScript.closeMenuWindow();
		// Closes the dialog first, then runs the back-button action without its sound.
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}

	private void closeWindow()
	{
		MainMenuScript.closeMenuWindow();
	}

	private void setScreen(string sub_name, MenuCommon.MenuType type, MenuCommon.UI ui)
	{
		MainMenuScript.changeCategory(type);
		MainMenuScript.setUI(ui, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(sub_name, false);
	}

	/// <summary>
	/// id, name, rank and chara must be present, or the dictionary lookup throws. last_login,
	/// message and items are optional and default to 0, empty text and an empty list. Array values
	/// must really be Dictionary&lt;string, object&gt;[], or the cast throws.
	/// </summary>
	private static Friend parseFriend(Dictionary<string, object> d)
	{
		Friend f = new Friend();
		f.id = Convert.ToUInt32(d["id"]);
		f.name = Convert.ToString(d["name"]);
		f.rank = Convert.ToInt32(d["rank"]);
		f.last_login = d.ContainsKey("last_login") ? Convert.ToInt32(d["last_login"]) : 0;
		f.message = d.ContainsKey("message") ? Convert.ToString(d["message"]) : string.Empty;
		f.friend = new u_character((Dictionary<string, object>)d["chara"]);
		if (d.ContainsKey("items"))
		{
			foreach (Dictionary<string, object> item in (Dictionary<string, object>[])d["items"])
			{
				f.itemList.Add(new u_item(item));
			}
		}
		return f;
	}

	/// <summary>
	/// id, from_name, title, state and reg_date are required. gift_script stays null when its key
	/// is missing or its value is null. The old-style fields are read only when item_category
	/// exists, and then item_no and item_quantity must exist too.
	/// </summary>
	private static Mail parseMail(Dictionary<string, object> d)
	{
		Mail m = new Mail();
		m.id = Convert.ToInt32(d["id"]);
		m.from_id = d.ContainsKey("from_id") ? Convert.ToUInt32(d["from_id"]) : 0;
		m.from_name = Convert.ToString(d["from_name"]);
		m.title = Convert.ToString(d["title"]);
		m.body = d.ContainsKey("body") ? Convert.ToString(d["body"]) : string.Empty;
		m.state = Convert.ToInt32(d["state"]);
		m.reg_date = new timeStamp(Convert.ToString(d["reg_date"]));
		m.gift_num = d.ContainsKey("gift_num") ? Convert.ToInt32(d["gift_num"]) : 0;
		m.gift_script = d.ContainsKey("gift_script") && d["gift_script"] != null ? Convert.ToString(d["gift_script"]) : null;
		if (d.ContainsKey("item_category"))
		{
			m.item_category = Convert.ToInt32(d["item_category"]);
			m.item_setNum = Convert.ToInt32(d["item_no"]);
			m.item_quantity = Convert.ToInt32(d["item_quantity"]);
		}
		return m;
	}

	/// <summary>受け取ったアイテム・キャラ・所持数を手元のデータに反映する</summary>
	private static void applyReceived(Dictionary<string, object> retDat)
	{
		// char_data and item_data are optional. The point totals are always re-read, and the UI is
		// flagged to refresh its numbers.
		if (retDat.ContainsKey("char_data"))
		{
			foreach (Dictionary<string, object> c in (Dictionary<string, object>[])retDat["char_data"])
			{
				MenuCommon.getCharacterForLocal(c);
			}
		}
		if (retDat.ContainsKey("item_data"))
		{
			foreach (Dictionary<string, object> i in (Dictionary<string, object>[])retDat["item_data"])
			{
				MenuCommon.getItemForLocal(i);
			}
		}
		MenuCommon.getNumForLocal(retDat);
		MainMenuScript.MenuUINumUpdate = true;
	}

	//==================================================================
	// トップ
	//==================================================================
	private void setTopList()
	{
		setScreen(string.Empty, MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie);
		rootAnc.loadPrefab("Friend_Top");
		Transform top = rootAnc.getPrefab("Friend_Top").transform;
		// The two arrays pair by index (for example i = 2 wires SearchButton to pushSearch), so
		// they must keep the same length and order. A missing child makes Find return null and the
		// GetComponent call throws.
		string[] buttons = { "FriendListButton", "RequestListButton", "SearchButton", "InviteButton", "MailListButton" };
		string[] functions = { "pushFriendList", "pushRequestList", "pushSearch", "pushInvite", "pushMailList" };
		for (int i = 0; i < buttons.Length; i++)
		{
			UIButtonMessage ubm = top.Find(buttons[i]).GetComponent<UIButtonMessage>();
			ubm.target = this.gameObject;
			ubm.functionName = functions[i];
		}
	}

	private void pushFriendList()
	{
		JalvodexUtility.PlaySE_OK();
		// Switches to the Menu_Friend body and calls setFriendList by name on this object.
		MainMenuScript.changeBodyMenu("Menu_Friend", GobjMyself, "setFriendList", null, false, true);
	}

	private void pushRequestList()
	{
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.changeBodyMenu("Menu_Friend", GobjMyself, "setRequestList", null, false, true);
	}

	private void pushSearch()
	{
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.changeBodyMenu("Menu_Friend", GobjMyself, "setSearch", null, false, true);
	}

	private void pushInvite()
	{
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.changeBodyMenu("Menu_Friend", GobjMyself, "setInvite", null, false, true);
	}

	private void pushMailList()
	{
		JalvodexUtility.PlaySE_OK();
		// Every entry from the top page starts the mail list on its first page.
		mail_now_page = 1;
		MainMenuScript.changeBodyMenu("Menu_Friend", GobjMyself, "setMailList", null, false, true);
	}

	//==================================================================
	// フレンド一覧
	//==================================================================
	private void setFriendList()
	{
		setScreen("フレンド一覧", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar);
		rootAnc.setActive(null, false);
		access(DefineURL.FRIEND_GET_LIST, new Dictionary<string, object>(), successFriendList);
	}

	private void successFriendList(Dictionary<string, object> retDat)
	{
		// Cleared before the key check, so a reply without "friend" shows an empty list instead of
		// stale entries.
		friendList.Clear();
		if (retDat.ContainsKey("friend"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["friend"])
			{
				friendList.Add(parseFriend(d));
			}
		}
		rootAnc.loadPrefab("Friend_FriendList");
	}

	/// <summary>フレンド削除の確認でYes(選択中のフレンドを削除)</summary>
	private void deleteFriendAccept()
	{
		MainMenuScript.closeMenuWindow();
		JalvodexUtility.PlaySE_OK();
		// Clears the friend-list drag flag before the request.
		Friend_FriendDragContents.isClick = false;
		var post = new Dictionary<string, object>();
		post.Add(MenuCommon.DataName.fid, selectFriendDat.id);
		access(DefineURL.FRIEND_DELETE, post, (ret) => {
			// Removal is by reference, so selectFriendDat must be the very object held in
			// friendList.
			friendList.Remove(selectFriendDat);
			selectFriendDat = null;
			rootAnc.loadPrefab("Friend_FriendList");
		});
	}

	/// <summary>選択中のフレンド(またはゲスト)のステータス画面へ</summary>
	public void goFriendUnitInfo()
	{
		// Set before the screen change so the equip screen can show the friend's items.
		Menu_GuestSelectScript.GuestItemDisplay = selectFriendDat.itemList;
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", selectFriendDat.friend, false, true);
	}

	//==================================================================
	// フレンド申請一覧・承認
	//==================================================================
	private void setRequestList()
	{
		setScreen("フレンド申請", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar);
		rootAnc.setActive(null, false);
		access(DefineURL.FRIEND_GET_REQUEST_MAIL, new Dictionary<string, object>(), successRequestList);
	}

	private void successRequestList(Dictionary<string, object> retDat)
	{
		reqFriendList.Clear();
		if (retDat.ContainsKey("request"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["request"])
			{
				RequestFriend req = new RequestFriend();
				// Each request entry must carry both "user" and "mail".
				req.friend = parseFriend((Dictionary<string, object>)d["user"]);
				req.mail = parseMail((Dictionary<string, object>)d["mail"]);
				reqFriendList.Add(req);
			}
		}
		rootAnc.loadPrefab("Friend_RequestList");
	}

	private void agreeWiindowStart()
	{
		setScreen("フレンド申請", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.loadPrefab("Friend_Agree");
		Friend f = selectReqFriendDat.friend;
		// The message shown is the body of the request mail, not the friend's profile message.
		rootAnc.getPrefab("Friend_Agree").GetComponent<Friend_Agree>().setData(f.friend, f.itemList, f.name, selectReqFriendDat.mail.body, f.rank);
	}

	/// <summary>選択中の申請を承認する</summary>
	public void requestAgree()
	{
		var post = new Dictionary<string, object>();
		post.Add(MenuCommon.DataName.fid, selectReqFriendDat.friend.id);
		post.Add("mail_id", selectReqFriendDat.mail.id);
		access(DefineURL.FRIEND_AGREE, post, (ret) => {
			// An errorCode here means the friend limit is reached. The request stays in the list
			// and the button only closes the dialog.
			if (ret.ContainsKey("errorCode"))
			{
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "フレンド数が上限に達しています", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
				return;
			}
			// Removed only on success, before the dialog whose button goes back.
			reqFriendList.Remove(selectReqFriendDat);
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "フレンドになりました", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
		});
	}

	/// <summary>選択中の申請を削除する(申請メールを消す)</summary>
	public void deleteRequest()
	{
		var post = new Dictionary<string, object>();
		post.Add("mail_id", selectReqFriendDat.mail.id);
		// A request is a mail, so deleting it uses the same mail-delete URL as deleteReadingMail.
		access(DefineURL.MAIL_SET_DELETE, post, (ret) => {
			reqFriendList.Remove(selectReqFriendDat);
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "フレンド申請を削除しました", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
		});
	}

	//==================================================================
	// 検索・申請
	//==================================================================
	private void setSearch()
	{
		setScreen("フレンド検索", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.loadPrefab("Friend_Search");
	}

	private void requestWiindowStart()
	{
		setScreen("フレンド検索", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.setActive(null, false);
		var post = new Dictionary<string, object>();
		// Posts the id held in searchFrienfID.
		post.Add(MenuCommon.DataName.fid, searchFrienfID);
		access(DefineURL.FRIEND_SEARCH, post, successSearch);
	}

	private void successSearch(Dictionary<string, object> retDat)
	{
		// An errorCode or a missing "user" counts as not found, and the button goes back.
		if (retDat.ContainsKey("errorCode") || !retDat.ContainsKey("user"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "ユーザーが見つかりませんでした", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
			return;
		}
		searchUser = parseFriend((Dictionary<string, object>)retDat["user"]);
		rootAnc.loadPrefab("Friend_Request");
		rootAnc.getPrefab("Friend_Request").GetComponent<Friend_Request>().setData(searchUser.friend, searchUser.itemList, searchUser.name, searchUser.message, searchUser.rank);
	}

	/// <summary>検索したユーザーにフレンド申請を送る</summary>
	public void requestStart()
	{
		// Friend_request runs on its own new GameObject, and the coroutine below waits for that
		// object to go away.
		GameObject apiObj = new GameObject("friend_request_apiobj");
		Friend_request api = apiObj.AddComponent<Friend_request>();
		api.startSet((int)searchUser.id);
		StartCoroutine(waitRequest(api));
	}

	private IEnumerator waitRequest(Friend_request api)
	{
		// 成功・キャンセルで通信オブジェクトは自分を消す(消えた後もerrorCodeは読める)
		while (api != null)
		{
			yield return null;
		}
		// Only errorCode 1 shows the sent message; any other value ends silently.
		if (api.errorCode == 1)
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "フレンド申請を送りました", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
		}
	}

	//==================================================================
	// 招待
	//==================================================================
	private void setInvite()
	{
		setScreen("フレンド招待", MenuCommon.MenuType.Friend, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.setActive(null, false);
		access(DefineURL.FRIEND_GET_INVITE_CODE, new Dictionary<string, object>(), (ret) => {
			// Replaced as a whole, and all five keys must be present in the reply.
			inviteDat = new Invite();
			inviteDat.rem_num = Convert.ToInt32(ret["rem_num"]);
			inviteDat.code = Convert.ToString(ret["code"]);
			inviteDat.scheme_line = Convert.ToString(ret["scheme_line"]);
			inviteDat.scheme_twitter = Convert.ToString(ret["scheme_twitter"]);
			inviteDat.scheme_mail = Convert.ToString(ret["scheme_mail"]);
			rootAnc.loadPrefab("Friend_Invite");
		});
	}

	//==================================================================
	// メール
	//==================================================================
	private void setMailList()
	{
		setScreen("メール", MenuCommon.MenuType.MailList, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar);
		rootAnc.setActive(null, false);
		var post = new Dictionary<string, object>();
		// Requests the page held in mail_now_page.
		post.Add("page", mail_now_page);
		access(DefineURL.MAIL_GET_ACTIVE_MAIL, post, successMailList);
	}

	private void successMailList(Dictionary<string, object> retDat)
	{
		mailList.Clear();
		if (retDat.ContainsKey("mail"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["mail"])
			{
				mailList.Add(parseMail(d));
			}
		}
		mail_next_page = retDat.ContainsKey("page_max") ? Convert.ToInt32(retDat["page_max"]) : 1;
		// Clears the mail-check flag each time the list loads.
		Friend_MailCheck.haveMail = false;
		rootAnc.loadPrefab("Friend_MailList");
		// The page button is added only after the list prefab loads, and only when there is more
		// than one page.
		if (mail_next_page > 1)
		{
			MainMenuScript.addUI(MenuCommon.UI.None, MenuCommon.UI2.PageChangeButton);
		}
	}

	private void getMailBody()
	{
		setScreen("メール", MenuCommon.MenuType.MailList, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.setActive(null, false);
		var post = new Dictionary<string, object>();
		post.Add("mail_id", selectMailDat.id);
		access(DefineURL.MAIL_GET_BODY, post, (ret) => {
			Mail read = parseMail((Dictionary<string, object>)ret["mail"]);
			// Only body, state and gift_script are copied into the selected mail; the other fields
			// keep their list values.
			selectMailDat.body = read.body;
			selectMailDat.state = read.state;
			selectMailDat.gift_script = read.gift_script;
			rootAnc.loadPrefab("Friend_MailWindow");
			rootAnc.getPrefab("Friend_MailWindow").GetComponent<Friend_MailWindow>().setData(selectMailDat);
		});
	}

	/// <summary>読んでいるメールを削除してメール一覧に戻る</summary>
	public void deleteReadingMail()
	{
		var post = new Dictionary<string, object>();
		post.Add("mail_id", selectMailDat.id);
		access(DefineURL.MAIL_SET_DELETE, post, (ret) => {
			// Removed by reference, then the screen goes back without a sound.
			mailList.Remove(selectMailDat);
			selectMailDat = null;
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
		});
	}

	/// <summary>削除モードで選んだメールをまとめて削除する</summary>
	private void deleteMultiMail()
	{
		// An empty selection returns without a sound or a request.
		if (deleteIdList.Count <= 0)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		var post = new Dictionary<string, object>();
		// Example: ids 3, 17 and 42 are posted as "3,17,42".
		post.Add("mail_ids", string.Join(",", deleteIdList.ConvertAll(id => id.ToString()).ToArray()));
		access(DefineURL.MAIL_DELETE_MULTI, post, (ret) => {
			// Cleared only on success, so a failed request keeps the selection.
			deleteIdList.Clear();
			multi_delete = true;
			MainMenuScript.removeUI(MenuCommon.UI.DeleteWindow, MenuCommon.UI2.None);
			// Reloads the same page (mail_now_page) after removing the delete UI.
			setMailList();
		});
	}

	private void sendMailSet()
	{
		setScreen("メール作成", MenuCommon.MenuType.MailList, MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton);
		rootAnc.loadPrefab("Friend_SendMailWindow");
		rootAnc.getPrefab("Friend_SendMailWindow").GetComponent<Friend_SendMailWindow>().setData(selectFriendDat);
	}

	private void sendMailStart()
	{
		// Closes the confirmation dialog before posting.
		MainMenuScript.closeMenuWindow();
		JalvodexUtility.PlaySE_OK();
		var post = new Dictionary<string, object>();
		post.Add(MenuCommon.DataName.fid, selectFriendDat.id);
		// Posts the title and body stored by setMailDat.
		post.Add("title", sendMailTitle);
		post.Add(MenuCommon.DataName.body, sendMailBody);
		access(DefineURL.MAIL_POST, post, (ret) => {
			Friend_FriendDragContents.isClick = false;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "メールを送信しました", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
		});
	}

	//==================================================================
	// ギフト
	//==================================================================
	/// <summary>旧仕様のギフト(一通一つ)を受け取る</summary>
	private void getMailGift()
	{
		setScreen("アイテム受取", MenuCommon.MenuType.MailList, MenuCommon.UI.Categorie);
		rootAnc.setActive(null, false);
		var post = new Dictionary<string, object>();
		post.Add("mail_id", selectMailDat.id);
		access(DefineURL.MAIL_GET_GIFT, post, (ret) => {
			// An errorCode means the item limit is reached; the mail is left unchanged.
			if (ret.ContainsKey("errorCode"))
			{
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "所持数が上限に達しているため受け取れません", Vector2.zero, gameObject, "returnBack", "はい", null, null, "いいえ", false);
				return;
			}
			applyReceived(ret);
			// The mail is marked state 4 with no gifts left before the received item is shown.
			selectMailDat.state = 4;
			selectMailDat.gift_num = 0;
			rootAnc.loadPrefab("Friend_ItemWindow");
			rootAnc.getPrefab("Friend_ItemWindow").GetComponent<Friend_ItemWindow>().setData(selectMailDat);
		});
	}

	/// <summary>新仕様のギフト一覧を表示する</summary>
	private void setGiftList()
	{
		setScreen("アイテム受取", MenuCommon.MenuType.MailList, MenuCommon.UI.Categorie);
		rootAnc.loadPrefab("Friend_MailItemListWindow");
		// Passes this object so the list window can call GetMultiItem.
		rootAnc.getPrefab("Friend_MailItemListWindow").GetComponent<Friend_MailItemListWindow>().setData(selectMailDat, this);
	}

	/// <summary>選んだギフト(IDのカンマ区切り)をまとめて受け取る</summary>
	public void GetMultiItem(string ids)
	{
		var post = new Dictionary<string, object>();
		post.Add("mail_id", selectMailDat.id);
		// ids is the comma-joined gift id list, for example "5,9".
		post.Add("gift_ids", ids);
		access(DefineURL.MAIL_GET_GIFT_MULTI, post, (ret) => {
			if (ret.ContainsKey("errorCode"))
			{
				MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "所持数が上限に達しているため受け取れません", Vector2.zero, gameObject, "reloadGiftList", "はい", null, null, "いいえ", false);
				return;
			}
			applyReceived(ret);
			// A successful reply must contain "mail"; its state, gift count and gift script
			// replace those of the selected mail.
			Mail read = parseMail((Dictionary<string, object>)ret["mail"]);
			selectMailDat.state = read.state;
			selectMailDat.gift_num = read.gift_num;
			selectMailDat.gift_script = read.gift_script;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "アイテムを受け取りました", Vector2.zero, gameObject, "reloadGiftList", "はい", null, null, "いいえ", false);
		});
	}

	/// <summary>
	/// Both dialogs in GetMultiItem lead here. The list is rebuilt from selectMailDat, which is
	/// updated on success and unchanged on error.
	/// </summary>
	private void reloadGiftList()
	{
		MainMenuScript.closeMenuWindow();
		setGiftList();
	}
}
