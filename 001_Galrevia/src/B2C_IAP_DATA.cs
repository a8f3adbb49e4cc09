using UnityEngine;

/// <summary>
/// This class will store all the related data here.
/// </summary>
public class B2C_IAP_DATA
{
	//Product ID is defined in play store and app store.
    public static string YEARLY_PRODUCT_ID
    {
        get
        {
            // getProductGradeID returns ".test", so this yields "com.grade.test.yearly".
            string _productID = string.Format("com.grade{0}.yearly", getProductGradeID());
            return _productID;
        } 
    }

    public static string MONTHLY_PRODUCT_ID
    {
        get
        {
            string _productID = string.Format("com.grade{0}.monthly", getProductGradeID());
            return _productID;
        }
    }
    public static string CURRENT_APP_ID
	{
		get
		{
            string _appID = "app-grade-test";
            return _appID;
		}
	}
	//This key is use to identify whether there is a pending receipt available.
	public static string SUBSCRIPTION_RETRY_KEY
	{
		get
		{
			string _subscriptionRetryKey = string.Empty;
			// If the key was never set this returns the empty string.
			if (PlayerPrefs.HasKey("subscription_retry_key"))
				return PlayerPrefs.GetString("subscription_retry_key");
				
			return _subscriptionRetryKey;
		}
		set
		{
			PlayerPrefs.SetString("subscription_retry_key", value);
		}
	}
	private static string getProductGradeID()
    {
        string _grade = ".test";

        return _grade;
    }
}
