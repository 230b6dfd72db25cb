/*
 * Tracks one gear's awaken step. initFromGear keeps the gear and looks up the AwakenData keyed by
 * the gear's awaken value in DataManager. The checks compare that data with the gear's grade and
 * enchant level and with the player's item counts. awaken() switches to the entry whose iStep_ is
 * one higher and updates the gear's awaken value. initFromGear must run before any method that
 * reads pGear_.
 */
using UnityEngine;

public class Awaken {
	protected AwakenData pAwakenData_;	
	private Gear pGear_;
	public AwakenData data
	{
		set { pAwakenData_ = value; }
		get { return pAwakenData_; }
	}
	
	public Awaken() {}
	
	public void initFromGear(Gear pGear)
	{
		pGear_ = pGear;
		init (getAwakenData ());
	}
	
	public void init(AwakenData pD) {
		data = pD;
	}
	
	public AwakenData getAwakenData()
	{
		// Returns null when no entry matches, and needAwaken then returns false.
		if (DataManager.shared.pAwakenDatas_.ContainsKey (pGear_.iAwaken_.iRealValue)) {
			return DataManager.shared.pAwakenDatas_[pGear_.iAwaken_.iRealValue];
		}
		
		return null;
	}

	public bool needAwaken()
	{
		if(data == null) return false;
		if(!isAvailableGear ()) return false;
		
		if(pGear_.fEnchantedLevel_.fRealValue == data.fEnchantedLevelNextStep_) {
			return true;
		}
		
		return false;
	}
	
	public bool hasNextStep()
	{
        // Every entry is scanned, so step order comes only from iStep_ and not from the dictionary
        // keys.
        foreach(AwakenData aD in DataManager.shared.pAwakenDatas_.Values) {
            if (aD.iStep_ == data.iStep_ + 1) {
                return true;
            }
        }
		
		return false;
	}
	
	public AwakenData getNextStepData()
	{
        foreach(AwakenData aD in DataManager.shared.pAwakenDatas_.Values) {
			if(aD.iStep_ == data.iStep_ + 1) {
				return aD;
			}
		}
		return null;
	}
	
	public bool isAvailableGear()
	{
		bool isAv = false;
		if(pGear_.data.iGrade_ != data.iGrade_) {
			isAv = false;
		} else {
			isAv = true;
		}
		
		return isAv;
	}

	public void awaken()
	{
		if(hasNextStep())
		{
			data = getNextStepData();
			pGear_.iAwaken_.updateValue(1);
		}
	}
	
	public bool hasBlueprint()
	{
		return (PlayerManager.shared.getItemCountByName(data.pBlueprint_.data.sName_) > 0);
	}
	
	public bool hasEnoughMaterials()
	{
		foreach(Item pItem in data.pMaterials_) {
			// Each material must cover the step's full amount.
			if(PlayerManager.shared.getItemCountByName (pItem.data.sName_) < pItem.iCount_.iRealValue) {
				return false;
			}
		}
		return true;
	}
}
