/// <summary>
/// Keeps a weapon model aimed along the track ahead of the camera and swaying sideways with the
/// camera's angular speed, and animates it tilting in and out. LateUpdate reads the track's nearest
/// point and the next three, wrapping at 165, and blends two segment directions by the camera's
/// distance to the next point. It sets the rotation only when Globals.weaponID is not 1 and the
/// static draw flag is false; draw is true while a Hide, Show or Switch coroutine runs. Switch
/// tilts this weapon away, deactivates it, then activates the weapon at nextWeapon in
/// Globals.data.weapons and starts its Show.
/// </summary>
[System.Serializable]
public class Weapon : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Seeded from the parent's rotation in Start and eased toward the track look rotation on every
	/// LateUpdate.
	/// </summary>
	private UnityEngine.Quaternion vectorToCamera;

	[System.NonSerialized]
	public static bool draw;

	[System.NonSerialized]
	public static int currentWeapon;

	public CameraControl camControl;

	public virtual void Start()
	{
		vectorToCamera = transform.parent.rotation;
	}

	public virtual void Update()
	{
	}

	public virtual void LateUpdate()
	{
		// Indices wrap with Repeat over 165, so nearest point 163 gives 164, 0 and 1 for the
		// following three.
		int nearestPoint = (int)UnityEngine.Mathf.Repeat(Globals.track.nearestPointNumber, 165f);
		int nextPoint = (int)UnityEngine.Mathf.Repeat(Globals.track.nearestPointNumber + 1, 165f);
		int secondPoint = (int)UnityEngine.Mathf.Repeat(Globals.track.nearestPointNumber + 2, 165f);
		int thirdPoint = (int)UnityEngine.Mathf.Repeat(Globals.track.nearestPointNumber + 3, 165f);
		// Both directions point from a later point back to an earlier one, so lookDirection
		// negates their blend to face forward.
		UnityEngine.Vector3 nextDirection = (Globals.track.points[nextPoint].position - Globals.track.points[secondPoint].position).normalized;
		UnityEngine.Vector3 secondDirection = (Globals.track.points[secondPoint].position - Globals.track.points[thirdPoint].position).normalized;
		float segmentLength = UnityEngine.Vector3.Distance(Globals.track.points[nearestPoint].position, Globals.track.points[nextPoint].position);
		float cameraToNext = UnityEngine.Vector3.Distance(camControl.transform.position, Globals.track.points[nextPoint].position);
		// The blend factor is cameraToNext over segment length, clamped to 0..1 by Lerp: about 1
		// at the nearest point gives nextDirection, and near the next point about 0 gives
		// secondDirection.
		UnityEngine.Vector3 lookDirection = -UnityEngine.Vector3.Lerp(secondDirection, nextDirection, cameraToNext / segmentLength);
		vectorToCamera = UnityEngine.Quaternion.Lerp(vectorToCamera, UnityEngine.Quaternion.LookRotation(lookDirection), UnityEngine.Time.smoothDeltaTime * 10f);
		if (Globals.weaponID == 1)
		{
		}
		else if (!draw)
		{
			transform.rotation = UnityEngine.Quaternion.LookRotation(lookDirection);
		}
		UnityEngine.Vector3 localEulerAngles = transform.localEulerAngles;
		// Roll is zeroed after every rotation change, whichever branch ran.
		localEulerAngles.z = 0f;
		transform.localEulerAngles = localEulerAngles;
		float angSpeed = camControl.angSpeed;
		if (Globals.weaponID == 1)
		{
			// Weapon 1 eases x toward angSpeed/6 at rate 5, others toward angSpeed/20 at rate 10,
			// e.g. angSpeed 30 targets 5 or 1.5.
			float newX = UnityEngine.Mathf.Lerp(transform.localPosition.x, angSpeed / 6f, UnityEngine.Time.smoothDeltaTime * 5f);
			UnityEngine.Vector3 localPosition = transform.localPosition;
			localPosition.x = newX;
			transform.localPosition = localPosition;
		}
		else
		{
			float newX = UnityEngine.Mathf.Lerp(transform.localPosition.x, angSpeed / 20f, UnityEngine.Time.smoothDeltaTime * 10f);
			UnityEngine.Vector3 localPosition = transform.localPosition;
			localPosition.x = newX;
			transform.localPosition = localPosition;
		}
	}

	public virtual System.Collections.IEnumerator Hide()
	{
		draw = true;
		bool finish = false;
		float timer = UnityEngine.Time.time;
		while (!finish)
		{
			// Hide takes 0.25 s to tilt x from 0 to 45, while Show and Switch take 0.5 s; the last
			// frame runs with val just over 1, which Lerp clamps to the end angle.
			float val = (UnityEngine.Time.time - timer) * 4f;
			if (val > 1f)
			{
				finish = true;
			}
			UnityEngine.Vector3 localEulerAngles = transform.localEulerAngles;
			localEulerAngles.x = UnityEngine.Mathf.Lerp(0f, 45f, val);
			transform.localEulerAngles = localEulerAngles;
			yield return null;
		}
		gameObject.SetActive(false);
		draw = false;
	}

	public virtual System.Collections.IEnumerator Show()
	{
		draw = true;
		bool finish = false;
		float timer = UnityEngine.Time.time;
		while (!finish)
		{
			float val = (UnityEngine.Time.time - timer) * 2f;
			if (val > 1f)
			{
				finish = true;
			}
			UnityEngine.Vector3 localEulerAngles = transform.localEulerAngles;
			localEulerAngles.x = UnityEngine.Mathf.Lerp(45f, 0f, val);
			transform.localEulerAngles = localEulerAngles;
			yield return null;
		}
		draw = false;
	}

	public virtual System.Collections.IEnumerator Switch(int nextWeapon)
	{
		draw = true;
		bool finish = false;
		float timer = UnityEngine.Time.time;
		while (!finish)
		{
			float val = (UnityEngine.Time.time - timer) * 2f;
			if (val > 1f)
			{
				finish = true;
			}
			UnityEngine.Vector3 localEulerAngles = transform.localEulerAngles;
			localEulerAngles.x = UnityEngine.Mathf.Lerp(0f, 45f, val);
			transform.localEulerAngles = localEulerAngles;
			yield return null;
		}
		gameObject.SetActive(false);
		draw = false;
		// nextWeapon must be a valid index; the new weapon's coroutines are stopped before its
		// Show starts, so an earlier animation cannot run alongside it.
		Globals.data.weapons[nextWeapon].gameObject.SetActive(true);
		Globals.data.weapons[nextWeapon].StopAllCoroutines();
		Globals.data.weapons[nextWeapon].StartCoroutine(Globals.data.weapons[nextWeapon].Show());
	}

	public virtual void Main()
	{
	}
}
