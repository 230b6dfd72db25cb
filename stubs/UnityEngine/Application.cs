// Stand-in for the Unity engine: Application, RuntimePlatform, NetworkReachability (an Android player).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		internal static string sLoadedLevelName_ = "";

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string dataPath
		{
			get { return UnityPlayer.DataRoot + "/Assets"; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string loadedLevelName
		{
			get { return sLoadedLevelName_; }
		}

		// Applied at the end of the current frame.
		public static void LoadLevel(string name)
		{
			UnityPlayer.sPendingLevel_ = name;
		}

		// Sets UnityPlayer.QuitRequested; OnApplicationQuit and PlayerPrefs.Save run.
		public static void Quit()
		{
			UnityPlayer.Quit();
		}
	}
}
