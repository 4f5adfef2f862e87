[System.Serializable]
public class Weapon : UnityEngine.MonoBehaviour
{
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
		int num = (int)UnityEngine.Mathf.Repeat((float)Globals.track.nearestPointNumber, 165f);
		int num2 = (int)UnityEngine.Mathf.Repeat((float)(Globals.track.nearestPointNumber + 1), 165f);
		int num3 = (int)UnityEngine.Mathf.Repeat((float)(Globals.track.nearestPointNumber + 2), 165f);
		int num4 = (int)UnityEngine.Mathf.Repeat((float)(Globals.track.nearestPointNumber + 3), 165f);
		UnityEngine.Vector3 vector = (Globals.track.points[num2].position - Globals.track.points[num3].position).normalized;
		UnityEngine.Vector3 vector2 = (Globals.track.points[num3].position - Globals.track.points[num4].position).normalized;
		float num5 = UnityEngine.Vector3.Distance(Globals.track.points[num].position, Globals.track.points[num2].position);
		float num6 = UnityEngine.Vector3.Distance(camControl.transform.position, Globals.track.points[num2].position);
		UnityEngine.Vector3 vector3 = -UnityEngine.Vector3.Lerp(vector2, vector, num6 / num5);
		vectorToCamera = UnityEngine.Quaternion.Lerp(vectorToCamera, UnityEngine.Quaternion.LookRotation(vector3), UnityEngine.Time.smoothDeltaTime * 10f);
		if (Globals.weaponID == 1)
		{
		}
		else if (!draw)
		{
			transform.rotation = UnityEngine.Quaternion.LookRotation(vector3);
		}
		UnityEngine.Vector3 vector4 = transform.localEulerAngles;
		vector4.z = 0f;
		transform.localEulerAngles = vector4;
		float angSpeed = camControl.angSpeed;
		if (Globals.weaponID == 1)
		{
			float num15 = UnityEngine.Mathf.Lerp(transform.localPosition.x, angSpeed / 6f, UnityEngine.Time.smoothDeltaTime * 5f);
			UnityEngine.Vector3 localPosition = transform.localPosition;
			localPosition.x = num15;
			transform.localPosition = localPosition;
		}
		else
		{
			float num18 = UnityEngine.Mathf.Lerp(transform.localPosition.x, angSpeed / 20f, UnityEngine.Time.smoothDeltaTime * 10f);
			UnityEngine.Vector3 localPosition2 = transform.localPosition;
			localPosition2.x = num18;
			transform.localPosition = localPosition2;
		}
	}

	public virtual System.Collections.IEnumerator Hide()
	{
		draw = true;
		bool finish = false;
		float timer = UnityEngine.Time.time;
		while (!finish)
		{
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
		Globals.data.weapons[nextWeapon].gameObject.SetActive(true);
		Globals.data.weapons[nextWeapon].StopAllCoroutines();
		Globals.data.weapons[nextWeapon].StartCoroutine(Globals.data.weapons[nextWeapon].Show());
	}

	public virtual void Main()
	{
	}
}
