// Stand-in for the Unity engine: WWW and WWWForm (real HTTP through HttpClient; file:// URLs read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> pFields_ = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			pFields_.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	public sealed class WWW : IDisposable
	{
		static HttpClient pClient_ = new HttpClient();

		string sUrl_;
		Task pTask_;
		CancellationTokenSource pCancel_ = new CancellationTokenSource();
		byte[] pBytes_;
		string sError_;
		Texture2D pTexture_;

		// GET.
		public WWW(string url) : this(url, (WWWForm)null)
		{
		}

		// POST with the form's fields.
		public WWW(string url, WWWForm form)
		{
			sUrl_ = url;
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string sPath = new Uri(url).LocalPath;
				try
				{
					pBytes_ = File.ReadAllBytes(sPath);
				}
				catch (Exception e)
				{
					sError_ = "Couldn't open file " + sPath + ": " + e.Message;
				}
				pTask_ = Task.CompletedTask;
				return;
			}
			HttpRequestMessage pRequest = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null)
			{
				pRequest.Content = new FormUrlEncodedContent(form.pFields_);
			}
			pTask_ = Send(pRequest);
		}

		async Task Send(HttpRequestMessage pRequest)
		{
			try
			{
				using (HttpResponseMessage pResponse = await pClient_.SendAsync(pRequest, pCancel_.Token).ConfigureAwait(false))
				{
					byte[] pBytes = await pResponse.Content.ReadAsByteArrayAsync(pCancel_.Token).ConfigureAwait(false);
					if (!pResponse.IsSuccessStatusCode)
					{
						sError_ = (int)pResponse.StatusCode + " " + pResponse.ReasonPhrase;
					}
					pBytes_ = pBytes;
				}
			}
			catch (Exception e)
			{
				sError_ = e.Message;
			}
		}

		public string url
		{
			get { return sUrl_; }
		}

		public bool isDone
		{
			get { return pTask_.IsCompleted; }
		}

		// 1 once done (the stand-in does not track partial downloads).
		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		// Null on success.
		public string error
		{
			get { return isDone ? sError_ : null; }
		}

		public byte[] bytes
		{
			get { return isDone && pBytes_ != null ? pBytes_ : new byte[0]; }
		}

		public string text
		{
			get { return TextAsset.DecodeText(bytes); }
		}

		// A blank texture with the downloaded image's size.
		public Texture2D texture
		{
			get
			{
				if (pTexture_ == null)
				{
					pTexture_ = new Texture2D(8, 8);
					pTexture_.sName_ = sUrl_;
					pTexture_.LoadImage(bytes);
				}
				return pTexture_;
			}
		}

		/// <summary>
		/// Always null in this stub, whatever was downloaded, unlike Unity, where this property
		/// gives an AssetBundle loaded from the downloaded data.
		/// </summary>
		public AssetBundle assetBundle
		{
			get { return null; }
		}

		public void Dispose()
		{
			pCancel_.Cancel();
		}
	}
}
