using System.Collections.Generic;

//===============================================================
// Bait bag order: by required level, then by id; stacks of one bait keep their slot order.
public class BaitSort : IComparer<Item>
{
	public int Compare(Item a, Item b)
	{
		if(a.data.iMinLevel_ != b.data.iMinLevel_) return a.data.iMinLevel_.CompareTo(b.data.iMinLevel_);
		if(a.data.iID_ != b.data.iID_) return a.data.iID_.CompareTo(b.data.iID_);
		return a.iPosition_.CompareTo(b.iPosition_);
	}
}
