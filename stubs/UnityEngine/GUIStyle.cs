// Stand-in for the Unity engine: GUIStyle (keeps its state; sizes are estimated from fontSize).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class GUIStyle
	{
		// font size used when fontSize is 0 (the default font's size)
		internal const int DefaultFontSize = 16;
		const float CharWidth = 0.55f;
		const float LineHeightFactor = 1.2f;

		static GUIStyle s_None;

		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public float fixedWidth;
		public float fixedHeight;

		public GUIStyle() { }

		public static GUIStyle none
		{
			get
			{
				if (s_None == null) s_None = new GUIStyle();
				return s_None;
			}
		}

		float EffectiveFontSize { get { return fontSize > 0 ? fontSize : DefaultFontSize; } }

		// Text as it shows: rich text tags removed when richText is on.
		internal string VisibleText(string text)
		{
			if (text == null) return string.Empty;
			if (richText) text = Regex.Replace(text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", string.Empty);
			return text;
		}

		float CharAdvance(char c)
		{
			float fs = EffectiveFontSize;
			// wide (CJK) characters take about a full em
			if (c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3) || (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFF00 && c <= 0xFF60)))
				return fs;
			return fs * CharWidth;
		}

		float LineWidth(string line)
		{
			float w = 0f;
			foreach (char c in line) w += CharAdvance(c);
			return w;
		}

		// Lines of the text after wrapping to the given width (no wrapping when width <= 0).
		List<string> WrapLines(string text, float width)
		{
			List<string> lines = new List<string>();
			foreach (string para in text.Split('\n'))
			{
				if (width <= 0f)
				{
					lines.Add(para);
					continue;
				}
				StringBuilder cur = new StringBuilder();
				float curW = 0f;
				int lastSpace = -1;
				foreach (char c in para)
				{
					float a = CharAdvance(c);
					if (curW + a > width && cur.Length > 0)
					{
						if (c == ' ')
						{
							lines.Add(cur.ToString());
							cur.Length = 0;
							curW = 0f;
							lastSpace = -1;
							continue;
						}
						if (lastSpace >= 0)
						{
							string rest = cur.ToString(lastSpace + 1, cur.Length - lastSpace - 1);
							lines.Add(cur.ToString(0, lastSpace));
							cur.Length = 0;
							cur.Append(rest);
							curW = LineWidth(rest);
						}
						else
						{
							lines.Add(cur.ToString());
							cur.Length = 0;
							curW = 0f;
						}
						lastSpace = -1;
					}
					if (c == ' ') lastSpace = cur.Length;
					cur.Append(c);
					curW += a;
				}
				lines.Add(cur.ToString());
			}
			return lines;
		}

		/// <summary>
		/// Sizes here are estimates, not measured glyphs as in Unity, and the style's font is
		/// ignored: each character advances 0.55 of the font size (a full em for wide CJK ranges)
		/// and each line is 1.2 font sizes high, so with fontSize 0 (taken as 16) and no padding
		/// "abc" gives 3 × 8.8 = 26.4 by 19.2.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string text = VisibleText(content != null ? content.text : null);
			float w = 0f;
			List<string> lines = WrapLines(text, 0f);
			foreach (string l in lines) w = Math.Max(w, LineWidth(l));
			float h = lines.Count * EffectiveFontSize * LineHeightFactor;
			if (content != null && content.image != null && imagePosition != ImagePosition.TextOnly)
			{
				w += content.image.width;
				h = Math.Max(h, content.image.height);
			}
			Vector2 size = new Vector2(w + padding.horizontal, h + padding.vertical);
			if (fixedWidth != 0f) size.x = fixedWidth;
			if (fixedHeight != 0f) size.y = fixedHeight;
			return size;
		}

		/// <summary>
		/// Wrapping uses the same estimated advances, so line breaks and heights only approximate
		/// Unity's; each wrapped line adds 1.2 font sizes plus the vertical padding once.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight != 0f) return fixedHeight;
			string text = VisibleText(content != null ? content.text : null);
			float inner = wordWrap ? Math.Max(1f, width - padding.horizontal) : 0f;
			List<string> lines = WrapLines(text, inner);
			return lines.Count * EffectiveFontSize * LineHeightFactor + padding.vertical;
		}
	}
}
