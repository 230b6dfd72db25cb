using System.Collections.Generic;

//===============================================================
// Shop order: by required level, then by id.
public class ItemDataSort : IComparer<ItemData>
{
	public int Compare(ItemData a, ItemData b)
	{
		if(a.iMinLevel_ != b.iMinLevel_) return a.iMinLevel_.CompareTo(b.iMinLevel_);
		return a.iID_.CompareTo(b.iID_);
	}
}
