using UnityEngine;

/// <summary>
/// 支援要請リストのタブ(メインメニューに置かれる部品)
/// </summary>
public class OriginalTabManager : MonoBehaviour
{
}
