/*
 * Defines a reel from XML (its mount flag, position and rotation) and holds the static curves that
 * turn a gear level into stats. Winding speed is interpolated from a static table, while release
 * speed and line length use rounded linear formulas. The instance getters apply these curves at
 * the base gear level. drawDataInfo compares those values with the equipped reel's. Pricing
 * follows the potion scheme, with a quest-sale rule for "reel_04".
 */
using System.Xml;
using UnityEngine;

[System.Serializable]
public class ReelData : GearData
{

    public bool bUpper_;
    public Vector3 vLocalPosition_;
    public Vector3 vLocalRotation_;

    /// <summary>
    /// Indexed by integer level; entry 0 is never read because the level is clamped to at least 1.
    /// </summary>
    public static float[] fWindingSpds_;

    public ReelData() { }

    public override void init(XmlNode pNode) {
        base.init(pNode);

        iType3_ = ContentTypeDepth3.eReel;

        bUpper_ = XMLManager.bGetAttribute(pNode, "upper", false);

        vLocalPosition_ = XMLManager.v3GetAttribute(pNode, "localposition");

        vLocalRotation_ = XMLManager.v3GetAttribute(pNode, "localrotation");
    }

    public static float GetWindingSpeed(float fLevel) {
        // Fractional levels blend linearly between neighboring entries. For example, level 2.5
        // with entries 3.0 and 3.4 gives 3.2. Levels outside the range are pinned to 1 or
        // Length-1.
        fLevel = Mathf.Clamp(fLevel, 1f, fWindingSpds_.Length - 1f);
        int iCeil = Mathf.CeilToInt(fLevel);
        int iFloor = Mathf.FloorToInt(fLevel);

        float fPercentage = fLevel - iFloor;
        return Mathf.Lerp(fWindingSpds_[iFloor ], fWindingSpds_[iCeil], fPercentage);
    }

    public float getWindingSpeed() {
        return GetWindingSpeed(getBaseGearLevel());
    }

	public static float GetReleaseSpeed(float fLevel) {
        // Rounds to one decimal place. For example, level 7 gives 7.4, and level 10 gives 8.0.
        return Mathf.Round((fLevel * 0.2f + 6f) * 10f) / 10f;
    }

    public float getReleaseSpeed() {
        return GetReleaseSpeed(getBaseGearLevel());
    }

	public static float GetMaxLineLength(float fLevel) {
        // Mathf.Round sends halves to the even integer. Level 5 gives 29.5 → 30, and level 7 gives
        // 30.5 → 30.
        return Mathf.Round(fLevel / 2 + 27);
    }

    public float getMaxLineLength() {
        return GetMaxLineLength(getBaseGearLevel());
    }

    public float getCriticalRate() {
        return fCritical_.fRealValue;
    }

    public override float drawDataInfo(GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, float fOffsetY) {

        float fM = 0f;
        float fR = 0f;
        float fW = 0f;
        float fC = 0f;

        // With no reel equipped, the comparison values stay at 0.
        if (!Ex.IsContentNull(PlayerManager.shared.pReel_)) {
            fM = PlayerManager.shared.pReel_.reelMaxLineLength.fViewValue;
            fR = PlayerManager.shared.pReel_.reelReleaseSpeed.fViewValue;
            fW = PlayerManager.shared.pReel_.reelWindingSpeed.fViewValue;
            fC = PlayerManager.shared.pReel_.criticalRate;
        }

        drawDataValueCompare(GUIManager.GetText("text_shop_reel_length"), getMaxLineLength(), fM, pStat, pValue, pDiff, rLine, true, "###,##0.#");
        rLine.y += fOffsetY;

        drawDataValueCompare(GUIManager.GetText("text_shop_reel_releasespd"), getReleaseSpeed(), fR, pStat, pValue, pDiff, rLine, true, "###,##0.#");
        rLine.y += fOffsetY;

        drawDataValueCompare(GUIManager.GetText("text_shop_reel_windspd"), getWindingSpeed(), fW, pStat, pValue, pDiff, rLine, true, "###,##0.#");
        rLine.y += fOffsetY;

        // As in Reel.drawInfo, the critical row is optional but y still advances.
        if (fCritical_.fRealValue > 0f || fC > 0f) {
            drawDataValueCompare(GUIManager.GetText("text_shop_critical"), getCriticalRate(), fC, pStat, pValue, pDiff, rLine, true, "###,##0.#");
        }
        rLine.y += fOffsetY;

        return rLine.y;
    }

    public override bool isQuestSale() {
        // Free only during quest 6 before challenge 0 is done, while "questbuy_reel_04" is at most
        // 0.
        if (sName_ == "reel_04") {
            if (QuestManager.shared.isCurrQuest(6) && !QuestManager.shared.didCompleteChallenge(6, 0)) {
                return StatManager.shared.getStatValue("questbuy_reel_04") <= 0;
            }
        }

        return false;
    }

    public override int getUnitPrice() {
        if (isQuestSale())
            return 0;

        if (bDiscount_)
            return (int)fDiscountedPrice_.fRealValue;
        return (int)fPrice_.fRealValue;
    }

    public override int getUnitPrice(int iCount) {
        if (isQuestSale())
            return 0;

        // Multiplies before truncating: 99.9 × 2 = 199.8 gives 199.
        if (bDiscount_)
            return (int)(fDiscountedPrice_.fRealValue * iCount);
        return (int)(fPrice_.fRealValue * iCount);
    }

    public override int getViewPrice(int iBundle = 0) {
        // Unlike potions, the quest sale here zeroes every bundle index, not only index 0.
        if (isQuestSale())
            return 0;

        if (bDiscount_)
            return (int)(fDiscountedPrice_.fViewValue * getViewBundle(iBundle));
        return (int)(fPrice_.fViewValue * getViewBundle(iBundle));
    }

    public override int getRealPrice(int iBundle = 0) {
        if (isQuestSale())
            return 0;

        if (bDiscount_)
            return (int)(fDiscountedPrice_.fRealValue * getRealBundle(iBundle));
        return (int)(fPrice_.fRealValue * getRealBundle(iBundle));
    }
}
