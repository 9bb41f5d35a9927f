/*
 * Shows a bonus marker that starts hidden with its effect stopped. ShowX, run as a coroutine, sets
 * the texture, makes the material opaque, plays the effect and pulses the scale. After 0.3
 * seconds, LateUpdate fades the alpha out and then stops the effect.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[System.Serializable]
public class showX : MonoBehaviour {
    private float endSize = 0.2f;
    private bool animate;
    public Texture2D[] textures;
    public ParticleSystem fx;


    public virtual void Awake() {
        fx.Stop(true);
        GetComponent<Renderer>().enabled = false;
    }

    public virtual IEnumerator ShowX( int bonus  ) {
        // A bonus of 2 picks textures[0] and 3 picks textures[1]; zero or less keeps the current
        // texture.
        if ( bonus > 0 ) GetComponent<Renderer>().material.mainTexture = textures[bonus - 2];
        fx.Play(true);

        Color newColor = GetComponent<Renderer>().material.color;
        newColor.a = 1;
        GetComponent<Renderer>().material.color = newColor;

        GetComponent<Renderer>().enabled = true;
        // With two Yoyo loops the scale goes out and back, taking 0.2 seconds, within the
        // 0.3-second wait.
        HOTween.To( transform,  // target
                    0.1f,      // duration
                    new TweenParms()
                    .Prop("localScale", new Vector3(endSize, endSize - 0.1f, endSize))
                    .Loops( 2, LoopType.Yoyo )
                  );

        yield return new WaitForSeconds(0.3f);
        animate = true;
    }

    public virtual void LateUpdate() {
        if ( animate ) {
            if (GetComponent<Renderer>().material.color.a > 0) {
                // Alpha drops 0.02 each frame, so from 1 the fade takes about 50 frames.
                float a = GetComponent<Renderer>().material.color.a - 0.02f;
                Color newColor = GetComponent<Renderer>().material.color;
                newColor.a = a;
                GetComponent<Renderer>().material.color = newColor;
            } else {
                animate = false;
                fx.Stop(true);
            }
        }
    }
}
