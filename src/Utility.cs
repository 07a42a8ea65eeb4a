/*
 * Provides static helpers for a Unity menu UI. The main one is a single dialog that is created on
 * first use and kept across scene loads; it shows either an OK panel or a Yes/No panel with an
 * optional confirm checkbox. A separate input-blocking mask works the same way. The rest are
 * string, font, bit-rotation and item-name helpers. dispUtilityWindow builds the dialog, caches
 * its two panels in static fields and attaches a Utility instance to it; that instance's Update
 * turns Escape into a press of the OK or No button. Dialog state lives in statics shared by
 * dispUtilityWindow, Update, pushCheckBox and HideUtilityWindow, so only one dialog exists at a
 * time. The item-name helpers map an item type code to display text from MasterData and Define
 * tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Reflection;
using WindowType = MenuCommon.WindowType;
using WindowSize = MenuCommon.WindowSize;

public class Utility : MonoBehaviour {
	
	// OKUtilityWindow
	private static GameObject utilWindow = null;
	/// <summary>
	/// Child panels of utilWindow, looked up once when it is created; Update and pushCheckBox read
	/// them, so they are set only after the first dispUtilityWindow call.
	/// </summary>
	private static GameObject utilWindowOK = null;
	private static GameObject utilWindowYesNO = null;
	/// <summary>
	/// Full-screen blocking mask created lazily by dispInvalid and kept across scene loads; it is
	/// hidden rather than destroyed.
	/// </summary>
	private static GameObject invalidWall = null;	//操作無効壁
	
	/// <summary>
	/// Panel shown by the last dispUtilityWindow call; reset to null at the start of each call and
	/// left null when the type is unsupported.
	/// </summary>
	private static GameObject window_object;
	/// <summary>
	/// Type of the last requested dialog; Update uses it to decide which button Escape presses.
	/// </summary>
	private static WindowType utilWindowType;
	
	/// <summary>
	/// Whether the Yes/No confirm checkbox is ticked; reset to false whenever a Yes/No dialog is
	/// shown and flipped by pushCheckBox.
	/// </summary>
	private	static bool checkBoxState = false;

	private static int LogLength = 10000;
	
	public static GameObject UtilWindow {
		get{
			return utilWindow;
		}
	}
	public static GameObject UtilWindowOK {
		get{
			return utilWindowOK;
		}
	}
	public static GameObject UtilWindowYesNO {
		get{
			return utilWindowYesNO;
		}
	}
	public static GameObject UtilWindowActiveWindow {
		get{
			return window_object;
		}
	}
	public static WindowType UtilWindowType {
		get{
			return utilWindowType;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape acts as the dismiss button only while the dialog root exists and is active: the
		// OK button in OK dialogs, the No button in Yes/No dialogs. It replays the button's stored
		// target and method name through SendMessage, so a button set up without a receiver does
		// nothing.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(utilWindow == null)return;
			if(!utilWindow.activeSelf)return;
			
			switch(UtilWindowType){
			case WindowType.OK:
				UIButtonMessage msg = UtilWindowOK.transform.Find("OKButton/Button1").GetComponent<UIButtonMessage>();
				if(msg.target != null && !string.IsNullOrEmpty(msg.functionName)){
					msg.target.SendMessage(msg.functionName);
				}
				break;
			case WindowType.YES_NO:
				UIButtonMessage msg_n = UtilWindowYesNO.transform.Find("NoButton/Button2").GetComponent<UIButtonMessage>();
				if(msg_n.target != null && !string.IsNullOrEmpty(msg_n.functionName)){
					msg_n.target.SendMessage(msg_n.functionName);
				}
				break;
			}
		}
	}
	/// <summary>
	/// ユーティリティウィンドウ表示
	/// </summary>
	public static GameObject dispUtilityWindow(WindowType type,
			string message,
			Vector2 abspos,
			GameObject event_receiver1 = null,
			string event_method1 = null,
			string button_label1 = "はい",
			GameObject event_receiver2 = null,
			string event_method2 = null,
			string button_label2 = "いいえ",
			bool check_enable = false,
			string check_message = "プレミアムメモリアを返喚する",
			bool mask_on = true){
		// The first call instantiates the prefab, keeps it across scene loads and adds a Utility
		// component so Update handles Escape. Later calls just reactivate the same object, so
		// every per-dialog setting below must be reapplied on each call.
		if(utilWindow == null){
			utilWindow = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UtilityWindow")) as GameObject;
			UnityEngine.Object.DontDestroyOnLoad(utilWindow);
			utilWindow.name = "UtilityWindow";
			utilWindow.AddComponent<Utility>();
			// Panel paths are fixed by the prefab; if a child is renamed, FindChild returns null
			// and reading gameObject throws.
			utilWindowOK = utilWindow.transform.FindChild("Camera/Anchor/Window_OK").gameObject;
			utilWindowYesNO = utilWindow.transform.FindChild("Camera/Anchor/Window_YESNO").gameObject;
			Log("Create UtilityWindow");
		}else{
			utilWindow.SetActive(true);
		}
		window_object = null;
		// Stored before the switch, so Update sees the new type even when it is unsupported.
		utilWindowType = type;
		switch(type){
		case WindowType.OK:
			utilWindowOK.SetActive(true);
			utilWindowYesNO.SetActive(false);
			window_object = utilWindowOK;
			break;
		case WindowType.YES_NO:
			utilWindowOK.SetActive(false);
			utilWindowYesNO.SetActive(true);
			window_object = utilWindowYesNO;
			break;
		// Any other type logs and returns null; the root was already activated above and stays
		// active.
		default:
			Log("ありえない.."+"["+MethodBase.GetCurrentMethod().Name+"]");
			return null;
		}
		utilWindow.transform.Find("Camera/Anchor/BlackMask").gameObject.SetActive(mask_on);
		window_object.transform.localPosition = Vector3.zero;
		window_object.transform.localScale = Vector3.one;
		string imgstr = "\n";
		// The line count is the newline count plus one. For "A\nB\nC", 5 chars minus 3 without
		// newlines gives 2 newlines, so 3 lines, and the height grows by one text line per line.
		int linecount = ( message.Length - message.Replace(imgstr, string.Empty).Length ) / imgstr.Length + 1;
		const float WindowWidth = 0.85f;
		float windowheight = WindowSize.ShadowUpperOffset + WindowSize.ShadowLowerOffset + (WindowSize.TextLineHight*linecount);
		// Checkbox room is added only for Yes/No dialogs; check_enable has no effect on OK
		// dialogs.
		if(type == WindowType.YES_NO){
			if(check_enable == true){
				windowheight += WindowSize.CheckBoxHight;
			}else{
				check_enable = false;
			}
		}
		GameObject window = window_object.transform.Find("Window").gameObject;
		window.transform.localScale = new Vector3(window.transform.localScale.x, windowheight+WindowSize.WindowUpperOffset+WindowSize.WindowLowerOffset, window.transform.localScale.z);
		// A zero y means default placement: x is then forced to 0 even if abspos.x was given, and
		// y is half the window height, so a height scale of 300 puts the window at y = 150.
		if(abspos.y != 0){
			window.transform.localPosition = new Vector3(abspos.x, abspos.y, window.transform.localPosition.z);
		}else{
			window.transform.localPosition = new Vector3(0.0f, window.transform.localScale.y/2, window.transform.localPosition.z);
		}
		GameObject BGPattern = window_object.transform.Find("Menu_BGPattern_0").gameObject;
		// The background and decoration follow the window at 85% of its height, shifted down 23
		// and 24 units respectively.
		BGPattern.transform.localScale = new Vector3(BGPattern.transform.localScale.x,window.transform.localScale.y *WindowWidth, BGPattern.transform.localScale.z);
		BGPattern.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y-23f, window.transform.localPosition.z);
		GameObject Windowdeco = window_object.transform.Find("Menu_WindowDeco_0").gameObject;
		Windowdeco.transform.localScale = new Vector3(Windowdeco.transform.localScale.x,window.transform.localScale.y *WindowWidth, Windowdeco.transform.localScale.z);
		Windowdeco.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y-24f, window.transform.localPosition.z);
		GameObject windowShadow = window_object.transform.Find("WindowShadow").gameObject;
		// The shadow uses the unpadded content height, and the text, checkbox and buttons are
		// placed from its y and height, so it must be laid out before them.
		windowShadow.transform.localScale = new Vector3(windowShadow.transform.localScale.x, windowheight, windowShadow.transform.localScale.z);
		windowShadow.transform.localPosition = new Vector3(windowShadow.transform.localPosition.x, window.transform.localPosition.y + WindowSize.WindowShadowOffset, windowShadow.transform.localPosition.z);
		GameObject textFont = window_object.transform.Find("TextFont").gameObject;
		textFont.GetComponent<AutoScaleLabel>().setString(message);
		textFont.transform.localPosition = new Vector3(textFont.transform.localPosition.x, windowShadow.transform.localPosition.y + WindowSize.ShadowTextOffset, textFont.transform.localPosition.z);
		//[add] 20120808
		if(type == WindowType.YES_NO){
			//----チェックボックス---------------------------------
			checkBoxState = false;
			GameObject checkBox = window_object.transform.Find("CheckBox").gameObject;
			if(check_enable == true){
				// The checkbox sits ShadowCheckBoxOffset above the shadow's bottom edge (shadow y
				// minus shadow height) and always starts with the unticked sprite, matching
				// checkBoxState = false.
				checkBox.transform.localPosition = new Vector3(checkBox.transform.localPosition.x, windowShadow.transform.localPosition.y - windowShadow.transform.localScale.y + WindowSize.ShadowCheckBoxOffset, checkBox.transform.localPosition.z);
				checkBox.transform.Find("check").GetComponent<UISprite>().spriteName = "Menu_CheckBox_3";
				checkBox.transform.Find("text").GetComponent<UILabel>().text = check_message;
				checkBox.SetActive(true);
			}else{
				checkBox.SetActive(false);
			}
		}
		switch(type){
		case WindowType.OK:
			GameObject btn_ok = window_object.transform.Find("OKButton").gameObject;
			btn_ok.transform.localPosition = new Vector3(btn_ok.transform.localPosition.x, windowShadow.transform.localPosition.y - windowShadow.transform.localScale.y + WindowSize.ShadowButtonOffset, btn_ok.transform.localPosition.z);
			UIButtonMessage OKmessage = btn_ok.transform.Find("Button1").gameObject.GetComponent<UIButtonMessage>();
			// A missing receiver or method clears the button's target, so a handler left from the
			// previous dialog is overwritten, and Update then skips the SendMessage.
			if(event_receiver1 == null || string.IsNullOrEmpty(event_method1)){
				OKmessage.target = null;
				OKmessage.functionName = string.Empty;
			}else{
				OKmessage.target = event_receiver1;
				OKmessage.functionName = event_method1;
			}
			UILabel label_ok = OKmessage.transform.Find("ButtonText").gameObject.GetComponent<UILabel>();
			label_ok.text = button_label1;
			break;
		case WindowType.YES_NO:
			//----Yesボタン---------------------------------
			GameObject btn_yes = window_object.transform.Find("YesButton").gameObject;
			// The Yes and No buttons get the same vertical position below the shadow; their
			// horizontal positions come from the prefab.
			btn_yes.transform.localPosition = new Vector3(btn_yes.transform.localPosition.x, windowShadow.transform.localPosition.y - windowShadow.transform.localScale.y + WindowSize.ShadowButtonOffset, btn_yes.transform.localPosition.z);
			UIButtonMessage yesmessage = btn_yes.transform.Find("Button1").gameObject.GetComponent<UIButtonMessage>();
			if(event_receiver1 == null || string.IsNullOrEmpty(event_method1)){
				yesmessage.target = null;
				yesmessage.functionName = string.Empty;
			}else{
				yesmessage.target = event_receiver1;
				yesmessage.functionName = event_method1;
			}
			UILabel label_yes = yesmessage.transform.Find("ButtonText").gameObject.GetComponent<UILabel>();
			label_yes.text = button_label1;
			//----Noボタン---------------------------------
			GameObject btn_no = window_object.transform.Find("NoButton").gameObject;
			btn_no.transform.localPosition = new Vector3(btn_no.transform.localPosition.x, windowShadow.transform.localPosition.y - windowShadow.transform.localScale.y + WindowSize.ShadowButtonOffset, btn_no.transform.localPosition.z);
			UIButtonMessage nomessage = btn_no.transform.Find("Button2").gameObject.GetComponent<UIButtonMessage>();
			if(event_receiver2 == null || string.IsNullOrEmpty(event_method2)){
				nomessage.target = null;
				nomessage.functionName = string.Empty;
			}else{
				nomessage.target = event_receiver2;
				nomessage.functionName = event_method2;
			}
			UILabel label_no = nomessage.transform.Find("ButtonText").gameObject.GetComponent<UILabel>();
			label_no.text = button_label2;
			// [add] 20120809
			if(check_enable == true){
				btn_yes.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
				btn_yes.transform.Find("Button1").GetComponent<UIButtonMessage>().enabled = false;
			}else{
				btn_yes.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
				btn_yes.transform.Find("Button1").GetComponent<UIButtonMessage>().enabled = true;
			}
			break;
		}
		// Returns the active panel so callers can adjust it further.
		return window_object;
	}
	
	// add 20120809 チェックボックス切り替え------------------------------------------------
	private void pushCheckBox(){
		// Toggles the Yes/No checkbox. Ticking enables the Yes button and its message, and
		// unticking disables them again, so Yes works only while the box is ticked. It needs
		// utilWindowYesNO to exist already.
		UISprite checkbox = utilWindowYesNO.transform.Find("CheckBox/check").GetComponent<UISprite>();
		ItemTemplateEnabledManager btn = utilWindowYesNO.transform.Find("YesButton").GetComponent<ItemTemplateEnabledManager>();
		UIButtonMessage btn_message = btn.transform.Find("Button1").GetComponent<UIButtonMessage>();
		if(checkBoxState == true){
			checkbox.spriteName = "Menu_CheckBox_3";
			btn.setEnabled(false);
			btn_message.enabled = false;
			checkBoxState = false;
		}else{
			checkbox.spriteName = "Menu_CheckBox_2";
			btn.setEnabled(true);
			btn_message.enabled = true;
			checkBoxState = true;
		}
	}
	//-----------------------------------------------------------------------------
	
	
	// ユーティリティウィンドウ非表示
	public static void HideUtilityWindow(){
		// Only deactivates the root; the instance and its cached panels stay for reuse by the next
		// dispUtilityWindow.
		if(utilWindow != null){
			utilWindow.SetActive(false);
		}
	}
	// ユーティリティウィンドウ表示確認
	public static bool isDispErrorDialog(){
		// True only while the dialog root exists and is active, whichever panel it shows.
		if(utilWindow != null && utilWindow.activeSelf == true){
			return true;
		}else{
			return false;
		}
	}
	
	// 操作無効壁の表示
	public static GameObject dispInvalid(){
		// Same create-or-reactivate pattern as the dialog; on first creation the object is
		// returned in whatever state the prefab instantiates with.
		if(invalidWall == null){
			// 操作無効壁待ち
			invalidWall = UnityEngine.Object.Instantiate(Resources.Load("Prefab/BlackMask")) as GameObject;
			UnityEngine.Object.DontDestroyOnLoad(invalidWall);
			invalidWall.name = "BlackMask";
			Log("Create BlackMask");
		}else{
			invalidWall.SetActive(true);
		}
		return invalidWall;
	}
	// 操作無効壁の非表示
	public static void hideInvalid(){
		if(invalidWall != null){
			invalidWall.SetActive(false);
		}
	}
	
	// 指定したリストを逆順ソートしたものを作成する
	public static SortedList<TKey, TValue> CreateReverseSortedList<TKey, TValue>(SortedList<TKey, TValue> source)
	{
    	// Builds a new list from the source's entries, ordered by a ReverseComparer that wraps the
    	// source's comparer; the source list is not modified. A null source throws when its
    	// Comparer is read.
    	return new SortedList<TKey, TValue>(source, new ReverseComparer<TKey>(source.Comparer));  
	}

	/// <summary>
	/// 半角文字を全角に置き換え（APIで使用禁止の文字）
	/// </summary>
	/// <param name="str"> 置き換える文字列</param>
	/// <returns>置き換え保管した文字列</returns>
	public static string ReplaceCodeChara(string str)
	{
		// Each ASCII character becomes a full-width or typographic lookalike, for example "a:<b>"
		// becomes "a：＜b＞". No replacement produces a searched character, so the order of the calls
		// does not matter. A null string throws.
		str = str.Replace("<", "＜");
		str = str.Replace(">", "＞");
		str = str.Replace("[", "［");
		str = str.Replace("]", "］");
		str = str.Replace("{", "｛");
		str = str.Replace("}", "｝");
		str = str.Replace("\\", "＼");
		str = str.Replace("\"", "”");
		str = str.Replace("\'", "’");
		str = str.Replace("#", "＃");
		str = str.Replace(":", "：");
		return str;
	}
	
	#region サロゲートペア or 結合文字の判定
	/// <summary>
	/// サロゲートペア or 結合文字の判定
	/// 1文字入力時の判定チェック用
	/// </summary>
	/// <param name="str">判定文字列</param>
	/// <returns>判定結果(true=サロゲートペア or 合成文字を含む、false=含まない)</returns>
	public static bool CheckSurrogateOrCombiningCharacter(string str)
	{
		if (string.IsNullOrEmpty(str))
			return false;
		
		// StringInfo counts text elements, where a surrogate pair, or a base character plus
		// combining marks, counts as one. か followed by a combining voiced mark is 2 chars but 1
		// element, so the result is true; a precomposed が is 1 char and 1 element, so false.
		StringInfo si = new StringInfo(str);
		if (si.LengthInTextElements < str.Length)
			return true;
		
		return false;
	}
	#endregion
	
	#region フォントチェック
	/// <summary>
	/// 入力文字列の全ての文字がフォントに含まれているか判定する
	/// </summary>
	/// <param name="ui_input"></param>
	/// <returns></returns>
	public static bool isIncludeFont(UIInput ui_input){
		string s = ui_input.text;
		// Each UTF-16 char is checked on its own, so a surrogate pair is looked up as two halves.
		// Empty text returns true, and the first char without a glyph returns false.
		for(int i = 0; i < s.Length; i++){
			BMFont b = ui_input.label.font.bmFont;
			int g = (int)s[i];
			BMGlyph glyph = b.GetGlyph(g);
			if(glyph == null)return false;
			
		}
		return true;
	}
	#endregion
	
	// 文字列を指定サイズ以下に収める
	public static void LabelSetWidthScaleFormat(GameObject labelObj, string text, float maxWidth){
		
		// Width is the printed text size times the current x scale. If it exceeds maxWidth, only
		// the x scale shrinks: a printed width of 200 at scale 1 with maxWidth 150 gives a factor
		// of 0.75. Text that already fits is never enlarged.
		Vector2 size = labelObj.GetComponent<UILabel>().font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.None);
		float w = size.x * labelObj.transform.localScale.x;
		float scale = 1;
		if(w > maxWidth){
			if(w > 0){
				scale = maxWidth / w;
			}
			labelObj.transform.localScale = new Vector3(labelObj.transform.localScale.x * scale, labelObj.transform.localScale.y, labelObj.transform.localScale.z);
		}
	}

	#region クエストデータ
	public static m_quest getQuestStageData(int quest_id, int lv){
		// Searches QuestRData first, then QuestSData, and returns the first entry matching both
		// group id and level; returns null when neither has one.
		foreach(KeyValuePair<int,m_quest> pair in MasterData.QuestRData){
			if(pair.Value.Gid == quest_id && pair.Value.Lv == lv){
				return pair.Value;
			}
		}
		foreach(KeyValuePair<int,m_quest> pair in MasterData.QuestSData){
			if(pair.Value.Gid == quest_id && pair.Value.Lv == lv){
				return pair.Value;
			}
		}
		return null;
	}
	#endregion
	
	/// <summary>
	/// 入力の値が小数を持つか返します
	/// </summary>
	/// <returns>
	/// true：小数を持つ値
	/// false：小数を持たない値
	/// </returns>
	/// <param name='value'>
	/// 入力値
	/// </param>
	public static bool isDecimal(float value)
	{
		// Compares the value with its floor: 2.5 leaves 0.5, so true, and -3.0 leaves 0, so false.
		// NaN and infinities leave NaN, which is not 0, so they also return true.
		if(value - Mathf.Floor(value) != 0){
			return true;
		}
		return false;
	}
	
	
	public static byte[] getByte(int no){
		// Copies row no of Define.byteArray and passes each byte through unmask with key 7; a no
		// outside the array's range throws.
		byte[] temp = new byte[Define.byteArray[no].Length];
		for(int i = 0; i < Define.byteArray[no].Length; i++){
			temp[i] = unmask(Define.byteArray[no][i], 7);
		}
		return temp;
	}
	
	/// <summary>
	/// マスクかけてな
	/// </summary>
	public static byte mask(byte chWord, int nKey)
	{
		// Multiplying by 257 puts the byte into both low bytes of an int, so shifting right by
		// nKey and truncating rotates the byte right by nKey bits, for nKey 0 to 8. With key 7
		// that is a left rotation by one: 129 (10000001) becomes 3 (00000011).
		return (byte)(((int)chWord * 257) >> nKey);
	}
	/// <summary>
	/// マスク解除するで
	/// </summary>
	public static byte unmask(byte chWord, int nKey)
	{
		// Rotates the byte left by nKey bits, the inverse of mask with the same key. With key 7, 3
		// becomes 129: 3*257 = 771, shifted left 7 gives 98688, shifted right 8 gives 385, and
		// truncating to a byte leaves 129.
		return (byte)((((int)chWord * 257) << nKey) >> 8);
	}

	
	public static void startIndicator()
	{
		// Sets the large Android indicator style, then starts the platform activity indicator;
		// endIndicator stops it.
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
	}
	public static void endIndicator()
	{
		Handheld.StopActivityIndicator ();
	}
	
	// 以下Log出力
	public static void Log(object message){}
	public static void Log(object message, UnityEngine.Object context){}
	public static void LogWarning(object message){}
	public static void LogWarning(object message, UnityEngine.Object context){}
	public static void LogError(object message){}
	public static void LogError(object message, UnityEngine.Object context){}
	
    /// <summary>
    /// アイテム画像を取得
    /// </summary>
    /// <returns></returns>
    public static UIAtlas GetItemAtlas(int itemType)
    {
        // Only plate items use the character atlas; every other listed type, and any unlisted
        // value, gets the item atlas.
        switch ((Define.eItemType)itemType)
        {
            case Define.eItemType.plate: return AssetLoader.GetCharaAtlas();
            case Define.eItemType.weapon: return AssetLoader.GetItemAtlas();
            case Define.eItemType.ability: return AssetLoader.GetItemAtlas();
            case Define.eItemType.drop: return AssetLoader.GetItemAtlas();
            case Define.eItemType.element: return AssetLoader.GetItemAtlas();
            case Define.eItemType.gil: return AssetLoader.GetItemAtlas();
            case Define.eItemType.gem: return AssetLoader.GetItemAtlas();
            case Define.eItemType.material: return AssetLoader.GetItemAtlas();
            case Define.eItemType.unitExtension: return AssetLoader.GetItemAtlas();
            case Define.eItemType.itemExtension: return AssetLoader.GetItemAtlas();
            case Define.eItemType.mogPoint: return AssetLoader.GetItemAtlas();
            case Define.eItemType.mogGoldTicket: return AssetLoader.GetItemAtlas();
            case Define.eItemType.mogSilverTicket: return AssetLoader.GetItemAtlas();
            case Define.eItemType.exaHugePlateChip: return AssetLoader.GetItemAtlas();
            case Define.eItemType.eP: return AssetLoader.GetItemAtlas();
            case Define.eItemType.mogNut: return AssetLoader.GetItemAtlas();
            case Define.eItemType.stock: return AssetLoader.GetItemAtlas();
        }
        return AssetLoader.GetItemAtlas();
    }

    /// <summary>
    ///  アイテム名を返す(Aタイプ)
    /// </summary>
    /// <param name="itemType">種類ID</param>
    /// <param name="itemId">詳細ID</param>
    /// <param name="itemQuantity">アイテム数</param>
    /// <returns>フォーマットされたアイテム名</returns>
    public static string GetItemNameTypeA(int itemType, int itemId, int itemQuantity)
    {
        // Types with master records (plate, weapon, ability, material, stock) look up itemId.
        // Countable types put itemQuantity into the text: gil with 500 gives "500ギル", and
        // unitExtension with 5 gives "メモリア枠拡張+5". Unlisted types such as friendMax return an empty
        // string.
        switch ((Define.eItemType)itemType)
        {
            case Define.eItemType.plate: return MasterData.UnitCharacterData[itemId].Name;
            case Define.eItemType.weapon: return MasterData.UnitWeaponData[itemId].Name;
            case Define.eItemType.ability: return MasterData.UnitAbilityData[itemId].Name;
            case Define.eItemType.drop: return Define.DropStr[itemId] + "ドロップ" + itemQuantity.ToString() + "個";
            case Define.eItemType.element: return Define.ElemtntStr[itemId] + "元素" + itemQuantity.ToString() + "個";
            case Define.eItemType.gil: return itemQuantity.ToString() + "ギル";
            case Define.eItemType.gem: return itemQuantity.ToString() + "ジェム";
            case Define.eItemType.material: return MasterData.UnitMaterialData[itemId].Name;
            case Define.eItemType.unitExtension: return "メモリア枠拡張+" + itemQuantity.ToString();
            case Define.eItemType.itemExtension: return "アイテム枠拡張+" + itemQuantity.ToString();
            case Define.eItemType.mogPoint: return itemQuantity.ToString() + "モーグリポイント";
            case Define.eItemType.mogGoldTicket: return "ゴールドモグチケット" + itemQuantity.ToString() + "枚";
            case Define.eItemType.mogSilverTicket: return "シルバーモグチケット" + itemQuantity.ToString() + "枚";
            case Define.eItemType.exaHugePlateChip: return "ヒュージプレートの欠片" + itemQuantity.ToString() + "枚";
            case Define.eItemType.eP: return itemQuantity.ToString() + "eP";
            case Define.eItemType.mogNut: return "クポの実" + itemQuantity.ToString() + "個";
            case Define.eItemType.stock: return MasterData.UnitStockData[itemId].Name + itemQuantity.ToString() + "個";
        }
        return string.Empty;
    }

    /// <summary>
    /// アイテム情報を返す(Bタイプ)
    /// </summary>
    /// <param name="itemType">種類ID</param>
    /// <param name="itemId">詳細ID</param>
    /// <param name="option">オプション[0]=int[1]=int[2]=int</param>
    /// <returns>フォーマットされたアイテム名[0]=item[1]=option[2]=message</returns>
    public static string[] GetItemNameTypeB(int itemType, int itemId, int option)
    {
        // Always returns three slots, each empty unless set: [0] the item text, [1] the extension
        // suffix, [2] a count marker. Here itemId is the amount for currency-like types, so gil
        // with itemId 300 gives "300ギル".
        string[] result = new string[]{ string.Empty, string.Empty, string.Empty };
        switch ((Define.eItemType)itemType)
        {
            case Define.eItemType.plate: result[0] = MasterData.UnitCharacterData[itemId].Name; break;
            case Define.eItemType.weapon: result[0] = MasterData.UnitWeaponData[itemId].Name; break;
            case Define.eItemType.ability: result[0] = MasterData.UnitAbilityData[itemId].Name; break;
            case Define.eItemType.drop: result[0] = "ドロップ(" + Define.DropStr[itemId] + ")"; break;
            case Define.eItemType.element: result[0] = "元素(" + Define.ElemtntStr[itemId] + ")"; break;
            case Define.eItemType.gil: result[0] = itemId.ToString() + "ギル"; break;
            case Define.eItemType.gem: result[0] = itemId.ToString() + "ジェム"; break;
            case Define.eItemType.material: result[0] = MasterData.UnitMaterialData[itemId].Name; break;
            case Define.eItemType.unitExtension: result[0] = "メモリア枠が"; result[1] = itemId.ToString() + "拡張されました"; break;
            case Define.eItemType.itemExtension: result[0] = "アイテム枠が"; result[1] = itemId.ToString() + "拡張されました"; break;
            case Define.eItemType.mogPoint: result[0] = itemId.ToString() + "モーグリポイント"; break;
            case Define.eItemType.mogGoldTicket: result[0] = "ゴールドモグチケット" + itemId.ToString() + "枚"; break;
            case Define.eItemType.mogSilverTicket: result[0] = "シルバーモグチケット" + itemId.ToString() + "枚"; break;
            case Define.eItemType.exaHugePlateChip: result[0] = "ヒュージプレートの欠片" + itemId.ToString() + "枚"; break;
            case Define.eItemType.eP: result[0] = itemId.ToString() + "eP"; break;
            case Define.eItemType.mogNut: result[0] = "クポの実" + itemId.ToString() + "個"; break;
            // Stock gets a count marker only above one: option 3 gives "x3", while option 1 leaves
            // slot 2 empty.
            case Define.eItemType.stock: result[0] = MasterData.UnitStockData[itemId].Name; if (option > 1) result[2] = string.Format("x{0}", option.ToString()); break;
        }
        return result;
    }

    /// <summary>
    ///  アイテム名を返す(Cタイプ)
    /// </summary>
    /// <param name="itemType">種類ID</param>
    /// <param name="itemId">詳細ID</param>
    /// <param name="itemQuantity">アイテム数</param>
    /// <returns>フォーマットされたアイテム名</returns>
    public static string GetItemNameTypeC(int itemType, int itemId, int itemQuantity)
    {
        // Wording differs from type A for gem, extensions and mog points (gem with 5 gives
        // "ジェム5個"). This version handles friendMax but has no drop or exaHugePlateChip case, so
        // those return an empty string.
        switch ((Define.eItemType)itemType)
        {
            case Define.eItemType.plate:
                m_unit_character tmpChara = MasterData.UnitCharacterData[itemId];
                return tmpChara.Name;
            case Define.eItemType.weapon:
                m_unit_weapon tmpWeapon = MasterData.UnitWeaponData[itemId];
                return tmpWeapon.Name;
            case Define.eItemType.ability:
                m_unit_ability tmpAbi = MasterData.UnitAbilityData[itemId];
				return tmpAbi.Name;
			case Define.eItemType.element: return Define.ElemtntStr[itemId] + "元素" + itemQuantity.ToString() + "個";
            case Define.eItemType.gil: return itemQuantity.ToString() + "ギル";
            case Define.eItemType.gem: return "ジェム" + itemQuantity.ToString() + "個";
            case Define.eItemType.material:
                m_unit_material tmpMat = MasterData.UnitMaterialData[itemId];
				return tmpMat.Name;
            case Define.eItemType.unitExtension: return "メモリア枠" + itemQuantity.ToString() + "枠";
            case Define.eItemType.itemExtension: return "アイテム枠" + itemQuantity.ToString() + "枠";
            case Define.eItemType.mogPoint: return "モーグリポイント" + itemQuantity.ToString() + "ポイント";
            case Define.eItemType.mogGoldTicket: return "ゴールドモグチケット" + itemQuantity.ToString() + "枚";
            case Define.eItemType.mogSilverTicket: return "シルバーモグチケット" + itemQuantity.ToString() + "枚";
            case Define.eItemType.eP: return itemQuantity.ToString() + "eP";
            case Define.eItemType.friendMax: return "フレンド枠" + itemQuantity.ToString() + "枠";
            case Define.eItemType.mogNut: return "クポの実" + itemQuantity.ToString() + "個";
            case Define.eItemType.stock:
                m_unit_stock tmpStock = MasterData.UnitStockData[itemId];
                return tmpStock.Name + itemQuantity.ToString() + "個";
        }
        return string.Empty;
    }

    /// <summary>
    /// 当該アイテムのレアリティアイコン名を取得する
    /// </summary>
    /// <param name="itemType">アイテムタイプ</param>
    /// <param name="itemId">アイテムID</param>
    /// <returns>レアリティアイコン名</returns>
    public static string GetGradeIconName(int itemType, int itemId)
    {
        // Only plate items have a grade icon; every other type returns an empty string.
        switch ((Define.eItemType)itemType)
        {
            case Define.eItemType.plate:
                return MenuCommon.getGradeIconName(MasterData.UnitCharacterData[itemId]);
        }
        return string.Empty;
    }
}
