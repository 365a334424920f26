/*
 * Serializable settings for one audio clip, with its AudioSource field hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class Sound{

	public string name;
	public AudioClip clip;
	public bool loop;

	[HideInInspector]
	public AudioSource source;
	public float volume = 1f;
	public float pitch = 1f;
}
