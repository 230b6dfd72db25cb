using System.Collections.Generic;

//===============================================================
// Wear shop order: by required level, then by grade, then by id.
public class WearDataSort : IComparer<ItemData>
{
	public int Compare(ItemData a, ItemData b)
	{
		if(a.iMinLevel_ != b.iMinLevel_) return a.iMinLevel_.CompareTo(b.iMinLevel_);
		if(a.iGrade_ != b.iGrade_) return a.iGrade_.CompareTo(b.iGrade_);
		return a.iID_.CompareTo(b.iID_);
	}
}
