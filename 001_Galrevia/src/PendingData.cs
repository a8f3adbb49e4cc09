/*
 * Serializable shapes for a queue of pending HTTP posts: a list of items, each with a target url,
 * an X-username header value and form field strings.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PendingData
{
    public List<PendingItemAttribute> pendingPostItemsArr = new List<PendingItemAttribute>();
}

[System.Serializable]
public class PendingItemAttribute
{
    //Post properties
    public string url;
    public string Xusername;
    public string product_id;
    public string grade;
    public string index;
    public string device_id;
    public string receipt;
    public string token;
    public string package_name;
    public string subscription_id;
}
