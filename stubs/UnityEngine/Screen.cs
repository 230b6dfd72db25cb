// Stand-in for the Unity engine: Screen (fixed at the game's design size, 640 x 1136 portrait).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 640; }
		}

		public static int height
		{
			get { return 1136; }
		}

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
