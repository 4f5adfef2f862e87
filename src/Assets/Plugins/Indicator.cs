/// <summary>
/// Draws a texture tinted by color and rotated about the rect centre by a time-driven angle, then
/// restores GUI.color and GUI.matrix. Nothing is drawn when color is fully transparent.
/// </summary>
[System.Serializable]
public class Indicator
{
	public UnityEngine.Texture texture;

	public UnityEngine.Rect rect;

	public UnityEngine.Color color;

	public Indicator()
	{
		color = UnityEngine.Color.white;
	}

	public virtual void Draw(float speed)
	{
		UnityEngine.Color color;
		UnityEngine.Matrix4x4 matrix;
		color = UnityEngine.GUI.color;
		matrix = UnityEngine.GUI.matrix;
		if (!(this.color.a <= 0f))
		{
			float a;
			UnityEngine.GUI.color = this.color;
			a = 45f;
			// The angle grows at 45 degrees per second times speed before going through
			// Sys.StepAngle with 45, e.g. speed 2 at time 3 gives 270; RotateAroundPivot changes
			// GUI.matrix, hence the restore below.
			UnityEngine.GUIUtility.RotateAroundPivot(Sys.StepAngle(UnityEngine.Time.time * a * speed, a), new UnityEngine.Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f));
			UnityEngine.GUI.DrawTexture(rect, texture);
			UnityEngine.GUI.color = color;
			UnityEngine.GUI.matrix = matrix;
		}
	}
}
