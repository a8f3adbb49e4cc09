using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The list of store receipts not yet taken by the game's server, kept in a file on the device so
/// a failed post or a closed app can resend them. The file's encryption is not rebuilt here: the
/// list is written as plain JSON.
/// </summary>
[System.Serializable]
public class PendingInformation
{
    public List<PendingItem> pendingItems = new List<PendingItem>();

    public static string GetPendingDataPath()
    {
        return Application.persistentDataPath + "/PendingInformation.txt";
    }

    /// <summary>
    /// Reads the list from the file; a missing or unreadable file gives an empty list.
    /// </summary>
    public PendingInformation LoadDecryptedDataFromFile()
    {
        pendingItems = new List<PendingItem>();
        try
        {
            if (File.Exists(GetPendingDataPath()))
            {
                PendingInformation saved = JsonConvert.DeserializeObject<PendingInformation>(File.ReadAllText(GetPendingDataPath()));
                if (saved != null && saved.pendingItems != null)
                {
                    pendingItems = saved.pendingItems;
                }
            }
        }
        catch (System.Exception exception)
        {
            Debug.Log("LoadDecryptedDataFromFile: " + exception.Message);
        }
        return this;
    }

    /// <summary>
    /// Writes the list to the file and returns the text written.
    /// </summary>
    public string SaveEncryptedDataToFile()
    {
        string data = GetPendingDataInString();
        File.WriteAllText(GetPendingDataPath(), data);
        return data;
    }

    public string GetPendingDataInString()
    {
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Adds the item, replacing one saved under the same identifier.
    /// </summary>
    public void AddItemIntoList(PendingItem item)
    {
        pendingItems.RemoveAll(pendingItem => pendingItem.uniqueIdentifier == item.uniqueIdentifier);
        pendingItems.Add(item);
    }

    /// <summary>
    /// True, with the item, if a receipt saved under the key waits in the file.
    /// </summary>
    public static bool IsAbleToPostPendingData(string uniqueIdentifier, out PendingItem item)
    {
        item = new PendingInformation().LoadDecryptedDataFromFile().pendingItems.Find(pendingItem => pendingItem.uniqueIdentifier == uniqueIdentifier);
        return item != null;
    }

    /// <summary>
    /// Removes the item (by its identifier) from the file.
    /// </summary>
    public static void RemoveItemFromFile(PendingItem item)
    {
        PendingInformation pendingInformation = new PendingInformation().LoadDecryptedDataFromFile();
        pendingInformation.pendingItems.RemoveAll(pendingItem => pendingItem.uniqueIdentifier == item.uniqueIdentifier);
        pendingInformation.SaveEncryptedDataToFile();
    }
}
