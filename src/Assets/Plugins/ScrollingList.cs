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

	private float touchOffset;

	private UnityEngine.Vector2 mouseOldPos;

	private UnityEngine.Vector2 mouseSpeed;

	private UnityEngine.Vector2 mouseForce;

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
			float num = (float)UnityEngine.Screen.width / 1280f;
			mouseSpeed = mouseOldPos - mouse;
			mouseOldPos = mouse;
			style.padding.left = (int)(15f * num);
			style.padding.right = (int)(45f * num);
			style.fontSize = (int)(32f * num);
			if (locked)
			{
				touchOffset += mouseSpeed.y;
				mouseForce = mouseSpeed;
			}
			else
			{
				mouseForce.y /= 1f + 2f * UnityEngine.Time.deltaTime;
				touchOffset += mouseForce.y;
			}
		}
		if (touchOffset < 0f)
		{
			touchOffset = 0f;
		}
		if (touchOffset > rect.height / (float)lines * 100f - rect.height)
		{
			touchOffset = rect.height / (float)lines * 100f - rect.height;
		}
		if (!period.Equals(oldPeriod))
		{
			oldPeriod = period;
			mouseForce.y = 0f;
			touchOffset = 0f;
		}
		UnityEngine.Rect area = new UnityEngine.Rect(0f, -touchOffset, rect.width, rect.height * (100f / (float)lines));
		UnityEngine.GUI.BeginGroup(rect);
		UnityEngine.Color bgColor = UnityEngine.GUI.color;
		bgColor.a = alpha;
		UnityEngine.GUI.color = bgColor;
		UnityEngine.GUI.DrawTexture(area, bgTexture);
		UnityEngine.Color fullColor = UnityEngine.GUI.color;
		fullColor.a = 1f;
		UnityEngine.GUI.color = fullColor;
		UnityEngine.Rect lineRect = area;
		lineRect.height = rect.height / (float)lines;
		string[] array = players.Split(new char[1] { "\n"[0] });
		if (dataIsLoaded)
		{
			for (int i = 0; i < array.Length; i++)
			{
				lineRect.y = lineRect.height * (float)i + area.y;
				string text3 = string.Empty;
				string num2 = string.Empty;
				if (array[i].Contains("\t"))
				{
					text3 = array[i].Remove(array[i].IndexOf("\t"));
					text3 = ((i >= 99) ? text3.Insert(text3.IndexOf(".") + 1, "  ") : text3.Insert(text3.IndexOf(".") + 1, "    "));
					num2 = array[i].Substring(array[i].IndexOf("\t") + 1);
				}
				UnityEngine.Color textColor = style.normal.textColor;
				textColor.a = textAlpha;
				style.normal.textColor = textColor;
				style.alignment = UnityEngine.TextAnchor.LowerLeft;
				UnityEngine.GUI.Label(lineRect, text3, style);
				style.alignment = UnityEngine.TextAnchor.LowerRight;
				UnityEngine.GUI.Label(lineRect, num2, style);
			}
		}
		else
		{
			lineRect.y += lineRect.height * (float)lines / 2f;
			style.alignment = UnityEngine.TextAnchor.LowerCenter;
			style.fontStyle = UnityEngine.FontStyle.Bold;
			string text4 = null;
			if (message.Contains("Error!"))
			{
				text4 = message.Replace("Error!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(1f, 0.39f, 0f, 0.7f);
			}
			else if (message.Contains("Warning!"))
			{
				text4 = message.Replace("Warning!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(1f, 0.39f, 0f, 0.7f);
			}
			else if (message.Contains("Notify!"))
			{
				text4 = message.Replace("Notify!", string.Empty);
				style.normal.textColor = new UnityEngine.Color(0.4f, 0.95f, 0.36f, 0.6f);
			}
			UnityEngine.GUI.Label(lineRect, text4, style);
		}
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.color = color;
	}
}
