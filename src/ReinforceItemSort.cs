/*
 * Orders gear so that a negative result puts a first, checking keys in turn until one differs.
 * While quest 12 is current and not cleared, reels come before every other type; otherwise type is
 * used only as a last key. Next come equipped items, legendary grade, higher fLevel_, then higher
 * grade. The quest state is read again on every comparison.
 */
using System.Collections.Generic;


public class ReinforceItemSort : IComparer<Gear>
{
	public ReinforceItemSort()
	{

	}

	public int Compare(Gear a, Gear b)
	{
		// Two reels or two non-reels fall through to the next key.
		if( QuestManager.shared.isCurrQuest(12) == true && QuestManager.shared.isQuestClear(QuestManager.shared.pQuests_[12]) == false )
		{
			if( a.data.iType3_ == ContentTypeDepth3.eReel && b.data.iType3_ != ContentTypeDepth3.eReel )
			{
				return -1;
			}
			else if ( a.data.iType3_ != ContentTypeDepth3.eReel && b.data.iType3_ == ContentTypeDepth3.eReel )
			{
				return 1;
			}
		}

		if (PlayerManager.shared.isEquippedItem(a) == true && PlayerManager.shared.isEquippedItem(b) == false)
			return -1;

		if (PlayerManager.shared.isEquippedItem(b) == true && PlayerManager.shared.isEquippedItem(a) == false)
			return 1;

		if( a.data.iGrade_ == ItemGrade.eLegendary && b.data.iGrade_ != ItemGrade.eLegendary )
        {
			return -1;
        }
		else if( a.data.iGrade_ != ItemGrade.eLegendary && b.data.iGrade_ == ItemGrade.eLegendary )
        {
			return 1;
        }
		
		// Higher level sorts first, e.g. fLevel_ 5 against 3 returns -1, so the level-5 item
		// leads.
		if( a.data.fLevel_ > b.data.fLevel_ )
        {
			return -1;
        }
		else if( a.data.fLevel_ < b.data.fLevel_ )
        {
			return 1;
        }

		if( a.data.iGrade_ > b.data.iGrade_ )
        {
			return -1;
        }
		else if( a.data.iGrade_ < b.data.iGrade_ )
        {
			return 1;
        }

		// Inverse of the opening quest test: here the order is rod, reel, line. Otherwise reels
		// were already split off above, so only rod before line remains.
		if ( QuestManager.shared.isCurrQuest(12) == false || QuestManager.shared.isQuestClear(QuestManager.shared.pQuests_[12]) == true )
		{
			if ( a.data.iType3_ == ContentTypeDepth3.eRod && b.data.iType3_ == ContentTypeDepth3.eReel)
			{
				return -1;
			}
			else if ( a.data.iType3_ == ContentTypeDepth3.eReel && b.data.iType3_ == ContentTypeDepth3.eRod )
			{
				return 1;
			}
			else if ( a.data.iType3_ == ContentTypeDepth3.eRod && b.data.iType3_ == ContentTypeDepth3.eLine)
			{
				return -1;
			}
			else if ( a.data.iType3_ == ContentTypeDepth3.eLine && b.data.iType3_ == ContentTypeDepth3.eRod )
			{
				return 1;
			}
			else if (a.data.iType3_ == ContentTypeDepth3.eReel && b.data.iType3_ == ContentTypeDepth3.eLine)
			{
				return -1;
			}
			else if (a.data.iType3_ == ContentTypeDepth3.eLine && b.data.iType3_ == ContentTypeDepth3.eReel)
			{
				return 1;
			}
		}
		else
		{
			if ( a.data.iType3_ == ContentTypeDepth3.eRod && b.data.iType3_ == ContentTypeDepth3.eLine)
			{
				return -1;
			}
			else if ( a.data.iType3_ == ContentTypeDepth3.eLine && b.data.iType3_ == ContentTypeDepth3.eRod )
			{
				return 1;
			}
		}

		// Items equal on every key, or of types other than rod, reel and line, compare as equal,
		// so the sort decides their relative order.
		return 0;
	}
}
