using UnityEngine;

/// <summary>
/// 名前でTransformを探すユーティリティ
/// </summary>
public static class Find
{
	/// <summary>自分から親をたどり、名前の一致する最初のTransformを返す(無ければnull)</summary>
	public static Transform FindParent(Transform self, string name)
	{
		for (Transform t = self; t != null; t = t.parent)
		{
			if (t.name == name)
			{
				return t;
			}
		}
		return null;
	}

	/// <summary>子孫を深さ優先で探し、名前の一致する最初のTransformを返す(無ければnull)</summary>
	public static Transform FindAnyWay(Transform self, string name)
	{
		for (int i = 0; i < self.childCount; i++)
		{
			Transform child = self.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindAnyWay(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
