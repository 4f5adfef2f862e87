/*
 * Fades the effect sources out and pauses them, or unpauses them and fades them back, inside a
 * coroutine timed by Time.realtimeSinceStartup, so it keeps running at a timeScale of 0. volumes
 * holds each source's return level: it is read in Awake, refreshed at the start of each fade-out
 * and reapplied by RestoreVolume.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoundEffects : MonoBehaviour
{
	public AudioSource timeDilation;
	public AudioSource obPushOut;
	public AudioSource obPushIn;

	private float[] volumes;

	public void Awake ()
	{
		volumes = new float[] { timeDilation.volume, obPushOut.volume, obPushIn.volume };
	}

	AudioSource[] Sources ()
	{
		return new AudioSource[] { timeDilation, obPushOut, obPushIn };
	}

	public void RestoreVolume ()
	{
		AudioSource[] sources = Sources ();
		for (int i = 0; i < sources.Length; i++)
			sources [i].volume = volumes [i];
	}

	//fades the effects out and pauses them, or resumes them and fades them back in
	public IEnumerator Pause (bool state, float time)
	{
		AudioSource[] sources = Sources ();
		float[] srcVolumes = new float[sources.Length];
		for (int i = 0; i < sources.Length; i++) {
			if (state)
				volumes [i] = sources [i].volume;
			else
				sources [i].UnPause ();
			// This is read after UnPause, so a fade-in starts from the volume a finished fade-out
			// left, which is 0.
			srcVolumes [i] = sources [i].volume;
		}

		float timer = Time.realtimeSinceStartup;
		bool complete = false;
		while (!complete) {
			float p = (Time.realtimeSinceStartup - timer) / time;
			// Lerp clamps p, so this becomes true once time has passed; that pass still writes the
			// exact target volume before the loop ends.
			if (Mathf.Lerp (0, 1, p) == 1)
				complete = true;
			for (int i = 0; i < sources.Length; i++)
				sources [i].volume = Mathf.Lerp (srcVolumes [i], state ? 0 : volumes [i], p);
			yield return null;
		}

		if (state)
			foreach (AudioSource s in sources)
				s.Pause ();
	}
}
