/// <summary>
/// Draws a text field at a point and reports a click: a press inside the hit area locks, and a
/// release while still inside returns true for that call. Each call also writes alpha and fontSize
/// into the shared style and may append a blinking cursor bar to text.
/// </summary>
[System.Serializable]
public class PlayerNameField
{
	public UnityEngine.Vector2 position;

	public string text;

	public float alpha;

	public float fontSize;

	public bool clickable;

	public UnityEngine.GUIStyle style;

	private bool locked;

	public PlayerNameField()
	{
		alpha = 1f;
		fontSize = 1f;
		clickable = true;
	}

	public virtual bool Clicked()
	{
		bool result;
		result = false;
		UnityEngine.Vector2 mouse = UnityEngine.Input.mousePosition;
		// Input.mousePosition has a bottom-left origin, so y is flipped into top-left GUI space
		// before ScreenToGUIPoint.
		mouse.y = UnityEngine.Screen.height - mouse.y;
		mouse = UnityEngine.GUIUtility.ScreenToGUIPoint(mouse);
		bool mouseOver;
		mouseOver = false;
		UnityEngine.Rect fieldRect = new UnityEngine.Rect(position.x, position.y, 1f, 1f);
		// The hit area runs from just left of position to the right screen edge and spans one and
		// a half font heights above position, using style.fontSize as it was before this call sets
		// it.
		UnityEngine.Rect hitRect = new UnityEngine.Rect(position.x - style.fontSize * 0.6f, position.y - style.fontSize * 1.5f, (float)UnityEngine.Screen.width - position.x, style.fontSize * 1.5f);
		if (alpha <= 0f)
		{
			return false;
		}
		UnityEngine.Color textColor = style.normal.textColor;
		textColor.a = alpha;
		style.normal.textColor = textColor;
		style.fontSize = (int)fontSize;
		if (hitRect.Contains(mouse))
		{
			mouseOver = true;
			if (UnityEngine.Input.GetMouseButtonDown(0) && clickable)
			{
				locked = true;
			}
			if (locked)
			{
				UnityEngine.Color activeColor = style.normal.textColor;
				activeColor.a = 1f;
				style.normal.textColor = activeColor;
			}
		}
		// A release anywhere clears the lock, so only a press and a release both over the hit area
		// return true.
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			if (mouseOver && locked)
			{
				result = true;
			}
			locked = false;
		}
		// Sine of 5t is negative for half of each period of about 1.26 s; the bar is appended to
		// the stored text field itself, not to a copy.
		if (UnityEngine.Mathf.Sin(UnityEngine.Time.time * 5f) < 0f)
		{
			text += "|";
		}
		UnityEngine.GUI.TextField(fieldRect, text, style);
		return result;
	}
}
