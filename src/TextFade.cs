/*
 * Puts a "+n" TextMesh at a given position, drifts it upward each frame and, after half a second,
 * fades its material alpha. ShowPoints, run as a coroutine, resets alpha to 1 and sets the flags
 * that LateUpdate reads.
 */
using System;
using UnityEngine;

[Serializable]
public class TextFade : MonoBehaviour
{
	private bool animate;
	private bool fade;
	public Transform mainCam;
	// Use this for initialization
	public virtual void Start ()
	{
	
	}
	
	public virtual System.Collections.IEnumerator ShowPoints(string n, Vector3 pos)
	{					
		((TextMesh)GetComponent(typeof(TextMesh))).text = "+" + n;
		
		transform.position = pos;
		animate = true;
		fade  = false;
		
		Color startColor = renderer.material.color;
		startColor.a = 1;
		renderer.material.color = startColor;		
		yield return new WaitForSeconds(0.5f);
		fade = true;
	}
	
	// Update is called once per frame
	public virtual  void LateUpdate ()
	{

		if (animate) {
	
			// The target is always one unit above the current position, so the text keeps rising
			// while animate stays set.
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y+1,transform.position.z), Time.deltaTime);
			
			if(renderer.material.color.a > 0 && fade) {
				// Alpha falls 0.02 per frame, not per second, so a full fade takes about 50
				// frames.
				float c = renderer.material.color.a - .02f;
				Color cc = renderer.material.color;
				cc.a = c;
				renderer.material.color = cc;
			}
	
		
			
		}
	}
}
