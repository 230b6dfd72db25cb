using System.Collections.Generic;

//===============================================================
// Bag order: by kind, then highest level and grade first, then by id.
public class ItemSort : IComparer<Item>
{
	public int Compare(Item a, Item b)
	{
		if(a.data.iType3_ != b.data.iType3_) return a.data.iType3_.CompareTo(b.data.iType3_);
		if(a.data.iMinLevel_ != b.data.iMinLevel_) return b.data.iMinLevel_.CompareTo(a.data.iMinLevel_);
		if(a.data.iGrade_ != b.data.iGrade_) return b.data.iGrade_.CompareTo(a.data.iGrade_);
		return a.data.iID_.CompareTo(b.data.iID_);
	}
}
