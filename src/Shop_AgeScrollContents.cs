using UnityEngine;

/// <summary>年齢確認スクロールのコンテンツ処理</summary>
public class Shop_AgeScrollContents : MonoBehaviour {

    /// <summary>該当データ年齢ラベル</summary>
    public UILabel data;
    /// <summary>年齢確認ウィンドウ側へのコントローラ</summary>
    public Shop_AgeWindow ageWindow;

    /// <summary>
    /// コンテンツクリック時の処理
    /// </summary>
    private void Click_ScrollContents() {
        // 年齢確認ウィンドウに年齢を出力
        ageWindow.EditWindow_Click_Contents(int.Parse(data.text));
    }
}
