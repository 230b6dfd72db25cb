// Stand-in for the Unity engine: GUI (IMGUI). Nothing is drawn: every control is recorded for the
// frame as a text line with its rect in screen (GUI) coordinates; Button and TextField answer touch 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public class GUI
	{
		struct Clip
		{
			public Rect rect;       // visible area, absolute coordinates before GUI.matrix
			public Vector2 offset;  // origin of the group, absolute coordinates before GUI.matrix
		}

		static Matrix4x4 s_Matrix = Matrix4x4.identity;
		static GUISkin s_Skin;
		static GUISkin s_DefaultSkin;
		static List<Clip> s_Clips = new List<Clip>();
		static List<string> s_Lines = new List<string>();

		// touch 0 in GUI coordinates for this frame
		static bool s_Touching;
		static bool s_TouchBegan;
		static bool s_TouchEnded;
		static bool s_HasBeganPos;
		static Vector2 s_BeganPos;
		static Vector2 s_TouchPos;
		static bool s_ClickUsed;

		// keyboard focus (TextField) and typed text
		static string s_FocusKey;
		static string s_FocusName = string.Empty;
		static string s_NextControlName;
		static int s_TextFieldIndex;
		static string s_PendingText;
		static bool s_FocusClaimed;

		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;

		public static Matrix4x4 matrix
		{
			get { return s_Matrix; }
			set { s_Matrix = value; }
		}

		public static GUISkin skin
		{
			get
			{
				if (s_Skin == null) s_Skin = DefaultSkin;
				return s_Skin;
			}
			set { s_Skin = value ?? DefaultSkin; }
		}

		static GUISkin DefaultSkin
		{
			get
			{
				if (s_DefaultSkin == null)
				{
					s_DefaultSkin = new GUISkin();
					s_DefaultSkin.name = "GameSkin";
				}
				return s_DefaultSkin;
			}
		}

		//---------------------------------------------------------------------
		// recording hooks (the player loop calls these)
		//---------------------------------------------------------------------

		// Start of a frame: clears the record and reads touch 0 from Input.
		internal static void BeginFrame()
		{
			s_Lines = new List<string>();
			s_TouchBegan = false;
			s_TouchEnded = false;
			s_ClickUsed = false;
			s_FocusClaimed = false;
			s_TextFieldIndex = 0;
			s_Touching = Input.touchCount > 0;
			if (s_Touching)
			{
				Touch t = Input.GetTouch(0);
				s_TouchPos = new Vector2(t.position.x, Screen.height - t.position.y);
				if (t.phase == TouchPhase.Began)
				{
					s_TouchBegan = true;
					s_HasBeganPos = true;
					s_BeganPos = s_TouchPos;
				}
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					s_TouchEnded = s_HasBeganPos && t.phase == TouchPhase.Ended;
				}
			}
			else
			{
				s_HasBeganPos = false;
			}
			BeginOnGUI();
		}

		// A touch ended this frame: Unity hands that event to the behaviours front first (lowest
		// GUI.depth) before it repaints them back to front, so the frontmost button gets the click.
		internal static bool ClickPending
		{
			get { return s_TouchEnded; }
		}

		// The event pass draws nothing; the repaint pass after it gets no click.
		internal static void EndInputPass()
		{
			s_Lines.Clear();
			s_TextFieldIndex = 0;
			s_ClickUsed = true;
		}

		// Before each behaviour's OnGUI: the per-call state starts over as in Unity (GUI.depth is kept).
		internal static void BeginOnGUI()
		{
			s_Matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			s_Skin = null;
			s_NextControlName = null;
			s_Clips.Clear();
			Event.BeginPass();
		}

		// End of a frame: the lines recorded in draw order. A touch that began outside every
		// TextField takes the focus away.
		internal static List<string> EndFrame()
		{
			if (s_TouchBegan && !s_FocusClaimed) SetFocus(null, string.Empty);
			s_PendingText = null;
			List<string> lines = s_Lines;
			s_Lines = new List<string>();
			return lines;
		}

		// Text typed by the host: replaces the text of the focused TextField on its next draw.
		internal static void TypeText(string text)
		{
			s_PendingText = text;
		}

		//---------------------------------------------------------------------
		// coordinates
		//---------------------------------------------------------------------

		static Clip CurrentClip
		{
			get
			{
				if (s_Clips.Count > 0) return s_Clips[s_Clips.Count - 1];
				Clip c;
				c.rect = new Rect(float.MinValue / 4f, float.MinValue / 4f, float.MaxValue / 2f, float.MaxValue / 2f);
				c.offset = Vector2.zero;
				return c;
			}
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x0 = Math.Max(a.xMin, b.xMin);
			float y0 = Math.Max(a.yMin, b.yMin);
			float x1 = Math.Min(a.xMax, b.xMax);
			float y1 = Math.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Math.Max(0f, x1 - x0), Math.Max(0f, y1 - y0));
		}

		// Visible part of a local rect on the screen; false when nothing shows.
		static bool ToScreen(Rect position, out Rect screen)
		{
			Clip c = CurrentClip;
			Rect abs = new Rect(position.x + c.offset.x, position.y + c.offset.y, position.width, position.height);
			Rect vis = Intersect(abs, c.rect);
			screen = new Rect();
			if (vis.width <= 0f || vis.height <= 0f) return false;
			Vector3 p0 = s_Matrix.MultiplyPoint3x4(new Vector3(vis.xMin, vis.yMin, 0f));
			Vector3 p1 = s_Matrix.MultiplyPoint3x4(new Vector3(vis.xMax, vis.yMin, 0f));
			Vector3 p2 = s_Matrix.MultiplyPoint3x4(new Vector3(vis.xMin, vis.yMax, 0f));
			Vector3 p3 = s_Matrix.MultiplyPoint3x4(new Vector3(vis.xMax, vis.yMax, 0f));
			float x0 = Math.Min(Math.Min(p0.x, p1.x), Math.Min(p2.x, p3.x));
			float x1 = Math.Max(Math.Max(p0.x, p1.x), Math.Max(p2.x, p3.x));
			float y0 = Math.Min(Math.Min(p0.y, p1.y), Math.Min(p2.y, p3.y));
			float y1 = Math.Max(Math.Max(p0.y, p1.y), Math.Max(p2.y, p3.y));
			screen = Intersect(new Rect(x0, y0, x1 - x0, y1 - y0), new Rect(0f, 0f, Screen.width, Screen.height));
			return screen.width > 0f && screen.height > 0f;
		}

		// Whether a point in screen (GUI) coordinates falls on the local rect, inside the groups' clips.
		static bool Hit(Rect position, Vector2 screenPoint)
		{
			Matrix4x4 inv = s_Matrix.inverse;
			Vector3 p = inv.MultiplyPoint3x4(new Vector3(screenPoint.x, screenPoint.y, 0f));
			Clip c = CurrentClip;
			if (!c.rect.Contains(new Vector2(p.x, p.y))) return false;
			return position.Contains(new Vector2(p.x - c.offset.x, p.y - c.offset.y));
		}

		// Point of the current group in absolute coordinates before GUI.matrix (Unity's GUIClip.Unclip).
		internal static Vector2 Unclip(Vector2 localPoint)
		{
			Clip c = CurrentClip;
			return new Vector2(localPoint.x + c.offset.x, localPoint.y + c.offset.y);
		}

		//---------------------------------------------------------------------
		// record
		//---------------------------------------------------------------------

		static string FormatRect(Rect r)
		{
			return string.Format(CultureInfo.InvariantCulture, "[{0},{1} {2}x{3}]",
				(int)Math.Round(r.x), (int)Math.Round(r.y), (int)Math.Round(r.width), (int)Math.Round(r.height));
		}

		static string Quote(string text)
		{
			if (text == null) text = string.Empty;
			StringBuilder sb = new StringBuilder("\"");
			foreach (char ch in text)
			{
				if (ch == '\n') sb.Append("\\n");
				else if (ch == '\r') continue;
				else if (ch == '\t') sb.Append("\\t");
				else sb.Append(ch);
			}
			sb.Append('"');
			return sb.ToString();
		}

		static void Record(string kind, Rect position, string what)
		{
			if (color.a <= 0f) return;
			Rect screen;
			if (!ToScreen(position, out screen)) return;
			s_Lines.Add(kind + " " + FormatRect(screen) + " " + what);
		}

		static void RecordText(string kind, Rect position, string text)
		{
			Record(kind, position, Quote(text));
		}

		// A control drawn with a style: the style's background image, then the control.
		static void RecordStyled(string kind, Rect position, string text, GUIStyle style, Texture image = null)
		{
			if (style != null && style.normal.background != null) RecordTexture(position, style.normal.background);
			if (image != null) RecordTexture(position, image);
			RecordText(kind, position, text);
		}

		static void RecordTexture(Rect position, Texture image)
		{
			if (image == null) return;
			Record("Texture", position, image.name);
		}

		static void ConsumeControlName()
		{
			s_NextControlName = null;
		}

		// Button logic: true when touch 0 ended inside the rect this frame and began inside it.
		static bool Clicked(Rect position)
		{
			if (!enabled || s_ClickUsed || !s_TouchEnded) return false;
			if (!Hit(position, s_BeganPos) || !Hit(position, s_TouchPos)) return false;
			s_ClickUsed = true;
			return true;
		}

		//---------------------------------------------------------------------
		// controls
		//---------------------------------------------------------------------

		public static void Label(Rect position, string text, GUIStyle style) { RecordStyled("Label", position, text, style); }

		public static void Box(Rect position, string text) { Box(position, text, skin.box); }

		public static void Box(Rect position, string text, GUIStyle style)
		{
			ConsumeControlName();
			RecordStyled("Box", position, text, style);
		}

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			ConsumeControlName();
			RecordStyled("Button", position, text, style);
			return Clicked(position);
		}

		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			string name = s_NextControlName ?? string.Empty;
			string key = s_NextControlName != null ? "name:" + s_NextControlName : "#" + s_TextFieldIndex;
			s_TextFieldIndex++;
			ConsumeControlName();

			// a touch beginning inside the field focuses it
			if (enabled && s_TouchBegan && Hit(position, s_BeganPos))
			{
				SetFocus(key, name);
				s_FocusClaimed = true;
			}
			bool bFocused = s_FocusKey == key;
			if (bFocused && s_PendingText != null && enabled)
			{
				text = s_PendingText;
				s_PendingText = null;
				if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			RecordStyled(bFocused ? "TextField*" : "TextField", position, text, style);
			return text ?? string.Empty;
		}

		public static void DrawTexture(Rect position, Texture image) { RecordTexture(position, image); }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { RecordTexture(position, image); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { RecordTexture(position, image); }

		// Graphics.DrawTexture inside OnGUI lands here.
		internal static void RecordGraphicsTexture(Rect screenRect, Texture texture)
		{
			RecordTexture(screenRect, texture);
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			return HorizontalScrollbar(position, value, size, leftValue, rightValue, skin.horizontalScrollbar);
		}

		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			ConsumeControlName();
			return ClampScroll(value, size, leftValue, rightValue);
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue)
		{
			return VerticalScrollbar(position, value, size, topValue, bottomValue, skin.verticalScrollbar);
		}

		public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style)
		{
			ConsumeControlName();
			return ClampScroll(value, size, topValue, bottomValue);
		}

		static float ClampScroll(float value, float size, float start, float end)
		{
			if (start < end) return Mathf.Clamp(value, start, Math.Max(start, end - size));
			return Mathf.Clamp(value, Math.Min(start, end + size), start);
		}

		//---------------------------------------------------------------------
		// groups and scroll views
		//---------------------------------------------------------------------

		public static void BeginGroup(Rect position)
		{
			Clip parent = CurrentClip;
			Clip c;
			c.offset = new Vector2(parent.offset.x + position.x, parent.offset.y + position.y);
			c.rect = Intersect(parent.rect, new Rect(c.offset.x, c.offset.y, position.width, position.height));
			s_Clips.Add(c);
		}

		public static void EndGroup()
		{
			if (s_Clips.Count > 0) s_Clips.RemoveAt(s_Clips.Count - 1);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Math.Max(viewRect.width - position.width, 0f));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Math.Max(viewRect.height - position.height, 0f));
			Clip parent = CurrentClip;
			Clip c;
			c.rect = Intersect(parent.rect, new Rect(parent.offset.x + position.x, parent.offset.y + position.y, position.width, position.height));
			c.offset = new Vector2(parent.offset.x + position.x - scrollPosition.x - viewRect.x, parent.offset.y + position.y - scrollPosition.y - viewRect.y);
			s_Clips.Add(c);
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }

		//---------------------------------------------------------------------
		// focus
		//---------------------------------------------------------------------

		static void SetFocus(string key, string name)
		{
			s_FocusKey = key;
			s_FocusName = name ?? string.Empty;
		}

		public static void SetNextControlName(string name) { s_NextControlName = name; }

		public static string GetNameOfFocusedControl() { return s_FocusName; }
	}
}
