using UnityEngine;

/// <summary>
/// Reads the touches each frame: how many there are and where the newest one is. lastPos keeps the
/// last position after the touches lift, so a release can still be placed.
/// </summary>
[System.Serializable]
public class TouchHandler : MonoBehaviour
{
	public int touchCount;
	public Vector2 lastPos;

	public virtual void Update()
	{
		touchCount = Input.touchCount;
		if (touchCount > 0)
			lastPos = Input.GetTouch(touchCount - 1).position;
	}
}
