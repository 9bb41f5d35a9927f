/*
 * Receives animation callbacks for a character: it turns two patch objects on and off, and shows a
 * sand effect for one second on either side outside tutorial mode. On returning to idle it clears
 * both patches, lets the face look again, resets the move on the TouchScript and, in tutorial
 * mode, allows the next tip.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimEvents : MonoBehaviour
{
	public bool inIdle = false;

	public GameObject sand;
	public GameObject sandL;

	public GameObject patch1;
	public GameObject patch2;

	public FacialAnimations faceAnim;
	public TouchScript mainScr;

	public Tutorial tutScr;


	public virtual void Awake()
	{
		// Both sand effects start hidden, and the throw coroutines show them only while they run.
		sand.SetActive(false);
		sandL.SetActive(false);
	}

	public virtual void SetIdle()
	{
		inIdle = true;

		faceAnim.AllowLook();

		if(patch1.activeInHierarchy)
			UnPatchR();

		if(patch2.activeInHierarchy)
			UnPatchL();

		mainScr.actualMove = "none";
		mainScr.canHit = false;

		if(mainScr.tutorialMode)
			tutScr.canTip = true;
	}

	public virtual IEnumerator ThrowSand()
	{
		if(!mainScr.tutorialMode)
		{
			sand.SetActive(true);
			// Unity waits one second of scaled game time here, so a time scale of zero keeps the
			// sand showing.
			yield return new WaitForSeconds(1);
			sand.SetActive(false);
		}
	}

	public virtual IEnumerator ThrowSandL()
	{
		if(!mainScr.tutorialMode)
		{
			sandL.SetActive(true);
			yield return new WaitForSeconds(1);
			sandL.SetActive(false);
		}
	}

	public virtual void PatchR()
	{
		patch1.SetActive(true);
	}
	
	public virtual void UnPatchR()
	{
		patch1.SetActive(false);
	}

	public virtual void PatchL()
	{
		patch2.SetActive(true);
	}
	
	public virtual void UnPatchL()
	{
		patch2.SetActive(false);
	}
}
