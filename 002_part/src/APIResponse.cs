/*
 * Plain serializable classes that mirror the JSON bodies of the profile, subscription and
 * purchase-history replies, with field names matching the JSON keys as they arrive. Each response
 * type extends WWWProcessor.ServerResponse, which supplies the shared status, and adds its own
 * data object; the nested class names follow the JSON nesting. The profile, single-profile and
 * purchase replies reuse the same subscription and profile classes, so changing one of those
 * shapes changes all of them.
 */
using System;

[Serializable]
public class ParentProfileResponse : WWWProcessor.ServerResponse
{
    public ParentProfileResponse_Data data;
}

[Serializable]
public class ParentProfileResponse_Data
{
    public ParentProfileResponse_Data_Subscription subscription;
    public ParentProfileResponse_Data_Profile[] profiles;
}

[Serializable]
public class ParentProfileResponse_Data_Subscription
{
    /// <summary>
    /// Membership comes as an integer flag rather than a bool, and keeps its initial 0 when the key
    /// is absent.
    /// </summary>
    public int is_member = 0;
    public string purchase_date_time;
    public string expiry_date_time;
}

[Serializable]
public class ParentProfileResponse_Data_Profile
{
    public string id;
    public string display_name;
    public int stars = 0;
    public int coins = 0;
    public ParentProfileResponse_Data_Profile_Avatar avatar;
}

[Serializable]
public class ParentProfileResponse_Data_Profile_Avatar
{
    public string gender;
    public UserMap.UserAvatarSelection selection;
}

[Serializable]
public class SingleParentProfileResponse : WWWProcessor.ServerResponse
{
    public SingleParentProfileResponse_Data data;
}

[Serializable]
public class SingleParentProfileResponse_Data
{
    public ParentProfileResponse_Data_Subscription subscription;
    public ParentProfileResponse_Data_Profile profile;
}

[Serializable]
public class SubscriptionPurchaseResponse : WWWProcessor.ServerResponse
{
    /// <summary>
    /// A purchase reply carries the same data shape as the full profile list, not a
    /// purchase-specific one.
    /// </summary>
    public ParentProfileResponse_Data data;
}

[Serializable]
public class SubscriptionRestoreResponse : WWWProcessor.ServerResponse
{
    public SubscriptionRestoreResponse_Data data;
}

[Serializable]
public class SubscriptionRestoreResponse_Data
{
    public SubscriptionRestoreResponse_Data_MembershipParents[] membership_parents;
}

[Serializable]
public class SubscriptionRestoreResponse_Data_MembershipParents
{
    public string id;
    public string name;
    public string country;
    public string email;
    public int membership;
    public string purchase_date_time;
    public string expiry_date_time;
}

[Serializable]
public class PurchaseHistoryResponse : WWWProcessor.ServerResponse
{
    public PurchaseHistoryResponse_Data data;
}

[Serializable]
public class PurchaseHistoryResponse_Data
{
    public PurchaseHistoryResponse_Data_DevicePurchaseInfo device_purchase_info;
    public string[] monthly_product_ids;
    public string[] yearly_product_ids;
}

[Serializable]
public class PurchaseHistoryResponse_Data_DevicePurchaseInfo
{
    public string device_id;
    /// <summary>
    /// One next-purchase counter per plan length; each keeps 0 when its key is missing.
    /// </summary>
    public int next_purchase_index_for_monthly = 0;
    public int next_purchase_index_for_yearly = 0;
}
