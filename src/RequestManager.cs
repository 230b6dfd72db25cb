/*
 * Runs the game's HTTP calls as one queue on a single persistent object. Callers enqueue a Request
 * through the add methods, and Update polls only the head's isOK each frame. A request creates its
 * WWW on its first poll as head, so calls go out and complete one at a time, in order. Each
 * Request builds its form when constructed, retries HTTP errors and timeouts, raises a warning
 * popup once retries run out, and reports success to a delegate via SendMessage. Pending photo
 * loads are pruned on a separate timer.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;

public class RequestManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake, and any later instance destroys itself. ClearManager and
	/// Request.setForm therefore always reach this first instance.
	/// </summary>
	static public RequestManager shared = null;

	static public string sJ9Url = "http://203.0.113.10/cpmw/";
	
	static public string sLogin = "loginwithpmangid.aspx?";
	static public string sKakaoLogin = "LoginWithKakao.aspx?";
	static public string sPlayer = "player.aspx?";
	static public string sItem = "item.aspx?";
	static public string sFish = "fish.aspx?";
	static public string sStat = "stats.aspx?";
	static public string sInfo = "areainfo.aspx?";
	static public string sBingo = "bingo.aspx?";
	static public string sBoasting = "boasting.aspx?";
	static public string sMail = "mailbox.aspx?";
	static public string sFriendInfo = "friendinfo.aspx?";
	static public string sAllRankInfo = "weeklyranktotal.aspx?";
	static public string sFishRankInfo = "getfishrank.aspx?";
	static public string sLuckyFish = "luckyfish.aspx?";
	static public string sAreaRankInfo = "getarearank.aspx?";
	static public string sBroadcast = "broadcast.aspx?";
	static public string sCompetition = "competition.aspx?";
	static public string sHeartBeat = "heartbeat.aspx?";
	static public string sCash = "cash.aspx?";
	static public string sUnregister = "WithdrawAccount.aspx?";
	static public string sCDN = "WebFileinfo.aspx?";
	static public string sQuest = "quest.aspx?";
	static public string sBingoQuest = "Bingo.aspx?";
	static public string sLog = "log.aspx?";
	static public string sVending = "vending.aspx?";

	static public string sJ9Key = string.Empty;

	// for 360
	static public string sPageFor360 = "PageFor360.aspx?";

	// for test
	static public bool bTest = true;

	// for record stats
	static public string sRecordStat = "RecordStat.aspx?";

	/// <summary>
	/// Chooses the Request.setForm branch: true encrypts the sJsonToken value, while false adds
	/// bJ9Test=1 instead. saveLog passes field values through DecryptAES only when this is true.
	/// </summary>
	static public bool bEncrypt_ = true;


	static float fRetryTimeWait_ = 60.0f;
	static float fTimeoutTimeWait_ = 60.0f;
	/// <summary>
	/// Seconds to wait, indexed by hour of day from 0 to 23. Both tables hold 25 entries, so every
	/// hour has one and the Length checks always pass.
	/// </summary>
	static float[] fRetryTimeWaits_ = new float[] {
		60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f,
		60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f
	};
	static float[] fTimeoutTimeWaits_ = new float[] {
		60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f,
		60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f, 60.0f
	};

	public List<Request> pRequests_;
	public int iSequence_;
	/// <summary>
	/// Set by needToQuit. Update shows the quit popup only once the queue is empty, then clears the
	/// flag so the popup appears once.
	/// </summary>
	bool bNeedToQuit_ = false;

	public Dictionary<string, ServerErrorType> pServerErrors_ 
		= new Dictionary<string, ServerErrorType>();

	List<GarbageData> pGs = new List<GarbageData>();

	void Awake()
	{
		if ( shared == null )
		{
			shared = this;
			DontDestroyOnLoad( gameObject );
		}
		else
		{
			DestroyImmediate( gameObject );
			return;
		}

		useGUILayout = false;

		pRequests_ = new List<Request>();
	}

	void Start()
	{
		GarbageData.AllocGarbageList( ref pGs );

		iSequence_ = 0;
	}

	public int getSequence()
	{
		return iSequence_++;
	}

	public string sSequenceKey_ = "RequestSequence";
	public string sRemainRequest_ = "RemainRequest";

	public static void ClearManager()
	{
		if ( shared != null )
		{
			shared.clearManager();
		}
	}

	/// <summary>
	/// Disposes each queued request's WWW, stops each pending photo load, empties both lists, and
	/// clears bRestart_ so Update polls again.
	/// </summary>
	private void clearManager()
	{
		foreach ( Request pR in pRequests_ )
		{
			pR.release();
		}
		pRequests_.Clear();

		foreach ( PersonData pPD in pPhotoRequests_ )
		{
			if ( pPD != null )
			{
				pPD.stopRequest();
			}
		}
		pPhotoRequests_.Clear();

		bRestart_ = false;
	}

	public bool bRestart_ = false;

	/// <summary>
	/// Flags the head as waiting. If it was parked after a final failure, it is resent through
	/// retry() with its send count reset; an unparked head is left to continue.
	/// </summary>
	public void redo()
	{
		if ( pRequests_.Count > 0 )
		{
			Request pRequest = pRequests_[ 0 ];
			pRequest.bNeedToWait_ = true;
			if ( pRequest.bRedoWait_ )
			{
				pRequest.retry();
			}
		}
	}

	public bool isRedoWait()
	{
		if ( pRequests_.Count > 0 )
		{
			Request pRequest = pRequests_[ 0 ];
			return pRequest.bNeedToWait_;
		}

		return false;
	}

	public bool needToWait()
	{
		return pRequests_.Count > 0 && pRequests_[ 0 ].bNeedToWait_;
	}

	/// <summary>
	/// True when the player is not fishing and either more than three requests are queued or a cash
	/// update is running.
	/// </summary>
	public bool needCover()
	{
		return ( FishingManager.shared.isFishing() == false) && 
				( pRequests_.Count > 3 || PlayerManager.shared.updatingCash );
	}

	/// <summary>
	/// Uses the hour from TimeManager's clock once it has loaded, otherwise the device clock; at
	/// 14:30 it reads fRetryTimeWaits_[14]. GetTimeoutTimeWait does the same with the timeout
	/// table, and both remember the value they return.
	/// </summary>
	static public float GetRetryTimeWait()
	{
		if ( TimeManager.shared != null && TimeManager.shared.bTimeLoaded_ )
		{
			int iHour = TimeManager.shared.getCurrDateTime().Hour;
			if ( fRetryTimeWaits_.Length > iHour )
			{
				fRetryTimeWait_ = fRetryTimeWaits_[ iHour ];
			}
		}
		else
		{
			int iHour = System.DateTime.Now.Hour;
			if ( fRetryTimeWaits_.Length > iHour )
			{
				fRetryTimeWait_ = fRetryTimeWaits_[ iHour ];
			}
		}

		return fRetryTimeWait_;
	}

	static public float GetTimeoutTimeWait()
	{
		if ( TimeManager.shared != null && TimeManager.shared.bTimeLoaded_ )
		{
			int iHour = TimeManager.shared.getCurrDateTime().Hour;
			if ( fTimeoutTimeWaits_.Length > iHour )
			{
				fTimeoutTimeWait_ = fTimeoutTimeWaits_[ iHour ];
			}
		}
		else
		{
			int iHour = System.DateTime.Now.Hour;
			if ( fTimeoutTimeWaits_.Length > iHour )
			{
				fTimeoutTimeWait_ = fTimeoutTimeWaits_[ iHour ];
			}
		}

		return fTimeoutTimeWait_;
	}

	void Update()
	{
		if ( bRestart_ )
		{
			return;
		}

		if ( pRequests_.Count > 0 )
		{
			// isOK both advances the head's state and reports completion. The head is removed only
			// when it returns true, and the next request starts when it is polled on a later
			// frame.
			if ( pRequests_[ 0 ].isOK() )
			{
				pRequests_.RemoveAt( 0 );
			}
		}
		else
		{
			if ( bNeedToQuit_ )
			{
				bNeedToQuit_ = false;
				WarningPopupScene.iState_ = WarningState.eQuit;
				SceneManager.shared.addPopupOnMainThread( SceneID.eWarningPopup, true );
			}
		}

		// About three times a second, a copy of the photo list is scanned so finished entries can
		// be removed from the real list mid-loop. The scan stops after 11 entries, so only the
		// front of a long list is checked each pass.
		fPhotoRequestCheckTimer_ += Time.deltaTime;
		if ( fPhotoRequestCheckTimer_ > 0.3333f )
		{
			fPhotoRequestCheckTimer_ = 0.0f;
			if ( pPhotoRequests_.Count > 0 )
			{
				List<PersonData> pP = new List<PersonData>( pPhotoRequests_ );
				int iCount = 0;
				foreach ( PersonData pPD in pP )
				{
					if ( pPD.didGotPhoto() == true )
					{
						pPhotoRequests_.Remove( pPD );
					}

					iCount++;
					if ( iCount > 10 )
					{
						break;
					}
				}
			}
		}

		iPhotoRequestCount = pPhotoRequests_.Count;
	}

	public void needToQuit()
	{
		bNeedToQuit_ = true;
	}

	float fPhotoRequestCheckTimer_ = 0.0f;
	public int iPhotoRequestCount = 0;

	public List<PersonData> pPhotoRequests_ = new List<PersonData>();

	public void addPhotoRequest( PersonData pPD )
	{
		if ( pPhotoRequests_.Contains( pPD ) == false )
		{
			pPhotoRequests_.Add( pPD );
		}
	}

	/// <summary>
	/// Each add method escapes the URL, appends the request at the tail and returns it. Nothing is
	/// sent until the request reaches the head and is polled.
	/// </summary>
	public Request addRequest( string sURL, Dictionary<string, string> pForm )
	{
		sURL = System.Uri.EscapeUriString( sURL );
		Request	pRequest = new Request( sURL, pForm );
		pRequests_.Add( pRequest );

		return pRequest;
	}

	public Request addImageRequest( string sURL, GameObject pDelegate, string sAction )
	{
		sURL = System.Uri.EscapeUriString( sURL );
		ImageRequest	pRequest = new ImageRequest( sURL, pDelegate, sAction );
		pRequests_.Add( pRequest );

		return pRequest;
	}

	public Request addRequest( string sURL, GameObject pDelegate, string sAction )
	{
		sURL = System.Uri.EscapeUriString( sURL );
		Request	pRequest = new Request( sURL, pDelegate, sAction );
		pRequests_.Add( pRequest );

		return pRequest;
	}

	/// <summary>
	/// On success, the delegate's sAction method receives the WWW itself, or, when pParams is
	/// given, a copy of that table with the WWW added under "WWW".
	/// </summary>
	public Request addRequest( string sURL, Dictionary<string, string> pForm, GameObject pDelegate, string sAction, Hashtable pParams = null )
	{
		sURL = System.Uri.EscapeUriString( sURL );
		Request	pRequest = new Request( sURL, pForm, pDelegate, sAction, pParams );
		pRequests_.Add( pRequest );

		return pRequest;
	}

	/// <summary>
	/// Flagged so that didRequestSuccess accepts a reply even when the server reports failure.
	/// </summary>
	public Request addLoadingRequest( string sURL, Dictionary<string, string> pForm, GameObject pDelegate, string sAction )
	{
		sURL = System.Uri.EscapeUriString( sURL );
		Request	pRequest = new Request( sURL, pForm, pDelegate, sAction );
		pRequest.bLoadingRequest_ = true;
		pRequests_.Add( pRequest );

		return pRequest;
	}

	public void logDictionary( Dictionary<string, string> pForm )
	{
		foreach( KeyValuePair< string, string > pKV in pForm )
		{
			Log.Print( pKV.Key + "=" + pKV.Value.Replace( "\"", "%22" ).Replace( " ", "%20" ) );
		}
	}

	public void updateItemResponse( WWW pRet )
	{
		Log.Print( "update : " + pRet.url + " " + pRet.text );
	}

	public void createItemResponse( WWW pRet )
	{
		Log.Print( "create : " + pRet.url + " " + pRet.text );
	}

	/// <summary>
	/// Drops the head whatever its state, so the next request can start. Does nothing on an empty
	/// queue.
	/// </summary>
	public void continueRequest()
	{
		if ( pRequests_.Count > 0 )
		{
			pRequests_.RemoveAt( 0 );
		}
	}

}

/// <summary>
/// One queued HTTP call and its retry state. bWait_ and fWait_ run a backoff countdown after an
/// HTTP error, and bRedoWait_ parks the request after a final failure until retry(). iRequestCount_
/// counts sends since creation or the last retry().
/// </summary>
[ System.Serializable ]
public class Request
{
	public string sURL_ = string.Empty;

	public WWW pWWW_ = null;
	public int iRequestCount_ = 0;
	public float fTime_ = 0.0f;
	public float fLastCheck_ = 0.0f;
	public GameObject pDelegate_ = null;
	public string pAction_ = null;
	public Dictionary<string, string> pForm_ = null;
	public Hashtable pParams_ = new Hashtable();

	protected float fWait_ = 0.0f;
	protected bool bWait_ = false;

	public bool bRedoWait_ = false;
	public bool bNeedToWait_ = false;

	public bool bLoadingRequest_ = false;

	public Request()
	{
	}

	public Request( string sURL, Dictionary<string, string> pForm )
	{
		sURL_ = sURL;
		setForm( pForm );
		iRequestCount_ = 0;
		fTime_ = 0.0f;
		pDelegate_ = null;
		pAction_ = null;
	}

	public Request( string sURL, GameObject pDelegate, string sAction )
	{
		sURL_ = sURL;
		iRequestCount_ = 0;
		fTime_ = 0.0f;
		pDelegate_ = pDelegate;
		pAction_ = sAction;
	}

	public Request( string sURL, Dictionary<string, string> pForm, GameObject pDelegate, string sAction, Hashtable pParams = null )
	{
		sURL_ = sURL;
		setForm( pForm );
		iRequestCount_ = 0;
		fTime_ = 0.0f;
		pDelegate_ = pDelegate;
		pAction_ = sAction;

		if ( pParams != null )
		{
			foreach ( DictionaryEntry pKV in pParams )
			{
				pParams_.Add( pKV.Key, pKV.Value );
			}
		}
	}

	/// <summary>
	/// Copies the caller's dictionary into pForm_ without changing the original. With encryption
	/// on, only the sJsonToken value is AES-encrypted; with it off, bJ9Test=1 is added. In both
	/// branches iSeq gets the next manager sequence unless the caller supplied one.
	/// RequestManager.shared must already exist, because getSequence is called on it.
	/// </summary>
	private void setForm( Dictionary<string, string> pForm )
	{
		if ( RequestManager.bEncrypt_ == true )
		{
			if ( pForm_ == null )
			{
				pForm_ = new Dictionary<string, string>();
			}
			pForm_.Clear();

			if ( pForm != null )
			{
				foreach ( KeyValuePair<string, string> pKV in pForm )
				{
					string sValue = pKV.Value;
					if ( pKV.Key == "sJsonToken" )
					{
						sValue = J9Crypt.EncryptAES( pKV.Value );
					}

					pForm_.Add( pKV.Key, sValue );
				}
			}
			
			if ( pForm_.ContainsKey( "iSeq" ) == false )
			{			
				pForm_.Add( "iSeq", RequestManager.shared.getSequence().ToString() );
			}
		}
		else
		{
			if ( pForm_ == null )
			{
				pForm_ = new Dictionary<string, string>();
			}
			pForm_.Clear();

			if ( pForm != null )
			{
				foreach ( KeyValuePair<string, string> pKV in pForm )
				{
					pForm_.Add( pKV.Key, pKV.Value );
				}
			}
			
			if ( pForm_.ContainsKey( "iSeq" ) == false )
			{			
				pForm_.Add( "iSeq", RequestManager.shared.getSequence().ToString() );
			}

			if ( pForm_.ContainsKey( "bJ9Test" ) == false )
			{
				pForm_.Add( "bJ9Test", "1" );
			}
		}
	}

	/// <summary>
	/// Success needs a finished download with no HTTP error. An empty body, a reply without
	/// Response, or a Response missing bResult or sReason all count as success. So does decrypted
	/// text containing "DB delete failed" or "Mails" anywhere. Otherwise bResult decides, and
	/// loading requests pass even when it is false.
	/// </summary>
	public virtual bool didRequestSuccess()
	{
		if ( pWWW_ == null )
		{
			return false;
		}

		if ( string.IsNullOrEmpty( pWWW_.error ) == false )
		{
			return false;
		}

		if ( string.IsNullOrEmpty( pWWW_.text ) == true )
		{
			return true;
		}

		string sResponse = J9Crypt.DecryptAES( pWWW_.text );
		Log.Print( sResponse );

		Hashtable pData = (Hashtable)Procurios.Public.JSON.JsonDecode( sResponse );
		if ( pData.ContainsKey( "Response" ) == false )
		{
			return true;
		}
			
		Hashtable pResponse = (Hashtable)pData[ "Response" ];
		if ( pResponse == null || pResponse.ContainsKey( "bResult" ) == false || pResponse.ContainsKey( "sReason" ) == false )
		{
			return true;
		}

		bool bResult = (bool)pResponse[ "bResult" ];

		if ( sResponse.Contains( "DB delete failed" ) == true )
		{
			return true;
		}
		
		if ( sResponse.Contains( "Mails" ) == true )
		{
			return true;
		}

		return bResult || bLoadingRequest_;
	}

	/// <summary>
	/// Prefers the HTTP error text. Otherwise it returns the decrypted reply's Response.sReason in
	/// upper case, or "unknown_error" when the body, Response or sReason is missing or empty.
	/// </summary>
	public string getErrorReason()
	{
		if ( string.IsNullOrEmpty( pWWW_.error ) == false )
		{
			return pWWW_.error;
		}

		if ( string.IsNullOrEmpty( pWWW_.text ) == true )
		{
			return "unknown_error";
		}

		Hashtable pData = (Hashtable)Procurios.Public.JSON.JsonDecode( J9Crypt.DecryptAES(pWWW_.text) );
		if ( pData.ContainsKey( "Response" ) == false )
		{
			return "unknown_error";
		}
			
		Hashtable pResponse = (Hashtable)pData[ "Response" ];
		if ( pResponse == null || pResponse.ContainsKey( "sReason" ) == false )
		{
			return "unknown_error";
		}

		string sReason = (string)pResponse[ "sReason" ];

		if ( string.IsNullOrEmpty( sReason ) == true )
		{
			return "unknown_error";
		}

		return sReason.ToUpper();
    }

    public bool isHTTPError()
    {
        return string.IsNullOrEmpty(pWWW_.error) == false;
    }

	/// <summary>
	/// Polled each frame while this request is the head, and returns true only after a success has
	/// been delivered. The steps run in order: a parked request waits for retry(), a backoff counts
	/// down, a request without a WWW sends itself, and the download is then checked at most every
	/// 0.1 seconds.
	/// </summary>
	public virtual bool isOK()
	{
		if ( bRedoWait_ == true )
		{
			return false;
		}

		if ( bWait_ == true && fWait_ > 0.0f )
		{
			fWait_ -= Time.deltaTime;
			return false;
		}

		if ( pWWW_ == null )
		{
			redo();
			return false;
		}

		fTime_ += Time.deltaTime;

		fLastCheck_ += Time.deltaTime;
		if ( fLastCheck_ < 0.1f )
		{
			return false;
		}
		fLastCheck_ = 0.0f;

		if ( pWWW_.isDone )
		{
			if ( didRequestSuccess() )
			{
				bNeedToWait_ = false;

				if ( pDelegate_ != null && pAction_ != null)
				{
					// Any earlier "WWW" entry is removed first, because Hashtable.Add throws on a
					// duplicate key.
					if ( pParams_.Count > 0 )
					{
						if ( pParams_.Contains( "WWW" ) == true )
						{
							pParams_.Remove( "WWW" );
						}
						pParams_.Add( "WWW", pWWW_ );
						pDelegate_.SendMessage( pAction_, pParams_ );
					}
					else
					{
						pDelegate_.SendMessage( pAction_, pWWW_ );
					}
				}

				return true;
			}

			string sError = getErrorReason();

            PluginManager.bOnPayment_ = false;
            PlayerManager.shared.bPurchaseIAP_ = false;
            // Only HTTP errors are retried, and only while fewer than three sends have been made.
            // A failure first starts a GetRetryTimeWait backoff. If the next check after that wait
            // still sees the failed WWW, redo() resends it. A request that fails every time is
            // therefore sent three times with two waits between, then disposed. Server-reported
            // failures go straight to disposal.
            if (isHTTPError() && iRequestCount_ < 3)
            {
                Log.Print("error === " + sURL_);
                Log.Print(sError + " redo (" + sURL_ + ")");

                // redo
                if (bWait_)
                {
                    redo();
                }
                else
                {
                    bWait_ = true;
                    fWait_ = RequestManager.GetRetryTimeWait();
                }

                return false;
            }
            else
            {
                Log.Print(sError + " dispose (" + sURL_ + ")");
				Log.Print( "UFO Info = " + sURL_ );
                // showWarning parks the request, so from here isOK returns false and the queue
                // stays blocked until retry() or ClearManager.
                showWarning(sError);
                saveLog();
                pWWW_.Dispose();

				return false;
            }
		}
		else if ( fTime_ > RequestManager.GetTimeoutTimeWait() )
		{
			if ( iRequestCount_ < 3 )
			{
				Log.Print( "timeout redo (" + sURL_ + ")" );
				redo();

				return false;
			}
			else
			{
				Log.Print( pWWW_.error + "timeout dispose (" + sURL_ + ")" );
				showWarning( "timeover" );
				saveLog();
				pWWW_.Dispose();

				return false;
			}
		}

		return false;
	}

	/// <summary>
	/// Always parks the request, but only HTTP errors and timeouts raise the retry popup. A
	/// server-reported failure stays parked without a popup from here.
	/// </summary>
	void showWarning( string sError )
	{
		bRedoWait_ = true;

		if ( isHTTPError() == true || sError.ToLower() == "timeover" )
		{
			bNeedToWait_ = false;
			WarningPopupScene.iState_ = WarningState.eRedoRequest;
			SceneManager.shared.addPopupOnMainThread( SceneID.eWarningPopup, true );
		}

		return;
	}

	/// <summary>
	/// Runs only in the macOS editor. Writes the URL, error reason and form fields to a timestamped
	/// file next to the Assets folder. When encryption is on, values other than iSeq and bJ9Test
	/// are passed through DecryptAES.
	/// </summary>
	void saveLog()
	{
		if ( Application.platform == RuntimePlatform.OSXEditor )
		{
			string sLog = "url : " + sURL_;
			string sError = getErrorReason();
			sLog += "\nerror : " + sError;

			if ( pForm_ != null && pForm_.Count > 0 )
			{
				sLog += "\ndata : ";

				int iCount = 0;
				foreach ( KeyValuePair<string, string> pKV in pForm_ )
				{
					sLog += pKV.Key + ":";
					if ( RequestManager.bEncrypt_ == true  )
					{
						if ( pKV.Key == "iSeq" || pKV.Key == "bJ9Test" )
						{
							sLog += pKV.Value;
						}
						else
						{
							sLog += J9Crypt.DecryptAES( pKV.Value );
						}
					}
					else
					{
						sLog += pKV.Value;
					}

					if ( iCount < pForm_.Count - 1 )
					{
						sLog += ",";
					}

					iCount++;
				}
			}

			StreamWriter pW = new StreamWriter( 
				System.IO.Directory.GetParent( Application.dataPath ) + "/cpmw_log_"
				+ System.DateTime.Now.ToString( "yyyyMMddhhmmss" ) + ".txt" );
			pW.WriteLine( sLog );
			pW.Flush();
			pW.Close();
		}
	}

	public virtual void retry()
	{
		iRequestCount_ = 0;
		redo();
	}

	/// <summary>
	/// Disposes any previous WWW and starts a new one: a GET when the form is empty, otherwise a
	/// POST of every field. It then counts the send and clears the timeout clock, the backoff and
	/// the parked flag.
	/// </summary>
	public virtual void redo()
	{
		if ( pWWW_ != null )
		{
			pWWW_.Dispose();
		}
		
		if ( pForm_ == null || pForm_.Count <= 0 )
		{
			pWWW_ = new WWW( sURL_ );
		}
		else
		{
			WWWForm pWWWForm = new WWWForm();

			foreach( KeyValuePair<string, string> pKV in pForm_ )
			{
				pWWWForm.AddField( pKV.Key, pKV.Value );
			}

			pWWW_ = new WWW( sURL_, pWWWForm );
		}

		iRequestCount_++;
		fTime_ = 0.0f;
		bWait_ = false;
		fWait_ = 0.0f;
		bRedoWait_ = false;
	}

	public void release()
	{
		if ( pWWW_ != null )
		{
			pWWW_.Dispose();
		}
	}
}

/// <summary>
/// An image download whose success needs only a finished WWW with no error and a texture; there is
/// no decryption or JSON parsing. It has no form, so redo() sends a GET and no iSeq is used.
/// </summary>
public class ImageRequest : Request
{
	public ImageRequest( string sURL, GameObject pDelegate, string sAction )
	{
		sURL_ = sURL;
		iRequestCount_ = 0;
		fTime_ = 0.0f;
		pDelegate_ = pDelegate;
		pAction_ = sAction;
	}

	public override bool didRequestSuccess()
	{
		if ( string.IsNullOrEmpty( pWWW_.error ) == false )
		{
			return false;
		}

		if ( pWWW_.texture == null )
		{
			return false;
		}

		return true;
	}
}
