using UnityEngine;

/// <summary>
/// Moves the camera smoothly to the point named by changeTarget ("Top", "Center"), a child of points.
/// </summary>
[System.Serializable]
public class CamScript : MonoBehaviour
{
	public Transform points;
	public float speed = 2;

	private Transform target;

	public virtual void changeTarget(string pointName)
	{
		target = points.Find(pointName);
	}

	public virtual void Update()
	{
		if (target)
			transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speed);
	}
}
