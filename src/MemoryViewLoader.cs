using UnityEngine;

/// <summary>
/// メモリビューのプレハブを保持するクラス
/// </summary>
public class MemoryViewLoader : MonoBehaviour {
	/// <summary>
	/// UD::MemoryViewObjectのプレハブ
	/// </summary>
	public GameObject memoryViewObject;
	
	void Awake()
	{
		// メモリビューが指定されていない場合は自身を破棄します
		if (memoryViewObject == null)
		{
			Destroy(gameObject);
			return;
		}
	}
}
