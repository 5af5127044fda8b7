/*
 * Rebuilds a static lookup from clip name to AudioClip out of a mixed object array, skipping
 * non-clips; duplicate clip names make Add throw.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AllSceneProps {

	public static Dictionary<string, AudioClip> CustomSounds;
	public static void SetCustomSounds(Object[] initArray){
		CustomSounds = new Dictionary<string, AudioClip>();

		foreach (Object o in initArray) {
			AudioClip clip = o as AudioClip;
			if (clip != null) {
				CustomSounds.Add(clip.name, clip);
			}
		}
	}
}
