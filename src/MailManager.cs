/*
 * A single mailbox that outlives scene loads; a later duplicate destroys itself. Every change
 * (adding, removing one mail or clearing all) writes the whole list back to the record and
 * recounts the new mails. loadMails rebuilds the list from that record and sorts it with MailSort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's mailbox, newest first. Saved under RecordKey.eMail as a JSON list of the fields
/// Mail(Hashtable) reads.
/// </summary>
public class MailManager : MonoBehaviour
{
	public static MailManager shared;

	public List<Mail> pMails_ = new List<Mail>();
	// Mails still new (unread, or with an item not yet taken).
	public int iNewMail_ = 0;

	void Awake()
	{
		if (shared != null) {
			Destroy(gameObject);
			return;
		}
		shared = this;
		DontDestroyOnLoad(gameObject);
	}

	// Adds a mail and opens the mailbox.
	public void addMail(string sSender, string sReceiver, string sMessage, string sItem, int iAmount)
	{
		addMailWithNoAutoPopup(sSender, sReceiver, sMessage, sItem, iAmount);

		SceneManager.shared.addAutoPopupScene(SceneID.eMail, false);
	}

	public void addMailWithNoAutoPopup(string sSender, string sReceiver, string sMessage, string sItem, int iAmount)
	{
		// Inserting at index 0 keeps the newest mail in front without sorting again.
		pMails_.Insert(0, new Mail(sSender, sReceiver, sMessage, sItem, iAmount));

		saveMails();
		updateNewCount();
	}

	public void loadMails()
	{
		pMails_.Clear();

		string sMails = RecordManager.shared.load(RecordKey.eMail);
		if (!string.IsNullOrEmpty(sMails)) {
			ArrayList pList = (ArrayList)Procurios.Public.JSON.JsonDecode(sMails);
			// Each entry of the decoded list must be a JSON object, since the loop casts it to
			// Hashtable.
			foreach (Hashtable pInfo in pList) {
				pMails_.Add(new Mail(pInfo));
			}
		}

		pMails_.Sort(new MailSort());
		updateNewCount();
	}

	public void saveMails()
	{
		ArrayList pList = new ArrayList();
		foreach (Mail pMail in pMails_) {
			Hashtable pInfo = new Hashtable();
			pInfo.Add("sSender", pMail.sSender_);
			pInfo.Add("sReceiver", pMail.sReceiver_);
			pInfo.Add("sID", pMail.sID_);
			pInfo.Add("sMessage", pMail.sMessage_);
			// The date goes into the JSON as yyyyMMddHHmmss text.
			pInfo.Add("sDate", pMail.tDate_.ToString("yyyyMMddHHmmss"));
			pInfo.Add("bRead", pMail.bRead_);
			pInfo.Add("bGotItem", pMail.bGotItem_);
			// The item fields are written only for mails that carry an item. The stored amount is
			// the PInt's real value.
			if (!string.IsNullOrEmpty(pMail.sItemName_)) {
				pInfo.Add("sItemName", pMail.sItemName_);
				pInfo.Add("iItemAmount", pMail.iItemAmount_.iRealValue);
			}
			pList.Add(pInfo);
		}

		RecordManager.shared.save(RecordKey.eMail, Procurios.Public.JSON.JsonEncode(pList));
	}

	public void removeMail(Mail pMail)
	{
		pMails_.Remove(pMail);

		saveMails();
		updateNewCount();
	}

	public void removeAllMails()
	{
		pMails_.Clear();

		saveMails();
		updateNewCount();
	}

	public void updateNewCount()
	{
		// The count is rebuilt from zero each time, so it stays right after mails are removed or
		// the list is reloaded.
		iNewMail_ = 0;
		foreach (Mail pMail in pMails_) {
			if (pMail.isNewMail())
				++iNewMail_;
		}
	}

	// Sender pictures for the mailbox.
	public void loadImages()
	{
		foreach (Mail pMail in pMails_) {
			// Each mail is linked to the FriendManager entry of its sender's name; releaseImages
			// drops these links again.
			pMail.pSender_ = FriendManager.shared.getFriend(pMail.sSender_);
		}
	}

	public void releaseImages()
	{
		foreach (Mail pMail in pMails_) {
			pMail.pSender_ = null;
		}
	}
}
