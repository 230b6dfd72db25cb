//===============================================================
public class PInt : PValue
{
	private int								iValue_ = 0;
	
	public PInt(string sKey, int iValue) : base(sKey) { iValue_ = iValue; }
	public PInt(string sKey, int iValue, bool bHigh) : base(sKey) { iValue_ = iValue; }
	
	/// <summary>
	/// Callers such as CalcRootLimit and Reward.initRewards compute with this value; iViewValue
	/// returns the same number.
	/// </summary>
	public int iRealValue { get { return iValue_; } }
	public int iViewValue { get { return iValue_; } }
	
	public void setValue(int iValue) { iValue_ = iValue; }
	
	// Adds to the held value.
	public void updateValue(int iDelta) { iValue_ += iDelta; }
	
	public override string ToString() { return iValue_.ToString(); }
	/// <summary>
	/// PValue's IFormattable hook passes the format here, so "{0:###,##0}" shows 12345 as 12,345
	/// where the culture groups digits with commas.
	/// </summary>
	public override string ToString(string sFormat) { return iValue_.ToString(sFormat); }
}
