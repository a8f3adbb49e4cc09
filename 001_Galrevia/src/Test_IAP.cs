/*
 * Test harness for purchases, server posting, a retry queue and a user-map fetch. Start shows the
 * device identifier and hooks two belvilia_IAP callbacks whose results fill labels. The toggles
 * store server flags in PlayerPrefs. addPendingItem appends a dummy item to data.json under
 * Application.dataPath. PostPendingItems posts the last item, and its coroutine removes that item
 * only on success, then calls PostPendingItems again in every outcome. getUsermap fetches the user
 * map using the username label as X-username and lists the subscription product ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class TestManager_IAP : MonoBehaviour
{
    [SerializeField]
    private belvilia_IAP zzPurchase;

    [SerializeField]
    private UILabel lblReceipt;

    [SerializeField]
    private UILabel lbldeviceID;

    [SerializeField]
    private UILabel lblUserName;

    [SerializeField]
    private UILabel lblSubscriptions;

    [SerializeField]
    private UILabel lblPurchaseComplete;

    [SerializeField]
    private UILabel lblPostServerComplete;

    [SerializeField]
    private UILabel lblStatus;

    [SerializeField]
    private UIToggle togOri;
    [SerializeField]
    private UIToggle togServer1;
    [SerializeField]
    private UIToggle togServer2;

    [SerializeField]
    private GameObject loadingObject;

    /// <summary>
    /// Incremented by each addPendingItem call and used as that item's url text. It is not
    /// persisted, so it restarts at 0 every run.
    /// </summary>
    int count = 0;

    /// <summary>
    /// Replaced by the deserialized response in getCall.
    /// </summary>
    [SerializeField]
    JsonGetUserMap jUsermap = new JsonGetUserMap();

    // Use this for initialization
    void Start()
    {
        print("Application.version : " + Application.version);

        lbldeviceID.text = SystemInfo.deviceUniqueIdentifier;

        zzPurchase.OnPurchasedComplete = OnPurchasedComplete;
        zzPurchase.OnPostingSubscriptionToServerComplete = OnPostToServerComplete;
    }

    /// <summary>
    /// Stores the toggle as 1 when checked and 0 otherwise, then reads it back for logging. The two
    /// methods below do the same for their own keys.
    /// </summary>
    public void toggleOriServer()
    {
        if (togOri.value)
        {
            PlayerPrefs.SetInt("isOriServerOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isOriServerOn", 0);
        }
        int garr = PlayerPrefs.GetInt("isOriServerOn");
        print("isOriServerOn : " + garr);
    }

    public void toggleBackUpServer1()
    {
        if (togServer1.value)
        {
            PlayerPrefs.SetInt("isBackUpServer1_On", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isBackUpServer1_On", 0);
        }
        int garr = PlayerPrefs.GetInt("isBackUpServer1_On");
        print("isBackUpServer1_On : " + garr);
    }

    public void toggleBackUpServer2()
    {
        if (togServer2.value)
        {
            PlayerPrefs.SetInt("isBackUpServer2_On", 1);
        }
        else
        {
            PlayerPrefs.SetInt("isBackUpServer2_On", 0);
        }
        int garr = PlayerPrefs.GetInt("isBackUpServer2_On");
        print("isBackUpServer2_On : " + garr);
    }

    //Buy key
    public void clickBuyIndividualKey(string grade)
    {
        // The username label text is written to PlayerPrefs under X-game-code before the purchase
        // starts.
        PlayerPrefs.SetString("X-game-code",lblUserName.text);

        zzPurchase.clickedBuyIndividualKey(grade);
    }

    void OnPurchasedComplete(bool isSuccess, string resultMessage)
    {
        // The loading indicator is hidden for both outcomes.
        loadingObject.SetActive(false);

        // "YES" marks that the callback arrived; the suffix turns it into "YES Success" or "YES
        // Failed".
        lblPurchaseComplete.text = "YES";
        if (isSuccess)
        {
            Debug.Log("OnPurchasedComplete Success");
            print("resultMessage : " + resultMessage);

            lblPurchaseComplete.text += " Success";
        }
        else
        {
            Debug.Log("OnPurchasedComplete Failed");
            print("resultMessage : " + resultMessage);

            lblPurchaseComplete.text += " Failed";
        }

        // The result message is shown in the receipt label for both outcomes.
        lblReceipt.text = resultMessage;
    }

    void OnPostToServerComplete(bool isSuccess, string resultMessage)
    {
        lblPostServerComplete.text = "YES";

        if (isSuccess)
        {
            Debug.Log("OnPostToServerComplete Success");
            print("resultMessage : " + resultMessage);

            lblPostServerComplete.text += " Success";
        }
        else
        {
            Debug.Log("OnPostToServerComplete Failed");
            print("resultMessage : " + resultMessage);

            lblPostServerComplete.text += " Failed";
        }

        // Prompts the tester to fetch the user map next, which calls getUsermap.
        lblStatus.text = "GET user map now.";
    }

    //For Retry posttoServer
    public void addPendingItem()
    {
        count++;

        //json
        PendingItemAttribute dataItem = new PendingItemAttribute();
        // The url is just the counter as text, for example "3" on the third call.
        dataItem.url = count+"";
        dataItem.Xusername = "testuser001";
        dataItem.device_id = "abc";
        dataItem.grade = "abc";
        dataItem.index = "2";
        dataItem.product_id = "abc.com";
        dataItem.receipt = "receipt";

        //save to file
        PendingData datas = LoadPendingDataFromFile();
        datas.pendingPostItemsArr.Add(dataItem);

        SavePendingDataToFile(datas);
    }

    public void PostPendingItems()
    {
        PendingData datas = LoadPendingDataFromFile();

        // An empty list ends the posting chain with a log message.
        if (datas.pendingPostItemsArr.Count > 0)
        {
            // The last item is taken so that removing it after success leaves earlier indexes
            // unchanged. For example, with 3 items, index 2 is posted and removed, then index 1 is
            // posted.
            int index = datas.pendingPostItemsArr.Count - 1;

            PendingItemAttribute dataItem = datas.pendingPostItemsArr[index];
            postHTTPPendingSubscription(dataItem, index);
        }
        else
        {
            Debug.Log("ALL DONE!");
        }
    }
    //POST
    //PRIVATE - postHTTPPendingSubscription
    private void postHTTPPendingSubscription(PendingItemAttribute data, int index)
    {
        string url = data.url;
        Debug.Log("POST url: " + url);

        WWWForm form = new WWWForm();

        form.AddField("receipt", data.receipt);
        form.AddField("product_id", data.product_id);
        form.AddField("grade", data.grade);
        form.AddField("index", data.index);
        form.AddField("device_id", data.device_id);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        // The form fields travel as the request body via form.data; the method override and
        // X-username go in the headers.
        headers["X-HTTP-Method-Override"] = "POST";
        headers.Add("Content-Type", "application/x-www-form-urlencoded");
        headers.Add("X-username", data.Xusername);

        WWW www = new WWW(url, form.data, headers);
        StartCoroutine(wwwPostHTTPPendingSubscription(www, index));
    }
    //IEnumerator wwwPostHTTPPendingSubscription
    IEnumerator wwwPostHTTPPendingSubscription(WWW www, int index)
    {
        bool _isProcessSuccessful = false;
        float _processStartedTime = Time.time;
        // Waits for completion for up to 10 seconds of Time.time. That is game time, so it does
        // not advance while Time.timeScale is 0.
        while (!www.isDone && (Time.time - _processStartedTime) < 10f)
            yield return null;

        if (www.isDone)
        {
            Debug.Log(www.url);
            if (www.error == null)
            {
                Debug.Log("post Ok!: " + www.text);

                // The file is reloaded here, so index must still point at the posted item. That
                // holds only if nothing else changes the file while the request is pending.
                PendingData datas = LoadPendingDataFromFile();

                print("Deleting item..."+index);
                datas.pendingPostItemsArr.RemoveAt(index);

                SavePendingDataToFile(datas);

                //next sub list
                PostPendingItems();
            }
            else
            {
                Debug.Log("post NOT OK: " + www.error);

                //next sub list
                PostPendingItems();
            }
        }
        else
        {
            Debug.Log("Timeout " + www.error);

            //next sub list
            PostPendingItems();
        }
    }

    //Storage the data json
    //LoadPendingDataFromFile
    public PendingData LoadPendingDataFromFile()
    {
        // A missing file yields an empty PendingData rather than an error.
        string json = "/data.json";
        string filePath = Application.dataPath + json;

        PendingData data;

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            data= JsonUtility.FromJson<PendingData>(dataAsJson);
        }
        else
        {
            data = new PendingData();
        }
        return data;
    }
    //SavePendingDataToFile
    public void SavePendingDataToFile(PendingData pendingData)
    {
        string json = "/data.json";
        string filePath = Application.dataPath + json;
        string dataAsJson = JsonUtility.ToJson(pendingData);
        // Overwrites the entire file with the serialized list.
        File.WriteAllText(filePath, dataAsJson);
    }

    //For UserMap
    public void getUsermap()
    {
        lblStatus.text = "Getting UserMap";
        StartCoroutine(getCall());
    }

    IEnumerator getCall()
    {
        string _url = GameSetting.DOMAIN_NAME + "game/user-map";
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("X-HTTP-Method-Override", "GET");
        headers.Add("X-username", lblUserName.text);

        // Passing null post data makes WWW issue a GET, matching the override header.
        WWW www = new WWW(_url, null, headers);

        float _processStartedTime = Time.time;
        while (!www.isDone && (Time.time - _processStartedTime) < 10f)
            yield return null;

        if (www.isDone)
        {
            if (www.error == null)
            {
                string _serverResponse = www.text;

                // Newtonsoft.Json is used because these classes expose properties, which
                // JsonUtility does not fill; it serializes fields only.
                jUsermap = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonGetUserMap>(_serverResponse);

                print("jUsermap.data.profile.subscriptions Count: " + jUsermap.data.profile.subscriptions.Count);

                if (jUsermap.data.profile.subscriptions.Count> 0)
                {
                    // Product ids are appended with no separator, so subscriptions "a" and "b"
                    // display as "OK : ab".
                    lblSubscriptions.text = "OK : ";
                    foreach (JsonGetUserMapDataProfileSub j in jUsermap.data.profile.subscriptions)
                    {
                        lblSubscriptions.text += j.product_id;
                    }
                }
                else
                {
                    lblSubscriptions.text = "is Null";
                }

                lblStatus.text = "Done get UserMap";
            }
            else
            {
                Debug.Log("www.error " + www.error);
                lblStatus.text = "Failed get UserMap";
            }
        }
        else
        {
            
            // A timeout leaves jUsermap and the subscriptions label as they were.
            lblStatus.text = "Timeout get UserMap";
        }


    }

}

/// <summary>
/// Mirrors the response shape { status, data: { profile: { first_name, subscriptions: [ {
/// product_id, unlocked_grade, remaining_transfers } ] } } }, with every leaf value held as a
/// string.
/// </summary>
public class JsonGetUserMap
{
    public string status { get; set; }
    public JsonGetUserMapData data { get; set; }
}

public class JsonGetUserMapData
{
    public JsonGetUserMapDataProfile profile { get; set; }
}
public class JsonGetUserMapDataProfile
{
    public string first_name { get; set; }
    public List<JsonGetUserMapDataProfileSub> subscriptions { get; set; }
}
public class JsonGetUserMapDataProfileSub
{
    public string product_id { get; set; }
    public string unlocked_grade { get; set; }
    public string remaining_transfers { get; set; }
}
