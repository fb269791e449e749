/*
 * Component holding a fadeTime setting that the constructor sets to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundToggler : MonoBehaviour
{
	public float fadeTime;

	public SoundToggler()
	{
		this.fadeTime = 1f;
	}

	public virtual void Main()
	{
	}
}
