/*
 * Singleton component that destroys any duplicate copy of itself on Awake.
 */
using UnityEngine;


public class TextController : Singleton<TextController>
{

	void Awake ()
	{
		if (this != Singleton<TextController>.Instance) {
			Destroy (this);
			return;
		}
	}

	void Start ()
	{
		
	}

	public void ClassPerUpdate ()
	{
	}
}
