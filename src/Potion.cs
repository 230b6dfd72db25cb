/*
 * Runtime potion instance built on PotionData. canUse gates use by count, by stun gauge and by
 * whether the effect is active. use hands the potion to PlayerManager.usePotion, and applyEffect
 * applies the effect for its type. Stun and time potions track activity with a local cooldown:
 * setUsed starts it, update counts it down each frame, and reset clears it. Strength, quest and
 * release potions ask PlayerManager instead.
 */
using UnityEngine;

public class Potion : Item {
    /// <summary>
    /// Seconds left; a value above 0 marks stun, time and unrecognized types as active.
    /// </summary>
    public float currCoolingTime = 0;

    /// <summary>
    /// The cast requires the content to be a PotionData.
    /// </summary>
    public PotionData data {
        get { return (PotionData)pContentData_; }
        set { pContentData_ = value; }
    }

    public void init(PotionData pData) {
        // data is assigned before base.init so the base setup already sees this potion's content.
        data = pData;
        base.init();
    }

    public bool canUse() {
        // The gate reads the view count, while use checks the real count.
        if(iCount_.iViewValue <= 0)
            return false;

        // Stun potions also need the gauge below full (1) so a dose has room to take effect.
        if (data.iPotionType_ == PotionType.eStun)
            return PlayerManager.shared.fStunGauge_.fViewValue < 1f && !isEffectOn();
        else
            return !isEffectOn();
    }

    public bool isEffectOn() {
        switch (data.iPotionType_) {
            case PotionType.eStun:
                return currCoolingTime > 0;

            case PotionType.eTime:
                return currCoolingTime > 0;

            case PotionType.eStr:
                return PlayerManager.shared.isStrPostionEffectOn();

            case PotionType.eQuest:
                return PlayerManager.shared.isQuestPostionEffectOn();

            case PotionType.eRelease:
                return PlayerManager.shared.isReleasePostionEffectOn();

            default:
                return currCoolingTime > 0;
        }
    }

    public void use() {
        if (iCount_.iRealValue <= 0)
            return;

        PlayerManager.shared.usePotion(this);
    }

    public void applyEffect() {
        SFXManager.shared.play(SFXKey.eReleaseBuff);

        switch (data.iPotionType_) {
            case PotionType.eStun:
                // The effect is a percentage of the gauge, capped at 1. For example, effect 25 on
                // a gauge of 0.9 gives min(1, 1.15) = 1.
                PlayerManager.shared.fStunGauge_.setValue(Mathf.Min(1f, PlayerManager.shared.fStunGauge_.fRealValue + data.fEffect_ * 0.01f));

                if (FishingScene.shared != null)
                    FishingScene.shared.addEffectString(GUIManager.GetText("text_stun_potion_effect", ((int)data.fEffect_).ToString()));

                ConfigManager.shared.setStunPotionTipShown();

                break;

            case PotionType.eTime:
                // Time potions add fEffect_ unscaled to the fishing time.
                FishingManager.shared.fFishingTime_ += data.fEffect_;

                if (FishingScene.shared != null)
                    FishingScene.shared.addEffectString(GUIManager.GetText("text_time_potion_effect", ((int)data.fEffect_).ToString()));

                ConfigManager.shared.setTimePotionTipShown();

                break;

            case PotionType.eStr:
                // Passed as a multiplier of 1 + effect/100, so an effect of 20 gives 1.2.
                PlayerManager.shared.setPotionEffect(1f + (data.fEffect_ * 0.01f), PotionType.eStr);

                if(FishingScene.shared != null)
                    FishingScene.shared.addEffectString(GUIManager.GetText("text_str_potion_effect", ((int)data.fEffect_).ToString()));

                ConfigManager.shared.setStrPotionTipShown();

                break;

            case PotionType.eQuest:
                PlayerManager.shared.setPotionEffect(1f + (data.fEffect_ * 0.01f), PotionType.eQuest);

                if (FishingScene.shared != null)
                    FishingScene.shared.addEffectString(GUIManager.GetText("text_quest_potion_effect"));

                ConfigManager.shared.setQuestPotionTipShown();

                break;

            case PotionType.eRelease:
                // Release potions pass fEffect_ unscaled rather than as a multiplier.
                PlayerManager.shared.setPotionEffect(data.fEffect_, PotionType.eRelease);

                if (FishingScene.shared != null)
                    FishingScene.shared.addEffectString(GUIManager.GetText("text_release_potion_effect"));

                ConfigManager.shared.setQuestPotionTipShown();

                break;
        }
    }

    /// <summary>
    /// Only stun and time potions start a cooldown; other types ignore fCoolingTime.
    /// </summary>
    public void setUsed(float fCoolingTime) {
        switch (data.iPotionType_) {
            case PotionType.eStun:
                currCoolingTime = fCoolingTime;
                break;

            case PotionType.eTime:
                currCoolingTime = fCoolingTime;
                break;
        }
    }

    public void reset() {
        currCoolingTime = 0;
    }

    public void update() {
        // The countdown can go slightly negative, which still reads as inactive. For example, 0.01
        // left with a 0.016 s frame ends at -0.006.
        if (currCoolingTime > 0)
            currCoolingTime -= Time.deltaTime;
    }
}
