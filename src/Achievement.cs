/// <summary>
/// Tracks a stepped achievement whose progress is stored in StatManager. The key named by
/// data.sName_ holds the current step index, and that key plus "_con" holds the running count.
/// loadDataFromStat restores both values, and updateCount adds to the count. checkReward sets
/// bCanGetReward_ once the count reaches the current step's challenge amount, and getReward mails
/// that step's reward and advances the step. When the step equals the number of challenges,
/// counting stops and no reward is offered.
/// </summary>
public class Achievement : Quest {
	public bool bCanGetReward_;
	
	public int iCurrStep_;
	public int iCurrCount_;

	public Achievement(int iID = 0) {
		isCompleted_ = false;
		isAvailable_ = false;
	}

	public AchievementData data
	{
		get {return (AchievementData)pQuestData_;}
		set {pQuestData_ = value;}
	}
	
	public void init(System.Xml.XmlNode pN)
	{
		isCompleted_ = false;
		isAvailable_ = false;
		data = new AchievementData();
		data.init(pN);
	}

	public void loadDataFromStat()
	{
		iCurrStep_ = StatManager.shared.getStatValue(data.sName_);
		iCurrCount_ = StatManager.shared.getStatValue(data.sName_ + "_con");

		checkReward();
	}

	public void updateCount(int iCount)
	{
		if(iCurrStep_ >= data.pChallenge_.Count)
		{
			return;
		}

		iCurrCount_ += iCount;
		StatManager.shared.updateValue(data.sName_ + "_con", iCurrCount_, true);

		checkReward();
		QuestManager.shared.checkClearedQuest();
	}

	public void checkReward()
	{
		// 리워드가 없음
		if(iCurrStep_ >= data.pChallenge_.Count)
		{
			bCanGetReward_ = false;
		}
		// 각스탭갯수 넘었냐?
		else if(iCurrCount_ >= data.pChallenge_[iCurrStep_].data.iAmount_.iRealValue)
		{
			bCanGetReward_ = true;
		}
		else
		{
			bCanGetReward_ = false;
		}
	}

	public void getReward()
	{
		MailManager.shared.addMail("90002", PlayerManager.shared.memberID, GUIManager.GetText("achievement_reward", GUIManager.GetText(data.sName_), "" + (iCurrStep_ + 1) + ""), data.pAchieveReward_.pItem_[iCurrStep_].data.sName_, data.pAchieveReward_.pItem_[iCurrStep_].iCount_.iRealValue);
		MessagePopupScene.iState_ = MessageState.eAchievementReward;
		SceneManager.shared.addPopupOnMainThread(SceneID.eMessagePopup, true);

		PluginManager.shared.TDQuestEnd(data.sName_);
		// The count is not reset here, so each later step compares the same running total against
		// its own amount.
		iCurrStep_ += 1;
		StatManager.shared.updateValue(data.sName_, iCurrStep_, true);
		checkReward();
		QuestManager.shared.checkClearedQuest();
	}
}
