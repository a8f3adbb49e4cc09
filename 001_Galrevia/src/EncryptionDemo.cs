/*
 * Captures a PendingInformation as plain text and as saved encrypted output, then rebuilds a fresh
 * instance from the file for inspection.
 */
using UnityEngine;

public class EncryptionDemo : MonoBehaviour
{
	public PendingInformation pendingData;

	public string rawData;
	public string encrypt;
	public string decrypt;

	public void Encryption()
	{
		rawData = pendingData.GetPendingDataInString();
		encrypt = pendingData.SaveEncryptedDataToFile();
	}

	public void Decryption()
	{
		decrypt = new PendingInformation().LoadDecryptedDataFromFile().GetPendingDataInString();
	}
}
