/*
 * Keeps a ring of category entries, linked both ways through NextChain and BeforeChain, so that
 * entries scrolled past one border reappear at the other end as a draggable panel moves. The
 * statics are shared by all instances. Every ring walk starts from StartChain, and each node's
 * FilterCategory only picks which panel its position is measured against. chainUpdate does the
 * wrapping, the find methods locate nodes by offset or category, and pushCategory stores a choice
 * and starts a short tween reported back to MainMenuScriptObject.
 */
using System;
using UnityEngine;

public class FilterSortWeaponCategoryDaisyChain : MonoBehaviour
{
	public enum Category
	{
		Weapon,
		JobSkill
	}

	public static UnityEngine.GameObject DraggablePanelObject { get; set; }

	public static FilterSortWeaponCategoryDaisyChain StartChain { get; set; }

	public static UnityEngine.GameObject DraggablePanelObject_JobSkill { get; set; }

	public static FilterSortWeaponCategoryDaisyChain StartChain_JobSkill { get; set; }

	public FilterSortWeaponCategoryDaisyChain BeforeChain { get; set; }

	public FilterSortWeaponCategoryDaisyChain NextChain { get; set; }

	public int WeaponCategory { get; set; }

	public FilterSortWeaponCategoryDaisyChain.Category FilterCategory { get; set; }

	/// <summary>
	/// Each loop below stops only on returning to its starting node, so the links must form a
	/// closed ring. Nothing happens while StartChain is missing or its object is inactive.
	/// </summary>
	public static void chainUpdate()
	{
		if (StartChain == null)
		{
			return;
		}
		if (!StartChain.gameObject.activeSelf)
		{
			return;
		}
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain = StartChain;
		// Walks backward once round the ring to find the node with the largest relative X.
		for (FilterSortWeaponCategoryDaisyChain beforeChain = StartChain.BeforeChain; beforeChain != StartChain; beforeChain = beforeChain.BeforeChain)
		{
			if (filterSortWeaponCategoryDaisyChain.getRelativePositionX() < beforeChain.getRelativePositionX())
			{
				filterSortWeaponCategoryDaisyChain = beforeChain;
			}
		}
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain2 = filterSortWeaponCategoryDaisyChain;
		// From that rightmost node, moving backward, any node past the right border is placed one
		// interval left of its NextChain, with y and z reset to zero. In this order, nodes that
		// overshoot together are each placed beside a neighbour already moved in the same pass.
		do
		{
			// Example: if the border were 1000 and the interval 96, a node at 1100 whose NextChain
			// sits at -400 moves to -496.
			if (filterSortWeaponCategoryDaisyChain2.getRelativePositionX() > MainMenuScript.FilterSortWeaponRightBorder)
			{
				filterSortWeaponCategoryDaisyChain2.transform.localPosition = new Vector3(filterSortWeaponCategoryDaisyChain2.NextChain.transform.localPosition.x - MainMenuScript.FilterSortWeaponInterval, 0f, 0f);
			}
			filterSortWeaponCategoryDaisyChain2 = filterSortWeaponCategoryDaisyChain2.BeforeChain;
		}
		while (filterSortWeaponCategoryDaisyChain2 != filterSortWeaponCategoryDaisyChain);
		// Mirror pass: find the smallest relative X going forward, then place any node past the
		// left border one interval right of its BeforeChain.
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain3 = StartChain;
		for (FilterSortWeaponCategoryDaisyChain nextChain = StartChain.NextChain; nextChain != StartChain; nextChain = nextChain.NextChain)
		{
			if (filterSortWeaponCategoryDaisyChain3.getRelativePositionX() > nextChain.getRelativePositionX())
			{
				filterSortWeaponCategoryDaisyChain3 = nextChain;
			}
		}
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain4 = filterSortWeaponCategoryDaisyChain3;
		do
		{
			if (filterSortWeaponCategoryDaisyChain4.getRelativePositionX() < MainMenuScript.FilterSortWeaponLeftBorder)
			{
				filterSortWeaponCategoryDaisyChain4.transform.localPosition = new Vector3(filterSortWeaponCategoryDaisyChain4.BeforeChain.transform.localPosition.x + MainMenuScript.FilterSortWeaponInterval, 0f, 0f);
			}
			filterSortWeaponCategoryDaisyChain4 = filterSortWeaponCategoryDaisyChain4.NextChain;
		}
		while (filterSortWeaponCategoryDaisyChain4 != filterSortWeaponCategoryDaisyChain3);
	}

