// Stand-in for Unity's UI package, not Unity's code: the button, text and image state that the
// menus set. Nothing is drawn.
namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}
