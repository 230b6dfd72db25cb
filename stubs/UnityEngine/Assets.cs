// Stand-in for the Unity engine: asset classes (TextAsset, Texture, Texture2D, RenderTexture, AudioClip, Font, Material, Shader, AssetBundle). Art is blank: only names, sizes and set values are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Textures keep only their width and height. Texture2D also keeps the pixels given by
	/// SetPixel, which EncodeToPNG writes top row first as an 8-bit RGBA PNG with no row filter.
	/// LoadImage reads only the size, from a PNG header or a JPEG start-of-frame segment. Materials
	/// keep the properties set on them in a dictionary by name, and Shader.Find caches one shader
	/// per name.
	/// </summary>
	public class TextAsset : Object
	{
		internal byte[] pBytes_ = new byte[0];

		public string text
		{
			get { return DecodeText(pBytes_); }
		}

		public override string ToString()
		{
			return text;
		}

		// UTF-8 without its byte-order mark.
		internal static string DecodeText(byte[] pBytes)
		{
			int iStart = pBytes.Length >= 3 && pBytes[0] == 0xEF && pBytes[1] == 0xBB && pBytes[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(pBytes, iStart, pBytes.Length - iStart);
		}
	}

	public class Texture : Object
	{
		internal int iWidth_;
		internal int iHeight_;

		internal Texture()
		{
		}

		public int width
		{
			get { return iWidth_; }
		}

		public int height
		{
			get { return iHeight_; }
		}

		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		internal Color[] pPixels_;

		public Texture2D(int width, int height)
		{
			iWidth_ = width;
			iHeight_ = height;
		}

		/// <summary>
		/// Coordinates outside the texture are ignored here, unlike Unity, which clamps or repeats
		/// them by the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= iWidth_ || y >= iHeight_)
			{
				return;
			}
			if (pPixels_ == null)
			{
				pPixels_ = new Color[iWidth_ * iHeight_];
			}
			pPixels_[y * iWidth_ + x] = color;
		}

		/// <summary>
		/// Does nothing here; in Unity it uploads the set pixels to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		// A real PNG of the pixels set (unset pixels are transparent black).
		public byte[] EncodeToPNG()
		{
			MemoryStream pRaw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pRaw, CompressionLevel.Fastest, true))
			{
				byte[] pRow = new byte[1 + iWidth_ * 4];
				for (int y = iHeight_ - 1; y >= 0; y--)
				{
					for (int x = 0; x < iWidth_; x++)
					{
						Color c = pPixels_ == null ? new Color(0f, 0f, 0f, 0f) : pPixels_[y * iWidth_ + x];
						pRow[1 + x * 4] = ToByte(c.r);
						pRow[2 + x * 4] = ToByte(c.g);
						pRow[3 + x * 4] = ToByte(c.b);
						pRow[4 + x * 4] = ToByte(c.a);
					}
					z.Write(pRow, 0, pRow.Length);
				}
			}
			MemoryStream pPng = new MemoryStream();
			pPng.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] pHeader = new byte[13];
			WriteInt(pHeader, 0, iWidth_);
			WriteInt(pHeader, 4, iHeight_);
			pHeader[8] = 8;
			pHeader[9] = 6;
			WriteChunk(pPng, "IHDR", pHeader);
			WriteChunk(pPng, "IDAT", pRaw.ToArray());
			WriteChunk(pPng, "IEND", new byte[0]);
			return pPng.ToArray();
		}

		// Takes the size of a PNG or JPEG image; the pixels stay blank.
		public bool LoadImage(byte[] data)
		{
			int iWidth;
			int iHeight;
			if (!ReadImageSize(data, out iWidth, out iHeight))
			{
				return false;
			}
			iWidth_ = iWidth;
			iHeight_ = iHeight;
			pPixels_ = null;
			return true;
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
		}

		static void WriteInt(byte[] pBuf, int iAt, int iValue)
		{
			pBuf[iAt] = (byte)(iValue >> 24);
			pBuf[iAt + 1] = (byte)(iValue >> 16);
			pBuf[iAt + 2] = (byte)(iValue >> 8);
			pBuf[iAt + 3] = (byte)iValue;
		}

		static void WriteChunk(Stream s, string sType, byte[] pData)
		{
			byte[] pLen = new byte[4];
			WriteInt(pLen, 0, pData.Length);
			s.Write(pLen, 0, 4);
			byte[] pBody = new byte[4 + pData.Length];
			Encoding.ASCII.GetBytes(sType, 0, 4, pBody, 0);
			Array.Copy(pData, 0, pBody, 4, pData.Length);
			s.Write(pBody, 0, pBody.Length);
			byte[] pCrc = new byte[4];
			WriteInt(pCrc, 0, (int)Crc32(pBody));
			s.Write(pCrc, 0, 4);
		}

		static uint Crc32(byte[] pData)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in pData)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			}
			return c ^ 0xFFFFFFFF;
		}

		static bool ReadImageSize(byte[] pData, out int iWidth, out int iHeight)
		{
			iWidth = 0;
			iHeight = 0;
			if (pData == null)
			{
				return false;
			}
			if (pData.Length >= 24 && pData[0] == 0x89 && pData[1] == 0x50 && pData[2] == 0x4E && pData[3] == 0x47)
			{
				iWidth = (pData[16] << 24) | (pData[17] << 16) | (pData[18] << 8) | pData[19];
				iHeight = (pData[20] << 24) | (pData[21] << 16) | (pData[22] << 8) | pData[23];
				return true;
			}
			if (pData.Length >= 4 && pData[0] == 0xFF && pData[1] == 0xD8)
			{
				// JPEG: the size is in the first start-of-frame segment.
				int i = 2;
				while (i + 9 < pData.Length && pData[i] == 0xFF)
				{
					byte iMarker = pData[i + 1];
					int iLength = (pData[i + 2] << 8) | pData[i + 3];
					if (iMarker >= 0xC0 && iMarker <= 0xCF && iMarker != 0xC4 && iMarker != 0xC8 && iMarker != 0xCC)
					{
						iHeight = (pData[i + 5] << 8) | pData[i + 6];
						iWidth = (pData[i + 7] << 8) | pData[i + 8];
						return true;
					}
					i += 2 + iLength;
				}
			}
			return false;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			iWidth_ = width;
			iHeight_ = height;
		}

		public bool isPowerOfTwo { get; set; }

		/// <summary>
		/// Makes a new texture on every call and ignores the format, unlike Unity, which reuses
		/// textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public void DiscardContents()
		{
		}
	}

	public sealed class AudioClip : Object
	{
		internal float fLength_ = 1f;

		internal AudioClip()
		{
		}

		// Seconds (a placeholder clip lasts 1 s).
		public float length
		{
			get { return fLength_; }
		}
	}

	public sealed class Font : Object
	{
		internal Font()
		{
		}

		// A placeholder font has no glyphs in its texture.
		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			info = new CharacterInfo();
			return false;
		}
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> pShaders_ = new Dictionary<string, Shader>();

		internal Shader()
		{
		}

		/// <summary>
		/// Any name gives a shader here, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader pShader;
			if (!pShaders_.TryGetValue(name, out pShader) || !pShader)
			{
				pShader = new Shader();
				pShader.sName_ = name;
				pShaders_[name] = pShader;
			}
			return pShader;
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, object> pProperties_ = new Dictionary<string, object>();

		internal Material()
		{
		}

		public Material(Material source)
		{
			sName_ = source.sName_;
			shader = source.shader;
			pProperties_ = new Dictionary<string, object>(source.pProperties_);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return GetValue("_Color", Color.white); }
			set { pProperties_["_Color"] = value; }
		}

		public Texture mainTexture
		{
			get { return GetValue<Texture>("_MainTex", null); }
			set { pProperties_["_MainTex"] = value; }
		}

		public void SetColor(string propertyName, Color color)
		{
			pProperties_[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			pProperties_[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			pProperties_[propertyName] = texture;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			pProperties_[propertyName] = vector;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			pProperties_[propertyName + "_Offset"] = offset;
		}

		public void SetTextureScale(string propertyName, Vector2 scale)
		{
			pProperties_[propertyName + "_Scale"] = scale;
		}

		T GetValue<T>(string sKey, T pDefault)
		{
			object pValue;
			return pProperties_.TryGetValue(sKey, out pValue) && pValue is T ? (T)pValue : pDefault;
		}

		internal override Object CloneAsset()
		{
			Material pCopy = new Material(this);
			pCopy.sName_ = sName_ + "(Clone)";
			return pCopy;
		}
	}

	// Never loaded here (WWW.assetBundle is null).
	public sealed class AssetBundle : Object
	{
		internal AssetBundle()
		{
		}

		public bool Contains(string name)
		{
			return false;
		}

		public Object Load(string name, Type type)
		{
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