	/// <summary>
	/// Sums the matching panel's local x and the node's own local x, so a panel at -192 and a node
	/// at 192 give 0. Returns 0 when that panel is null.
	/// </summary>
	public float getRelativePositionX()
	{
		float result = 0f;
		switch (this.FilterCategory)
		{
		case FilterSortWeaponCategoryDaisyChain.Category.Weapon:
			if (FilterSortWeaponCategoryDaisyChain.DraggablePanelObject != null)
			{
				result = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject.transform.localPosition.x + base.gameObject.transform.localPosition.x;
			}
			break;
		case FilterSortWeaponCategoryDaisyChain.Category.JobSkill:
			if (FilterSortWeaponCategoryDaisyChain.DraggablePanelObject_JobSkill != null)
			{
				result = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject_JobSkill.transform.localPosition.x + base.gameObject.transform.localPosition.x;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns the first node in forward order within 2 units of zero, or null if there is none.
	/// </summary>
	public static UnityEngine.GameObject findCenterCategory()
	{
		UnityEngine.GameObject result = null;
		FilterSortWeaponCategoryDaisyChain startChain = FilterSortWeaponCategoryDaisyChain.StartChain;
		do
		{
			float relativePositionX = startChain.getRelativePositionX();
			if (Math.Abs(relativePositionX) <= 2f)
			{
				result = startChain.gameObject;
				break;
			}
			startChain = startChain.NextChain;
		}
		while (startChain != FilterSortWeaponCategoryDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Never returns null. Because the test is &lt;=, a tie goes to the later node in forward
	/// order: with offsets -48 for StartChain and 48 for its NextChain, the NextChain wins.
	/// </summary>
	public static UnityEngine.GameObject findNearCenterCategory()
	{
		UnityEngine.GameObject result;
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain = FilterSortWeaponCategoryDaisyChain.StartChain;
		float num = Math.Abs(filterSortWeaponCategoryDaisyChain.getRelativePositionX());
		result = filterSortWeaponCategoryDaisyChain.gameObject;
		do
		{
			float relativePositionX = filterSortWeaponCategoryDaisyChain.getRelativePositionX();
			if (Math.Abs(relativePositionX) <= num)
			{
				num = Math.Abs(relativePositionX);
				result = filterSortWeaponCategoryDaisyChain.gameObject;
			}
			filterSortWeaponCategoryDaisyChain = filterSortWeaponCategoryDaisyChain.NextChain;
		}
		while (filterSortWeaponCategoryDaisyChain != FilterSortWeaponCategoryDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Falls back to StartChain's object when no node has this WeaponCategory.
	/// </summary>
	public static UnityEngine.GameObject findCategoryObject(int category)
	{
		UnityEngine.GameObject result;
		FilterSortWeaponCategoryDaisyChain filterSortWeaponCategoryDaisyChain = FilterSortWeaponCategoryDaisyChain.StartChain;
		result = filterSortWeaponCategoryDaisyChain.gameObject;
		do
		{
			if (filterSortWeaponCategoryDaisyChain.WeaponCategory == category)
			{
				result = filterSortWeaponCategoryDaisyChain.gameObject;
				break;
			}
			filterSortWeaponCategoryDaisyChain = filterSortWeaponCategoryDaisyChain.NextChain;
		}
		while (filterSortWeaponCategoryDaisyChain != FilterSortWeaponCategoryDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Does nothing while an animation object exists, so only one tween runs at a time, or when the
	/// setting already holds this category.
	/// </summary>
	private void pushCategory()
	{
		if (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject != null)
		{
			return;
		}
		if (MenuCommon.Sort.FilterSortSetting[(int)Menu_ItemListScript.CatalogCategory].weapon == this.WeaponCategory)
		{
			return;
		}
		// The setting is written before the panel is chosen, so an unmatched FilterCategory
		// changes it without starting a tween.
		MenuCommon.Sort.FilterSortSetting[(int)Menu_ItemListScript.CatalogCategory].weapon = this.WeaponCategory;
		UnityEngine.GameObject gameObject;
		switch (this.FilterCategory)
		{
		case FilterSortWeaponCategoryDaisyChain.Category.Weapon:
			gameObject = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject;
			break;
		case FilterSortWeaponCategoryDaisyChain.Category.JobSkill:
			gameObject = FilterSortWeaponCategoryDaisyChain.DraggablePanelObject_JobSkill;
			break;
		default:
			return;
		}
		UIPanel component = gameObject.GetComponent<UIPanel>();
		UIDraggablePanel component2 = gameObject.GetComponent<UIDraggablePanel>();
		Vector4 clipRange = component.clipRange;
		// A new empty object starts at the panel's clip x and is tweened over 0.1 seconds to this
		// node's local x. When the tween finishes, finishFilterSortCategoryAnim is called on
		// MainMenuScriptObject.
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject = new UnityEngine.GameObject("filter_anim_object");
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject.transform.localPosition = new Vector3(clipRange.x, 0f, 0f);
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject.transform.localScale = Vector3.one;
		TweenPosition tweenPosition = TweenPosition.Begin(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject, 0.1f, new Vector3(base.transform.localPosition.x, 0f, 0f));
		tweenPosition.eventReceiver = MainMenuScript.MainMenuScriptObject;
		tweenPosition.callWhenFinished = "finishFilterSortCategoryAnim";
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimatonMagnitude = base.transform.localPosition.x;
		// Clearing momentum stops an earlier fling from moving the panel during the tween.
		component2.currentMomentum = Vector3.zero;
	}
}
