/*
 * Holds one bag of items of a single content type, with its slot count, per-stack limit and
 * expansion cost table, and moves items in and out of it. Slot and cost settings come from
 * init(XmlNode) or from the fish defaults in init(). The item list is stored as JSON through
 * RecordManager, and loadInventory rebuilds the list from that record. Changes are batched:
 * callers queue Baskets with addChangeList, then call addItem or subtractItem, which apply every
 * queued basket, save and clear the queue. Free slots are checked separately with canMergeToBag or
 * enoughSpaceForWithoutMerging, because addItem does not check them itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class Inventory {
    /// <summary>
    /// Number of slots the bag has now. It is compared with pItemList_.Count to find free space,
    /// raised by expand, and overwritten by the saved bag count when a record is loaded.
    /// </summary>
    public int				iCurrSpace_ = 0;
    public ContentTypeDepth2 iType_ = ContentTypeDepth2.eBait;
    public List<Item>		pItemList_ = new List<Item>();
    /// <summary>
    /// Pending Baskets, filled by addChangeList and emptied at the end of addItem or subtractItem,
    /// whichever runs.
    /// </summary>
    public List<Basket>		pChangeItemList_ = new List<Basket>();

    /// <summary>
    /// Largest count one stack of a countable item can hold; merging and new-stack creation both
    /// split amounts at this value.
    /// </summary>
    public int				iBundleLimit_ = 300;
    public int				iMaxSpace_ = 8;
    /// <summary>
    /// Slot count that initialize resets the bag to, read from the "init" attribute.
    /// </summary>
    public int				iBaseSpace_ = 6;		// 하단 설정값
    /// <summary>
    /// Slots added per expand call, and also the distance between consecutive keys looked up in
    /// pCosts_.
    /// </summary>
    public int				iExtendStep_ = 2;
    /// <summary>
    /// Expansion costs keyed by the slot count the bag would have after expanding, so the next cost
    /// is found at iCurrSpace_ + iExtendStep_.
    /// </summary>
    public Dictionary<int,Cost>	pCosts_ = new Dictionary<int, Cost>();

    // constructor
    public Inventory() {}

    // method
    /////////////////////////
    // fish inventory only init
    public void init() {
        // Fish bag defaults set in code instead of XML: 8 current slots, a 30-slot maximum and 2
        // slots per expansion. iType_ is not changed here.
        iBundleLimit_ = 300;
        iMaxSpace_ = 30;
        iBaseSpace_ = 6;
        iCurrSpace_ = 8;
        iExtendStep_ = 2;
    }

    // xml parsing
    public void init(XmlNode pNode) 
	{
        iType_ = ContentData.ParseType2(XMLManager.sGetAttribute(pNode, "type", null));
        // Numeric attributes default to 0. An absent "step" would make expand add nothing and make
        // canExpand look up the current slot count.
        iBaseSpace_ = XMLManager.iGetAttribute(pNode, "init", 0);
        iMaxSpace_= XMLManager.iGetAttribute(pNode, "max", 0);
        iExtendStep_ = XMLManager.iGetAttribute(pNode, "step", 0);
        iBundleLimit_ = XMLManager.iGetAttribute(pNode, "bundlelimit", 0);

        // Each child node is one expansion step: its "space" attribute is the slot count after
        // expanding, and the node itself is handed to Cost to parse.
        int iSpace = 0;
		foreach(XmlNode pN in pNode.ChildNodes ) {
            iSpace = XMLManager.iGetAttribute(pN, "space", 0);
            
            // A repeated space value keeps the first Cost and logs the repeat, instead of letting
            // Dictionary.Add throw.
            if (pCosts_.ContainsKey(iSpace)) {
                Log.Print("error : duplicated cost");
                continue;
            }

            Cost pCost = new Cost(pN);
            pCosts_.Add(iSpace, pCost);
		}
	}

    // extend condition
    public bool canExpand() {
        // Expansion is possible only while the cost table has an entry for the next size, so the
        // largest key acts as the real cap. For example, current 8 with step 2 needs key 10.
        bool bRet = pCosts_.ContainsKey(iCurrSpace_ + iExtendStep_);
        return bRet;
    }

    /// <summary>
    /// Fish bags always return true. Other bags are also limited by the slot maximum in the
    /// player's VIP data.
    /// </summary>
    public bool isEnoughGradeToExpand()
    {
        if (iType_ == ContentTypeDepth2.eFish)
        {
            return true;
        }
        // Strictly less: at 10 slots with a VIP maximum of 10, the bag cannot grow.
        bool bRet = iCurrSpace_ < PlayerManager.shared.pVIP_.data.iInvenSlotsMax_.iRealValue;
        return bRet;
    }


    // cost of extending a instance
    public Cost getExpandCost(VIPData pVD) {
        // Returns null when canExpand fails, so callers must handle a missing cost.
        if (!canExpand()) {
            return null; // no free space
        }

        // Fish bags shift the lookup down one step per net gift in pVD. Example: current 8, step
        // 2, iMaxNetGift_ 1 gives key 8 + 2 - 2 = 8. If that key is absent, the message is logged
        // and the unshifted key 10 is used, which canExpand has already confirmed exists.
        if (iType_ == ContentTypeDepth2.eFish)
        {
            if (pCosts_.ContainsKey(iCurrSpace_ + iExtendStep_ - (pVD.iMaxNetGift_.iRealValue * iExtendStep_)))
            {
                return pCosts_[iCurrSpace_ + iExtendStep_ - (pVD.iMaxNetGift_.iRealValue * iExtendStep_)];
            }
            else
            {
                Log.Print("wrong expand");
                return pCosts_[iCurrSpace_ + iExtendStep_];
            }
        }
        return pCosts_[iCurrSpace_ + iExtendStep_];
    }

    // initialize inventory
    public void initialize() {
        // Resets the slot count and drops all items; the cost table and the change queue are kept.
        iCurrSpace_ = iBaseSpace_;
        pItemList_.Clear();
    }

    // expand inventory display
    public void expand() {
        // Does not check canExpand, the cost or iMaxSpace_; it only adds one step and then
        // persists.
        iCurrSpace_ += iExtendStep_;

        // Fish bags save through saveFishes and use up a net gift on the same expansion if one is
        // available. Other bags save through PlayerManager.saveInventory with this bag's type.
        if (iType_ == ContentTypeDepth2.eFish)
        {
			PlayerManager.shared.saveFishes();
            if (PlayerManager.shared.pVIP_.canGetNetGift())
            {
                PlayerManager.shared.pVIP_.useNetGift();
            }
        }
        else
        {
            PlayerManager.shared.saveInventory(iType_);
        }
    }

    // release
    public void release() {
        // Clears only the cost table; items, slot count and change queue stay.
        pCosts_.Clear();
    }

    /// <summary>
    /// Sums the real counts of every stack with that name, since one item can be split over several
    /// stacks; stacks of 300 and 40 give 340.
    /// </summary>
    public int getItemCountByName(string sName)
    {
        int iCount = 0;
        foreach (Item pItem in pItemList_)
        {
            if (pItem.data.sName_ == sName)
            {
                iCount += pItem.iCount_.iRealValue;
            }
        }

        return iCount;
    }

    public bool haveItemWithName(string sName)
    {
        bool bRet = false;
        foreach (Item pItem in pItemList_)
        {
            if (pItem.data.sName_ == sName)
            {
                return true;
            }
        }
        return bRet;
    }

    /// <summary>
    /// Returns the first matching stack in list order, or null; further stacks with the same name
    /// are ignored.
    /// </summary>
    public Item getItemByName(string sName)
    {
        foreach (Item pItem in pItemList_)
        {
            if (pItem.data.sName_ == sName)
                return pItem;
        }
        return null;
    }

    // consider full bag
    public bool canMergeToBag(List<PackageItem> pItems) {
        // Free slots. This may go negative inside the loop, and the result is true only if it ends
        // at zero or above.
        int iSpace = iCurrSpace_ - pItemList_.Count;

        // calculate space to use
        foreach(PackageItem pPI in pItems) {
            // Package entries without item data are logged and skipped, and take no slot.
            if (Ex.IsDataNull(pPI.pItem_)) {
                Log.Print("item data of package is null");
                continue;
            }
            // Non-countable items never stack, so each one takes a slot of its own.
            if (!pPI.pItem_.bCountable_) {
                iSpace -= 1;
                continue;
            }

            ItemData pData = pPI.pItem_;
            int iCount = pPI.iCount_;
            // Room left in existing stacks of the same name is subtracted first, using each
            // stack's view value. With a limit of 300, a stack at 250 absorbs 50 of an incoming
            // 120, leaving 70.
            foreach(Item pItem in this.pItemList_) {
                if (pItem.data.sName_ == pData.sName_) {
                    iCount -= (this.iBundleLimit_ - pItem.iCount_.iViewValue);
                }

                if (iCount <= 0) {
                    break;
                }
            }

            if (iCount > 0) {
                // Whatever existing stacks cannot absorb needs new stacks of up to iBundleLimit_
                // each: 70 needs ceil(70/300) = 1 slot, and 650 needs 3.
                iSpace -= Mathf.CeilToInt((float)iCount / (float)this.iBundleLimit_);
            }
        }

        return iSpace >= 0;
    }

    // consider full bag
    public bool canMergeToBag(string sItem, int iCount) {
        // Checks only whether existing stacks of that name can absorb the whole amount; free slots
        // are ignored. It returns false when no stack matches or a remainder is left. With a limit
        // of 300, stacks at 280 and 290 take 20 + 10, so 30 returns true and 31 returns false.
        foreach (Item pItem in this.pItemList_) {
            if (pItem.data.sName_ == sItem) {
                iCount -= (this.iBundleLimit_ - pItem.iCount_.iViewValue);
            }

            if (iCount <= 0) {
                return true;
            }
        }

        return false;
    }

    // ignore full bag
    public bool enoughSpaceForWithoutMerging(string sItem, int iAmount) {
        // Ignores existing stacks and asks for iAmount / iBundleLimit_ + 1 free slots using
        // integer division: 299 needs 1, 300 needs 2, and 650 needs 3.
        return iCurrSpace_ - pItemList_.Count >= (iAmount / iBundleLimit_ + 1);
    }

    // 가방이 꽉찼는가
    public bool isFullBag() {
        // Uses >=, so a bag holding more items than slots also counts as full.
        return pItemList_.Count >= iCurrSpace_;
    }

    public void addChangeList(Item pItem, int iAmount) {
        // Only queues the change; pItemList_ is untouched until addItem or subtractItem runs.
        this.pChangeItemList_.Add(new Basket(pItem, iAmount));
    }

    public void releaseChangeList() {
        this.pChangeItemList_.Clear();
    }

    // 기존 item으로 채우기
    void mergeToBag(Item pItemToAdd, ref int iAmount) {
        // Non-countable items are skipped here and keep their full amount for the new-stack step
        // in addItem. Matching stacks are topped up to iBundleLimit_ in list order, and whatever
        // is left goes back through ref.
        if (pItemToAdd.data.bCountable_) {
            foreach (Item pItem in this.pItemList_) {
                if (pItem.data.sName_ == pItemToAdd.data.sName_) {
                    // With a limit of 300 and an amount of 120, a stack at 250 is set to 300 and
                    // 70 is left. A later stack at 100 then takes the 70 through updateValue, and
                    // iAmount becomes 0.
                    if (iAmount > this.iBundleLimit_ - pItem.iCount_.iRealValue) {
                        iAmount = iAmount - (this.iBundleLimit_ - pItem.iCount_.iRealValue);
                        pItem.iCount_.setValue(this.iBundleLimit_);
                    } else {
                        pItem.iCount_.updateValue(iAmount);
                        iAmount = 0;
                    }
                }

                // Checked after every entry, so the scan stops as soon as nothing is left.
                if (iAmount <= 0) {
                    break;
                }
            }
        }
    }

    public void addItem() {
        // Baskets are applied in queue order. Cash, gold and hook entries go to the player's
        // totals and never enter the bag.
        foreach (Basket pBasket in this.pChangeItemList_) {
			Item pItem = pBasket.pItem_;
			int iAmount = pBasket.iAmount_;

			if (pItem.data.iType3_ == ContentTypeDepth3.eCash) {
				PlayerManager.shared.updateCash(iAmount, "mail_" + pItem.data.sName_, string.Empty, false, string.Empty, 0);
				continue;
			}

			if (pItem.data.iType3_ == ContentTypeDepth3.eGold) {
				PlayerManager.shared.updateGold(iAmount, "mail_" + pItem.data.sName_, true, true);
				continue;
			}

            // Hook amounts go to PlayerManager.getHP and are not stored as items.
            if (pItem.data.iType3_ == ContentTypeDepth3.eHook)
            {
                PlayerManager.shared.getHP(iAmount, true);
                continue;
            }

            // enough space
            // add to inventory first
            mergeToBag(pItem, ref iAmount);

            // alloc outofbag item
            int iLoop = Mathf.CeilToInt((float)iAmount / iBundleLimit_);
            // What is left after merging is split into ceil(leftover / iBundleLimit_) new stacks.
            // With a limit of 300, 650 becomes stacks of 300, 300 and 50; a leftover of 0 adds
            // nothing.
            for (int i = 0; i < iLoop; i++) {
                if (iAmount > 0) {
                    Item pAdded = pItem;
                    // The first new stack is the basket's own Item instance, so the caller's
                    // object ends up in the list. Only later stacks are new instances created by
                    // name.
                    if (i > 0) {
                        pAdded = Item.InitItemWithName(pItem.data.sName_);
                        pAdded.init();
                    }

                    if (iAmount > iBundleLimit_) {
                        pAdded.iCount_.setValue(iBundleLimit_); 
                        iAmount -= iBundleLimit_;
                    } else {
                        pAdded.iCount_.setValue(iAmount);
                        iAmount = 0;
                    }

                    // The position is the index the stack takes when it is appended.
                    pAdded.iPosition_ = pItemList_.Count;
                    pItemList_.Add(pAdded);

                    // Each new potion stack is passed to autoEquipPotion as soon as it is added.
                    if (pAdded.data.iType3_ == ContentTypeDepth3.ePotion)
                    {
                        PlayerManager.shared.autoEquipPotion((Potion)pAdded);
                    }
                }
                else {
                    break;
                }
            }
        }

        // Saves once per batch, and only when something was queued; wear bags then recheck set
        // completion.
        if (this.pChangeItemList_.Count > 0) {
            this.saveInventory();

            if (this.iType_ == ContentTypeDepth2.eWear) {
                PlayerManager.shared.checkCompleteWearSet();
            }
        }

        // The queue is cleared in every case, so a basket is never applied twice.
        this.releaseChangeList();
    }

    public void subtractItem() {
        // Nothing checks that enough is held; any amount not covered by matching stacks is simply
        // dropped.
        foreach (Basket pBasket in this.pChangeItemList_) {
            Item pItem = pBasket.pItem_;
            int iAmount = pBasket.iAmount_;

            // Non-countable entries remove the exact instance in the basket, not the first item
            // with that name.
            if (!pItem.data.bCountable_) {
                this.pItemList_.Remove(pItem);
                continue;
            }

            // Looping over a reversed copy lets stacks be removed from pItemList_ mid-loop and
            // takes from the last stacks first. Example: stacks [300, 120] minus 200 removes the
            // 120 stack and leaves the other at 220.
            List<Item> pReversedList = new List<Item>(this.pItemList_);
            pReversedList.Reverse();
            foreach(Item pTarget in pReversedList) {
                if (pTarget.data.sName_ == pItem.data.sName_) {
                    // A stack used up exactly (amount equal to its count) is removed rather than
                    // left at 0.
                    if (iAmount >= pTarget.iCount_.iRealValue) {
                        iAmount -= pTarget.iCount_.iRealValue;
                        // Removing a stack whose name matches the equipped bait also unequips that
                        // bait.
                        this.pItemList_.Remove(pTarget);

                        // equiped bait 일경우
                        if (PlayerManager.shared.sEquipBait_.Contains(pItem.data.sName_))
                        {
                            // CurrBait.shared is cleared only when it exists; the player's bait is
                            // reset either way.
                            if (CurrBait.shared != null)
                            {
                                CurrBait.shared.pBait_ = null;
                            }

                            PlayerManager.shared.setBait(null, true);
                        }
                    } else {
                        // A partly used stack gets the negative amount passed to updateValue.
                        pTarget.iCount_.updateValue(-iAmount);
                        iAmount = 0;
                    }
                }

                if (iAmount <= 0) {
                    break;
                }
            }
        }
		
		// Saves only when something was queued, then clears the queue as addItem does.
		if (this.pChangeItemList_.Count > 0) {
        	this.saveInventory();
		}

        this.releaseChangeList();
    }

    /// <summary>
    /// Bait bags use BaitSort and all others use ItemSort. Only the list order changes; iPosition_
    /// values are not rewritten here.
    /// </summary>
    public void sort() {
        if (iType_ == ContentTypeDepth2.eBait)
        {
            pItemList_.Sort(new BaitSort());
        }
        else
        {
            pItemList_.Sort(new ItemSort());
        }
    }

    public void saveInventory() {
        // Dispatches by bag type; a type with no branch here, such as fish, is not saved by this
        // method.
        if (iType_ == ContentTypeDepth2.eGear) {
            this.saveGears();
            return;
        }

        if (iType_ == ContentTypeDepth2.eWear) {
            this.saveWears();
            return;
        }

        if (iType_ == ContentTypeDepth2.eBait) {
            this.saveBaits();
            return;
        }

        if (iType_ == ContentTypeDepth2.eEtc) {
            this.saveEtcs();
            return;
        }
    }

    /// <summary>
    /// Mirrors saveInventory; each loader replaces pItemList_ and iCurrSpace_ only when a saved
    /// record exists.
    /// </summary>
    public void loadInventory() {
        if (iType_ == ContentTypeDepth2.eGear) {
            loadGears();
            return;
        }

        if (iType_ == ContentTypeDepth2.eWear) {
            loadWears();
            return;
        }

        if (iType_ == ContentTypeDepth2.eBait) {
            loadBaits();
            return;
        }

        if (iType_ == ContentTypeDepth2.eEtc) {
            loadEtcs();
            return;
        }
    }

    private void saveGears() {
        // Record shape: the slot count under a per-type key, plus an "Items" array holding
        // instance ID, name, slot and amount for each item. It is encoded with Procurios JSON and
        // stored under RecordKey.eGear.
        Hashtable htGear = new Hashtable();

        ArrayList items = new ArrayList();

        foreach(Item item in this.pItemList_) {
            Hashtable pJsonTraits = new Hashtable();

            // Every item is cast to Gear, so this list must hold only Gear instances.
            Gear pGear = (Gear)item;
            pJsonTraits.Add("sInstanceID", pGear.sUniqueID_);
            pJsonTraits.Add("sName", pGear.data.sName_);
            pJsonTraits.Add("iSlot", pGear.iPosition_);
            // Gear never stacks, so the amount is written as 1; durability and enchant level are
            // truncated to int.
            pJsonTraits.Add("iAmount", 1);
            pJsonTraits.Add("fDurability", (int)pGear.fDurability_.fRealValue);
            pJsonTraits.Add("iEnchantLevel", (int)pGear.fEnchantedLevel_.fRealValue);
            pJsonTraits.Add("iAwaken", pGear.iAwaken_.iRealValue);

            items.Add(pJsonTraits);
        }

        htGear.Add("iGearBagCount", this.iCurrSpace_);
        htGear.Add("Items", items);

        RecordManager.shared.save(RecordKey.eGear, Procurios.Public.JSON.JsonEncode(htGear));
    }

    private void loadGears() {
        string sGears = RecordManager.shared.load(RecordKey.eGear);
        // An empty or missing record leaves the current list and slot count as they are.
        if (!string.IsNullOrEmpty(sGears)) {
            Hashtable pGears = (Hashtable)Procurios.Public.JSON.JsonDecode(sGears);

            this.parseGears(pGears);
        }
    }

    /// <summary>
    /// JSON numbers decode as double, hence the (int)(double) casts. Each entry's type is the first
    /// substring its name contains, tried in the order rod, reel, line. Entries with no data in
    /// DataManager are skipped, so they disappear from the next save.
    /// </summary>
    private void parseGears(Hashtable pGears) {
        // bag space
        this.iCurrSpace_ = (int)(double)pGears["iGearBagCount"];

        // 모두 지우고 시작한다
        ArrayList items = (ArrayList)pGears["Items"];
        this.pItemList_.Clear();

        string sName = string.Empty;
        foreach (Hashtable item in items) {
            sName = (string)item["sName"];
            if (sName.Contains("rod")) {
                if (!DataManager.shared.pRodDatas_.ContainsKey(sName)) {
                    continue;
                }

                // Each gear is built from its data, then its ID, slot, count of 1, durability,
                // enchant and awaken levels are restored. loadAwakenData and then adjustEnchant
                // run after that.
                Rod pAdded = new Rod();
                pAdded.init(DataManager.shared.pRodDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);
                pAdded.fEnchantedLevel_.setValue((int)(double)item["iEnchantLevel"]);
                pAdded.iAwaken_.setValue((int)(double)item["iAwaken"]);
                pAdded.loadAwakenData();

                pAdded.adjustEnchant();

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("reel")) {
                if (!DataManager.shared.pReelDatas_.ContainsKey(sName)) {
                    continue;
                }

                Reel pAdded = new Reel();
                pAdded.init(DataManager.shared.pReelDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);
                pAdded.fEnchantedLevel_.setValue((int)(double)item["iEnchantLevel"]);
                pAdded.iAwaken_.setValue((int)(double)item["iAwaken"]);
                pAdded.loadAwakenData();

                pAdded.adjustEnchant();

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("line")) {
                if (!DataManager.shared.pLineDatas_.ContainsKey(sName)) {
                    continue;
                }

                Line pAdded = new Line();
                pAdded.init(DataManager.shared.pLineDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);
                pAdded.fEnchantedLevel_.setValue((int)(double)item["iEnchantLevel"]);
                pAdded.iAwaken_.setValue((int)(double)item["iAwaken"]);
                pAdded.loadAwakenData();

                pAdded.adjustEnchant();

                this.pItemList_.Add(pAdded);

                continue;
            }
        }
    }

    /// <summary>
    /// Same record shape as saveGears under "iWearBagCount", with stack amount and durability;
    /// every item is cast to Wear.
    /// </summary>
    private void saveWears() {
        Hashtable htWears = new Hashtable();

        ArrayList items = new ArrayList();

        foreach(Item item in this.pItemList_) {
            Hashtable pJsonTraits = new Hashtable();

            Wear pWear = (Wear)item;
            pJsonTraits.Add("sInstanceID", pWear.sUniqueID_);
            pJsonTraits.Add("sName", pWear.data.sName_);
            pJsonTraits.Add("iSlot", pWear.iPosition_);
            pJsonTraits.Add("iAmount", pWear.iCount_.iRealValue);
            pJsonTraits.Add("fDurability", (int)pWear.fDurability_.fRealValue);

            items.Add(pJsonTraits);
        }

        htWears.Add("iWearBagCount", this.iCurrSpace_);
        htWears.Add("Items", items);

        RecordManager.shared.save(RecordKey.eWear, Procurios.Public.JSON.JsonEncode(htWears));
    }

    private void loadWears() {
        string sWears = RecordManager.shared.load(RecordKey.eWear);
        // Wear, bait and etc records are parsed only if they contain the text "Items"; gear
        // records are checked only for emptiness.
        if (!string.IsNullOrEmpty(sWears) && sWears.Contains("Items")) {
            Hashtable pWears = (Hashtable)Procurios.Public.JSON.JsonDecode(sWears);

            this.parseWears(pWears);
        }
    }

    /// <summary>
    /// Name substrings are tried in the order top, bottom, hat, glove, shoe, coupon. Wear pieces
    /// get their data through the data property, a count of 1 and the saved durability. Coupons use
    /// init(data) and restore the saved amount, without durability.
    /// </summary>
    private void parseWears(Hashtable pWears) {
        // bag space
        this.iCurrSpace_ = (int)(double)pWears["iWearBagCount"];

        // 모두 지우고 시작한다
        ArrayList items = (ArrayList)pWears["Items"];
        this.pItemList_.Clear();

        string sName = string.Empty;
        foreach (Hashtable item in items) {
            sName = (string)item["sName"];
            if (sName.Contains("top")) {
                if (!DataManager.shared.pTopDatas_.ContainsKey(sName)) {
                    continue;
                }

                Top pAdded = new Top();
                pAdded.data = DataManager.shared.pTopDatas_[sName];
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("bottom")) {
                if (!DataManager.shared.pBottomDatas_.ContainsKey(sName)) {
                    continue;
                }

                Bottom pAdded = new Bottom();
                pAdded.data = DataManager.shared.pBottomDatas_[sName];
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("hat")) {
                if (!DataManager.shared.pHatDatas_.ContainsKey(sName)) {
                    continue;
                }

                Hat pAdded = new Hat();
                pAdded.data = DataManager.shared.pHatDatas_[sName];
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("glove")) {
                if (!DataManager.shared.pGloveDatas_.ContainsKey(sName)) {
                    continue;
                }

                Glove pAdded = new Glove();
                pAdded.data = DataManager.shared.pGloveDatas_[sName];
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("shoe")) {
                if (!DataManager.shared.pShoeDatas_.ContainsKey(sName)) {
                    continue;
                }

                Shoe pAdded = new Shoe();
                pAdded.data = DataManager.shared.pShoeDatas_[sName];
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue(1);
                pAdded.fDurability_.setValue((float)(double)item["fDurability"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("coupon")) {
                if (!DataManager.shared.pCouponDatas_.ContainsKey(sName)) {
                    continue;
                }

                Coupon pAdded = new Coupon();
                pAdded.init(DataManager.shared.pCouponDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }
        }
    }

    /// <summary>
    /// Baits are saved with their stack amounts under "iBaitBagCount" and RecordKey.eBait; every
    /// item is cast to Bait.
    /// </summary>
    private void saveBaits() {
        Hashtable htWears = new Hashtable();

        ArrayList items = new ArrayList();

        foreach(Item item in this.pItemList_) {
            Hashtable pJsonTraits = new Hashtable();

            Bait pBait = (Bait)item;
            pJsonTraits.Add("sInstanceID", pBait.sUniqueID_);
            pJsonTraits.Add("sName", pBait.data.sName_);
            pJsonTraits.Add("iSlot", pBait.iPosition_);
            pJsonTraits.Add("iAmount", pBait.iCount_.iRealValue);

            items.Add(pJsonTraits);
        }

        htWears.Add("iBaitBagCount", this.iCurrSpace_);
        htWears.Add("Items", items);

        RecordManager.shared.save(RecordKey.eBait, Procurios.Public.JSON.JsonEncode(htWears));
    }

    private void loadBaits() {
        string sBaits = RecordManager.shared.load(RecordKey.eBait);
        if (!string.IsNullOrEmpty(sBaits) && sBaits.Contains("Items")) {
            Hashtable pBaits = (Hashtable)Procurios.Public.JSON.JsonDecode(sBaits);

            this.parseBaits(pBaits);
        }
    }

    /// <summary>
    /// Only names containing "bait" with known data are rebuilt, with their saved amounts; other
    /// entries are skipped.
    /// </summary>
    private void parseBaits(Hashtable pBaits) {
        // bag space
        this.iCurrSpace_ = (int)(double)pBaits["iBaitBagCount"];

        // 모두 지우고 시작한다
        ArrayList items = (ArrayList)pBaits["Items"];
        this.pItemList_.Clear();

        string sName = string.Empty;
        foreach (Hashtable item in items) {
            sName = (string)item["sName"];
            if (sName.Contains("bait")) {
                if (!DataManager.shared.pBaitDatas_.ContainsKey(sName)) {
                    continue;
                }

                Bait pAdded = new Bait();
                pAdded.init(DataManager.shared.pBaitDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }
        }
    }

    /// <summary>
    /// Same record shape under "iEtcBagCount" and RecordKey.eEtc; items are read as plain Item, so
    /// any subtype can be saved.
    /// </summary>
    public void saveEtcs() {
        Hashtable htWears = new Hashtable();

        ArrayList items = new ArrayList();

        foreach(Item item in this.pItemList_) {
            Hashtable pJsonTraits = new Hashtable();

            Item pEtc = (Item)item;
            pJsonTraits.Add("sInstanceID", pEtc.sUniqueID_);
            pJsonTraits.Add("sName", pEtc.data.sName_);
            pJsonTraits.Add("iSlot", pEtc.iPosition_);
            pJsonTraits.Add("iAmount", pEtc.iCount_.iRealValue);

            items.Add(pJsonTraits);
        }

        htWears.Add("iEtcBagCount", this.iCurrSpace_);
        htWears.Add("Items", items);

        RecordManager.shared.save(RecordKey.eEtc, Procurios.Public.JSON.JsonEncode(htWears));
    }

    public void loadEtcs() {
        string sEtcs = RecordManager.shared.load(RecordKey.eEtc);
        if (!string.IsNullOrEmpty(sEtcs) && sEtcs.Contains("Items")) {
            Hashtable pEtcs = (Hashtable)Procurios.Public.JSON.JsonDecode(sEtcs);

            this.parseEtcs(pEtcs);
        }
    }

    /// <summary>
    /// Tried in the order estone, ematerial, amaterial, special, token, potion, luckybag,
    /// blueprint, key, treasurebox. A name containing several of these becomes the first matching
    /// type, and every type restores its saved amount.
    /// </summary>
    private void parseEtcs(Hashtable pEtcs) {
        // bag space
        this.iCurrSpace_ = (int)(double)pEtcs["iEtcBagCount"];

        // 모두 지우고 시작한다
        ArrayList items = (ArrayList)pEtcs["Items"];
        this.pItemList_.Clear();

        string sName = string.Empty;
        foreach (Hashtable item in items) {
            sName = (string)item["sName"];
            if (sName.Contains("estone")) {
                if (!DataManager.shared.pEStoneDatas_.ContainsKey(sName)) {
                    continue;
                }

                EStone pAdded = new EStone();
                pAdded.init(DataManager.shared.pEStoneDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("ematerial")) {
                if (!DataManager.shared.pEMaterialDatas_.ContainsKey(sName)) {
                    continue;
                }

                EMaterial pAdded = new EMaterial();
                pAdded.init(DataManager.shared.pEMaterialDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("amaterial")) {
                if (!DataManager.shared.pAMaterialDatas_.ContainsKey(sName)) {
                    continue;
                }

                AMaterial pAdded = new AMaterial();
                pAdded.init(DataManager.shared.pAMaterialDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("special")) {
                if (!DataManager.shared.pSpecialDatas_.ContainsKey(sName)) {
                    continue;
                }

                Special pAdded = new Special();
                pAdded.init(DataManager.shared.pSpecialDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("token")) {
                if (!DataManager.shared.pTokenDatas_.ContainsKey(sName)) {
                    continue;
                }

                Token pAdded = new Token();
                pAdded.init(DataManager.shared.pTokenDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("potion")) {
                if (!DataManager.shared.pPotionDatas_.ContainsKey(sName)) {
                    continue;
                }

                Potion pAdded = new Potion();
                pAdded.init(DataManager.shared.pPotionDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("luckybag")) {
                if (!DataManager.shared.pLuckyBagDatas_.ContainsKey(sName)) {
                    continue;
                }

                LuckyBag pAdded = new LuckyBag();
                pAdded.init(DataManager.shared.pLuckyBagDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

			if (sName.Contains("blueprint")) {
				if (!DataManager.shared.pBlueprintDatas_.ContainsKey(sName)) {
					continue;
				}

                Blueprint pAdded = new Blueprint();
                pAdded.init(DataManager.shared.pBlueprintDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

				continue;
			}


            if (sName.Contains("key")) {
                if (!DataManager.shared.pKeyDatas_.ContainsKey(sName)) {
                    continue;
                }

                Key pAdded = new Key();
                pAdded.init(DataManager.shared.pKeyDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }

            if (sName.Contains("treasurebox")) {
                if (!DataManager.shared.pTreasureBoxDatas_.ContainsKey(sName)) {
                    continue;
                }

                TreasureBox pAdded = new TreasureBox();
                pAdded.init(DataManager.shared.pTreasureBoxDatas_[sName]);
                pAdded.init();

                pAdded.sUniqueID_ = (string)item["sInstanceID"];
                pAdded.iPosition_ = (int)(double)item["iSlot"];
                pAdded.iCount_.setValue((int)(double)item["iAmount"]);

                this.pItemList_.Add(pAdded);

                continue;
            }
        }
    }
	
}

/// <summary>
/// One queued change, holding the item and the amount for addItem or subtractItem to apply.
/// </summary>
public class Basket {
    public Item pItem_;
    public int iAmount_ = 1;

    public Basket(Item pItem, int iAmount) {
        this.pItem_ = pItem;
        this.iAmount_ = iAmount;
    }
}
