/*
 * Animates a UI button: it eases its RectTransform toward a target position and scale, swaps
 * sprite, alpha and glow between normal and pressed looks, and slides 200 pixels in or out for
 * Show and Hide. The direction of every slide comes from the vector transform's anchored position
 * relative to the button's start. Push offsets 100 pixels only while the static playLocked flag is
 * set. Hide, Show and Start share a one-time setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class Button2D : MonoBehaviour
{
    public Sprite normalSpr;
    public float normalAlpha = 0.6f;
    public Sprite pressedSpr;
    public float pressedAlpha = 1f;
    public UnityEngine.UI.Image uiImage;
    public Text uiText;
    public Outline uiTextGlow;
    public RectTransform uiRect;
    public bool disableSwitchColors;

    public RectTransform vector;
    public float scaleFactor = 1.2f;

    public bool locked;
    [NonSerialized]
    public static bool playLocked;

    private Vector3 startPosition;
    private Vector3 targetPos;
    private Vector3 startScale;
    private Vector3 maxScale;

    private bool push;

    private bool action;
    private float startTimeHide;
    private Vector3 currentPos;

    private bool isInit;

	[NonSerialized]
	public static Color mainColor;

	private Color oldColor;

	#region Functions

	public virtual void Start()
	{
		// When both are set, the text's RectTransform wins because it is assigned last.
		if (uiImage) uiRect = (RectTransform)uiImage.GetComponent (typeof(RectTransform));
		if (uiText) uiTextGlow = (Outline)uiText.GetComponent(typeof(Outline));
		if (uiText) uiRect = (RectTransform)uiText.GetComponent (typeof(RectTransform));
		startPosition = uiRect.anchoredPosition;

		isInit = true;

		startScale = uiRect.localScale;
		maxScale = startScale;
	}

	public virtual void Update()
	{
		// Outside Show or Hide, position moves 10% of the remaining distance each frame.
		if (!action) uiRect.anchoredPosition = Vector2.Lerp (uiRect.anchoredPosition, targetPos, 0.1f);
		else 
		{
			// Show and Hide are linear in real time and last 0.25 s (t reaches 1 at a quarter
			// second).
			float t = (Time.realtimeSinceStartup - startTimeHide) * 4f;
			uiRect.anchoredPosition = Vector2.Lerp (currentPos, targetPos, t);
			if (t > 1) action = false;
		}

		// Scale eases 20% per frame toward maxScale.
		uiRect.localScale = Vector2.Lerp (uiRect.localScale, maxScale, 0.2f);
	} 

	public virtual void SetState(bool pressed)
	{
		
		if (!pressed) 
		{
			if (uiImage)
			{
				uiImage.sprite = normalSpr;
				var color = uiImage.color;
				color.a = normalAlpha;
				uiImage.color = color;
			}
			if (uiTextGlow) uiTextGlow.enabled = false;
			if (uiText) 
			{
				var color = uiText.color;
				color.a = normalAlpha;
				uiText.color = color;
			}
			maxScale = startScale;
		}

		// The pressed look applies only to locked buttons; an unlocked button ignores a press.
		if (locked) 
		{
			if (pressed) 
			{ 
				
				if (uiImage)
				{
					uiImage.sprite = pressedSpr;
					var color = uiImage.color;
					color.a = pressedAlpha;
					uiImage.color = color;
				}
				if (uiTextGlow) uiTextGlow.enabled = true;
				if (uiText) 
				{
					var color = uiText.color;
					color.a = pressedAlpha;
					uiText.color = color;
				}
				maxScale = startScale * scaleFactor;
			}
		}
	} 

	public virtual void Locked(bool state)
	{
		locked = state;
		SetState (state);
	}

	public virtual void PlayLocked(bool state)
	{
		playLocked = state;
	}

	public virtual void Push(bool state)
	{
		push = state;
		if (!action) 
		{
			if (!state) targetPos = startPosition;
			else
			if (playLocked ) targetPos = startPosition + (Vector3)((vector.anchoredPosition - (Vector2)startPosition).normalized * 100f);
		}
	}

	/// <summary>
	/// Same as Push but ignores playLocked.
	/// </summary>
	public virtual void PushNow(bool state)
	{
		if (!action) 
		{
			if (!state) targetPos = startPosition;
			else targetPos = startPosition + (Vector3)((vector.anchoredPosition - (Vector2)startPosition).normalized * 100f);
		}
	}

	public virtual void Hide()
	{
		// Performs the setup from Start, since Hide or Show may be called before Start has run.
		if (!isInit) 
		{
			if (uiImage) uiRect = (RectTransform)uiImage.GetComponent (typeof(RectTransform));
			if (uiText) uiTextGlow = (Outline)uiText.GetComponent(typeof(Outline));
			if (uiText) uiRect = (RectTransform)uiText.GetComponent (typeof(RectTransform));
			startPosition = uiRect.anchoredPosition;

			isInit = true;
		}

		action = true;
		startTimeHide = Time.realtimeSinceStartup;
		targetPos = startPosition + (Vector3)((vector.anchoredPosition - (Vector2)startPosition).normalized * 200f);
		locked = false;
		// playLocked is static, so hiding any button clears it for all buttons.
		playLocked = false;
		SetState(false);
		currentPos = uiRect.anchoredPosition;
	}

	public virtual void Show()
	{
		if (!isInit) 
		{
			if (uiImage) uiRect = (RectTransform)uiImage.GetComponent (typeof(RectTransform));
			if (uiText) uiTextGlow = (Outline)uiText.GetComponent(typeof(Outline));
			if (uiText) uiRect = (RectTransform)uiText.GetComponent (typeof(RectTransform));
			startPosition = uiRect.anchoredPosition;

			isInit = true;
		}

		action = true;
		startTimeHide = Time.realtimeSinceStartup;
		// Starts 200 pixels out along the vector direction and slides back to the start position.
		currentPos = startPosition + (Vector3)((vector.anchoredPosition - (Vector2)startPosition).normalized * 200f);
		targetPos = startPosition;
	}

	public static void SetMainColor(Color c) 
	{
		mainColor = c;
	}

	public virtual void Main() {}
	#endregion
}
