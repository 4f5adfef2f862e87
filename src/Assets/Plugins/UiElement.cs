/// <summary>
/// Slides a RectTransform between its starting anchored position and a point 200 units along the
/// direction of vector, and offers coroutines for delayed deactivation and CanvasGroup fades. Init
/// records the start position once, Hide and Show set the endpoints and start time, and Update
/// interpolates over a quarter second of unscaled time. With no vector both endpoints are the start
/// position, so Hide and Show do not move it.
/// </summary>
[System.Serializable]
public class UiElement : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Image uiImage;

	public UnityEngine.UI.Text uiText;

	private UnityEngine.RectTransform selfTransform;

	public UnityEngine.RectTransform vector;

	private UnityEngine.Vector3 startPosition;

	private UnityEngine.Vector3 targetPos;

	private bool action;

	private float startTimeHide;

	private UnityEngine.Vector3 currentPos;

	/// <summary>
	/// Guards Init so startPosition is captured once, before any slide moves the element, even if
	/// Hide or Show runs before Start.
	/// </summary>
	private bool init;

	public virtual void Start()
	{
		Init();
	}

	public virtual void Init()
	{
		if (!init)
		{
			init = true;
			selfTransform = (UnityEngine.RectTransform)GetComponent(typeof(UnityEngine.RectTransform));
			startPosition = ((UnityEngine.RectTransform)GetComponent(typeof(UnityEngine.RectTransform))).anchoredPosition;
			targetPos = startPosition;
		}
	}

	public virtual void Update()
	{
		float a;
		if (action)
		{
			// Real time keeps the slide running when time is scaled; the factor 4 makes it last
			// 0.25 s, e.g. 0.1 s in gives 0.4.
			a = (UnityEngine.Time.realtimeSinceStartup - startTimeHide) * 4f;
			((UnityEngine.RectTransform)GetComponent(typeof(UnityEngine.RectTransform))).anchoredPosition = UnityEngine.Vector2.Lerp(currentPos, targetPos, a);
			// Vector2.Lerp clamps its factor, so the frame that ends the slide places the element
			// exactly on targetPos.
			if (a > 1f)
			{
				action = false;
			}
		}
	}

	public virtual void Hide()
	{
		Init();
		action = true;
		startTimeHide = UnityEngine.Time.realtimeSinceStartup;
		currentPos = ((UnityEngine.RectTransform)GetComponent(typeof(UnityEngine.RectTransform))).anchoredPosition;
		// Only the direction of vector's anchored position matters; its length is normalized away.
		targetPos = ((!(vector != null)) ? startPosition : (startPosition + (UnityEngine.Vector3)(vector.anchoredPosition.normalized * 200f)));
	}

	public virtual void Show()
	{
		Init();
		action = true;
		startTimeHide = UnityEngine.Time.realtimeSinceStartup;
		if (vector != null)
		{
			// Show always starts from the offset point and returns to the start position, whatever
			// the current position.
			currentPos = startPosition + (UnityEngine.Vector3)(vector.anchoredPosition.normalized * 200f);
			targetPos = startPosition;
		}
		else
		{
			currentPos = startPosition;
			targetPos = startPosition;
		}
	}

	public virtual void DisableDelayUI(float delay)
	{
		StartCoroutine(DisableDelay(delay));
	}

	public virtual System.Collections.IEnumerator DisableDelay(float delay)
	{
		bool finish = false;
		// Polled once per frame, so deactivation happens on the first frame after delay seconds of
		// unscaled time.
		float timer = UnityEngine.Time.realtimeSinceStartup + delay;
		while (!finish)
		{
			if (UnityEngine.Time.realtimeSinceStartup > timer)
			{
				finish = true;
			}
			yield return null;
		}
		gameObject.SetActive(false);
	}

	public virtual System.Collections.IEnumerator FreezeInput(float delay)
	{
		// Activates this object for delay seconds of unscaled time, then deactivates it.
		gameObject.SetActive(true);
		bool finish = false;
		float timer = UnityEngine.Time.realtimeSinceStartup + delay;
		while (!finish)
		{
			if (UnityEngine.Time.realtimeSinceStartup > timer)
			{
				finish = true;
			}
			yield return null;
		}
		gameObject.SetActive(false);
	}

	public virtual System.Collections.IEnumerator CanvasGroupAlpha(float alpha, float delay)
	{
		UnityEngine.CanvasGroup cGroup = (UnityEngine.CanvasGroup)GetComponent(typeof(UnityEngine.CanvasGroup));
		float srcA = 0f;
		float destA = 1f;
		// Alpha below 0.5 fades from 1 to 0, otherwise from 0 to 1; the last frame sets alpha
		// itself.
		if (!(alpha >= 0.5f))
		{
			srcA = 1f;
			destA = 0f;
		}
		bool finish = false;
		float timer = UnityEngine.Time.realtimeSinceStartup;
		// Without a CanvasGroup the loop never runs and the coroutine ends at once.
		if (cGroup == null)
		{
			finish = true;
		}
		while (!finish)
		{
			// delay is the fade length, e.g. delay 0.5 with 0.25 s elapsed gives val 0.5; a delay
			// of 0 makes val infinite and ends the fade on the first frame.
			float val = (UnityEngine.Time.realtimeSinceStartup - timer) * (1f / delay);
			cGroup.alpha = UnityEngine.Mathf.Lerp(srcA, destA, val);
			if (!(val < 1f))
			{
				finish = true;
				cGroup.alpha = alpha;
			}
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
