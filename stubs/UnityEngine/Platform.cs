// Stand-in for the Unity engine: Debug, SystemInfo, SleepTimeout, Handheld, AndroidJavaObject/AndroidJavaClass (Java calls do nothing).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			UnityPlayer.Log.WriteLine(message == null ? "Null" : message.ToString());
		}

		// Pauses the editor: nothing in a player.
		public static void Break()
		{
		}
	}

	public static class SystemInfo
	{
		static string sDeviceId_;

		// Stable for this machine and user, 32 hex digits like an Android device id.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (sDeviceId_ == null)
				{
					byte[] pHash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					sDeviceId_ = Convert.ToHexString(pHash).ToLowerInvariant();
				}
				return sDeviceId_;
			}
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
