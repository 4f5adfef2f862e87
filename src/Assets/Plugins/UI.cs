/// <summary>
/// Provides two static immediate-mode menu buttons that draw a texture and report a completed click
/// while Globals.gameState is menu. Each detects holding with an invisible RepeatButton and eases
/// offsets stored on ButtonContent objects, so those objects carry animation state between calls.
/// ButtonPlay uses a triangular hit area and, while held, grows its texture and slides three other
/// buttons' position offsets aside. Button1 scales its texture about its centre and shifts it by
/// its posOffset.
/// </summary>
[System.Serializable]
public class UI : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	public static string currentBtnName;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public static bool ButtonPlay(UnityEngine.Rect rect, ButtonContent content, ButtonContent settC, ButtonContent exitC, ButtonContent scorC)
	{
		bool result;
		UnityEngine.Texture texture;
		UnityEngine.Color color;
		UnityEngine.Vector2 tip;
		UnityEngine.Vector2 topCorner;
		UnityEngine.Vector2 bottomCorner;
		float pulse;
		float a;
		texture = content.texNormal;
		color = UnityEngine.GUI.color;
		// The triangle points right: its tip is the middle of the right edge, and the other
		// corners sit 20% of the width in from the left edge and 20% of the width beyond the top
		// and bottom.
		tip = new UnityEngine.Vector2(rect.xMin + rect.width * 1f, rect.yMax - rect.height / 2f);
		topCorner = new UnityEngine.Vector2(rect.xMin + rect.width * 0.2f, rect.yMin - rect.width * 0.2f);
		bottomCorner = new UnityEngine.Vector2(rect.xMin + rect.width * 0.2f, rect.yMax + rect.width * 0.2f);
		// Pulse runs 0..1 with a period of about 1.57 s, fading alpha between 0.6 and 1 while the
		// button is not hovered.
		pulse = (UnityEngine.Mathf.Sin(UnityEngine.Time.time * 4f) + 1f) / 2f;
		a = UnityEngine.Mathf.Lerp(0.6f, 1f, pulse);
		result = false;
		if (Globals.gameState == State.menu)
		{
			if (Sys.PointInTriangle(UnityEngine.GUIUtility.ScreenToGUIPoint(new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y)), tip, topCorner, bottomCorner))
			{
				UnityEngine.GUIStyle style;
				style = new UnityEngine.GUIStyle();
				a = 1f;
				// The invisible button is twice the rect's size and centred on it; RepeatButton
				// returns true on each frame the press is held.
				if (UnityEngine.GUI.RepeatButton(new UnityEngine.Rect(rect.x - rect.width / 2f, rect.y - rect.height / 2f, rect.width * 2f, rect.height * 2f), string.Empty, style))
				{
					texture = content.texActive;
					// Each held frame moves 20% of the way toward 100 px growth, and the other
					// buttons move 10% toward +100 or -100.
					content.scaleOffset = UnityEngine.Mathf.Lerp(content.scaleOffset, 100f, 0.2f);
					settC.posOffset.x = UnityEngine.Mathf.Lerp(settC.posOffset.x, 100f, 0.1f);
					exitC.posOffset.x = UnityEngine.Mathf.Lerp(exitC.posOffset.x, 100f, 0.1f);
					scorC.posOffset.x = UnityEngine.Mathf.Lerp(scorC.posOffset.x, -100f, 0.1f);
					// When the mouse is released during this branch, all offsets snap back and the
					// click is reported.
					if (UnityEngine.Input.GetMouseButtonUp(0))
					{
						content.scaleOffset = 0f;
						exitC.posOffset.x = 0f;
						settC.posOffset.x = 0f;
						scorC.posOffset.x = 0f;
						result = true;
					}
				}
			}
			else
			{
				content.scaleOffset = UnityEngine.Mathf.Lerp(content.scaleOffset, 0f, 0.2f);
				settC.posOffset.x = UnityEngine.Mathf.Lerp(settC.posOffset.x, 0f, 0.16f);
				exitC.posOffset.x = UnityEngine.Mathf.Lerp(exitC.posOffset.x, 0f, 0.16f);
				scorC.posOffset.x = UnityEngine.Mathf.Lerp(scorC.posOffset.x, 0f, 0.16f);
			}
		}
		// Here scaleOffset is pixel growth: 100 adds 100 to width and height and shifts left and
		// up by 50, keeping the texture centred.
		rect = new UnityEngine.Rect(rect.x - content.scaleOffset / 2f, rect.y - content.scaleOffset / 2f, rect.width + content.scaleOffset, rect.height + content.scaleOffset);
		UnityEngine.Color drawColor = UnityEngine.GUI.color;
		drawColor.a = a * content.alphaScale;
		UnityEngine.GUI.color = drawColor;
		UnityEngine.GUI.DrawTexture(rect, texture);
		UnityEngine.GUI.color = color;
		return result;
	}

	public static bool Button1(UnityEngine.Rect rect, ButtonContent content)
	{
		bool result;
		result = false;
		UnityEngine.Texture texture;
		UnityEngine.Color color;
		UnityEngine.Vector2 mouse;
		UnityEngine.GUIStyle style;
		float a;
		texture = content.texNormal;
		color = UnityEngine.GUI.color;
		mouse = UnityEngine.Input.mousePosition;
		mouse.y = UnityEngine.Screen.height - mouse.y;
		mouse = UnityEngine.GUIUtility.ScreenToGUIPoint(mouse);
		style = new UnityEngine.GUIStyle();
		// Starting alpha is the current GUI alpha, and hovering raises it to 1.
		a = color.a;
		if (Globals.gameState == State.menu)
		{
			if (rect.Contains(mouse))
			{
				a = 1f;
				if (UnityEngine.GUI.RepeatButton(rect, string.Empty, style))
				{
					texture = content.texActive;
					// Here scaleOffset is a multiplier, eased 40% per frame toward 1.3 while held
					// and toward 1 otherwise.
					content.scaleOffset = UnityEngine.Mathf.Lerp(content.scaleOffset, 1.3f, 0.4f);
					if (UnityEngine.Input.GetMouseButtonUp(0))
					{
						content.scaleOffset = 1f;
						result = true;
					}
				}
			}
			else
			{
				content.scaleOffset = UnityEngine.Mathf.Lerp(content.scaleOffset, 1f, 0.4f);
			}
		}
		// Scales about the centre, then adds posOffset: width 100 at scale 1.3 becomes 130 and x
		// moves left 15.
		rect = new UnityEngine.Rect(rect.x - (rect.width * content.scaleOffset - rect.width) / 2f + content.posOffset.x, rect.y - (rect.height * content.scaleOffset - rect.height) / 2f + content.posOffset.y, rect.width * content.scaleOffset, rect.height * content.scaleOffset);
		UnityEngine.Color drawColor = UnityEngine.GUI.color;
		drawColor.a = a * content.alphaScale;
		UnityEngine.GUI.color = drawColor;
		UnityEngine.GUI.DrawTexture(rect, texture);
		UnityEngine.GUI.color = color;
		return result;
	}

	public virtual void Main()
	{
	}
}
