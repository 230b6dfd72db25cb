/*
 * Scales OnGUI-style layouts from a 640×1136 reference to the real screen, supplies localized
 * strings and rich-text color tags, filters forbidden words, and hands out GUI textures and fonts
 * from catalogs built from XML. Awake fixes the language keys first. It then loads the system text
 * table, the comma-separated forbidden list and the texture/font resource list, so text lookups
 * and resource requests work from the first frame. The static layout helpers read the shared scale
 * factors fX_, fY_ and fR_, which Update refreshes every frame, and the anchor table vAnchors_,
 * which is built once in Awake. World text arrives later through loadText, and setLanguage
 * re-reads both XML tables before raising OnLanguageChanged. Each getTexture or getFont call is
 * meant to be paired with a release call carrying the same reference tag, so the history list
 * stays balanced and each catalog entry sees matching load and release calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Globalization;

public class GUIManager : MonoBehaviour
{
	/// 최상위 클래스.
	/// 폰 화면 크기 : 640 * 1136.
	/// 보트 화면 크기 : 1280 * 800.
	/// P : percent 단위

	// 속성

#region ===========  전역 변수  ===========
	/// <summary>
	/// GUI매니저 인스턴스
	/// </summary>
	public static GUIManager shared = null;
	/// <summary>
	/// Anchor 별 좌표
	/// </summary>
	public Vector2[] vAnchor_;
	/// <summary>
	/// 화면 크기 정보
	/// </summary>
	public static float fW_ = Screen.width;
	public static float fH_ = Screen.height;
	/// <summary>
	/// Horizontal and vertical scale against the 640×1136 reference. On a 1280×1704 screen fX_ is 2
	/// and fY_ is 1.5, and fR_ takes the smaller value, 1.5, so uniformly scaled elements fit both
	/// axes. These initializers read the screen when the class is first used, and updateScreenInfo
	/// overwrites them every frame.
	/// </summary>
	public static float fX_ = Screen.width / 640f;
	public static float fY_ = Screen.height / 1136f;
	public static float fR_ = Mathf.Min(fX_, fY_);
	/// <summary>
	/// 언어 설정 상태
	/// </summary>
	public static Language iLanguage_;
	/// <summary>
	/// Name of the XML attribute that holds the current language's string; it equals the Language
	/// enum name, e.g. "eCN". sDefaultKey_ names the attribute read when a text node lacks the
	/// current one.
	/// </summary>
	public static string sLanKey_;
	public static string sDefaultKey_;
	public static Color cInactive_;
	/// <summary>
	/// 언어 데이터 XML
	/// </summary>
	XmlDocument pTextRoot_;
	/// <summary>
	/// Both documents are kept after loading so updateText can re-read them with a new language
	/// key. pTextRoot_ is only assigned by loadText.
	/// </summary>
	XmlDocument pSystemTextRoot_;
	/// <summary>
	/// World text from loadText and system text from systemText.xml. GetText checks pTextDic_
	/// first, so for a key present in both tables the world-text value is returned.
	/// </summary>
	public static Dictionary<string, string> pTextDic_ = new Dictionary<string, string>();
	public static Dictionary<string, string> pSystemTextDic_ = new Dictionary<string, string>();
	/// <summary>
	/// Per-language tip pools that SetTip picks from; sTip_ keeps the last pick and is what GetTip
	/// returns.
	/// </summary>
	public static List<string> pTipsKR_ = new List<string>();
	public static List<string> pTipsEN_ = new List<string>();
	public static List<string> pTipsJP_ = new List<string>();
	public static List<string> pTipsCN_ = new List<string>();
	public static string sTip_ = string.Empty;
	/// <summary>
	/// Entries from the data/forbidden text asset, each used as a case-insensitive regular
	/// expression by ContainsForbidden and ChangeForbiddenWord.
	/// </summary>
	public static List<string> pForbidden_ = new List<string>();
	
	/// <summary>
	/// Opening rich-text color tags for item grades, each closed by cEnd. The s-prefixed strings
	/// below hold the same hex colors without the tag wrapper, for callers that build their own
	/// tags.
	/// </summary>
	public static string cAdvanced = "<color=#07ad12ff>";
	public static string cRare = "<color=#0c74feff>";
	public static string cLegendary = "<color=#a838dcff>";

	public static string sAdvanced = "07ad12ff";
	public static string sRare = "0c74feff";
	public static string sLegendary = "a838dcff";
	
	/// <summary>
	/// Opening color tags for fish grades and general text colors; like the item tags they need
	/// cEnd after the colored text.
	/// </summary>
	public static string cNormalFish = "<color=#ffffffff>";
	public static string cHardFish = "<color=#21ab31ff>";
	public static string cSemiBossFish = "<color=#0875ffff>";
	public static string cBossFish = "<color=#7905bfff>";
	public static string cRareFish = "<color=#d9622aff>";
	public static string cEventFish = "<color=#ffc700ff>";
	public static string cBrown = "<color=#462c2fff>";
	public static string cBlack = "<color=#202020ff>";
	public static string cWhite = "<color=#ffffffff>";
	public static string cCyan = "<color=#019fdaff>";
	public static string cRed = "<color=#ff0000ff>";
	public static string cSemiBlack = "<color=#505050ff>";
	public static string cGold = "<color=#ffd92a>";
	public static string cCash = "<color=#4bc636ff>";
	public static string cSky_ = "<color=#2078f1ff>";
	public static string cEnd = "</color>";

	public static string sNormalFish = "ffffffff";
	public static string sHardFish = "21ab31ff";
	public static string sSemiBossFish = "0875ffff";
	public static string sBossFish = "7905bfff";
	public static string sRareFish = "d9622aff";
	public static string sEventFish = "ffc700ff";
	public static Color cCashColor_ = Color.green;
	public static Color cGoldColor_ = Color.yellow;
	/// <summary>
	/// Named by their 0–255 RGB components, divided by 255 because Unity Color channels range from
	/// 0 to 1.
	/// </summary>
	public static Color c815534_ = new Color(81f/255f, 55f/255f, 34f/255f, 255f/255f);
	public static Color c606060_ = new Color(60f/255f, 60f/255f, 60f/255f, 255f/255f);
	public static Color c2372836_ = new Color(237f/255f, 28f/255f, 36f/255f, 255f/255f);
	public static Color c52124164_ = new Color(52f/255f, 124f/255f, 164f/255f, 255f/255f);
	public static Color cGrayShadow_ = new Color(0.2f, 0.2f, 0.2f, 1f);
	public static Color cDisabledBtn_ = new Color(1f, 1f, 1f, 0.7f);
	public static Color cDarkDisabledBtn_ = new Color(0.5f, 0.5f, 0.5f, 0.7f);
	public static Color cVeryDarkDisabledBtn_ = new Color(0.2f, 0.2f, 0.2f, 0.7f);
	public static string cGreater = "<color=#ffd92a>";
	public static string cEqual = "<color=#ffd92a>";
	public static string cLower = "<color=#de1010>";

	/// <summary>
	/// Grade-to-tag tables filled in Awake by initFishGradeColor and initItemGradeColor. The B and
	/// W variants map the same grade to different tags; for example a normal item gets white in
	/// cItemGradeB and near-black in cItemGradeW.
	/// </summary>
	public static Dictionary<FishGrade, string> cFishGradeB = new Dictionary<FishGrade, string>();
	public static Dictionary<FishGrade, string> cFishGradeW = new Dictionary<FishGrade, string>();
	public static Dictionary<ItemGrade, string> cItemGradeB = new Dictionary<ItemGrade, string>();
	public static Dictionary<ItemGrade, string> cItemGradeW = new Dictionary<ItemGrade, string>();

	// 로컬 노티피케이션
	public static string sLocalNotificationHPFull_ = string.Empty;
	/// <summary>
	/// Copied out of the text tables whenever loadSystemText or loadText meets the matching key, so
	/// they can be read without a dictionary lookup.
	/// </summary>
	public static string sLocalNotificationRankingReset_ = string.Empty;
	public static string sLocalNotificationCompetitionStart_ = string.Empty;

	/// <summary>
	/// 언어변경 대리자.
	/// </summary>
	public delegate void LanguageChangeDelegate();

	/// <summary>
	/// 언어설정이 변경되면발생하는이벤트.
	/// </summary>
	public static event LanguageChangeDelegate OnLanguageChanged;

	/// <summary>
	/// Resource catalogs keyed by ID from guiResourceList.xml. getTexture and getFont hand out the
	/// loaded assets, while the release methods find entries by the asset's name, so each asset
	/// name has to equal its catalog key.
	/// </summary>
	public Dictionary<string, UITexture> pUITextures_ = new Dictionary<string, UITexture>();
	public Dictionary<string, UIFont> pUIFonts_ = new Dictionary<string, UIFont>();

	public Texture2D pCashTex_;
	/// <summary>
	/// Anchor origins in pixels used by GetRectA, GetRectAResize, MoveRect, GetX and GetY.
	/// SetAnchorPositions fills it once in Awake, and updateScreenInfo does not refresh it; that
	/// method writes only the vAnchor_ array.
	/// </summary>
	private static Dictionary<Anchor, Vector2> vAnchors_ = new Dictionary<Anchor, Vector2>();
#endregion

#region ======================  초기화 및 해제  ======================
	/// <summary>
	/// 초기화.
	/// </summary>
	private void Awake()
	{
		// Keeps one instance across scene loads. A later copy destroys its own GameObject and
		// returns before any initialization, so the tables are loaded only once.
		if (shared == null)
		{
			shared = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
			return;
		}

        // Subscribing here gives OnLanguageChanged a handler before setLanguage can raise it.
        OnLanguageChanged += languageChanged;
        // Both branches leave iLanguage_ at eCN with "eKR" as the fallback attribute key; only the
        // branch without a saved value writes the preference. These keys must be set before
        // loadSystemText, which picks attributes by them.
        if(PlayerPrefs.HasKey("language") == true)
        {
			iLanguage_ = Language.eKR;
			iLanguage_ = Language.eCN;
			sLanKey_ = iLanguage_.ToString();
			sDefaultKey_ = "eKR";
        }
        else
        {
			iLanguage_ = Language.eKR;
			iLanguage_ = Language.eCN;
			sLanKey_ = iLanguage_.ToString();
			sDefaultKey_ = "eKR";
            PlayerPrefs.SetInt("language", (int)iLanguage_);
        }
		
		// SetAnchorPositions reads fW_ and fH_, which at this point still hold the values captured
		// when the class was initialized.
		SetAnchorPositions();
		loadSystemText();
		loadForbidden();
		loadResourceLists();

		UIScene.LoadCommonUI();
		initCommonUI();

		initFishGradeColor();
		initItemGradeColor();

		cInactive_ = new Color(1f, 1f, 1f, 0.5f);

		initTruncateExceptStrings();

		// Nine slots indexed by casting the corner and edge anchors to int, so those anchors must
		// map to 0–8. The array is allocated before updateScreenInfo because that method writes
		// into it.
		vAnchor_ = new Vector2[9];
		updateScreenInfo();
	}

	public List<string> pExceptTruncateStrings_ = new List<string>();
	void initTruncateExceptStrings()
	{
		// Cleared first so a repeated call does not add duplicate entries.
		pExceptTruncateStrings_.Clear();
		pExceptTruncateStrings_.Add("</color>");
		pExceptTruncateStrings_.Add("<color=#07ad12ff>");
	}

	void initCommonUI()
	{
		// Shared icons are loaded by Resources path into ContentData; Resources.Load returns null
		// when a path is missing.
		ContentData.pDot_ = (Texture2D)Resources.Load("UI/bbs/bul_dot", typeof(Texture2D));
		ContentData.pCashIcon_ = (Texture2D)Resources.Load("UI/shop/ic_money_s", typeof(Texture2D));
		ContentData.pGoldIcon_ = (Texture2D)Resources.Load("UI/shop/ic_coin_s", typeof(Texture2D));
	}

	void initFishGradeColor()
	{
		// Each table is cleared before adding because Dictionary.Add throws on a duplicate key.
		cFishGradeB.Clear();
		cFishGradeB.Add(FishGrade.eNormal, cNormalFish);
		cFishGradeB.Add(FishGrade.eHard, cHardFish);
		cFishGradeB.Add(FishGrade.eSemiBoss, cSemiBossFish);
		cFishGradeB.Add(FishGrade.eBoss, cBossFish);
		cFishGradeB.Add(FishGrade.eRare, cRareFish);
		cFishGradeB.Add(FishGrade.eEvent, cEventFish);

		// This table holds five grades and has no eEvent entry, unlike cFishGradeB, so indexing it
		// with FishGrade.eEvent throws KeyNotFoundException.
		cFishGradeW.Clear();
		cFishGradeW.Add(FishGrade.eNormal, cBlack);
		cFishGradeW.Add(FishGrade.eHard, cAdvanced);
		cFishGradeW.Add(FishGrade.eSemiBoss, cRare);
		cFishGradeW.Add(FishGrade.eBoss, cBossFish);
		cFishGradeW.Add(FishGrade.eRare, cRareFish);
	}

	void initItemGradeColor()
	{
		cItemGradeB.Clear();
		cItemGradeB.Add(ItemGrade.eNormal, cWhite);
		cItemGradeB.Add(ItemGrade.eAdvanced, cAdvanced);
		cItemGradeB.Add(ItemGrade.eRare, cRare);
		cItemGradeB.Add(ItemGrade.eLegendary, cLegendary);
		
		cItemGradeW.Clear();
		cItemGradeW.Add(ItemGrade.eNormal, cBlack);
		cItemGradeW.Add(ItemGrade.eAdvanced, cAdvanced);
		cItemGradeW.Add(ItemGrade.eRare, cRare);
		cItemGradeW.Add(ItemGrade.eLegendary, cLegendary);
	}

	/// <summary>
	/// Reads two hex digits per channel, with no leading '#'. "ff8000" gives (1, 0.502, 0) with
	/// alpha 1, and "ff800080" also sets alpha to 128/255 ≈ 0.502. Any other length returns white,
	/// and non-hex characters make int.Parse throw.
	/// </summary>
	public static Color ColorFromHex(string sColor)
	{
		if(sColor.Length == 6)
		{
			return new Color(
				int.Parse(sColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f,
				int.Parse(sColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f,
				int.Parse(sColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f);
		}
		else if(sColor.Length == 8)
		{
			return new Color(
				int.Parse(sColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f,
				int.Parse(sColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f,
				int.Parse(sColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f,
				int.Parse(sColor.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) / 255f);
		}
		return Color.white;
	}

	/// <summary>
	/// 시작
	/// </summary>
	private void Start()
	{
        GarbageData.AllocGarbageList(ref pGs);
		// Caps Time.deltaTime at 0.1 seconds so a long frame hitch does not produce one huge time
		// step.
		Time.maximumDeltaTime = 0.1f;
	}

	/// <summary>
	/// 네이티브 클리어
	/// </summary>
	public static void ClearManager()
	{
		// Forwards to the instance only when one exists. clearManager has an empty body, so the
		// call has no effect.
		if (shared != null)
			shared.clearManager();
	}
	private void clearManager()
	{
	}
#endregion

#region ======================  시스템  ======================
	/// <summary>
	/// 화면 크기 정보 업데이트.
	/// </summary>
	public void updateScreenInfo()
	{
		// Runs every frame from Update, so the static layout helpers follow resolution or
		// orientation changes.
		fW_ = Screen.width;
		fH_ = Screen.height;
		fX_ = fW_ / 640f;
		fY_ = fH_ / 1136f;
		fR_ = Mathf.Min(fX_, fY_);

		// Anchors are pixel positions with y growing downward, matching the GUI coordinate system:
		// the top row has y = 0 and the bottom row has y = Screen.height.
		vAnchor_[(int)Anchor.eUL].x = 0f;
		vAnchor_[(int)Anchor.eUL].y = 0f;

		vAnchor_[(int)Anchor.eUC].x = Screen.width / 2;
		vAnchor_[(int)Anchor.eUC].y = 0f;

		vAnchor_[(int)Anchor.eUR].x = Screen.width;
		vAnchor_[(int)Anchor.eUR].y = 0f;

		vAnchor_[(int)Anchor.eML].x = 0f;
		vAnchor_[(int)Anchor.eML].y = Screen.height / 2;

		vAnchor_[(int)Anchor.eMC].x = Screen.width / 2;
		vAnchor_[(int)Anchor.eMC].y = Screen.height / 2;

		vAnchor_[(int)Anchor.eMR].x = Screen.width;
		vAnchor_[(int)Anchor.eMR].y = Screen.height / 2;

		vAnchor_[(int)Anchor.eLL].x = 0f;
		vAnchor_[(int)Anchor.eLL].y = Screen.height;

		vAnchor_[(int)Anchor.eLC].x = Screen.width / 2;
		vAnchor_[(int)Anchor.eLC].y = Screen.height;

		vAnchor_[(int)Anchor.eLR].x = Screen.width;
		vAnchor_[(int)Anchor.eLR].y = Screen.height;
	}
	void Update()
	{
		updateScreenInfo();
	}

	/// <summary>
	/// 히스토리 로그 출력  ( 디버그 겸. )
	/// </summary>
	public void logHistory()
	{
		// Each listed entry is a get call not yet removed by a matching release while bHistory_
		// was on, so whatever remains shows assets that still have outstanding loads.
		Log.Print("LOG HISTORY  =========================");
		foreach(ResourceHistory pHistory in pResourceHistories_)
		{
			Log.Print(pHistory.ToString());
		}
		Log.Print("=========================  LOG HISTORY");
    }

#endregion

    /// <summary>
    /// ResourceHistory entries are added by getTexture and getFont and removed by removeHistory.
    /// bHistory_ switches recording off; toggling it between a get and its release leaves entries
    /// behind or produces "no history" logs.
    /// </summary>
    public ArrayList pResourceHistories_ = new ArrayList();
    List<GarbageData> pGs = new List<GarbageData>();
    public bool bHistory_ = true;

#region ======================  텍스트  ======================
	/// <summary>
	/// 텍스트, 폰트 설정. System text 테이블.
	/// </summary>
	void loadSystemText()
	{
		// Expected layout: J9CPMW_TEXT > language > one element per group > text nodes that carry
		// an id attribute plus one attribute per language name. If a node has neither the current
		// nor the default language attribute, reading Value throws.
		pSystemTextRoot_ = XMLManager.LoadData("data", "systemText.xml");
		XmlNode pLans = pSystemTextRoot_["J9CPMW_TEXT"]["language"];

		pSystemTextDic_.Clear();
		string sKey = string.Empty;
		string sText = string.Empty;
		foreach(XmlNode pLan in pLans)
		{
			foreach(XmlNode pText in pLan)
			{
				sKey = pText.Attributes["id"].Value;
				// A repeated id is logged and overwritten, so the last occurrence in the file
				// wins.
				if(pSystemTextDic_.ContainsKey(sKey) == true)
				{
					Log.Print("text key error : " + sKey);
					if(pText.Attributes[sLanKey_] != null)
						pSystemTextDic_[sKey] = pText.Attributes[sLanKey_].Value;
					else
						pSystemTextDic_[sKey] = pText.Attributes[sDefaultKey_].Value;
				}
				else
				{
					if(pText.Attributes[sLanKey_] != null)
						sText = pText.Attributes[sLanKey_].Value;
					else
						sText = pText.Attributes[sDefaultKey_].Value;

                    pSystemTextDic_.Add(sKey, sText);

					// The three notification texts are also copied into static fields so they can
					// be read without a lookup.
					if(sKey == "text_localnotification_hpfull")
					{
						sLocalNotificationHPFull_ = sText;
					}
					else if(sKey == "text_localnotification_rankingreset")
					{
						sLocalNotificationRankingReset_ = sText;
					}
					else if(sKey == "text_localnotification_competitionstart")
					{
						sLocalNotificationCompetitionStart_ = sText;
					}
                }
			}
		}
	}

	/// 금지단어

	/// <summary>
	/// 금지단어 로딩
	/// </summary>
	void loadForbidden()
	{
		pForbidden_.Clear();
		// Entries are split on commas only, so spaces or line breaks around the commas stay part
		// of each pattern.
		TextAsset pText = Resources.Load<TextAsset>("data/forbidden");
		string [] pTexts = pText.text.Split(',');
		pForbidden_.AddRange(pTexts);
	}

	/// <summary>
	/// 금지단어 포함여부 검사
	/// </summary>
	public static bool ContainsForbidden(string sStr)
	{
		if(string.IsNullOrEmpty(sStr))
			return false;

		foreach(string forbidden in pForbidden_)
		{
			// Each entry is a regular expression, so characters such as '.' or '*' in the file act
			// as pattern syntax. Matching ignores case.
			if(Regex.IsMatch(sStr, forbidden, RegexOptions.IgnoreCase) == true)
				return true;
		}
		return false;
	}

	/// <summary>
	/// 금지단어를 치환
	/// </summary>
	public static string ChangeForbiddenWord(string sStr)
	{
		if(string.IsNullOrEmpty(sStr))
			return string.Empty;

		foreach(string forbidden in pForbidden_)
		{
			if(Regex.IsMatch(sStr, forbidden, RegexOptions.IgnoreCase) == true)
			{
				// The mask length follows the pattern's length, not the matched text's: the
				// pattern "bad" turns "BAD" into "***". Patterns run one after another on the
				// already-masked string, so later patterns see the asterisks left by earlier ones.
				string rep = string.Empty;
				for(int x = 0; x < forbidden.Length; x++)
				{
					rep += "*";
				}

				sStr = Regex.Replace(sStr, forbidden, rep, RegexOptions.IgnoreCase);
			}
		}

		return sStr;
	}

	/// World text 테이블
	/// <summary>
	/// 텍스트, 폰트 설정
	/// </summary>
	public void loadText(XmlDocument pDoc)
	{
		// Receives the world text document and keeps it so updateText can re-read it after a
		// language change. Duplicate ids follow the same last-wins rule as loadSystemText.
		pTextRoot_ = pDoc;
		XmlNode pLans = pTextRoot_["J9CPMW_TEXT"]["language"];

		pTextDic_.Clear();
		string sKey = string.Empty;
		string sText = string.Empty;
		foreach(XmlNode pLan in pLans)
		{
			foreach(XmlNode pText in pLan)
			{
				sKey = pText.Attributes["id"].Value;
				if(pTextDic_.ContainsKey(sKey) == true)
				{
					Log.Print("text key error : " + sKey);
					if(pText.Attributes[sLanKey_] != null)
						pTextDic_[sKey] = pText.Attributes[sLanKey_].Value;
					else
						pTextDic_[sKey] = pText.Attributes[sDefaultKey_].Value;
				}
				else
				{
					if(pText.Attributes[sLanKey_] != null)
						sText = pText.Attributes[sLanKey_].Value;
					else
						sText = pText.Attributes[sDefaultKey_].Value;
					pTextDic_.Add(sKey, sText);

					if(sKey == "text_localnotification_hpfull")
					{
						sLocalNotificationHPFull_ = sText;
					}
					else if(sKey == "text_localnotification_rankingreset")
					{
						sLocalNotificationRankingReset_ = sText;
					}
					else if(sKey == "text_localnotification_competitionstart")
					{
						sLocalNotificationCompetitionStart_ = sText;
					}
				}
			}
		}
	}

	/// <summary>
	/// 텍스트, 폰트 갱신
	/// </summary>
	public void updateText()
	{
		// Requires loadText to have run, because pTextRoot_ is only assigned there. Existing keys
		// are overwritten in place with the current language's attribute, and keys not yet present
		// are added.
		XmlNode pLans = pTextRoot_["J9CPMW_TEXT"]["language"];

		string sKey = string.Empty;
		foreach(XmlNode pLan in pLans)
		{
			foreach(XmlNode pText in pLan)
			{
				sKey = pText.Attributes["id"].Value;
				if(pTextDic_.ContainsKey(sKey) == true)
				{
					if(pText.Attributes[sLanKey_] != null)
						pTextDic_[sKey] = pText.Attributes[sLanKey_].Value;
					else
						pTextDic_[sKey] = pText.Attributes[sDefaultKey_].Value;
				}
				else
				{
					if(pText.Attributes[sLanKey_] != null)
						pTextDic_.Add(sKey, pText.Attributes[sLanKey_].Value);
					else
						pTextDic_.Add(sKey, pText.Attributes[sDefaultKey_].Value);
				}
			}
		}

		XmlNode pLans2 = pSystemTextRoot_["J9CPMW_TEXT"]["language"];
		foreach(XmlNode pLan in pLans2)
		{
			foreach(XmlNode pText in pLan)
			{
				sKey = pText.Attributes["id"].Value;
				if(pSystemTextDic_.ContainsKey(sKey) == true)
				{
					if(pText.Attributes[sLanKey_] != null)
						pSystemTextDic_[sKey] = pText.Attributes[sLanKey_].Value;
					else
						pSystemTextDic_[sKey] = pText.Attributes[sDefaultKey_].Value;
				}
				else
				{
					if(pText.Attributes[sLanKey_] != null)
						pSystemTextDic_.Add(sKey, pText.Attributes[sLanKey_].Value);
					else
						pSystemTextDic_.Add(sKey, pText.Attributes[sDefaultKey_].Value);
				}
			}
		}
	}

	/// <summary>
	/// 텍스트 존재 여부
	/// </summary>
	public static bool HaveText(string sKey)
	{
		// True if either table holds the key; it does not tell which one.
		return pSystemTextDic_.ContainsKey(sKey) || pTextDic_.ContainsKey(sKey);
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	public static string GetText(string sKey)
	{
		// Null or empty keys return an empty string. A key found in neither table comes back
		// unchanged, so an untranslated id shows on screen instead of blank text.
		if(string.IsNullOrEmpty(sKey))
			return string.Empty;
		if(pTextDic_.ContainsKey(sKey))
			return Filter(pTextDic_[sKey]);
		else if(pSystemTextDic_.ContainsKey(sKey))
			return Filter(pSystemTextDic_[sKey]);

		return sKey;
	}
	public static string Filter(string sStr)
	{
		// Expands inline markup: [@n] becomes a newline, color names become rich-text opening tags
		// and [@/c] closes them. For example, "[@red]5[@/c] left" becomes
		// "<color=#ff0000ff>5</color> left". Replacements run in this order over the whole string,
		// and unknown [@...] tokens are left as they are.
		sStr = sStr.Replace("[@n]", string.Empty + '\n');
		sStr = sStr.Replace("[@and]", "&");
		sStr = sStr.Replace("[@brown]", "<color=#462c2fff>");
		sStr = sStr.Replace("[@red]", "<color=#ff0000ff>");
		sStr = sStr.Replace("[@cyan]", "<color=#019fdaff>");
		sStr = sStr.Replace("[@sky]", "<color=#2078f1ff>");
		sStr = sStr.Replace("[@blue]", "<color=#0c74feff>");
		sStr = sStr.Replace("[@orange]", "<color=#ff6e20>");
		sStr = sStr.Replace("[@gold]", "<color=#ffde57>");
		sStr = sStr.Replace("[@cash]", "<color=#019fdaff>");
		sStr = sStr.Replace("[@green]", "<color=#0ef130ff>");
		sStr = sStr.Replace("[@black]", "<color=#505050ff>");
		sStr = sStr.Replace("[@white]", "<color=#ffffffff>");
		sStr = sStr.Replace("[@purple]", "<color=#7905bfff>");
		sStr = sStr.Replace("[@lgray]", "<color=#aaaaaaff>");
		sStr = sStr.Replace("[@dgray]", "<color=#333333ff>");
		sStr = sStr.Replace("[@yellow]", "<color=#ffdd20>");
		sStr = sStr.Replace("[@big]", "<color=#995f2f>");
		sStr = sStr.Replace("[@huge]", "<color=#0a78ff>");
		sStr = sStr.Replace("[@giant]", "<color=#ffae0d>");
		sStr = sStr.Replace("[@/c]", "</color>");
		sStr = sStr.Replace("[@q]", "\"");
		sStr = sStr.Replace("[@b]", "<b>");
		sStr = sStr.Replace("[@/b]", "</b>");
		sStr = sStr.Replace("[@i]", "<i>");
		sStr = sStr.Replace("[@/i]", "</i>");
		return sStr;
	}

	public static string GetTip()
	{
		return sTip_;
	}

	public static void SetTip()
	{
		List<string> pTips;
		// Languages without a list of their own fall back to the Korean pool.
		if(iLanguage_ == Language.eKR)
			pTips = pTipsKR_;
		else if(iLanguage_ == Language.eUS)
			pTips = pTipsEN_;
		else if(iLanguage_ == Language.eJP)
			pTips = pTipsJP_;
		else if(iLanguage_ == Language.eCN)
			pTips = pTipsCN_;
		else
			pTips = pTipsKR_;

		// With an empty pool sTip_ keeps its previous value. Random.Range with int bounds excludes
		// the maximum, so the index stays within 0 to Count−1.
		if(pTips.Count > 0)
		{
			int nIndex = UnityEngine.Random.Range(0, pTips.Count);
			sTip_ = pTips[nIndex];
		}
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	public static string GetText(string sKey, string sReplace)
	{
		// Placeholders are substituted after Filter has run inside GetText, so markup tokens
		// inside a replacement value are inserted literally and not expanded.
		string sText = GetText(sKey);
		return sText.Replace("[@0]", sReplace);
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	public static string GetText(string sKey, string sReplace1, string sReplace2)
	{
		string sText = GetText(sKey);
		sText = sText.Replace("[@0]", sReplace1);
		sText = sText.Replace("[@1]", sReplace2);
		return sText;
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	public static string GetText(string sKey, string sReplace1, string sReplace2, string sReplace3)
	{
		string sText = GetText(sKey);
		sText = sText.Replace("[@0]", sReplace1);
		sText = sText.Replace("[@1]", sReplace2);
		sText = sText.Replace("[@2]", sReplace3);
		return sText;
	}

	public static string GetText(string sKey, string sReplace1, string sReplace2, string sReplace3, string sReplace4)
	{
		string sText = GetText(sKey);
		sText = sText.Replace("[@0]", sReplace1);
		sText = sText.Replace("[@1]", sReplace2);
		sText = sText.Replace("[@2]", sReplace3);
		sText = sText.Replace("[@3]", sReplace4);
		return sText;
	}

	public static string GetText(string sKey, string[] pTexts)
	{
		return GetText(sKey, new List<string>(pTexts));
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	public static string GetText(string sKey, List<string> pTexts)
	{
		string sText = GetText(sKey);

		// Replaces [@0], [@1], … by list position. For example, the text "[@0] caught [@1]" with
		// {"You", "3 fish"} becomes "You caught 3 fish". A placeholder with no matching list
		// element stays in the text.
		for(int i = 0; i < pTexts.Count; ++i)
		{
			sText = sText.Replace("[@" + i + "]", pTexts[i]);
		}
		return sText;
	}


	/// <summary>
	/// 언어 변경
	/// </summary>
	/// <param name="iLanguage"> 언어. </param>
	public void setLanguage(Language iLanguage)
	{
		// Returning early on an unchanged language avoids rewriting the preference and re-reading
		// both tables.
		if(iLanguage_ == iLanguage)
			return;

		iLanguage_ = iLanguage;
		sLanKey_ = iLanguage_.ToString();

		// Stored as the enum's integer value under the same "language" key that Awake checks.
		PlayerPrefs.SetInt("language", (int)iLanguage_);

		updateText();
		
		// Raised after updateText so handlers see the new strings. Awake's subscription means the
		// event is not null on the instance that ran Awake.
		OnLanguageChanged();
	}

	/// <summary>
	/// 언어 변경 이벤트 핸들 함수.
	/// </summary>
	public void languageChanged()
	{
		Log.Print("language changed : " + iLanguage_.ToString());
	}
#endregion

#region ====================== ★  좌표 변환  ======================
	/// <summary>
	/// 사각형 객체
	/// </summary>
	/// <param name="fX"> x 좌표 </param>
	/// <param name="fY"> y 좌표 </param>
	/// <param name="fWidth"> 폭 </param>
	/// <param name="fHeight"> 높이 </param>
	/// <returns>Rect</returns>
	public static Rect GetRect(Rect cRect)
	{
		return GetRect(cRect.x, cRect.y, cRect.width, cRect.height);
	}
	public static Rect GetRect(float x, float y, float width, float height)
	{
		// Non-uniform scaling: x and width use fX_, y and height use fY_. On a 1280×1704 screen
		// (fX_ 2, fY_ 1.5), GetRect(10, 10, 100, 100) gives (20, 15, 200, 150).
		return new Rect(x * fX_, y * fY_, width * fX_, height * fY_);
	}

	/// <summary>
	/// 사각형 객체. (Percent 기준 좌표 계산 - 0~100)
	/// </summary>
	/// <param name="fX"> x 좌표 </param>
	/// <param name="fY"> y 좌표 </param>
	/// <param name="fWidth"> 폭 </param>
	/// <param name="fHeight"> 높이 </param>
	/// <returns>Rect</returns>
	public static Rect GetRectP(float x, float y, float width, float height)
	{
		// Arguments are percentages of the current screen size. On 1280×1704, GetRectP(50, 50, 10,
		// 10) gives (640, 852, 128, 170.4).
		return new Rect(x * fW_ * 0.01f, y * fH_ * 0.01f, width * fW_ * 0.01f, height * fH_ * 0.01f);
	}

	/// <summary>
	/// 사각형 객체.
	/// </summary>
	/// <param name="fX"> x 좌표 </param>
	/// <param name="fY"> y 좌표 </param>
	/// <param name="fWidth"> 폭 </param>
	/// <param name="fHeight"> 높이 </param>
	/// <param name="iAnchor"> Anchor </param>
	/// <returns>Rect</returns>
	public static Rect GetRectA(Rect cRect, Anchor iAnchor)
	{
		return GetRectA(cRect.x, cRect.y, cRect.width, cRect.height, iAnchor);
	}
	public static Rect GetRectA(float x, float y, float width, float height, Anchor iAnchor)
	{
		// eFull ignores the arguments and covers the whole screen, and eNone returns them
		// unchanged. Any other anchor shifts the position by that anchor's origin without scaling,
		// so x and y act as pixel offsets.
		if(iAnchor == Anchor.eFull)
		{
			return new Rect(0f, 0f, fW_, fH_);
		}
		else if(iAnchor == Anchor.eNone)
		{
			return new Rect(x, y, width, height);
		}

		Vector2 pV2 = vAnchors_[iAnchor];
		return new Rect(pV2.x + x, pV2.y + y, width, height);
	}

	/// <summary>
	/// 사각형 객체.
	/// </summary>
	/// <param name="fX"> x 좌표 </param>
	/// <param name="fY"> y 좌표 </param>
	/// <param name="fWidth"> 폭 </param>
	/// <param name="fHeight"> 높이 </param>
	/// <param name="iAnchor"> Anchor </param>
	/// <returns>Rect</returns>
	public static Rect GetRectAResize(Rect cRect, Anchor iAnchor = Anchor.eUL)
	{
		return GetRectAResize(cRect.x, cRect.y, cRect.width, cRect.height, iAnchor);
	}
	public static Rect GetRectAResize(float x, float y, float width, float height, Anchor iAnchor = Anchor.eUL)
	{
		// Offsets and size are scaled uniformly by fR_. With eLR at (1280, 1704) and fR_ 1.5,
		// GetRectAResize(-110, -60, 100, 40, eLR) gives (1115, 1614, 150, 60); negative offsets
		// keep the box inside the lower-right corner.
		Vector2 pV2 = vAnchors_[iAnchor];
		return new Rect(pV2.x + x * fR_, pV2.y + y * fR_, width * fR_, height * fR_);
	}

	public static Rect MoveRect(float x, float y, float width, float height, Anchor iAnchor, Rect cB)
	{
		Vector2 pV2 = vAnchors_[iAnchor];
		// Works like GetRectAResize, then adds cB's x and y; cB's width and height are not used.
		return new Rect(pV2.x + x * fR_ + cB.x, pV2.y + y * fR_ + cB.y, width * fR_, height * fR_);
	}

	/// <summary>
	/// Anchor 좌표 계산.
	/// </summary>
	private static void SetAnchorPositions()
	{
		// eNone and eFull get entries too, so dictionary lookups with any anchor value succeed in
		// the resize helpers, GetX and GetY.
		vAnchors_[Anchor.eUL] = GetAnchorPosition(Anchor.eUL);
		vAnchors_[Anchor.eUC] = GetAnchorPosition(Anchor.eUC);
		vAnchors_[Anchor.eUR] = GetAnchorPosition(Anchor.eUR);

		vAnchors_[Anchor.eML] = GetAnchorPosition(Anchor.eML);
		vAnchors_[Anchor.eMC] = GetAnchorPosition(Anchor.eMC);
		vAnchors_[Anchor.eMR] = GetAnchorPosition(Anchor.eMR);

		vAnchors_[Anchor.eLL] = GetAnchorPosition(Anchor.eLL);
		vAnchors_[Anchor.eLC] = GetAnchorPosition(Anchor.eLC);
		vAnchors_[Anchor.eLR] = GetAnchorPosition(Anchor.eLR);

		vAnchors_[Anchor.eNone] = GetAnchorPosition(Anchor.eNone);
		vAnchors_[Anchor.eFull] = GetAnchorPosition(Anchor.eFull);
	}

	/// <summary>
	/// Anchor 좌표.
	/// </summary>
	/// <param name="iAnchor"> Anchor </param>
	/// <returns> 좌표.</returns>
	private static Vector2 GetAnchorPosition(Anchor iAnchor)
	{
		Vector2 pV2 = Vector2.zero;
		// Depends on the Anchor enum order. Values up to eUR form the top row, values up to eMR
		// the middle row, and everything later, including eNone and eFull, the bottom row. Columns
		// are matched by name, and any anchor outside the left and center columns gets x = fW_.
		if(iAnchor <= Anchor.eUR)
		{
			pV2.y = 0f;
		}
		else if(iAnchor <= Anchor.eMR)
		{
			pV2.y = fH_ * 0.5f;
		}
		else
		{
			pV2.y = fH_;
		}

		if(iAnchor == Anchor.eUL || iAnchor == Anchor.eML || iAnchor == Anchor.eLL)
		{
			pV2.x = 0f;
		}
		else if(iAnchor == Anchor.eUC || iAnchor == Anchor.eMC || iAnchor == Anchor.eLC)
		{
			pV2.x = fW_ * 0.5f;
		}
		else
		{
			pV2.x = fW_;
		}

		return pV2;
	}

	/// <summary>
	/// 사각형 객체.
	/// </summary>
	/// <param name="fX"> x 좌표 </param>
	/// <param name="fY"> y 좌표 </param>
	/// <param name="fWidth"> 폭 </param>
	/// <param name="fHeight"> 높이 </param>
	/// <returns>Rect</returns>
	public static Rect GetRectLockRatio(float x, float y, float width, float height)
	{
		// Uses exactly the same formula as GetRect: x and width by fX_, y and height by fY_.
		return new Rect(x * fX_, y * fY_, width * fX_, height * fY_);
	}

	/// <summary>
	/// 좌표.
	/// </summary>
	/// <param name="vPos"> 좌표 </param>
	/// <returns> 좌표 </returns>
	public static Vector2 GetPosition(Vector2 vPos)
	{
		return GetPosition(vPos.x, vPos.y);
	}
	public static Vector2 GetPosition(float x, float y)
	{
		return new Vector2(x * fX_, y * fY_);
	}

	/// <summary>
	/// 폰트 크기
	/// </summary>
	/// <param name="fSize"> 폰크 크기 </param>
	/// <returns> 폰트 크기 </returns>
	public static int GetFontSize(float fSize)
	{
		// With fR_ 1.5, a size of 24 becomes 36. The cast truncates, so 25 becomes 37 (from 37.5).
		return (int)(fSize * fR_);
	}

	/// <summary>
	/// X 좌표
	/// </summary>
	/// <param name="fX"> X 좌표 </param>
	/// <returns> 좌표 </returns>
	public static float GetX(float fX, Anchor iAnchor = Anchor.eUL)
	{
		// Adds a uniformly scaled offset to the anchor's origin. GetY does the same for the
		// vertical axis.
		return (vAnchors_[iAnchor].x + fX * fR_);
	}

	/// <summary>
	/// Y 좌표
	/// </summary>
	/// <param name="fY"> Y 좌표 </param>
	/// <returns> 좌표 </returns>
	public static float GetY(float fY, Anchor iAnchor = Anchor.eUL)
	{
		return (vAnchors_[iAnchor].y + fY * fR_);
	}

	/// <summary>
	/// 오프셋 객체.
	/// </summary>
	/// <param name="left"> 왼쪽 </param>
	/// <param name="right"> 오른쪽 </param>
	/// <param name="top"> 위 </param>
	/// <param name="bottom"> 아래 </param>
	/// <returns> RectOffset </returns>
	public static RectOffset GetRectOffset(RectOffset cRectOffset)
	{
		return GetRectOffset(cRectOffset.left, cRectOffset.right, cRectOffset.top, cRectOffset.bottom);
	}
	public static RectOffset GetRectOffset(int left, int right, int top, int bottom)
	{
		// Left and right are scaled by fX_, top and bottom by fY_, matching the parameter names.
		return new RectOffset((int)(left * fX_), (int)(right * fX_), (int)(top * fY_), (int)(bottom * fY_));
	}

	/// <summary>
	/// 오프셋 객체.
	/// </summary>
	/// <param name="left"> 왼쪽 </param>
	/// <param name="right"> 오른쪽 </param>
	/// <param name="top"> 위 </param>
	/// <param name="bottom"> 아래 </param>
	/// <returns> RectOffset </returns>
	public static RectOffset GetRectOffsetA(RectOffset cRectOffset)
	{
		return GetRectOffsetA(cRectOffset.left, cRectOffset.right, cRectOffset.top, cRectOffset.bottom);
	}
	public static RectOffset GetRectOffsetA(int left, int right, int top, int bottom)
	{
		// Scales all four sides uniformly by fR_, unlike GetRectOffset; each result is truncated
		// to an int.
		return new RectOffset((int)(left * fR_), (int)(right * fR_), (int)(top * fR_), (int)(bottom * fR_));
	}

	/// <summary>
	/// 사각형 보간
	/// </summary>
	/// <param name="cStart"> 시작 사각형 </param>
	/// <param name="cDest"> 끝 사각형 </param>
	/// <param name="fT"> [0.0, 1.0] </param>
	/// <returns></returns>
	public static Rect LerpRect(Rect cStart, Rect cDest, float fT)
	{
		// fT is not clamped: 0 gives cStart, 1 gives cDest, 0.5 the midpoint, and values outside
		// [0, 1] extrapolate.
		return new Rect(cStart.x + (cDest.x - cStart.x) * fT,
						cStart.y + (cDest.y - cStart.y) * fT,
						cStart.width + (cDest.width - cStart.width) * fT,
						cStart.height + (cDest.height - cStart.height) * fT);
	}

	/// <summary>
	/// 폰트 여백
	/// </summary>
	public static RectOffset GetPadding(GUIStyle pStyle)
	{
		// Derived from the style's font size: a size of 30 gives right 3 and top 1 (1.5
		// truncated), with left and bottom 0.
		return new RectOffset(0, (int)(pStyle.fontSize * 0.1f), (int)(pStyle.fontSize * 0.05f), 0);
	}

	/// <summary>
	/// 오프셋 파싱
	/// </summary>
	public static RectOffset ParseRectOffset(string sValue)
	{
		// Null or empty text, or anything other than exactly four comma-separated parts, gives a
		// zero offset. A part that is not an integer makes int.Parse throw.
		if(string.IsNullOrEmpty(sValue))
			return new RectOffset(0, 0, 0, 0);

		string [] pValues = sValue.Split(',');
		if(pValues.Length != 4)
			return new RectOffset(0, 0, 0, 0);

		return new RectOffset(int.Parse(pValues[0]), int.Parse(pValues[1]), int.Parse(pValues[2]), int.Parse(pValues[3]));
	}

	/// <summary>
	/// 사각형 파싱
	/// </summary>
	public static Rect ParseRect(string sValue)
	{
		string [] pValues = sValue.Split(',');
		// Parsed with the invariant culture, so "1.5" reads the same on every device locale. Fewer
		// than four parts throws IndexOutOfRangeException.
		return new Rect(float.Parse(pValues[0], CultureInfo.InvariantCulture), float.Parse(pValues[1], CultureInfo.InvariantCulture), float.Parse(pValues[2], CultureInfo.InvariantCulture), float.Parse(pValues[3], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// 사각형 문자열로. 저장용.
	/// </summary>
	public static string RectToString(Rect cRect)
	{
		// Joins the four fields with commas, in the same order ParseRect reads them.
		return cRect.x.ToString() + ',' + cRect.y.ToString() + ',' + cRect.width.ToString() + ',' + cRect.height.ToString();
	}
	public static string RectOffsetToString(RectOffset cRectOffset)
	{
		return cRectOffset.left.ToString() + ',' + cRectOffset.right.ToString() + ',' + cRectOffset.top.ToString() + ',' + cRectOffset.bottom.ToString();
	}

	/// <summary>
	/// 앵커 파싱
	/// </summary>
	public static Anchor ParseAnchor(string sValue)
	{
		// Compares against each enum name from eUL up to eFull. An unrecognized string, including
		// null, falls back to eUL.
		for(Anchor iAnchor = Anchor.eUL; iAnchor <= Anchor.eFull; ++iAnchor)
		{
			if(sValue == iAnchor.ToString())
			{
				return iAnchor;
			}
		}
		return Anchor.eUL;
	}

	/// <summary>
	/// 정렬 파싱
	/// </summary>
	public static TextAnchor ParseAlignment(string sValue)
	{
		// Two-letter codes give the row (u, m, l) and then the column (l, c, r). Unknown codes
		// fall back to MiddleCenter, and AlignmentToString produces the same codes.
		if(sValue == "mc")
			return TextAnchor.MiddleCenter;
		else if(sValue == "ml")
			return TextAnchor.MiddleLeft;
		else if(sValue == "mr")
			return TextAnchor.MiddleRight;
		else if(sValue == "lc")
			return TextAnchor.LowerCenter;
		else if(sValue == "ll")
			return TextAnchor.LowerLeft;
		else if(sValue == "lr")
			return TextAnchor.LowerRight;
		else if(sValue == "uc")
			return TextAnchor.UpperCenter;
		else if(sValue == "ul")
			return TextAnchor.UpperLeft;
		else if(sValue == "ur")
			return TextAnchor.UpperRight;
		return TextAnchor.MiddleCenter;
	}

	/// <summary>
	/// 정렬 문자열로. 저장용.
	/// </summary>
	/// <param name="iAnchor"></param>
	/// <returns></returns>
	public static string AlignmentToString(TextAnchor iAnchor)
	{
		if(iAnchor == TextAnchor.MiddleCenter)
			return "mc";
		else if(iAnchor == TextAnchor.MiddleLeft)
			return "ml";
		else if(iAnchor == TextAnchor.MiddleRight)
			return "mr";
		else if(iAnchor == TextAnchor.LowerCenter)
			return "lc";
		else if(iAnchor == TextAnchor.LowerLeft)
			return "ll";
		else if(iAnchor == TextAnchor.LowerRight)
			return "lr";
		else if(iAnchor == TextAnchor.UpperCenter)
			return "uc";
		else if(iAnchor == TextAnchor.UpperLeft)
			return "ul";
		else if(iAnchor == TextAnchor.UpperRight)
			return "ur";
		return "mc";
	}

	/// <summary>
	/// 색 파싱
	/// </summary>
	/// <param name="sValue"></param>
	/// <returns></returns>
	public static Color ParseColor(string sColors)
	{
		string [] pColors = sColors.Split(',');
		// Components are 0–255 numbers, e.g. "255,128,0" gives (1, 0.502, 0, 1) and a fourth part
		// sets alpha. Fewer than three parts throws IndexOutOfRangeException.
		if(pColors.Length == 4)
		{
			return new Color(float.Parse(pColors[0], CultureInfo.InvariantCulture) / 255f, float.Parse(pColors[1], CultureInfo.InvariantCulture) / 255f, float.Parse(pColors[2], CultureInfo.InvariantCulture) / 255f, float.Parse(pColors[3], CultureInfo.InvariantCulture) / 255f);
		}
		return new Color(float.Parse(pColors[0], CultureInfo.InvariantCulture) / 255f, float.Parse(pColors[1], CultureInfo.InvariantCulture) / 255f, float.Parse(pColors[2], CultureInfo.InvariantCulture) / 255f, 1f);
	}

	/// <summary>
	/// 벡터3 파싱
	/// </summary>
	public static Vector3 ParseV3(string sVector3)
	{
		string [] pValues = sVector3.Split(',');
		// Uses float.Parse with the current culture, unlike ParseRect and ParseColor, which pass
		// the invariant culture.
		return new Vector3(float.Parse(pValues[0]), float.Parse(pValues[1]), float.Parse(pValues[2]));
	}

	/// <summary>
	/// 벡터2 파싱
	/// </summary>
	public static Vector3 ParseV2(string sVector2)
	{
		string [] pValues = sVector2.Split(',');
		// The Vector2 is returned through the implicit conversion to Vector3, so z is 0.
		return new Vector2(float.Parse(pValues[0]), float.Parse(pValues[1]));
	}

	/// <summary>
	/// 벡터 문자열로. 저장용.
	/// </summary>
	public static string V3ToString(Vector3 vV3)
	{
		// Each component is written with three decimals, e.g. (1, 0.5, 2) becomes
		// "1.000,0.500,2.000".
		return vV3.x.ToString("0.000") + ',' + vV3.y.ToString("0.000") + ',' + vV3.z.ToString("0.000");
	}

	/// <summary>
	/// 색 문자열로. 저장용.
	/// </summary>
	/// <param name="cColor"></param>
	/// <returns></returns>
	public static string ColorToString(Color cColor)
	{
		// Writes 0–255 values in the format ParseColor reads: (1, 0.5, 0, 1) becomes
		// "255,128,0,255", because the "0" format rounds 127.5 up.
		return (cColor.r * 255f).ToString("0") + ',' + (cColor.g * 255f).ToString("0") + ',' + (cColor.b * 255f).ToString("0") + ',' + (cColor.a * 255f).ToString("0");
	}

	public static bool IsNullString(string sStr)
	{
		// The literal "none" counts as empty, along with null and "".
		return (sStr == null || sStr == string.Empty || sStr == "none");
	}
#endregion

#region ====================== ★  GUI Resource  여기서부터  ======================
	/// <summary>
	/// 텍스쳐 존재 여부
	/// </summary>
	/// <param name="sID"></param>
	public static bool HaveTexture(string sID)
	{
		return shared.haveTexture(sID);
	}
	public bool haveTexture(string sID)
	{
		if(string.IsNullOrEmpty(sID))
			return false;

		string sLoad;
		// Language-specific textures use a _us, _jp or _cn suffix. If the suffixed key is missing,
		// the base ID still counts as present.
		if(iLanguage_ == Language.eUS)
			sLoad = sID + "_us";
		else if(iLanguage_ == Language.eJP)
			sLoad = sID + "_jp";
		else if(iLanguage_ == Language.eCN)
			sLoad = sID + "_cn";
		else
			sLoad = sID;

		// 요런류는 언어별 파일 없을 경우 기본 리소스 줌.
		if(pUITextures_.ContainsKey(sLoad))
			return true;
		if(pUITextures_.ContainsKey(sID))
			return true;

		return false;
	}
	
	/// <summary>
	/// 텍스쳐
	/// </summary>
	/// <param name="sID"> 이름 </param>
	public static Texture2D GetTexture(string sID, string sRef = "")
	{
		return shared.getTexture(sID, sRef);
	}
	
	/// <summary>
	/// 텍스쳐
	/// </summary>
	/// <param name="sID"> 이름 </param>
	public static void ReleaseTexture(ref Texture2D pTex, string sRef)
	{
		shared.releaseTexture(ref pTex, sRef);
	}
	/// <summary>
	/// 스타일
	/// </summary>
	public static void ReleaseGUIStyle(ref GUIStyle pStyle, string sRef)
	{
		shared.releaseGUIStyle(ref pStyle, sRef);
	}
	
	/// <summary>
	/// 텍스쳐
	/// </summary>
	/// <param name="sID"> 이름 </param>
	public Texture2D getTexture(string sID, string sRef)
	{
		if(string.IsNullOrEmpty(sID))
			return null;

		// 언어에 따른 텍스쳐 처리.
		string sLoad;
		if(iLanguage_ == Language.eUS)
			sLoad = sID + "_us";
		else if(iLanguage_ == Language.eJP)
			sLoad = sID + "_jp";
		else if(iLanguage_ == Language.eCN)
			sLoad = sID + "_cn";
		else
			sLoad = sID;

		// 요런류는 언어별 파일 없을 경우 기본 리소스 줌.
		if(pUITextures_.ContainsKey(sLoad))
		{
			// History records the key actually used, suffixed or base, together with sRef.
			// releaseTexture later removes by the texture's name, so the two pair up only when the
			// asset name equals that key.
			if(bHistory_)
				pResourceHistories_.Add(new ResourceHistory(sLoad, sRef));

			UITexture pUITexture = pUITextures_[sLoad];
			// load() is called on every request, and all callers share the same UITexture.
			pUITexture.load();
			return pUITexture.texture;
		}
		else if(pUITextures_.ContainsKey(sID))
		{
			if(bHistory_)
				pResourceHistories_.Add(new ResourceHistory(sID, sRef));

			UITexture pUITexture = pUITextures_[sID];
			pUITexture.load();
			return pUITexture.texture;
		}

		// An unknown ID is logged with the caller's tag and yields null, so callers must handle a
		// missing texture.
		Log.Print("no texture(load) : " + sID + "(" + sRef + ")");
		return null;
	}

	/// <summary>
	/// 텍스쳐
	/// </summary>
	/// <param name="sID"> 이름 </param>
	public void releaseTexture(ref Texture2D pTex, string sRef)
	{
		// The entry is looked up by the asset's name, not by an ID passed in. The caller's
		// reference is nulled through ref so the released texture cannot be reused through it.
		if(pTex == null)
			return;

		// Resource textures_ 폴더에 있는 파일 이름으로 관리함.
		string sLoad = pTex.name;

		// 요런류는 언어별 파일 없을 경우 기본 리소스 줌.
		if(pUITextures_.ContainsKey(sLoad))
		{
			if(bHistory_)
				removeHistory(sLoad, sRef);

			pTex = null;

			UITexture pUITexture = pUITextures_[sLoad];
			pUITexture.release();
		}
		else
		{
			Log.Print("no texture(release) : " + sLoad + "(" + sRef + ")");
		}
	}

	/// <summary>
	/// 스타일
	/// </summary>
	public void releaseGUIStyle(ref GUIStyle pStyle, string sRef)
	{
		// 배경
		if(pStyle != null && pStyle.normal.background != null)
		{
			// Resource textures_ 폴더에 있는 파일 이름으로 관리함.
			string sLoad = pStyle.normal.background.name;

			// The normal background, active background and font are each handled independently:
			// nulled on the style, then released. Other style states are left untouched, and the
			// caller's style reference is nulled at the end.
			if(pUITextures_.ContainsKey(sLoad))
			{
				if(bHistory_)
					removeHistory(sLoad, sRef);

				pStyle.normal.background = null;

				UITexture pUITexture = pUITextures_[sLoad];
				pUITexture.release();
			}
			else
			{
				Log.Print("no guistyle(release) : " + sLoad + "(" + sRef + ")");
			}
		}
		if(pStyle != null && pStyle.active.background != null)
		{
			// Resource textures_ 폴더에 있는 파일 이름으로 관리함.
			string sLoad = pStyle.active.background.name;

			if(pUITextures_.ContainsKey(sLoad))
			{
				if(bHistory_)
					removeHistory(sLoad, sRef);

				pStyle.active.background = null;

				UITexture pUITexture = pUITextures_[sLoad];
				pUITexture.release();
			}
			else
			{
				Log.Print("no guistyle(release) : " + sLoad + "(" + sRef + ")");
			}
		}
		// 폰트
		if(pStyle != null && pStyle.font != null)
		{
			// Resource textures_ 폴더에 있는 파일 이름으로 관리함.
			string sLoad = pStyle.font.name;

			if(pUIFonts_.ContainsKey(sLoad))
			{
				if(bHistory_)
					removeHistory(sLoad, sRef);

				pStyle.font = null;

				UIFont pUIFont = pUIFonts_[sLoad];
				pUIFont.release();
			}
			else
			{
				Log.Print("no font(release) : " + sLoad + "(" + sRef + ")");
			}
		}

		pStyle = null;
	}

	public void reloadFonts()
	{
		// Calls reload on every catalog font, whether or not a caller currently holds it.
		foreach(UIFont pUIFont in pUIFonts_.Values)
		{
			pUIFont.reload();
		}
	}
	
	/// <summary>
	/// 폰트
	/// </summary>
	public static Font GetFont(string sID, string sRef = "")
	{
		return shared.getFont(sID, sRef);
	}

	/// <summary>
	/// 폰트
	/// </summary>
	public static void ReleaseFont(ref Font pFont, string sRef)
	{
		shared.releaseFont(ref pFont, sRef);
	}

	/// <summary>
	/// 폰트
	/// </summary>
	public Font getFont(string sID, string sRef)
	{
		if(sID == null)
			return null;

		// Requests for "Nanum" are served from the "YouYuan" entry, so history and release use
		// "YouYuan" for them.
		if(sID == "Nanum")
			sID = "YouYuan";

		if(pUIFonts_.ContainsKey(sID))
		{
			// As with textures, releaseFont later matches by the font's name, which has to equal
			// this catalog ID for the history entry to be removed.
			if(bHistory_)
				pResourceHistories_.Add(new ResourceHistory(sID, sRef));

			UIFont pUIFont = pUIFonts_[sID];
			pUIFont.load();
			return pUIFont.font;
		}

		Log.Print("no font(load) : " + sID + "(" + sRef + ")");
		return null;
	}

	/// <summary>
	/// 폰트
	/// </summary>
	public void releaseFont(ref Font pFont, string sRef)
	{
		if(pFont == null)
			return;

		// Resource fonts_ 폴더에 있는 파일 이름으로 관리함.
		string sLoad = pFont.name;

		// The caller's reference is nulled before the release, mirroring releaseTexture.
		if(pUIFonts_.ContainsKey(sLoad))
		{
			if(bHistory_)
				removeHistory(sLoad, sRef);

			pFont = null;

			UIFont pUIFont = pUIFonts_[sLoad];
			pUIFont.release();
		}
		else
		{
			Log.Print("no font(release) : " + sLoad + "(" + sRef + ")");
		}
	}

    public void removeHistory(string sID, string sRef)
    {
        ResourceHistory pHistory = null;
        // Removes only the first entry that matches both ID and tag. Each get adds one entry, so
        // two gets with the same tag need two releases to clear them.
        foreach(ResourceHistory each in pResourceHistories_)
        {
            if(each.sID_ == sID && each.sRef_ == sRef)
            {
                pHistory = each;
                break;
            }
        }
        if(pHistory == null)
        {
            Log.Print("no history(release) : " + sID + "(" + sRef + ")");
        }
        else
        {
            pResourceHistories_.Remove(pHistory);
        }
    }
    
	/// <summary>
	/// 리소스 정보파일 로드
	/// </summary>
	public void loadResourceLists()
	{
		XmlDocument pDoc = XMLManager.LoadData("data", "guiResourceList.xml");
		
		// 텍스쳐
		XmlNode pTextures = pDoc["J9GUI"]["textures"];
		// Duplicate IDs are logged and skipped, so the first entry in guiResourceList.xml wins.
		foreach(XmlNode pTexture in pTextures)
		{
			UITexture pUITexture = new UITexture(pTexture);
			if(pUITextures_.ContainsKey(pUITexture.sID_))
			{
				Log.Print("already exist key : " + pUITexture.sID_);
				continue;
			}
			pUITextures_.Add(pUITexture.sID_, pUITexture);
		}

		// 폰트
		XmlNode pFonts = pDoc["J9GUI"]["fonts"];
		foreach(XmlNode pFont in pFonts)
		{
			UIFont pUIFont = new UIFont(pFont);
			if(pUIFonts_.ContainsKey(pUIFont.sID_))
			{
				Log.Print("already exist key : " + pUIFont.sID_);
				continue;
			}
			pUIFonts_.Add(pUIFont.sID_, pUIFont);
		}
	}

	/// <summary>
	/// 리소스 정보 수정
	/// </summary>
	public void updateResourceLists(XmlDocument pDoc)
	{
		Log.Print("updateResourceList");
		XmlNode pTextures = pDoc["J9GUI"]["textures"];
		string sID;
		foreach(XmlNode pTexture in pTextures)
		{
			// Known IDs only get their path replaced, keeping the existing object and anything it
			// has loaded. Unknown IDs are added as new entries.
			sID = pTexture.Attributes["id"].Value;
			if(pUITextures_.ContainsKey(sID))
			{
				pUITextures_[sID].sPath_ = pTexture.Attributes["path"].Value;
			}
			else
			{
				UITexture pUITexture = new UITexture(pTexture);
				pUITextures_.Add(pUITexture.sID_, pUITexture);
			}
		}

		XmlNode pFonts = pDoc["J9GUI"]["fonts"];
		foreach(XmlNode pFont in pFonts)
		{
			sID = pFont.Attributes["id"].Value;
			if(pUIFonts_.ContainsKey(sID))
			{
				pUIFonts_[sID].sPath_ = pFont.Attributes["path"].Value;
			}
			else
			{
				UIFont pUIFont = new UIFont(pFont);
				pUIFonts_.Add(pUIFont.sID_, pUIFont);
			}
		}
	}
#endregion

#region ====================== ★  GUI 그림 그리기  ======================
	/// <summary>
	/// 숫자 그림 그리기
	/// </summary>
	/// <param name="cRect"> 외각 </param>
	/// <param name="iAlign"> 정렬 </param>
	/// <param name="iNumber"> 숫자 </param>
	/// <param name="pTex"> 텍스쳐 </param>
	/// <param name="vSize"> 원본 텍스쳐 크기 </param>
	public static void DrawDecimal(Rect cRect, TextAlignment iAlign, int iNumber, Texture2D pTex, Vector2 vSize, float fOffset = 0f)
	{
		// 길이
		int nLen = iNumber.ToString().Length;
		// 숫자 분리
		int nTemp = iNumber;
		// Digits are split by repeated division by 10, filling the array from the right: 305 gives
		// [3, 0, 5].
		int[] nValues = new int[nLen];
		for(int i = nValues.Length - 1; i >= 0; --i)
		{
			nValues[i] = nTemp % 10;
			nTemp /= 10;
		}

		Rect cCell = cRect;
		// Cell width keeps the glyph's aspect ratio: a glyph size of (20, 30) drawn at height 60
		// gives width 40.
		cCell.width = vSize.x * cCell.height / vSize.y;

		// 각 숫자 텍스쳐간의 간격
		Rect cTexCoord = new Rect(0, 0, vSize.x / pTex.width, 1f);
		// The offset is scaled like the rest of the layout. Each following cell starts fOffset
		// earlier, so neighbouring digits overlap.
		fOffset *= fR_;

		if(iAlign == TextAlignment.Center)
		{
			// Three digits of width 40 with offset 4 span (40−4)·3 + 4 = 112. Center places that
			// span at cRect.x + (cRect.width − 112)/2, Right pushes it to the right edge, and Left
			// keeps cRect.x.
			float fW = (cCell.width - fOffset) * nLen + fOffset;
			cCell.x = cRect.x + (cRect.width - fW) * 0.5f;
		}
		else if(iAlign == TextAlignment.Right)
		{
			float fW = (cCell.width - fOffset) * nLen + fOffset;
			cCell.x = cRect.x + cRect.width - fW;
		}

		for(int n = 0; n < nValues.Length; ++n)
		{
			cTexCoord.x = cTexCoord.width * nValues[n];
			GUI.DrawTextureWithTexCoords(cCell, pTex, cTexCoord);
			cCell.x += cCell.width - fOffset;
		}
	}

	/// <summary>
	/// 숫자 그림 그리기
	/// </summary>
	/// <param name="cRect"> 외각 </param>
	/// <param name="iAlign"> 정렬 </param>
	/// <param name="iNumber"> 숫자 </param>
	/// <param name="pTex"> 텍스쳐 </param>
	/// <param name="vOriginalTexSize"> 원본 텍스쳐 크기 </param>
	/// <param name="vSize"> 원본 텍스쳐 숫자 크기 </param>
	/// <param name="vPostfixSize"> 원본 텍스쳐 postfix 크기 </param>
	public static void DrawDecimalPostfix(Rect cRect, TextAlignment iAlign, int iNumber, Texture2D pTex, Vector2 vOriginalTexSize, Vector2 vSize, Vector2 vPostfixSize, float fOffset = 0f)
	{
		// 길이
		int nLen = iNumber.ToString().Length;
		// 숫자 분리
		int nTemp = iNumber;
		int[] nValues = new int[nLen];
		for(int i = nValues.Length - 1; i >= 0; --i)
		{
			nValues[i] = nTemp % 10;
			nTemp /= 10;
		}

		Rect cCell = cRect;
		cCell.width = vSize.x * cCell.height / vSize.y;

		// 각 숫자 텍스쳐간의 간격
		Rect cTexCoord = new Rect(0, 0, vSize.x / vOriginalTexSize.x, 1f);
		fOffset *= fR_;
		// The postfix glyph is scaled to the same cell height as the digits, with its own aspect
		// ratio.
		float fPW = vPostfixSize.x * cCell.height / vPostfixSize.y;

		if(iAlign == TextAlignment.Center)
		{
			// The total counts each digit with its overlap, then adds the postfix width in place
			// of the single trailing offset used by DrawDecimal.
			float fW = (cCell.width - fOffset) * nLen + fPW;
			cCell.x = cRect.x + (cRect.width - fW) * 0.5f;
		}
		else if(iAlign == TextAlignment.Right)
		{
			float fW = (cCell.width - fOffset) * nLen + fPW;
			cCell.x = cRect.x + cRect.width - fW;
		}

		for(int n = 0; n < nValues.Length; ++n)
		{
			cTexCoord.x = cTexCoord.width * nValues[n];
			GUI.DrawTextureWithTexCoords(cCell, pTex, cTexCoord);
			cCell.x += cCell.width - fOffset;
		}

		// Undoes the last overlap so the postfix starts right after the final digit. Its UV starts
		// at slot 10 of the digit width, directly after 0–9, and spans its own width.
		cCell.x += fOffset;
		cCell.width = fPW;
		cTexCoord.x = cTexCoord.width * 10;
		cTexCoord.width = vPostfixSize.x / vOriginalTexSize.x;
		GUI.DrawTextureWithTexCoords(cCell, pTex, cTexCoord);
	}

	/// <summary>
	/// 게이지 그림 그리기
	/// </summary>
	/// <param name="cRect"> 외각 </param>
	/// <param name="vRatio"> 비율 </param>
	/// <param name="pTex"> 텍스쳐 </param>
	public static void DrawGauge(Rect cRect, Vector3 vRatio, float fBarWidth, Texture2D pTex)
	{
		// vRatio holds three texel widths of the source texture: left cap x, middle slice y and
		// right cap z. The caps are drawn at their scaled width, while the middle slice is
		// stretched to fBarWidth·fR_, so changing fBarWidth changes only the middle. For a
		// 30-texel texture with vRatio (10, 10, 10), the UV spans are 0–1/3, 1/3–2/3 and 2/3–1.
		Rect cTexCoord = new Rect(0f, 0f, vRatio.x / pTex.width, 1f);

		cRect.width = vRatio.x * fR_;
		GUI.DrawTextureWithTexCoords(cRect, pTex, cTexCoord);
		cRect.x += cRect.width;

		cRect.width = fBarWidth * fR_;
		cTexCoord.x += cTexCoord.width;
		cTexCoord.width = vRatio.y / pTex.width;
		GUI.DrawTextureWithTexCoords(cRect, pTex, cTexCoord);
		cRect.x += cRect.width;

		cRect.width = vRatio.z * fR_;
		cTexCoord.x += cTexCoord.width;
		cTexCoord.width = vRatio.z / pTex.width;
		GUI.DrawTextureWithTexCoords(cRect, pTex, cTexCoord);
	}
#endregion
}
