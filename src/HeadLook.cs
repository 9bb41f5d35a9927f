using UnityEngine;

/// <summary>
/// Turns the neck toward the center target and the head toward the look target, after the
/// animation each frame, while enabled.
/// </summary>
[System.Serializable]
public class HeadLook : MonoBehaviour
{
	public Transform head;
	public Transform neck;

	private Transform target;
	private Transform center;

	public virtual void ChangeTarget(Transform newTarget, Transform newCenter)
	{
		target = newTarget;
		center = newCenter;
	}

	public virtual void LateUpdate()
	{
		if (center)
			neck.rotation = Quaternion.LookRotation(center.position - neck.position);
		if (target)
			head.rotation = Quaternion.LookRotation(target.position - head.position);
	}
}
