/*
 * Tints every non-null widget in objectList with normalColor or disableColor, depending on the
 * flag passed to setEnabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTemplateEnabledManager : MonoBehaviour
{
	public List<UIWidget> objectList;

	public Color normalColor = Color.white;

	public Color disableColor = Color.gray;

	public void setEnabled(bool enable)
	{
		if (enable)
		{
			using (List<UIWidget>.Enumerator enumerator = this.objectList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UIWidget current = enumerator.Current;
					if (current != null)
					{
						current.color = this.normalColor;
					}
				}
				return;
			}
		}
		// Null entries are skipped in both branches, but objectList itself must be assigned.
		using (List<UIWidget>.Enumerator enumerator2 = this.objectList.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				UIWidget current2 = enumerator2.Current;
				if (current2 != null)
				{
					current2.color = this.disableColor;
				}
			}
		}
	}
}
