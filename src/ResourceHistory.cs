/// <summary>
/// One load of a GUI resource (id) by a caller (ref), kept for the debug history.
/// </summary>
public class ResourceHistory
{
	public string					sID_ = null;
	public string					sRef_ = null;

	public ResourceHistory(string sID, string sRef)
	{
		sID_ = sID;
		sRef_ = sRef;
	}

	public override string ToString()
	{
		return sID_ + "(" + sRef_ + ")";
	}
}
