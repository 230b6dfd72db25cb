// Stand-in for the Unity engine: Graphics (nothing is drawn; DrawTexture inside OnGUI is recorded like GUI.DrawTexture).
namespace UnityEngine
{
	public class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat)
		{
			GUI.RecordGraphicsTexture(screenRect, texture);
		}
	}
}
