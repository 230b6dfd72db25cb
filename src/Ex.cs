/*
 * Static helpers shared across the game. They cover depth-first transform search and recursive
 * activation or layer changes, null checks on content and person data, and rect offset, anchor and
 * interpolation math. They also truncate strings by byte count or pixel width, strip rich-text
 * tags, make seeded random numbers and show an Android quit dialog. The two random methods share
 * iSeed_ and update it on every call.
 */
using System.Text;
using System;
using UnityEngine;

public class Ex : MonoBehaviour {

    /// <summary>
    /// Shared seed. Each random call replaces it with the current millisecond, or increments it
    /// when the millisecond is unchanged, so calls within the same millisecond still get different
    /// seeds.
    /// </summary>
    private static int iSeed_ = 820912;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Java class handle, recreated on every ExitAlert call outside the editor.
    /// </summary>
    private static AndroidJavaClass pAndroidIndicator_;

    /// <summary>
    /// Depth-first, pre-order search that checks pRoot itself first. Returns the first transform
    /// whose name matches, or null.
    /// </summary>
    public static Transform FindTransform(Transform pRoot, string sName) {
        if (pRoot.name == sName) {
            return pRoot;
        }
        foreach (Transform pChild in pRoot) {
            Transform pTest = FindTransform(pChild, sName);
            if (pTest != null) {
                return pTest;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as FindTransform, but pRoot itself is never matched, only its descendants.
    /// </summary>
    public static Transform FindChild(Transform pRoot, string sName) {
        foreach (Transform pChild in pRoot) {
            Transform pTest = FindTransform(pChild, sName);
            if (pTest != null) {
                return pTest;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the flag on pRoot and then on every descendant, parent before children.
    /// </summary>
    public static void SetActiveReculsively(Transform pRoot, bool bActive) {
        pRoot.gameObject.SetActive(bActive);

        foreach (Transform pChild in pRoot) {
            SetActiveReculsively(pChild, bActive);
        }
    }

    /// <summary>
    /// True when the content, its data, or the data's own isNull check says it is empty.
    /// </summary>
    public static bool IsContentNull(Content pContent) {
        return pContent == null || pContent.data == null || pContent.data.isNull();
    }

    public static bool IsDataNull(ContentData pContentData) {
        return pContentData == null || pContentData.isNull();
    }

    /// <summary>
    /// A person with a null or empty member ID counts as null.
    /// </summary>
    public static bool IsPersonNull(PersonData pPersonData) {
        return pPersonData == null || string.IsNullOrEmpty(pPersonData.sMemberID_);
    }

    /// <summary>
    /// Rounds to one decimal place. Example: 2.46 → 24.6 → 25 → 2.5.
    /// </summary>
    public static float RoundF1(float fNum) {
        return (float)Mathf.Round(fNum * 10) / 10;
    }

    public static void SetLayerReculsively(GameObject pG, int iLayer) {
        pG.layer = iLayer;

		foreach (Transform child in pG.transform)
		        {
			SetLayerReculsively(child.gameObject, iLayer);
		}
	}

    /// <summary>
    /// Does nothing in the editor. Otherwise it loads four localized strings and passes them to the
    /// static Java method closeAndroid.
    /// </summary>
    public static void ExitAlert() {
        if (PluginManager.bEDITOR_) {
            return;
        }
        pAndroidIndicator_ = new AndroidJavaClass("com.Elranor.Alert.AlertActivity");

        string strQuit = GUIManager.GetText("text_quit_program");
        string strLanguage = GUIManager.GetText(GUIManager.sLanKey_);
        string strOK = GUIManager.GetText("text_quit_ok");
        string strCancel = GUIManager.GetText("text_quit_cancel");
        
        // A quit text that still contains "text" is replaced by a fixed English prompt.
        if (strQuit.Contains("text")) {
            strQuit = "Quit Fish Hunt Mobile?";
        }

        pAndroidIndicator_.CallStatic("closeAndroid", strQuit, strLanguage, strOK, strCancel);
    }

    /// <summary>
    /// Cuts str by byte positions in the euc-kr encoding. A byte of 128 or more is treated as the
    /// first of a two-byte character, so the cut never splits one. nStart and nLen are first
    /// clamped to the byte length. Example: "a가b" is 4 bytes; nStart 0, nLen 3 gives "a가".
    /// </summary>
    public static string SubStringB(string str, int nLen, int nStart = 0) { 

           // BútÀú ¼öÁ¤.
           if (str == null || str == String.Empty) {
               return String.Empty;
            }
           try {
                   System.Text.Encoding UTF8 = System.Text.Encoding.GetEncoding("euc-kr");
                   byte[] myBytes = UTF8.GetBytes(str);
                    int nTotalByteLength = myBytes.Length; // Àü¹®ÀÚ¿­ÀÇ ÀüÃ¼ byte.

                    //////////////////////////////////////////////////////////////////

                    // ¹®Á¦Á¡ # 1. nStartÀÇ ÀÎÀ§ÀûÀÎ ¿¡·¯ ÆÇº°.
                    if (nStart < 0) {
                        nStart = 0;
                    }
                    // ¹®Á¦Á¡ # 2. nStart°¡ Àü¹®ÀÚ¿­ÀÇ byte ±æÀÌº¸´Ù Å©´Ù? 
                    else if (nStart > nTotalByteLength) {
                        nStart = nTotalByteLength;
                    }

                    if (nLen < 0) {
                        nLen = 0;
                    }
                    // ¹æ¹ý # 2. nLen + nStart°¡ Àü¹®ÀÚ¿­ÀÇ byte ±æÀÌº¸´Ù Å©´Ù?
                    else if (nLen > nTotalByteLength - nStart) {
                        nLen = nTotalByteLength - nStart;
                    }

                    //////////////////////////////////////////////////////////////////

                    // ¹æ¹ý # 3.
                    if (nStart < nTotalByteLength) {
                        int nStartPos = 0; // ÀÚ¸¥ ·¹ÀÎ ½ÃÀÛ À§Ä¡.
                        
                        // Steps over whole characters until reaching nStart. If nStart falls
                        // inside a two-byte character, the start moves past it and nLen shrinks by
                        // one. Example: "a가b" with nStart 2 starts at "b".
                        if (nStart >= 1) {
                            while (true) {
                                if (myBytes[nStartPos] >= 128) {
                                    nStartPos++;
                                }
                                nStartPos++;
                                    
                                if (nStartPos >= nStart) {
                                    if (nStartPos > nStart) {
                                        nLen--;
                                    }
                                    break;
                                }
                            }
                        }

                        // GetString()¿¡ ¸Å°³º¯¼ö·Î ³Ñ¾î°¥ ½ÇÁ¦ ±æÀÌ.
                        int nRealLength = 0;

                        // ±æÀÌ != Æ÷ÀÎÅÍÀÇ ¾Æ±¸¸ÕÅÊ¶«¿¡ i, for(i++)¸¦ ¹æ¹ýµé.
                        int i = 0;
                        // Counts bytes of whole characters. A two-byte character that would cross
                        // nLen pushes i one past nLen.
                        for (; i < nLen; i++) {
                            if (myBytes[nStartPos + i] >= 128) {
                                i++;
                            }
                        }

                        // Drops that overrunning two-byte character. Example: "a가b" with nLen 2
                        // ends with i = 3, so the length is 1 and the result is "a".
                        nRealLength = (i <= nLen) ? i : i - 2;

                        ///////////////////////////////////////////////////////////////////////////////////

                        // ¹æ¹ý # 4. GetString()¿¡ ¸Å°³º¯¼ö·Î ³Ñ¾î°¥ ½ÇÁ¦ ±æÀÌ
                        if (nRealLength >= 1) {
                            return UTF8.GetString(myBytes, nStartPos, nRealLength);
                        }
                    }
            }
            catch(Exception exc) {
                exc.ToString();
            }

            return String.Empty;
        }

    /// <summary>
    /// ¹®ÀÚ¿­ÀÇ ¹ÙÀÌÆ® ¸¸Å­ ÀÚ¸£±â.
    /// </summary>
    public static string GetByteSizeOfString(string sVal, int iByteLength) {
        string strTmp = string.Empty;
        string strRet = string.Empty;
        int iCount = 0;

        int n = sVal.Length;
        for (int i = 0; i < n; i++) {
            string ch = sVal.Substring(i, 1);
            strTmp += ch;
            iCount += Mathf.Min(Encoding.UTF8.GetByteCount(ch), 2); // 3¹ÙÀÌÆ® »ç¸é...

            if (iCount > iByteLength) {
                strRet = strTmp.Substring(0, strTmp.Length - 1) + "..";
                break;

            } else {
                strRet = strTmp;
            }
        }

        return strRet;
    }

    /// <summary>
    /// Component-wise interpolation including alpha. Mathf.Lerp clamps fT to 0–1.
    /// </summary>
    public static Color LerpColor(Color cA, Color cB, float fT) {
        Color cRet = new Color(Mathf.Lerp(cA.r, cB.r, fT), Mathf.Lerp(cA.g, cB.g, fT), Mathf.Lerp(cA.b, cB.b, fT), Mathf.Lerp(cA.a, cB.a, fT));

        return cRet;
    }

    /// <summary>
    /// Moves each field by its difference times fDeltaTime, or snaps it when the difference is
    /// under 1. Repeated calls ease toward cEnd. Example: x from 0 to 100 with 0.1 gives 10.
    /// </summary>
    public static Rect TransRect(Rect cStart, Rect cEnd, float fDeltaTime) {
        if (cStart == cEnd) {
            return cEnd;
        }

        float fDiffX = cEnd.x - cStart.x;
        float fDiffY = cEnd.y - cStart.y;
        float fDiffW = cEnd.width - cStart.width;
        float fDiffH = cEnd.height - cStart.height;

        Rect cRet = new Rect(cStart.x + (Mathf.Abs(fDiffX) < 1 ? fDiffX : fDiffX * fDeltaTime), cStart.y + (Mathf.Abs(fDiffY) < 1 ? fDiffY : fDiffY * fDeltaTime), cStart.width + (Mathf.Abs(fDiffW) < 1 ? fDiffW : fDiffW * fDeltaTime), cStart.height + (Mathf.Abs(fDiffH) < 1 ? fDiffH : fDiffH * fDeltaTime));

        return cRet;
    }

    public static Rect AddRect(Rect cA, Rect cB) {
        // Sums all four fields, so size grows as well.
        Rect cRet = new Rect(cA.x + cB.x, cA.y + cB.y, cA.width + cB.width, cA.height + cB.height);

        return cRet;
    }

    /// <summary>
    /// Offsets position only. cA's size is kept, and cB's size is ignored.
    /// </summary>
    public static Rect MoveRect(Rect cA, Rect cB) {
        Rect cRet = new Rect(cA.x + cB.x, cA.y + cB.y, cA.width, cA.height);

        return cRet;
    }

    public static Rect MoveRect(Rect cA, Vector2 vB) {
        Rect cRet = new Rect(cA.x + vB.x, cA.y + vB.y, cA.width, cA.height);

        return cRet;
    }

    /// <summary>
    /// Á¤·Ä½ÃÅ²´Ù.
    /// Ù¾ÃÏÑÙÆ¼.
    /// 
    /// e.g. UL = (0, 0), UC = (width / 2, 0)
    /// </summary>
    public static Rect MoveRect(Rect cA, Rect cB, Anchor iAnchor) {
        Rect cRet;
        switch (iAnchor) {
            case Anchor.eUL: // íã í©í¼¢Ã
                cRet = new Rect(cA.x + cB.x, cA.y + cB.y, cA.width, cA.height);
                break;
            case Anchor.eUC:
                cRet = new Rect(cA.x + cB.width * 0.5f + cB.x, cA.y + cB.y, cA.width, cA.height);
                break;
            case Anchor.eUR:
                cRet = new Rect(cA.x + cB.width + cB.x, cA.y + cB.y, cA.width, cA.height);
                break;
            case Anchor.eML:
                cRet = new Rect(cA.x + cB.x, cA.y + cB.y + cB.height * 0.5f, cA.width, cA.height);
                break;
            case Anchor.eMC:
                cRet = new Rect(cA.x + cB.width * 0.5f + cB.x, cA.y + cB.y + cB.height * 0.5f, cA.width, cA.height);
                break;
            case Anchor.eMR:
                cRet = new Rect(cA.x + cB.width + cB.x, cA.y + cB.y + cB.height * 0.5f, cA.width, cA.height);
                break;
            case Anchor.eLL:
                cRet = new Rect(cA.x + cB.x, cA.y + cB.y + cB.height, cA.width, cA.height);
                break;
            case Anchor.eLC:
                cRet = new Rect(cA.x + cB.width * 0.5f + cB.x, cA.y + cB.y + cB.height, cA.width, cA.height);
                break;
            case Anchor.eLR:
                cRet = new Rect(cA.x + cB.width + cB.x, cA.y + cB.y + cB.height, cA.width, cA.height);
                break;
            default:
                cRet = new Rect(cA.x + cB.x, cA.y + cB.y, cA.width, cA.height);
                break;
        }

        return cRet;
    }

    /// <summary>
    /// Unclamped: fTime beyond 0–1 extrapolates past the endpoints.
    /// </summary>
    public static Rect LerpRect(Rect cStart, Rect cEnd, float fTime) {
        cStart.x = cStart.x + (cEnd.x - cStart.x) * fTime;
        cStart.y = cStart.y + (cEnd.y - cStart.y) * fTime;
        cStart.width = cStart.width + (cEnd.width - cStart.width) * fTime;
        cStart.height = cStart.height + (cEnd.height - cStart.height) * fTime;

        return cStart;
    }

    /// <summary>
    /// Seeds a fresh System.Random from iSeed_ and returns a value from 99999 up to but not
    /// including 9999999.
    /// </summary>
    public static int GetRandomForXOR() {
        int iNow = System.DateTime.Now.Millisecond;
        if (iSeed_ != iNow) {
            iSeed_ = iNow;
        } else {
            iSeed_++;
        }


        System.Random pRnd = new System.Random(iSeed_);

        return pRnd.Next(99999, 9999999);
    }

    public static int GetRandomForGarbage() {
        int iNow = System.DateTime.Now.Millisecond;
        if (iSeed_ != iNow) {
            iSeed_ = iNow;
        } else {
            iSeed_++;
        }

        System.Random pRnd = new System.Random(iSeed_);

        // The range is -9999999 up to but not including 9999999.
        return pRnd.Next(-9999999, 9999999);
    }

    /// <summary>
    /// fWidthº¸´Ù ÀÛ¾ÆÁú¶§±îÁö Ã³¸®.
    /// </summary>
    public static string TruncateStringByWidth(string sStr, GUIStyle pStyle, float fWidth) {

        string sRet = sStr;

        for (int i = sStr.Length; i >= 0; i--) {
            string sNew = sStr.Substring(0, i);
            GUIContent pContent = new GUIContent(sNew);
            if (pStyle.CalcSize(pContent).x <= fWidth) {
                sRet = sNew;
                break;
            }
        }

        return sRet;
    }

	public static string TruncateNickNameByWidth(string sStr, GUIStyle pStyle, float fWidth) {
        string sRet = sStr;

		// Reserves 0.75 × fontSize for the "..." that is appended when the name gets cut.
		fWidth -= pStyle.fontSize * 0.75f;
		
		for (int i = sStr.Length; i >= 0; i--) {
            string sNew = sStr.Substring(0, i);
            GUIContent pContent = new GUIContent(sNew);
            if (pStyle.CalcSize(pContent).x <= fWidth) {
                sRet = sNew;
                break;
            }
        }

		if (sStr.Length > sRet.Length) {
			sRet += "...";
		}

        return sRet;
    }

   public static string TruncateNickNameLong(string sStr, GUIStyle pStyle) {
        string sRet = sStr;

		// The allowed width is ten font sizes minus the ellipsis reserve. Example: font size 20
		// gives 200 − 15 = 185.
		float fWidth = pStyle.fontSize * 10 - pStyle.fontSize * 0.75f;
		
		for (int i = sStr.Length; i >= 0; i--) {
            string sNew = sStr.Substring(0, i);
            GUIContent pContent = new GUIContent(sNew);
            if (pStyle.CalcSize(pContent).x <= fWidth) {
                sRet = sNew;
                break;
            }
        }

		if (sStr.Length > sRet.Length) {
			sRet += "...";
		}

        return sRet;
    }
	
	   public static string TruncateNickNameShort(string sStr, GUIStyle pStyle) {
        string sRet = sStr;

		// Same as the long version, but the width multiplier comes from
		// PlayerManager.shared.fCountS_.
		float fWidth = pStyle.fontSize * PlayerManager.shared.fCountS_ - pStyle.fontSize * 0.75f;
		
		for (int i = sStr.Length; i >= 0; i--) {
            string sNew = sStr.Substring(0, i);
            GUIContent pContent = new GUIContent(sNew);
            if (pStyle.CalcSize(pContent).x <= fWidth) {
                sRet = sNew;
                break;
            }
        }

		if (sStr.Length > sRet.Length) {
			sRet += "...";
		}

        return sRet;
    }

    /// <summary>
	/// <forward> Çü½Ä.
	/// </summary>
	/// <returns>The rich.</returns>
	/// <param name="sText">String text.</param>
    public static string StripRich(string sText) {
        if (string.IsNullOrEmpty(sText)) return string.Empty;
        bool inside = false;
        string result = string.Empty;
        int i = 0;
        char c;

        for (i = 0; i < sText.Length; i++) {
            c = sText[i];

            if (inside) {
                if (c == '>'){
                    inside = false;
                }
            } else if (c == '<') { if (!sText.Substring(i, Mathf.Min(6, sText.Length - i)).Contains("size")) {
                    inside = true;
                }

                else {
                    result += c;
                }

            } else {
                result += c;
            }
        }

        return result;
    }

	/// <summary>
	/// Doubles are cast to long before formatting to drop any fractional or exponent notation.
	/// Example: 12345678.0 becomes "12345678".
	/// </summary>
	public static string ParseMemberID(object pMemberID) {
		if (pMemberID.GetType() == typeof(double)) {
			// ON GALAXY, the Member ID is parsed as float.
			return ((long)(double)pMemberID).ToString();
		} else{
			return pMemberID.ToString();
		}
	}
	
	/// <summary>
	/// True only for an upward crossing. Example: 9 → 10 with fNum 10 is true; 10 → 11 is false.
	/// </summary>
	public static bool didJustExceed(float fPrev, float fAfter, float fNum) {
		return fPrev < fNum && fAfter >= fNum;
	}
	
	/// <summary>
	/// True when the whole-number count of fNum steps differs, in either direction. Example: fNum
	/// 100, 195 → 205 gives 1 vs 2, so true. The cast truncates toward zero, so −50 and 50 both
	/// count as 0.
	/// </summary>
	public static bool didJustExceedReculsively(float fPrev, float fAfter, float fNum) {
		return (int)(fPrev/fNum) != (int)(fAfter/fNum);
	}
}
