using System;

/// <summary>
/// One named counter of the player (StatManager). sValue_ is the text form: the number for a
/// counter, or the text of a text stat (e.g. "1.0").
/// </summary>
public class Stat
{
	public string sName_ = string.Empty;
	public int iGroup_ = 1;
	public PInt iValue_ = new PInt("stathash", 0, false);
	public string sValue_ = "0";

	public Stat(string sName, int iGroup)
	{
		sName_ = sName;
		iGroup_ = iGroup;
	}

	public void setValue(int iValue)
	{
		iValue_.setValue(iValue);
		sValue_ = iValue.ToString();
	}

	public void setValue(string sValue)
	{
		int iValue = 0;
		int.TryParse(sValue, out iValue);
		iValue_.setValue(iValue);
		sValue_ = sValue;
	}

	// A text stat keeps text that is not its number.
	public bool isText()
	{
		return sValue_ != iValue_.iRealValue.ToString();
	}
}
