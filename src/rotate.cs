/*
 * Spins its object about the negative z axis at 100 degrees per second.
 */
using System;
using UnityEngine;


[Serializable]
public class rotate: MonoBehaviour{
	
	public rotate () 
	{
	}
	
	public virtual void Start () 
	{
	}
	
	public virtual void Update () 
	{
		transform.Rotate(-Vector3.forward*Time.deltaTime*100);
	}
	
	public virtual void Main () 
	{
	}
}
