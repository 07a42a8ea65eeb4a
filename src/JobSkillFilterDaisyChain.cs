/*
 * Works like the weapon filter ring, but with fixed spacing and borders and a single panel. It
 * keeps job-skill entries in a closed two-way ring under StartChain, wraps entries scrolled past
 * ±1000 to the far end, finds entries by offset or JobSkillId, and tweens toward a pressed entry.
 */
using System;
using UnityEngine;

public class JobSkillFilterDaisyChain : MonoBehaviour
{
	public static readonly float Interval = 96f;

	public static readonly float RightBorder = 1000f;

	public static readonly float LeftBorder = -1000f;

	public static UnityEngine.GameObject DraggablePanelObject { get; set; }

	public static JobSkillFilterDaisyChain StartChain { get; set; }

	public JobSkillFilterDaisyChain BeforeChain { get; set; }

	public JobSkillFilterDaisyChain NextChain { get; set; }

	public int JobSkillId { get; set; }

	/// <summary>
	/// Example of a wrap: with the panel at 0, a node at 1040 whose NextChain is at -480 moves to
	/// -576. The loops need a closed ring and stop on returning to their starting node.
	/// </summary>
	public static void chainUpdate()
	{
		if (JobSkillFilterDaisyChain.StartChain == null)
		{
			return;
		}
		if (!JobSkillFilterDaisyChain.StartChain.gameObject.activeSelf)
		{
			return;
		}
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain = JobSkillFilterDaisyChain.StartChain;
		// Finds the rightmost node by walking backward, then wraps overshooting nodes while moving
		// backward from it. Each moved node lands beside a neighbour that this pass may already
		// have moved.
		for (JobSkillFilterDaisyChain beforeChain = JobSkillFilterDaisyChain.StartChain.BeforeChain; beforeChain != JobSkillFilterDaisyChain.StartChain; beforeChain = beforeChain.BeforeChain)
		{
			if (jobSkillFilterDaisyChain.getRelativePositionX() < beforeChain.getRelativePositionX())
			{
				jobSkillFilterDaisyChain = beforeChain;
			}
		}
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain2 = jobSkillFilterDaisyChain;
		do
		{
			if (jobSkillFilterDaisyChain2.getRelativePositionX() > JobSkillFilterDaisyChain.RightBorder)
			{
				jobSkillFilterDaisyChain2.transform.localPosition = new Vector3(jobSkillFilterDaisyChain2.NextChain.transform.localPosition.x - JobSkillFilterDaisyChain.Interval, 0f, 0f);
			}
			jobSkillFilterDaisyChain2 = jobSkillFilterDaisyChain2.BeforeChain;
		}
		while (jobSkillFilterDaisyChain2 != jobSkillFilterDaisyChain);
		// Mirror pass: finds the leftmost node, then moves nodes past LeftBorder to one Interval
		// right of their BeforeChain.
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain3 = JobSkillFilterDaisyChain.StartChain;
		for (JobSkillFilterDaisyChain nextChain = JobSkillFilterDaisyChain.StartChain.NextChain; nextChain != JobSkillFilterDaisyChain.StartChain; nextChain = nextChain.NextChain)
		{
			if (jobSkillFilterDaisyChain3.getRelativePositionX() > nextChain.getRelativePositionX())
			{
				jobSkillFilterDaisyChain3 = nextChain;
			}
		}
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain4 = jobSkillFilterDaisyChain3;
		do
		{
			if (jobSkillFilterDaisyChain4.getRelativePositionX() < JobSkillFilterDaisyChain.LeftBorder)
			{
				jobSkillFilterDaisyChain4.transform.localPosition = new Vector3(jobSkillFilterDaisyChain4.BeforeChain.transform.localPosition.x + JobSkillFilterDaisyChain.Interval, 0f, 0f);
			}
			jobSkillFilterDaisyChain4 = jobSkillFilterDaisyChain4.NextChain;
		}
		while (jobSkillFilterDaisyChain4 != jobSkillFilterDaisyChain3);
	}

