using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Boss-quest fishes (CPMW_FISH BossFishes): their level is the player's level plus iRelativeLevel_.
/// </summary>
public class BossFishSettings
{
	public int						iID_ = 0;
	public int						iRelativeLevel_ = 0;
	public List<string>				pFishes_ = new List<string>();

	public void init(XmlNode pNode)
	{
		iID_ = XMLManager.iGetAttribute(pNode, "id", 0);
		iRelativeLevel_ = XMLManager.iGetAttribute(pNode, "relativelevel", 0);
		pFishes_.Clear();
		pFishes_.AddRange(XMLManager.sGetAttribute(pNode, "fishes", string.Empty).Split(','));
	}
}
