using UnityEngine;

/// <summary>
/// Plays the face's animations and lets the head follow its target or not.
/// </summary>
[System.Serializable]
public class FacialAnimations : MonoBehaviour
{
	public Animator anim;
	public HeadLook headLook;
	public string actualAnim = string.Empty;

	public virtual void Do(string animName)
	{
		actualAnim = animName;
		anim.Play(animName, 0);
	}

	public virtual void AllowLook()
	{
		headLook.enabled = true;
	}

	public virtual void DenyLook()
	{
		headLook.enabled = false;
	}
}
