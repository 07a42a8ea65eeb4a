using UnityEngine;

/// <summary>
/// みんなでクエストの待機中に仲間の編成を見せるウィンドウ
/// </summary>
public class MultiPlayPartyDetail : MonoBehaviour
{
	public void closeWindow()
	{
		gameObject.SetActive(false);
	}
}
