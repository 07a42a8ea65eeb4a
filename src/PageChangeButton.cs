using UnityEngine;

/// <summary>
/// 一覧のページ送りボタン(メインメニューに置かれ、UI2.PageChangeButton で表示を切り替える部品)
/// </summary>
public class PageChangeButton : MonoBehaviour
{
}
