/// <summary>
/// Finds the nearest target in Obstacle.gunTargetList whose up axis lies within 90 degrees of the
/// main camera's up and whose down axis lies within 90 degrees of the camera's forward. Returns
/// null when the list is null or empty, or when no target qualifies.
/// </summary>
[System.Serializable]
public class WeaponAim : UnityEngine.MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerStay(UnityEngine.Collider col)
	{
	}

	public virtual UnityEngine.Transform GetNearestTarget()
	{
		UnityEngine.Transform result;
		float nearestDistance;
		result = null;
		nearestDistance = float.PositiveInfinity;
		if (Obstacle.gunTargetList != null)
		{
			float distance;
			UnityEngine.Transform parent;
			float angleFrom180;
			float localY;
			UnityEngine.Transform[] gunTargetList = Obstacle.gunTargetList;
			for (int i = 0; i < gunTargetList.Length; i++)
			{
				distance = UnityEngine.Vector3.Distance(gunTargetList[i].position, transform.position);
				parent = gunTargetList[i].parent;
				// Each target is briefly reparented under this transform's grandparent to read its
				// local angles and position, then returned to its original parent; assigning
				// parent keeps its world position.
				gunTargetList[i].parent = transform.parent.parent;
				angleFrom180 = UnityEngine.Mathf.Abs(gunTargetList[i].localEulerAngles.z - 180f);
				localY = gunTargetList[i].localPosition.y;
				gunTargetList[i].parent = parent;
				// A strict less-than keeps the earlier of two equally near targets.
				if (UnityEngine.Vector3.Angle(gunTargetList[i].up, UnityEngine.Camera.main.transform.up) < 90f && UnityEngine.Vector3.Angle(gunTargetList[i].up * -1f, UnityEngine.Camera.main.transform.forward) < 90f && distance < nearestDistance)
				{
					result = gunTargetList[i];
					nearestDistance = distance;
				}
			}
		}
		return result;
	}

	public virtual void Main()
	{
	}
}
