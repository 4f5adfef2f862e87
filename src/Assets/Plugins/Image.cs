/// <summary>
/// Draws a texture in rect at the alpha field's opacity, then restores GUI.color; alpha at or below
/// zero draws nothing.
/// </summary>
[System.Serializable]
public class Image
{
	public UnityEngine.Texture texture;

	public UnityEngine.Rect rect;

	public float alpha;

	public Image()
	{
		alpha = 1f;
	}

	public virtual void Draw()
	{
		UnityEngine.Color color;
		color = UnityEngine.GUI.color;
		if (!(alpha <= 0f))
		{
			UnityEngine.Color drawColor = UnityEngine.GUI.color;
			drawColor.a = alpha;
			UnityEngine.GUI.color = drawColor;
			UnityEngine.GUI.DrawTexture(rect, texture);
			UnityEngine.GUI.color = color;
		}
	}
}
