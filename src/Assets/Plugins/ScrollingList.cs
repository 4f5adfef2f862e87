/// <summary>
/// Draws a scrollable board inside rect, with drag scrolling and decaying momentum, or a centred
/// status message until dataIsLoaded is set. Update runs once per GUI event: MouseDown and MouseUp
/// toggle the drag lock, only Repaint moves touchOffset, and the offset is clamped on every call
/// and reset when period changes. Rows come from players, one per newline, with a tab separating
/// name and score, drawn in a content area 100 rows tall.
/// </summary>
[System.Serializable]
public class ScrollingList
{
	public UnityEngine.Texture bgTexture;

	public UnityEngine.Rect rect;

	public float alpha;

	public float textAlpha;

	public int lines;

	public bool clickable;

	public string players;

	public string message;

	public string period;

	private bool locked;

	public UnityEngine.Font font;

	public UnityEngine.GUIStyle style;

	public bool dataIsLoaded;

	/// <summary>
	/// Scroll distance in pixels from the top of the content, kept between 0 and the content height
	/// minus the visible height.
	/// </summary>
	private float touchOffset;

	private UnityEngine.Vector2 mouseOldPos;

	private UnityEngine.Vector2 mouseSpeed;

	/// <summary>
	/// Last drag velocity; after release its y keeps scrolling while it decays.
	/// </summary>
	private UnityEngine.Vector2 mouseForce;

	/// <summary>
	/// Last seen value of period, compared each call to detect a change that resets the scroll.
	/// </summary>
	private string oldPeriod;

	public ScrollingList()
	{
		alpha = 1f;
		textAlpha = 1f;
		lines = 12;
		clickable = true;
		period = "alltime";
		oldPeriod = "alltime";
	}

	public virtual void Update()
	{
		UnityEngine.Color color = UnityEngine.GUI.color;
		UnityEngine.Vector2 mouse = UnityEngine.Input.mousePosition;
		mouse.y = UnityEngine.Screen.height - mouse.y;
		mouse = UnityEngine.GUIUtility.ScreenToGUIPoint(mouse);
		UnityEngine.Event current = UnityEngine.Event.current;
		style.normal.textColor = UnityEngine.Color.white;
		style.fontStyle = UnityEngine.FontStyle.Normal;
		if (alpha <= 0f)
		{
			UnityEngine.GUI.color = color;
			return;
		}
		if (rect.Contains(mouse) && current.type == UnityEngine.EventType.MouseDown && clickable)
		{
			locked = true;
			mouseOldPos = mouse;
		}
		if (current.type == UnityEngine.EventType.MouseUp)
		{
			locked = false;
		}
		if (current.type == UnityEngine.EventType.Repaint)
		{
			// Sizes follow screen width relative to 1280, e.g. width 1920 gives scale 1.5, font
			// size 48, padding 22 and 67.
			float scale = (float)UnityEngine.Screen.width / 1280f;
			// Positive y speed means the pointer moved up the screen, which raises touchOffset and
			// scrolls the content up.
			mouseSpeed = mouseOldPos - mouse;
			mouseOldPos = mouse;
			style.padding.left = (int)(15f * scale);
			style.padding.right = (int)(45f * scale);
			style.fontSize = (int)(32f * scale);
			if (locked)
			{
				touchOffset += mouseSpeed.y;
				mouseForce = mouseSpeed;
			}
			else
			{
				// After release the speed is divided by 1 + 2*deltaTime on each repaint, e.g. at
				// 60 fps each frame keeps about 96.8% of it.
				mouseForce.y /= 1f + 2f * UnityEngine.Time.deltaTime;
				touchOffset += mouseForce.y;
			}
		}
		if (touchOffset < 0f)
		{
			touchOffset = 0f;
		}
		// The maximum is content height minus visible height: rect height 600 with 12 lines gives
		// 50 per row, 5000 content and a 4400 limit.
		if (touchOffset > rect.height / lines * 100f - rect.height)
		{
			touchOffset = rect.height / lines * 100f - rect.height;
		}
		if (!period.Equals(oldPeriod))
		{
			oldPeriod = period;
			mouseForce.y = 0f;
			touchOffset = 0f;
		}
		// The content spans 100 rows and is shifted up by touchOffset; BeginGroup clips everything
		// drawn to rect.
		UnityEngine.Rect area = new UnityEngine.Rect(0f, -touchOffset, rect.width, rect.height * (100f / lines));
		UnityEngine.GUI.BeginGroup(rect);
		UnityEngine.Color bgColor = UnityEngine.GUI.color;
		bgColor.a = alpha;
		UnityEngine.GUI.color = bgColor;
		UnityEngine.GUI.DrawTexture(area, bgTexture);
		UnityEngine.Color fullColor = UnityEngine.GUI.color;
		fullColor.a = 1f;
		UnityEngine.GUI.color = fullColor;
		UnityEngine.Rect lineRect = area;
		lineRect.height = rect.height / lines;
		string[] rows = players.Split(new char[1] { "\n"[0] });
		if (dataIsLoaded)
		{
			for (int i = 0; i < rows.Length; i++)
			{
				// Rows are laid out at multiples of the row height from the shifted content top.
				lineRect.y = lineRect.height * i + area.y;
				string playerText = string.Empty;
				string scoreText = string.Empty;
				if (rows[i].Contains("\t"))
				{
					playerText = rows[i].Remove(rows[i].IndexOf("\t"));
					// Spaces go after the first dot, four of them, or two from index 99 on; with
					// no dot IndexOf gives -1 and they go at the start. A row without a tab draws
					// empty name and score.
					playerText = ((i >= 99) ? playerText.Insert(playerText.IndexOf(".") + 1, "  ") : playerText.Insert(playerText.IndexOf(".") + 1, "    "));
					scoreText = rows[i].Substring(rows[i].IndexOf("\t") + 1);
				}
				UnityEngine.Color textColor = style.normal.textColor;
				textColor.a = textAlpha;
				style.normal.textColor = textColor;
				style.alignment = UnityEngine.TextAnchor.LowerLeft;
				UnityEngine.GUI.Label(lineRect, playerText, style);
				style.alignment = UnityEngine.TextAnchor.LowerRight;
				UnityEngine.GUI.Label(lineRect, scoreText, style);
			}
		}
		else
		{
			// Moves the line down by half the visible rows, placing the message mid-rect.
			lineRect.y += lineRect.height * lines / 2f;
			style.alignment = UnityEngine.TextAnchor.LowerCenter;
			style.fontStyle = UnityEngine.FontStyle.Bold;
			// If message has none of the three prefixes, messageText stays null and the text
			// colour stays the white set at the top.
			string messageText = null;
			if (message.Contains("Error!"))
			{
				messageText = message.Replace("Error!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(1f, 0.39f, 0f, 0.7f);
			}
			else if (message.Contains("Warning!"))
			{
				messageText = message.Replace("Warning!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(1f, 0.39f, 0f, 0.7f);
			}
			else if (message.Contains("Notify!"))
			{
				messageText = message.Replace("Notify!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(0.4f, 0.95f, 0.36f, 0.6f);
			}
			UnityEngine.GUI.Label(lineRect, messageText, style);
		}
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.color = color;
	}
}
