/*
 * Runtime reel gear whose winding, release and line-length stats are PFloat values. adjustEnchant
 * recomputes them from the gear level using ReelData's curves, and it runs at the end of init,
 * after data is set. drawInfo picks one of four layouts from its bonus arguments: an awakening
 * preview, an enchant preview, a comparison with the equipped reel, or a comparison against zeros
 * when no reel is equipped. Every layout returns the y for the caller's next row.
 */
using UnityEngine;

[System.Serializable]
public class Reel : Gear
{
    public PFloat reelWindingSpeed = new PFloat("windingspeed", 0f, false);
    public PFloat reelReleaseSpeed = new PFloat("releasespeed", 0f, false);
    public PFloat reelMaxLineLength = new PFloat("maxlength", 0f, false);

    public ReelData data {
        get { return (ReelData)pContentData_; }
        set { pContentData_ = value; }
    }

    public void init(ReelData pData) {
        data = pData;
        base.init();
        adjustEnchant();
    }

    public float windingSpeed {
        get {
            // Only winding speed adds the player's bonus. The release and line-length getters
            // return the reel's own values.
            return reelWindingSpeed.fRealValue + PlayerManager.shared.fWindingSpeedAdv_.fRealValue;
        }
    }

    public float releaseSpeed {
        get {
            return reelReleaseSpeed.fRealValue;
        }
    }

    public float releaseSpeedView {
        get {
            return reelReleaseSpeed.fViewValue;
        }
    }

    public float maxLineLength {
        get {
            return reelMaxLineLength.fRealValue;
        }
    }

    public float maxLineLengthView {
        get {
            return reelMaxLineLength.fViewValue;
        }
    }

    public float criticalRate {
        get {
            return data.fCritical_.fRealValue;
        }
    }

    public override float drawInfo(GUIStyle pTitle, GUIStyle pStat, GUIStyle pValue, GUIStyle pDiff, Rect rLine, Vector3 vOffset, float fELevelBonus = -1, float fALevelBonus = -1) {
        // Both bonuses are negative by default, which selects plain info mode. Only that mode
        // draws set info and the header.
        if (fELevelBonus < 0 && fALevelBonus < 0) {
            if (data.isSet()) {
                rLine.y = data.pSetData_.drawSetInfo(pTitle, pStat, pValue, rLine, vOffset);
                // Swaps the set section's trailing row step for the section gap z.
                rLine.y += -vOffset.y + vOffset.z;
            }

            UIScene.LabelShadow(rLine, GUIManager.GetText("text_iteminfo"), pTitle);

            rLine.y += vOffset.x;
        }

        float fM = 0f;
        float fR = 0f;
        float fW = 0f;
        float fC = 0f;

        // An awakening preview takes precedence when both bonuses are given.
        if (fALevelBonus >= 0) {
            AwakenData pNextStepAwaken = pAwaken_.getNextStepData();
            float fNewELevel = pEnchant_.data.getStatFromELevel(this, fELevelBonus);

            // Adds the stat change from the next awaken step. For example, an enchant stat of 10,
            // a next step adding 5 and a current step adding 3 give 12. With no next step the
            // enchant stat is used unchanged.
            if (pNextStepAwaken != null)
                fNewELevel += pNextStepAwaken.iStatToAdd_.iRealValue - pAwaken_.data.iStatToAdd_.iRealValue;

            fM = ReelData.GetMaxLineLength(fNewELevel);
            fR = ReelData.GetReleaseSpeed(fNewELevel);
            fW = ReelData.GetWindingSpeed(fNewELevel);
            fC = data.getCriticalRate();

            data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_length"), fM, reelMaxLineLength.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_releasespd"), fR, reelReleaseSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_windspd"), fW, reelWindingSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            // The critical row is drawn only when either rate is positive, but y still advances so
            // the block height stays fixed.
            if (criticalRate > 0f || fC > 0f) {
                data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_critical"), fC, criticalRate, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            }
            rLine.y += vOffset.y;
        } else if (fELevelBonus >= 0) {
            fC = data.getCriticalRate();

            // Gear that can't be enchanted shows its current view values compared with themselves.
            if (pEnchant_.isEnchantableGear()) {
                float fNewELevel = pEnchant_.data.getStatFromELevel(this, fELevelBonus);

                fM = ReelData.GetMaxLineLength(fNewELevel);
                fR = ReelData.GetReleaseSpeed(fNewELevel);
                fW = ReelData.GetWindingSpeed(fNewELevel);
                fC = data.getCriticalRate();

                data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_length"), fM, reelMaxLineLength.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_releasespd"), fR, reelReleaseSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_reel_windspd"), fW, reelWindingSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                if (criticalRate > 0f || fC > 0f) {
                    data.drawDataValueComparePlanB(GUIManager.GetText("text_shop_critical"), fC, criticalRate, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                }
                rLine.y += vOffset.y;
            } else {
                data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_length"), reelMaxLineLength.fViewValue, reelMaxLineLength.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_releasespd"), reelReleaseSpeed.fViewValue, reelReleaseSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_windspd"), reelWindingSpeed.fViewValue, reelWindingSpeed.fViewValue, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                rLine.y += vOffset.y;

                if (criticalRate > 0f || fC > 0f) {
                    data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), fC, fC, pStat, pValue, pDiff, rLine, true, "###,##0.#");
                }
                rLine.y += vOffset.y;
            }
        } else if (!Ex.IsContentNull(PlayerManager.shared.pReel_)) {
            fM = PlayerManager.shared.pReel_.reelMaxLineLength.fViewValue;
            fR = PlayerManager.shared.pReel_.reelReleaseSpeed.fViewValue;
            fW = PlayerManager.shared.pReel_.reelWindingSpeed.fViewValue;
            fC = PlayerManager.shared.pReel_.criticalRate;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_length"), reelMaxLineLength.fViewValue, fM, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_releasespd"), reelReleaseSpeed.fViewValue, fR, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_windspd"), reelWindingSpeed.fViewValue, fW, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            if(criticalRate > 0f || fC > 0f) {
                data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), criticalRate, fC, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            }
            rLine.y += vOffset.y;
        } else {
            fM = 0f;
            fR = 0f;
            fW = 0f;
            fC = 0f;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_length"), reelMaxLineLength.fViewValue, fM, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_releasespd"), reelReleaseSpeed.fViewValue, fR, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            data.drawDataValueCompare(GUIManager.GetText("text_shop_reel_windspd"), reelWindingSpeed.fViewValue, fW, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            rLine.y += vOffset.y;

            if (criticalRate > 0f || fC > 0f) {
                data.drawDataValueCompare(GUIManager.GetText("text_shop_critical"), criticalRate, fC, pStat, pValue, pDiff, rLine, true, "###,##0.#");
            }
            rLine.y += vOffset.y;
        }

        return rLine.y;
    }

    public override void adjustEnchant() {
        // The base runs before fLevel_ is read. At level 10 the curves give release 8 and line
        // length 32.
        base.adjustEnchant();
        reelWindingSpeed.setValue(ReelData.GetWindingSpeed(fLevel_));
        reelReleaseSpeed.setValue(ReelData.GetReleaseSpeed(fLevel_));
        reelMaxLineLength.setValue(ReelData.GetMaxLineLength(fLevel_));

        reelWindingSpeed.randRefreshCount();
        reelReleaseSpeed.randRefreshCount();
        reelMaxLineLength.randRefreshCount();
    }
}
