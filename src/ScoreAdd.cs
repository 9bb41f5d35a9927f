/*
 * Shows a "+N" popup on the child "_ScoreValue", shrinks it, then writes the stored total into
 * this object's own text and pulses this object's scale. Start must run first to cache the child
 * and its starting scale. ShowPoints, run as a coroutine, stores the total and waits 0.3s before
 * arming LateUpdate, which shrinks the popup and calls AddPoint.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

[Serializable]
public class ScoreAdd : MonoBehaviour	
{
	
	bool animate;	
	EasyFontTextMesh txt;
	GameObject scoreValue;
	EasyFontTextMesh valueTxt;
	Vector3 iniSize;
	int current;

	// Use this for initialization
	public virtual void Start ()
	{

		if(!scoreValue){
			scoreValue = transform.Find("_ScoreValue").gameObject;
			valueTxt = (EasyFontTextMesh)scoreValue.GetComponent(typeof(EasyFontTextMesh));									

			txt =(EasyFontTextMesh) GetComponent(typeof(EasyFontTextMesh));
			iniSize = scoreValue.transform.localScale;
			
			valueTxt.Text = string.Empty;
		}		
	}
	
	public virtual System.Collections.IEnumerator ShowPoints(int points2Add, int currenPoint)
	{
		if (scoreValue && scoreValue.activeInHierarchy) {
			// If the previous popup is still shrinking, its total is written now, before current
			// is overwritten.
			if (animate) {
				animate = false;
				valueTxt.Text = string.Empty;
				AddPoint ();
			}
				
			scoreValue.transform.localScale = iniSize;			
			current = currenPoint;
			
			valueTxt.Text = "+" + points2Add;
			yield return new WaitForSeconds(0.3f);
			
			animate = true;
		}
		
	}
	
	// Update is called once per frame
	public virtual void LateUpdate ()
	{	
		if (animate) {			
			// The lerp only approaches zero, so this 0.1 threshold ends it; at 60 fps each frame
			// keeps about 83% of the scale (1 - 10/60).
			if (scoreValue.transform.localScale.x > 0.1f) {
				scoreValue.transform.localScale = Vector3.Lerp (scoreValue.transform.localScale, Vector3.zero, Time.deltaTime * 10);
			} else {
							
				animate = false;	
				valueTxt.Text = string.Empty;
				AddPoint ();
			}
		}
	}
	
	
	public virtual void AddPoint() {
		txt.Text = string.Empty + current;
		// Two yoyo loops grow this object's scale to 2 and bring it back, 0.2s each way.
		HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(2,2,2)).Loops(2,LoopType.Yoyo));		
	}
}
