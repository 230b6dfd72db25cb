// Stand-in for the Unity engine: Canvas and the uGUI types UnityEngine.UI.InputField/Text; the EventSystems and SocialPlatforms namespaces (unused, declared so their using lines resolve).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text { get; set; } = "";

		public bool isFocused { get; internal set; }
	}

	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}
}

namespace UnityEngine.EventSystems
{
	internal static class Placeholder
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder
	{
	}
}
