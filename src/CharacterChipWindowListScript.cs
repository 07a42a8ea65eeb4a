using UnityEngine;

/// <summary>
/// キャラクターチップ一覧の種類
/// </summary>
public class CharacterChipWindowListScript : MonoBehaviour
{
	// メメントの表示(0〜3 は Define.eMemento、4〜6 は Define.MementoStr の同じ番号)、CHAOS はカオスのキャラクター種別(m_unit_character.Kind)
	public enum TYPE
	{
		MEMENTO_GEM = 4,
		MEMENTO_EVERYONE = 5,
		MEMENTO_VILLAIN = 6,
		CHAOS = 9,
	}
}
