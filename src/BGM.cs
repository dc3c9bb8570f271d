/*
 * Pairs a background music clip chosen in the inspector with its volume, which defaults to 1;
 * SoundManager reads both.
 */
using System;
using UnityEngine;

[Serializable]
public class BGM
{
	[SerializeField]
	AudioClip clip;
	
	[MyRange(0, 1)]
	public float volume = 1;
	
	
	// オーディオとボリューム値のプロパティ
	public AudioClip Clip
	{
		get
		{
			return (clip != null) ? clip : null;
		}
	}
}
