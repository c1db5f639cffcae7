// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and Button.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		/// <summary>
		/// This is null when the object has a plain Transform, while Unity's Graphic always comes
		/// with a RectTransform.
		/// </summary>
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	[RequireComponent(typeof(Image))]
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}
}
