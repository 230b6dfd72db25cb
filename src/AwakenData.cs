/*
 * Holds one awaken step read from an XML node: its step number, grade, enchant levels, blueprint,
 * materials, stat bonus and aura kind. init parses the node's attributes through XMLManager and
 * builds item objects for the blueprint and for each child of a Materials element. loadMaterials
 * and releaseMaterials load or release those items' inventory images as a pair.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class AwakenData  {
	public int iID_;
	public int iStep_;
	public ItemGrade iGrade_;
	public int iMinLevelFrom_;
	public int iMinLevelTo_;
	public PFloat fRepairCostParam_;
	public float fEnchantedLevel_;
    public float fEnchantedLevelNextStep_;
	public List<Item> pMaterials_ = new List<Item>();
	public string sBlueprintName_;
	public Blueprint pBlueprint_;
    public PInt iStatToAdd_;
    public string sEffect_;
    public AwakenAuraKind iAuraKind_;

	public AwakenData() {}
	
	public void init(XmlNode pNode)
	{
    	iID_ = XMLManager.iGetAttribute(pNode, "id");
		iStep_ = XMLManager.iGetAttribute(pNode, "step");
		iGrade_ = ItemData.ParseItemGrade(XMLManager.sGetAttribute(pNode, "grade"));
		iMinLevelFrom_ = XMLManager.iGetAttribute(pNode, "minlevelfrom");
		iMinLevelTo_ = XMLManager.iGetAttribute(pNode, "minlevelto");
		fEnchantedLevel_ = XMLManager.fGetAttribute(pNode, "currenchantlevel");
	    fEnchantedLevelNextStep_ = XMLManager.fGetAttribute(pNode, "nextenchantlevel");
		sBlueprintName_ = XMLManager.sGetAttribute(pNode, "blueprint");
        iStatToAdd_ = new PInt ("awaken_stattoadd", 0, false);
        iStatToAdd_.setValue(XMLManager.iGetAttribute(pNode,"stattoadd"));
        iStatToAdd_.randRefreshCount();

        sEffect_ = XMLManager.sGetAttribute(pNode, "effect");
        // An effect name other than the four listed maps to eNone, and so does a missing attribute
        // (null).
        iAuraKind_ = ParseAwakenAura(sEffect_);

		// The cast expects the named item to be a Blueprint, and any other item type throws
		// InvalidCastException.
		pBlueprint_ = (Blueprint)Item.InitItemWithName(sBlueprintName_);
		
		fRepairCostParam_ = new PFloat("repairCostParam", 1f, false);
		
		fRepairCostParam_.randRefreshCount();
		fRepairCostParam_.setValue(XMLManager.fGetAttribute(pNode, "repaircost"));
		
		// pNode["Materials"] is the first child element with that name, or null, in which case the
		// list stays empty.
		initMaterials(pNode["Materials"]);
	}

    public AwakenAuraKind ParseAwakenAura(string sAura)
    {
        if (sAura == "white")
        {
            return AwakenAuraKind.eWhite;
        }
        else if (sAura == "scalet")
        {
            return AwakenAuraKind.eScalet;
        }
        else if (sAura == "red")
        {
            return AwakenAuraKind.eRed;
        }
        else if (sAura == "thunder")
        {
            return AwakenAuraKind.eThunder;
        }
        else
        {
            return AwakenAuraKind.eNone;
        }
    }
	
	public void initMaterials(XmlNode pNode)
	{
		// Clearing first means a repeated init does not add to materials from an earlier node.
		pMaterials_.Clear();
		
		if(pNode != null) {
			foreach(XmlNode pMat in pNode.ChildNodes) {
				Item pItem = Item.InitItemWithName(XMLManager.sGetAttribute(pMat, "name"));
				// A missing or unparsable amount becomes 0 through iGetAttribute's default.
				pItem.iCount_.setValue(XMLManager.iGetAttribute(pMat, "amount"));
				pMaterials_.Add(pItem);
			}
		}
	}
	
	public void loadMaterials()
	{
		foreach(Item pItem in pMaterials_) {
			pItem.data.loadInvenImg();
		}
		pBlueprint_.data.loadInvenImg();
	}
	
	public void releaseMaterials()
	{
		foreach(Item pItem in pMaterials_) {
			pItem.data.releaseInvenImg();
		}
		pBlueprint_.data.releaseInvenImg();
	}
}
