/*
 * Only holds references to the window's two buttons; it has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// プラスアップの素材選択中に出る窓(クリア・決定のボタン。押し先は一覧が設定する)
/// </summary>
public class PlusFusionMatWindow : MonoBehaviour
{
	public UIButtonMessage clearButton;
	public UIButtonMessage okButton;
}
