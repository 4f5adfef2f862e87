/// <summary>
/// Draws a horizontal slider and returns a value in range: the thumb is placed from val, and while
/// a press that began inside rect is held, the result follows the mouse x. With alpha at or below
/// zero the input is ignored and val is returned unchanged.
/// </summary>
[System.Serializable]
public class Slider
{
	public UnityEngine.Texture texBackground;

	public UnityEngine.Texture texThumbNormal;

	public UnityEngine.Texture texThumbActive;

	public UnityEngine.Rect rect;

	public float thumbSize;

	public float alpha;

	public bool clickable;

	private bool locked;

	public Slider()
	{
		alpha = 1f;
		clickable = true;
	}

	public virtual float Update(float val, UnityEngine.Vector2 range)
	{
		float result = val;
		UnityEngine.Color color = UnityEngine.GUI.color;
		UnityEngine.Texture texture = texThumbNormal;
		UnityEngine.Vector2 mouse = UnityEngine.Input.mousePosition;
		mouse.y = UnityEngine.Screen.height - mouse.y;
		mouse = UnityEngine.GUIUtility.ScreenToGUIPoint(mouse);
		UnityEngine.Rect thumbRect = default(UnityEngine.Rect);
		// Maps val to the thumb centre: range.x puts it on the left edge and range.y on the right,
		// e.g. range 0..10 with val 5 centres it at mid-width.
		thumbRect.x = UnityEngine.Mathf.Lerp(rect.x - thumbSize / 2f, rect.x + rect.width - thumbSize / 2f, (val - range.x) / (range.y - range.x));
		thumbRect.y = rect.y + rect.height / 2f - thumbSize / 2f;
		thumbRect.width = thumbSize;
		thumbRect.height = thumbSize;
		if (!(alpha <= 0f))
		{
			if (rect.Contains(mouse) && UnityEngine.Input.GetMouseButtonDown(0) && clickable)
			{
				locked = true;
			}
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				locked = false;
			}
			if (locked)
			{
				texture = texThumbActive;
				// The result is not clamped, so a drag past an edge leaves range, e.g. range
				// 0..10, rect x 100 width 200, mouse x 350 gives 12.5.
				result = UnityEngine.Mathf.Lerp(range.x, range.y, (mouse.x - rect.x) / rect.width);
			}
		}
		// Drawing needs both textures, but the value is returned either way.
		if (texBackground != null && texture != null)
		{
			UnityEngine.Color drawColor = UnityEngine.GUI.color;
			drawColor.a = alpha;
			UnityEngine.GUI.color = drawColor;
			UnityEngine.GUI.DrawTexture(rect, texBackground);
			UnityEngine.GUI.DrawTexture(thumbRect, texture);
			UnityEngine.GUI.color = color;
		}
		return result;
	}
}
