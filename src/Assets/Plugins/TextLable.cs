/// <summary>
/// Draws a text label at position, writing the alpha and fontSize fields into the shared style on
/// every call; with alpha at or below zero the style is still updated but nothing is drawn.
/// </summary>
[System.Serializable]
public class TextLable
{
	public UnityEngine.Vector2 position;

	public string text;

	public float alpha;

	public float fontSize;

	public UnityEngine.GUIStyle style;

	public TextLable()
	{
		alpha = 1f;
		fontSize = 1f;
	}

	public virtual void Draw()
	{
		UnityEngine.Rect rect;
		UnityEngine.Color textColor = style.normal.textColor;
		textColor.a = alpha;
		style.normal.textColor = textColor;
		style.fontSize = (int)fontSize;
		rect = new UnityEngine.Rect(position.x, position.y, 1f, 1f);
		if (!(alpha <= 0f))
		{
			UnityEngine.GUI.Label(rect, text, style);
		}
	}
}
