/*
 * SetPitch and SetLowPass store a value and apply it to the AudioSource or the low-pass filter.
 * The Pause coroutine fades the current volume to 0 and then pauses, or unpauses (calling Play if
 * nothing is playing) and fades to a fixed volume of 1, timing by real time so it still runs when
 * timeScale is 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Soundtrack : MonoBehaviour
{
	public float pitch = 1;
	public float lowPass = 22000;		//22000 - open, no filtering

	public void SetPitch (float val)
	{
		pitch = val;
		GetComponent<AudioSource> ().pitch = val;
	}

	public void SetLowPass (float val)
	{
		lowPass = val;
		GetComponent<AudioLowPassFilter> ().cutoffFrequency = val;
	}

	//fades the music out and pauses it, or resumes it and fades it in
	public IEnumerator Pause (bool state, float time)
	{
		AudioSource music = GetComponent<AudioSource> ();
		if (!state) {
			music.UnPause ();
			if (!music.isPlaying)
				music.Play ();
		}

		float srcVolume = music.volume;
		float destVolume = state ? 0 : 1;
		float timer = Time.realtimeSinceStartup;
		bool complete = false;
		while (!complete) {
			float p = (Time.realtimeSinceStartup - timer) / time;
			if (Mathf.Lerp (0, 1, p) == 1)
				complete = true;
			music.volume = Mathf.Lerp (srcVolume, destVolume, p);
			yield return null;
		}

		if (state)
			music.Pause ();
	}
}
