// NGUI replacement: put on the contents of a draggable panel, it tells the panel (its own, or the first one
// above it) when they are pressed and released.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress(bool pressed)
	{
		if (!enabled) return;
		if (draggablePanel == null) draggablePanel = GetComponentInParent<UIDraggablePanel>();
		if (draggablePanel != null) draggablePanel.Press(pressed);
	}
}
