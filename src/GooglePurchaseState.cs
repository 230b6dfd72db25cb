/// <summary>
/// Gives gender codes in two numbering schemes, plus the state of an Android purchase.
/// </summary>
public enum Gender{

    UNKNOW = 0, MALE, FEMALE
}


/// <summary>
/// Only Male shares its value with Gender. Female and Unknown are swapped, so an integer cast turns
/// Gender.FEMALE (2) into Unknown.
/// </summary>
public enum GoogleGenger{
	Unknown = 2,
    Male = 1,
	Female = 0
		
}

/// <summary>
/// Android purchase state:
/// https://developer.android.com/reference/com/android/billing/v3/purchase/IPurchaseObserver.html 
/// </summary>
public enum GooglePurchaseState {
    /// <summary>
    /// PURCHASED is 0, so a default GooglePurchaseState equals PURCHASED.
    /// </summary>
    PURCHASED,
    CANCELED,
    REFUNDED
}
