/*
 * Holds the result of a 360 account login and the reward for the first such login. adjustPlayer
 * copies the identity into PlayerManager and the player's own friend-list entry, and getReward
 * mails the item matching the character's gender.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Info360
{
	public Dictionary<ItemGender, ItemInfo> pRewards_ = new Dictionary<ItemGender, ItemInfo>();
	
	public bool bLogined_ = false;
	public string sID_ = string.Empty;
	public string sNickName_ = string.Empty;
	public string sUrl_ = string.Empty;
	
	public Info360(string sID, string sNickName, string sUrl, bool bSuccessed)
	{
		sID_ = sID;
		sNickName_ = sNickName;
		sUrl_ = sUrl;
		bLogined_ = bSuccessed;
	}
	
	public void adjustPlayer()
	{
		PlayerManager.shared.s360ID_ = this.sID_;
		PlayerManager.shared.sNickname_ = this.sNickName_;
		PlayerManager.shared.sProfilePictureUrl_ = this.sUrl_;
		
		FriendManager.shared.pPlayer.data.person.updatePerson(sID_, sNickName_, sUrl_, false);
	}

	public void initReward( XmlNode pNode)
	{
		foreach(XmlNode pN in pNode)
		{
			string sName = XMLManager.sGetAttribute(pN, "item");
			int iCount = XMLManager.iGetAttribute(pN, "amount");
			string sGender = XMLManager.sGetAttribute(pN, "gender");
			
			ItemInfo kReward = new ItemInfo();
			// Any gender value other than m is stored as female; Dictionary.Add throws if two
			// nodes map to the same gender.
			if ( sGender == "m" )
			{
				kReward.init(sName, iCount, ItemGender.eMale);
				pRewards_.Add(ItemGender.eMale, kReward);
			}
			else
			{
				kReward.init(sName, iCount, ItemGender.eFemale);
				pRewards_.Add(ItemGender.eFemale, kReward);
			}
		}
	}
	
	public bool canGetRweard()
	{
		// The reward is offered only while the first360login stat is still zero; this class never
		// sets that stat.
		if ( StatManager.shared.getStatValue("first360login") == 0 )
			return true;
		return false;
	}
	
	public void getReward()
	{
		ItemInfo kInfo = new ItemInfo();
		// ePoong characters get the male reward; the indexer throws if initReward loaded no entry
		// for that gender.
		if ( PlayerManager.shared.pCharacter_.iCharacterType_ == CharacterType.ePoong )
			kInfo = pRewards_[ItemGender.eMale];
		else
			kInfo = pRewards_[ItemGender.eFemale];

		MailManager.shared.addMail
		(
			"90002",
			PlayerManager.shared.memberID, 
			GUIManager.GetText("text_360login_reward"), 
			kInfo.sName_,
			kInfo.iCount_
		);
	}
	
	public void update(string sID, string sNickName, string sUrl, bool bSuccessed)
	{
		sID_ = sID;
		sNickName_ = sNickName;
		sUrl_ = sUrl;
		bLogined_ = bSuccessed;
	}
}
