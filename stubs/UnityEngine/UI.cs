// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems), which can't be
// had here: plain state that the scripts set and the host reads.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
		public Color color;
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component
	{
		public GameObject currentSelectedGameObject;
	}
}
