// Stand-in for the Unity engine: Time (a fixed step per frame, UnityPlayer.FrameTime).
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double dTime_;
		static double dLevelTime_;
		static double dRealTime_;

		public static float deltaTime { get; private set; }

		public static float time
		{
			get { return (float)dTime_; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)dLevelTime_; }
		}

		// Unscaled.
		public static float realtimeSinceStartup
		{
			get { return (float)dRealTime_; }
		}

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		public static float maximumDeltaTime { get; set; } = 1f / 3f;

		internal static void Advance()
		{
			deltaTime = Math.Min(UnityPlayer.FrameTime, maximumDeltaTime) * timeScale;
			dTime_ += deltaTime;
			dLevelTime_ += deltaTime;
			// This advances by the fixed step each frame, not by the wall clock that Unity's
			// realtimeSinceStartup reads.
			dRealTime_ += UnityPlayer.FrameTime;
			frameCount++;
		}

		internal static void LevelLoaded()
		{
			dLevelTime_ = 0;
		}
	}
}
