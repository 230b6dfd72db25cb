// Stand-in for the Unity engine: LayerMask. The project's layer settings are not here, so a name
// that is not a built-in layer gets the next free user layer (8..31) the first time it is asked for.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = new string[32];
		static int s_NextUser = 8;

		static LayerMask()
		{
			s_Names[0] = "Default";
			s_Names[1] = "TransparentFX";
			s_Names[2] = "Ignore Raycast";
			s_Names[4] = "Water";
			s_Names[5] = "UI";
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < s_Names.Length; i++)
			{
				if (s_Names[i] == layerName) return i;
			}
			if (s_NextUser >= 32) return -1;
			s_Names[s_NextUser] = layerName;
			return s_NextUser++;
		}
	}
}
