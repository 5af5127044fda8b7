/*
 * Holds sound-effect and voice clips and their audio sources, with a global mute flag; instance
 * stays null until Start runs.
 */
using UnityEngine;
using UnityEngine.UI; 

public class SoundBox : MonoBehaviour {
	public bool actionComplete;
	public static bool isMuted=false;

	public AudioClip soundDing;
	public AudioClip soundBuzz;
	public AudioClip currentPlaying;
	private AudioSource myAudioSource;

	public AudioSource voiceAudioSource;

	public AudioClip[] lowVoices;
	public AudioClip[] medVoices;
	public AudioClip[] highVoices;

	public static SoundBox instance;

	// Use this for initialization
	void Start () {
		instance = this;
	}
}
