/*
 * Static helpers that find a Transform by exact name. FindParent climbs the ancestors and
 * FindAnyWay walks the descendants depth-first; both return null when nothing matches.
 */
using UnityEngine;

/// <summary>
/// 名前でTransformを探す
/// </summary>
public class Find
{
	/// <summary>親をたどり、名前の一致する最初のTransformを返す（無ければnull）</summary>
	public static Transform FindParent(Transform child, string name)
	{
		// The search starts at the parent, so the child passed in is never compared.
		for (Transform t = child.parent; t != null; t = t.parent)
		{
			if (t.name == name)
			{
				return t;
			}
		}
		return null;
	}

	/// <summary>子孫をすべての深さで探し、名前の一致する最初のTransformを返す（無ければnull）</summary>
	public static Transform FindAnyWay(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			// A child's whole subtree is searched before its next sibling, so a deep match under
			// an earlier child wins over a shallow match under a later one.
			Transform found = FindAnyWay(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
