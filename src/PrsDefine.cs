using UnityEngine;

public class PrsDefine : MonoBehaviour {
	public const int FieldMax = 15;
	
	// 入力モード
	public enum E_InputMode {
		Cursor,		// カーソル移動モード
		Direct,		// 直接モード
		Max,
	}

	// 塗の結果
	public enum E_PaintResult {
		Paint,		// 塗られていた
		NotPaint,	// 塗られていない
		Penalty,	// ペナルティ
	}
}
