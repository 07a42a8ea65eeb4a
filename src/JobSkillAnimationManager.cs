/*
 * Plays anim each time the object is enabled while isEnabled is true. Awake clears the flag when
 * no Animation is assigned.
 */
using UnityEngine;

public class JobSkillAnimationManager : MonoBehaviour
{
	public Animation anim;

	public bool isEnabled { get; set; }

	private void Awake()
	{
		if (this.anim == null)
		{
			this.isEnabled = false;
		}
	}

	private void OnEnable()
	{
		if (this.isEnabled)
		{
			this.anim.Play();
		}
	}
}
