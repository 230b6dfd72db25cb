// Stand-in for the Unity engine: Random (fixed seed; Range(int,int) excludes max, Range(float,float) includes it).
namespace UnityEngine
{
	public class Random
	{
		static System.Random s_Rng = new System.Random(0);

		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_Rng.Next(min, max);
		}
	}
}
