using System.Collections;
using UnityEngine;

/// <summary>
/// Suspect figure of the shape line-up (game 257): it shows the shape of its shape ID and reacts
/// when the jail drops: the caught figure is shocked and then cries, and when the wrong one is
/// caught the real culprit smirks and runs away.
/// </summary>
public class P51_OptionScript : MonoBehaviour
{
    public string optionShapeID;

    // Shape IDs this figure knows, each with its sprite at the same index.
    public string[] shapeIDArray;
    public Sprite[] shapeSpriteArray;
    public UI2DSprite shapeSprite;

    public GameObject shockedFaceObject;
    public GameObject cryFaceObject;
    public GameObject smirkFaceObject;

    public float shockDuration = 2f;
    public float runAwayDelay = 0.5f;
    public float runAwayDuration = 0.5f;

    private Vector3 optionQuestionPosition;

    /// <summary>
    /// Shows the figure of in_shapeID at the given starting spot; an unknown ID keeps the sprite.
    /// </summary>
    public void SetUpOptionShape(string in_shapeID, GameObject in_questionPosition)
    {
        optionShapeID = in_shapeID;
        optionQuestionPosition = in_questionPosition.transform.localPosition;

        int shapeIndex = System.Array.IndexOf(shapeIDArray, in_shapeID);
        if (shapeIndex >= 0)
        {
            shapeSprite.sprite2D = shapeSpriteArray[shapeIndex];
        }
        else
        {
            Debug.Log("Unknown shape ID: " + in_shapeID);
        }

        ResetFaces();
    }

    /// <summary>
    /// Puts every figure of the line-up back to its plain face.
    /// </summary>
    public void ResetAllHeadObject()
    {
        foreach (P51_OptionScript option in transform.parent.GetComponentsInChildren<P51_OptionScript>(true))
        {
            option.ResetFaces();
        }
    }

    public void PutOptionInScreen()
    {
        transform.localPosition = optionQuestionPosition;
    }

    public void OnOffShockedFace(bool in_isOn)
    {
        ResetFaces();
        shockedFaceObject.SetActive(in_isOn);
    }

    public void RunShockAndCryingAnimation()
    {
        StartCoroutine(StartShockAndCryingAnimation());
    }

    public void RunSmirkAndRunAwayAnimation()
    {
        StartCoroutine(StartSmirkAndRunAwayAnimation());
    }

    private IEnumerator StartShockAndCryingAnimation()
    {
        OnOffShockedFace(true);
        yield return new WaitForSeconds(shockDuration);

        ResetFaces();
        cryFaceObject.SetActive(true);
    }

    private IEnumerator StartSmirkAndRunAwayAnimation()
    {
        ResetFaces();
        smirkFaceObject.SetActive(true);
        yield return new WaitForSeconds(runAwayDelay);

        TweenPosition.Begin(gameObject, runAwayDuration, new Vector3(1500f, transform.localPosition.y, 0f));
    }

    private void ResetFaces()
    {
        StopAllCoroutines();
        shockedFaceObject.SetActive(false);
        cryFaceObject.SetActive(false);
        smirkFaceObject.SetActive(false);
    }
}
