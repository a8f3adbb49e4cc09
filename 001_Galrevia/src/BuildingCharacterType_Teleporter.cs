using System.Collections;
using UnityEngine;

/// <summary>
/// One Teleporter building (one question type): a light and a character on each floor of the
/// scale. The floor the camera stands at is lit; the teleport effect plays as the camera leaves and
/// arrives, and the character at the chosen floor cheers or is sad after the answer.
/// </summary>
public class BuildingCharacterType_Teleporter : MonoBehaviour
{
    public GameObject[] floorLights;
    public Animator[] floorCharacters;
    public GameObject teleportEffect;

    public float teleportDuration = 0.5f;
    public float resultDuration = 1.5f;

    public void TurnOff()
    {
        foreach (GameObject floorLight in floorLights)
        {
            floorLight.SetActive(false);
        }
    }

    public void TurnOn(int in_index)
    {
        floorLights[in_index].SetActive(true);
    }

    public void ResetObject()
    {
        teleportEffect.SetActive(false);

        foreach (Animator character in floorCharacters)
        {
            character.Play("Idle");
        }
    }

    public IEnumerator RunTeleportStart()
    {
        teleportEffect.SetActive(true);
        yield return new WaitForSeconds(teleportDuration);
    }

    public IEnumerator RunTeleportEnd()
    {
        yield return new WaitForSeconds(teleportDuration);
        teleportEffect.SetActive(false);
    }

    public IEnumerator RunTeleportSuccess(int in_index)
    {
        floorCharacters[in_index].Play("Success");
        yield return new WaitForSeconds(resultDuration);
    }

    public IEnumerator RunTeleportFailed(int in_index)
    {
        floorCharacters[in_index].Play("Failed");
        yield return new WaitForSeconds(resultDuration);
    }
}
