using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// A vending machine table for a level range and kind. A draw is a roll from 0 to 9999 mapped
/// onto the prizes by their weights. No game server exists, so the rolls are made here and handed
/// to VendingScene as the server's answer would be.
/// </summary>
public class Vending
{
	const int iRollRange = 10000;

	public int iMinLevel_;
	public int iMaxLevel_;
	public PInt iCost_ = new PInt("vendingcost", 0, false);

	public List<VendingReward> pRewards_ = new List<VendingReward>();

	public static VendingKind ParseVendingKind(string sKind)
	{
		if (sKind != null && sKind.ToLower().Contains("wear"))
			return VendingKind.eWear;

		return VendingKind.eEMaterial;
	}

	public void init(XmlNode pN)
	{
		iMinLevel_ = XMLManager.iGetAttribute(pN, "minlevel", 0);
		iMaxLevel_ = XMLManager.iGetAttribute(pN, "maxlevel", 0);

		iCost_.randRefreshCount();
		iCost_.setValue(XMLManager.iGetAttribute(pN, "cost", 0));

		pRewards_.Clear();

		foreach (XmlNode pR in pN)
		{
			VendingReward pReward = new VendingReward();
			pReward.init(pR);
			pRewards_.Add(pReward);
		}
	}

	/// <summary>
	/// Drops the prizes made for the other character, so wear machines only give clothes the
	/// current character can wear.
	/// </summary>
	public void initGender()
	{
		ItemGender iSex = ItemGender.eNone;

		if (PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.eMyoung)
			iSex = ItemGender.eFemale;
		else if (PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong)
			iSex = ItemGender.eMale;

		pRewards_.RemoveAll(delegate(VendingReward pR) { return pR.iGender_ != ItemGender.eNone && pR.iGender_ != iSex; });
	}

	public bool isAvailableVendingItem(string sName)
	{
		foreach (VendingReward pR in pRewards_)
		{
			if (pR.pData_.sName_ == sName)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Maps a roll (0 to 9999) onto the prizes in order by their share of the total weight.
	/// </summary>
	public VendingReward getVendingReward(PInt iRan)
	{
		float fTotal = 0f;
		foreach (VendingReward pR in pRewards_)
		{
			fTotal += pR.fRate_;
		}

		float fTarget = fTotal * iRan.iRealValue / iRollRange;
		float fSum = 0f;

		foreach (VendingReward pR in pRewards_)
		{
			fSum += pR.fRate_;

			if (fTarget < fSum)
				return pR;
		}

		return pRewards_[pRewards_.Count - 1];
	}

	/// <summary>
	/// The eleven-time draw: one prize per roll of the list, and one more for the bonus roll.
	/// </summary>
	public IEnumerable<VendingReward> getVendingRewards(List<PInt> pRanValues, PInt iRan2)
	{
		List<VendingReward> pList = new List<VendingReward>();

		foreach (PInt iRan in pRanValues)
		{
			pList.Add(getVendingReward(iRan));
		}

		pList.Add(getVendingReward(iRan2));

		return pList;
	}

	/// <summary>
	/// Makes the rolls of a draw (one, or ten plus the bonus roll) and hands them to the scene.
	/// iBonusCount is the number of bonus rolls the scene takes, which is one.
	/// </summary>
	public void setVendingItems(VendingCount iCount, int iBonusCount)
	{
		if (iCount == VendingCount.eOneTime)
		{
			VendingScene.shared.setVendingItem(MakeRoll());
			return;
		}

		List<PInt> pRanValues = new List<PInt>();
		for (int i = 0; i < 10; i++)
		{
			pRanValues.Add(MakeRoll());
		}

		VendingScene.shared.setVendingItems(pRanValues, MakeRoll());
	}

	static PInt MakeRoll()
	{
		PInt iRan = new PInt("vendingroll", 0, false);
		iRan.randRefreshCount();
		iRan.setValue(Random.Range(0, iRollRange));

		return iRan;
	}
}
