/// <summary>
/// Draws a texture in rect tinted by the color field and then restores the previous GUI.color,
/// skipping the draw when that color is fully transparent.
/// </summary>
[System.Serializable]
public class Pixel
{
	public UnityEngine.Texture texture;

	public UnityEngine.Rect rect;

	public UnityEngine.Color color;

	public Pixel()
	{
		color = UnityEngine.Color.white;
	}

	public virtual void Draw()
	{
		UnityEngine.Color color;
		color = UnityEngine.GUI.color;
		if (!(this.color.a <= 0f))
		{
			UnityEngine.GUI.color = this.color;
			UnityEngine.GUI.DrawTexture(rect, texture);
			UnityEngine.GUI.color = color;
		}
	}
}
