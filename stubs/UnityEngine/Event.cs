// Stand-in for the Unity engine: Event and EventType (the stand-in runs one Repaint pass of OnGUI a frame).
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		DragUpdated = 9,
		DragPerform = 10,
		Ignore = 11,
		Used = 12,
		ValidateCommand = 13,
		ExecuteCommand = 14,
		DragExited = 15,
		ContextClick = 16
	}

	public class Event
	{
		static Event s_Current = new Event();

		public EventType type = EventType.Repaint;

		public static Event current
		{
			get { return s_Current; }
			set { s_Current = value ?? new Event(); }
		}

		// Stand-in: set at the start of each OnGUI pass.
		internal static void BeginPass()
		{
			s_Current = new Event();
		}
	}
}
