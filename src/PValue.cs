//===============================================================
// A held value kept under a key. The real value is what the game computes with, the view value
// what it shows; here both are the same stored value.
public class PValue : System.IFormattable
{
	public string							sKey_ = null;
	
	public PValue() {}
	public PValue(string sKey) { sKey_ = sKey; }
	
	// Hooks of the refresh lists in DataManager; the value itself is kept plain.
	public virtual void randRefreshCount() {}
	public virtual void refreshRand() {}
	
	public virtual string ToString(string sFormat) { return ToString(); }
	
	// Lets string.Format("{0:###,##0}", pValue) format the value.
	public string ToString(string sFormat, System.IFormatProvider pProvider) { return ToString(sFormat); }
}
