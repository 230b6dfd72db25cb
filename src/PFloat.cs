//===============================================================
public class PFloat : PValue
{
	private float							fValue_ = 0f;
	
	public PFloat(string sKey) : base(sKey) {}
	public PFloat(string sKey, float fValue) : base(sKey) { fValue_ = fValue; }
	public PFloat(string sKey, float fValue, bool bHigh) : base(sKey) { fValue_ = fValue; }
	
	public float fRealValue { get { return fValue_; } }
	public float fViewValue { get { return fValue_; } }
	
	public void setValue(float fValue) { fValue_ = fValue; }
	
	// Adds to the held value.
	public void updateValue(float fDelta) { fValue_ += fDelta; }
	
	public override string ToString() { return fValue_.ToString(); }
	public override string ToString(string sFormat) { return fValue_.ToString(sFormat); }
	
	// Two held values compare by value (PlayerManager.canRepair compares durabilities).
	public static bool operator ==(PFloat a, PFloat b)
	{
		// ReferenceEquals is used here because writing a == null would call this same operator
		// again; when both sides are null, the check above has already returned true.
		if(ReferenceEquals(a, b)) return true;
		if(ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		// Only the values are compared, not sKey_, so a PFloat keyed "a" holding 5 equals one
		// keyed "b" holding 5; the float comparison is exact.
		return a.fValue_ == b.fValue_;
	}
	public static bool operator !=(PFloat a, PFloat b) { return !(a == b); }
	/// <summary>
	/// Equals and GetHashCode stay by reference, so collections tell apart two PFloats that ==
	/// counts as equal.
	/// </summary>
	public override bool Equals(object o) { return ReferenceEquals(this, o); }
	public override int GetHashCode() { return base.GetHashCode(); }
}
