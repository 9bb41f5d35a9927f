using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells which body-part trigger the ball is in, and ends the game when the ball lands.
/// </summary>
[System.Serializable]
public class BallScript : MonoBehaviour
{
	// The name of the trigger the ball is in, or "noHit"; the moves' correctHit values are those names.
	public string location = "noHit";
	public Transform hitObj;
	public TouchScript touchScr;

	private List<Transform> inside = new List<Transform>();

	public virtual void OnTriggerEnter(Collider other)
	{
		inside.Add(other.transform);
		location = other.name;
		hitObj = other.transform;
	}

	public virtual void OnTriggerExit(Collider other)
	{
		inside.Remove(other.transform);
		// Leaving one part while still inside another keeps the other one.
		if (location == other.name)
		{
			if (inside.Count > 0)
			{
				hitObj = inside[inside.Count - 1];
				location = hitObj.name;
			}
			else
				location = "noHit";
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Landing on the ground: game over, or a restart in the demo, or a drop in the tutorial.
		touchScr.StartCoroutine_Auto(touchScr.GameOver());
	}
}
