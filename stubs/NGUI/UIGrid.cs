// NGUI replacement: lays its active children out in a column, one every cellHeight units down from its origin,
// in their order under it; on its start and on each Reposition.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(0f, -cellHeight * i, t.localPosition.z);
			i++;
		}
	}
}
