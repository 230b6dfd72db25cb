using System.Xml;

/// <summary>
/// The area whose fish the daily quests pick from at a player level, and the fish left out there.
/// </summary>
public class DailyArea
{
	public int iLevel_;
	public string sAreaName_;
	public string sExcludedFish_;

	public void init(XmlNode pN)
	{
		iLevel_ = XMLManager.iGetAttribute(pN, "level", 0);
		sAreaName_ = XMLManager.sGetAttribute(pN, "area", "kr_03");
		// A comma list kept as one string; fish are matched with Contains.
		sExcludedFish_ = XMLManager.sGetAttribute(pN, "excludedfish", string.Empty);
	}
}
