using UnityEngine;

//===============================================================
[System.Serializable]
public class Gear : Item
{
	public PFloat							fEnchantedLevel_ = new PFloat("enchantedlevel", 0f, false);
	public PInt								iAwaken_ = new PInt("awaken", 0, false);
	
	// Level the stats are computed from: base level, plus awakening, plus enchanting.
	public float							fLevel_ = 0f;
	
	public Enchant							pEnchant_ = new Enchant();
	public Awaken							pAwaken_ = new Awaken();
	
	public GearData data { get { return (GearData)pContentData_; } set { pContentData_ = value; } }
	
	public override void init()
	{
		base.init();
		loadAwakenData();
	}
	
	public void loadAwakenData() { pAwaken_.initFromGear(this); }
	
	// Takes the enchant band of the current enchant level and recomputes the stats from it.
	public void loadEnchantData() { adjustEnchant(); }
	
	/// <summary>
	/// Base level plus the stat of the current awaken step.
	/// </summary>
	public float getAwakenedLevel()
	{
		float fLevel = data.getBaseGearLevel();
		if(pAwaken_.data != null) fLevel += pAwaken_.data.iStatToAdd_.iRealValue;
		return fLevel;
	}
	
	/// <summary>
	/// Recomputes fLevel_ after a change of enchant level or awaken step; Rod/Reel then rebuild
	/// their stats from it. Without an enchant band the awakened level is used.
	/// </summary>
	public virtual void adjustEnchant()
	{
		pEnchant_.initFromGear(this);
		if(pEnchant_.data != null) fLevel_ = pEnchant_.data.getStatFromGear(this);
		else fLevel_ = getAwakenedLevel();
	}
	
	/// <summary>
	/// Awakened gear costs more to repair, by the factor of its awaken step.
	/// </summary>
	public override int getRepairCost()
	{
		int iCost = base.getRepairCost();
		if(pAwaken_.data != null && pAwaken_.data.fRepairCostParam_.fRealValue > 0f)
			iCost = Mathf.CeilToInt(iCost * pAwaken_.data.fRepairCostParam_.fRealValue);
		return iCost;
	}
}
