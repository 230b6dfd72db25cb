/*
 * Represents a mail between players that may carry an item or a package of items. It is built
 * either fresh from sender, receiver and attachment, or from a stored Hashtable, and keeps a short
 * display date. getItem gives the attachment to the player through PlayerManager, marks the mail
 * claimed, then has MailManager save and refresh the new-mail count. read does the same save and
 * refresh after flagging the mail read. MailSort orders mails newest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Mail
{
	public Friend pSender_;
	public string sSender_ = "0";
	public string sReceiver_ = "0";
	public string sID_ = string.Empty;
	public string sMessage_;
	public DateTime tDate_;
	public string sDate_ = string.Empty;
	public string sItemName_ = string.Empty;
	public PInt iItemAmount_ = new PInt("amount", 1, false);
	public ItemData pItemData_;
	public bool bRead_;
	public bool bGotItem_;

	public Mail ()
	{
	}

	public Mail (string sSender, string sReceiver, string sMessage, string sItem, int iAmount)
	{
		sSender_ = sSender;
		sReceiver_ = sReceiver;
		sID_ = PlayerManager.shared.createUniqueID (sSender + "_" + sReceiver);
		sMessage_ = sMessage;
		tDate_ = TimeManager.shared.getCurrDateTime ();
		// The "u" pattern yields "yyyy-MM-dd HH:mm:ssZ". Remove(16) keeps "yyyy-MM-dd HH:mm",
		// dropping the first five characters removes the year and its dash, and the dashes then
		// become dots, leaving "MM.dd HH:mm".
		sDate_ = tDate_.ToString ("u", DateTimeFormatInfo.InvariantInfo).Remove (16);
		sDate_ = sDate_.Remove (0, 5);
		sDate_ = sDate_.Replace ("-", ".");
		sItemName_ = sItem;
		iItemAmount_.setValue (iAmount);
		bRead_ = false;
		bGotItem_ = false;

		// Item data is looked up only for a named item with a positive amount. Otherwise
		// pItemData_ stays null and isNewMail treats the mail as plain text.
		if (!string.IsNullOrEmpty (sItem) && iAmount > 0) {
			pItemData_ = DataManager.shared.getItemDataByName (sItemName_);
		}
	}

	public Mail (Hashtable pMailInfo)
	{
		sSender_ = (string)pMailInfo ["sSender"];
		sReceiver_ = (string)pMailInfo ["sReceiver"];
		sID_ = (string)pMailInfo ["sID"];
		sMessage_ = (string)pMailInfo ["sMessage"];
		tDate_ = TimeManager.shared.parseTime ((string)pMailInfo ["sDate"]);
		sDate_ = tDate_.ToString ("u", DateTimeFormatInfo.InvariantInfo).Remove (16);
		sDate_ = sDate_.Remove (0, 5);
		sDate_ = sDate_.Replace ("-", ".");
		bRead_ = (bool)pMailInfo ["bRead"];
		bGotItem_ = (bool)pMailInfo ["bGotItem"];

		if (pMailInfo.ContainsKey ("sItemName")) {
			sItemName_ = (string)pMailInfo ["sItemName"];
			if (pMailInfo.ContainsKey ("iItemAmount")) {
				// The boxed value is unboxed as double before narrowing, since unboxing a boxed
				// double directly to int throws InvalidCastException.
				iItemAmount_.setValue ((int)(double)pMailInfo ["iItemAmount"]);
			}
			pItemData_ = DataManager.shared.getItemDataByName (sItemName_);
		}
	}

	public bool getItem ()
	{
		// A claimed mail returns false, so an attachment can't be taken twice.
		if (bGotItem_) {
			return false;
		}
		if (sItemName_.Contains ("package")) {
			// The cast throws if an item whose name contains "package" doesn't resolve to
			// PackageData.
			PackageData pData = (PackageData)pItemData_;
			if (PlayerManager.shared.doesBagHaveSpaceForAllPackageItems (pData)) {
				foreach (PackageItem pi in pData.pItems_) {
					// Entries are routed by substring: cash and gold go to currencies, hook goes
					// to getHP, and the rest are queued on the change list.
					if (pi.sItem_.Contains ("cash")) {
						PlayerManager.shared.updateCash (pi.iCount_, "mail_" + pData.sName_ + "_" + pi.sItem_);
					} else if (pi.sItem_.Contains ("gold")) {
						PlayerManager.shared.updateGold (pi.iCount_, "mail_" + pData.sName_ + "_" + pi.sItem_);
					} else if (pi.sItem_.Contains ("hook")) {
						PlayerManager.shared.getHP (pi.iCount_);
					} else {
						if (!Ex.IsDataNull (pi.pItem_)) {
							Item pItem = Item.InitItemWithName (pi.sItem_);
							pItem.iCount_.setValue (pi.iCount_);
							PlayerManager.shared.addChangeList (pItem, pi.iCount_);
						}
					}
				}
				// This commits the queued change list once, after every entry is processed.
				PlayerManager.shared.addItem ();
				bGotItem_ = true;
				MailManager.shared.saveMails ();
				MailManager.shared.updateNewCount ();

				MessagePopupScene.iState_ = MessageState.eMailItemGet;
				SceneManager.shared.addPopupOnMainThread (SceneID.eMessagePopup);

				return true;
			}
		} else {
			// Lacking space or a creatable item, the method returns false with bGotItem_
			// unchanged, so a later retry can still succeed.
			if (PlayerManager.shared.doesBagHaveSpaceFor (sItemName_, iItemAmount_.iRealValue)) {
				Item pItem = Item.InitItemWithName (sItemName_);
				if (!Ex.IsContentNull (pItem)) {
					pItem.iCount_.setValue (iItemAmount_.iRealValue);
					PlayerManager.shared.addChangeList (pItem, iItemAmount_.iRealValue);
					PlayerManager.shared.addItem ();
					bGotItem_ = true;
					MailManager.shared.saveMails ();
					MailManager.shared.updateNewCount ();

					MessagePopupScene.iState_ = MessageState.eMailItemGet;
					SceneManager.shared.addPopupOnMainThread (SceneID.eMessagePopup);

					return true;
				}
			}
		}
		return false;
	}

	public void read ()
	{
		bRead_ = true;
		MailManager.shared.saveMails ();
		MailManager.shared.updateNewCount ();
	}

	public void remove ()
	{
		MailManager.shared.removeMail (this);
	}

	public bool isNewMail ()
	{
		// Mail with an attachment stays new until it is claimed, and plain mail stays new until it
		// is read.
		if (Ex.IsDataNull (pItemData_)) {
			return !bRead_;
		} else {
			return !bGotItem_;
		}
	}
}

public class MailSort : IComparer<Mail>
{
	public MailSort ()
	{
	}

	public int Compare (Mail x, Mail y)
	{
		// The comparison is reversed so that sorting puts later dates first. Equal dates compare
		// as 0.
		if (x.tDate_ > y.tDate_) {
			return -1;
		} else if (x.tDate_ < y.tDate_) {
			return 1;
		} else {
			return 0;
		}
	}
}
