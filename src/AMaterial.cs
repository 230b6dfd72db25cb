/*
 * Defines a countable item type whose data is filed under the etc category as AMaterial. Its level
 * name is just its colored name. AMaterial exposes its content data cast to AMaterialData.
 */
using System.Xml;

public class AMaterialData : ItemData
{
    public AMaterialData()
    {
    }

    public override void init(XmlNode pNode)
    {
        base.init(pNode);

        iType2_ = ContentTypeDepth2.eEtc;
        iType3_ = ContentTypeDepth3.eAMaterial;

        bCountable_ = true;
    }

    /// <summary>
    /// Ignores the level argument, so every level shows the same name.
    /// </summary>
    public override string getColoredLevelName(int iLevelInstance = 0)
    {
        return getColoredName();
    }
}

public class AMaterial : Item
{
    public AMaterial()
    {
    }

    public AMaterialData data
    {
        get { return (AMaterialData)pContentData_; }
        set { pContentData_ = value; }
    }

    public void init(AMaterialData pData)
    {
        data = pData;

        init();
    }
}
