// Stand-in for Unity's UI components (UnityEngine.UI and CanvasGroup): the state that the scripts set
// and read, and that the host prints. Nothing is drawn.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour { public float alpha = 1; }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Image : Graphic { public Sprite sprite; }
	public class Text : Graphic
	{
		public string text;
		public Font font;
		public int fontSize = 14;
		public bool resizeTextForBestFit;
	}
	public class Button : MonoBehaviour { public bool interactable = true; }
	public class Slider : MonoBehaviour
	{
		[SerializeField] float m_Value;
		public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
	}
	public class Outline : MonoBehaviour { }
	public class ScrollRect : MonoBehaviour
	{
		public Vector2 velocity;
		public void StopMovement() { velocity = Vector2.zero; }
	}
}