	/// <summary>
	/// Returns the panel's local x plus the node's local x, or 0 without a panel.
	/// </summary>
	public float getRelativePositionX()
	{
		float result = 0f;
		if (JobSkillFilterDaisyChain.DraggablePanelObject != null)
		{
			result = JobSkillFilterDaisyChain.DraggablePanelObject.transform.localPosition.x + base.gameObject.transform.localPosition.x;
		}
		return result;
	}

	/// <summary>
	/// Returns null when no node lies within 2 units of zero.
	/// </summary>
	public static UnityEngine.GameObject findCenterCategory()
	{
		UnityEngine.GameObject result = null;
		JobSkillFilterDaisyChain startChain = JobSkillFilterDaisyChain.StartChain;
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
		while (startChain != JobSkillFilterDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Ties on distance go to the node met later going forward, because the test is &lt;=.
	/// </summary>
	public static UnityEngine.GameObject findNearCenterCategory()
	{
		UnityEngine.GameObject result;
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain = JobSkillFilterDaisyChain.StartChain;
		float num = Math.Abs(jobSkillFilterDaisyChain.getRelativePositionX());
		result = jobSkillFilterDaisyChain.gameObject;
		do
		{
			float relativePositionX = jobSkillFilterDaisyChain.getRelativePositionX();
			if (Math.Abs(relativePositionX) <= num)
			{
				num = Math.Abs(relativePositionX);
				result = jobSkillFilterDaisyChain.gameObject;
			}
			jobSkillFilterDaisyChain = jobSkillFilterDaisyChain.NextChain;
		}
		while (jobSkillFilterDaisyChain != JobSkillFilterDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Returns StartChain's object when no JobSkillId matches.
	/// </summary>
	public static UnityEngine.GameObject findCategoryObject(int category)
	{
		UnityEngine.GameObject result;
		JobSkillFilterDaisyChain jobSkillFilterDaisyChain = JobSkillFilterDaisyChain.StartChain;
		result = jobSkillFilterDaisyChain.gameObject;
		do
		{
			if (jobSkillFilterDaisyChain.JobSkillId == category)
			{
				result = jobSkillFilterDaisyChain.gameObject;
				break;
			}
			jobSkillFilterDaisyChain = jobSkillFilterDaisyChain.NextChain;
		}
		while (jobSkillFilterDaisyChain != JobSkillFilterDaisyChain.StartChain);
		return result;
	}

	/// <summary>
	/// Skipped while a job-skill tween is running.
	/// </summary>
	private void pushCategory()
	{
		if (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject_JobSkill != null)
		{
			return;
		}
		// Also skipped when this node is already the centre object recorded on MainMenuScript.
		if (MainMenuScript.JobSkillCenterObject == base.gameObject)
		{
			return;
		}
		MenuCommon.Sort.FilterSortSetting[(int)Menu_ItemListScript.CatalogCategory].jobskill = this.JobSkillId;
		UnityEngine.GameObject draggablePanelObject = JobSkillFilterDaisyChain.DraggablePanelObject;
		UIPanel component = draggablePanelObject.GetComponent<UIPanel>();
		UIDraggablePanel component2 = draggablePanelObject.GetComponent<UIDraggablePanel>();
		Vector4 clipRange = component.clipRange;
		// Tweens a new object from the panel's clip x to this node's x over 0.1 seconds, then
		// calls finishFilterSortCategoryAnim_JobSkill on MainMenuScriptObject.
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject_JobSkill = new UnityEngine.GameObject("filter_anim_object");
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject_JobSkill.transform.localPosition = new Vector3(clipRange.x, 0f, 0f);
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject_JobSkill.transform.localScale = Vector3.one;
		TweenPosition tweenPosition = TweenPosition.Begin(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimationObject_JobSkill, 0.1f, new Vector3(base.transform.localPosition.x, 0f, 0f));
		tweenPosition.eventReceiver = MainMenuScript.MainMenuScriptObject;
		tweenPosition.callWhenFinished = "finishFilterSortCategoryAnim_JobSkill";
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().FilterSortAnimatonMagnitude_JobSkill = base.transform.localPosition.x;
		component2.currentMomentum = Vector3.zero;
	}
}
