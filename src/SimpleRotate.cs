/*
 * Sets absolute angles to speed times game time, so at 2 s the defaults give (40, 30, 10).
 */
using UnityEngine;

[System.Serializable]
public class SimpleRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(20.0f, 15.0f, 5.0f);

    public virtual void Update()
    {
        transform.localEulerAngles =  speed * Time.time;
    }
}
