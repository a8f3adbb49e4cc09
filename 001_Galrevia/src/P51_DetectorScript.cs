using UnityEngine;

/// <summary>
/// Trigger area in the middle of the line-up: it remembers which suspect figure is standing in it,
/// so the game manager knows which one the player picked. Until a figure comes in, the figure set
/// as default (the one placed in the middle) counts.
/// </summary>
public class P51_DetectorScript : MonoBehaviour
{
    public GameObject collidedObject;
    public GameObject defaultObject;

    private Collider2D detectorCollider;

    void Awake()
    {
        detectorCollider = GetComponent<Collider2D>();
    }

    public void SetUpDefaultObject(GameObject in_defaultObject)
    {
        defaultObject = in_defaultObject;
        collidedObject = null;
    }

    /// <summary>
    /// Turning the detector off forgets the figure in it, so each question starts from the default.
    /// </summary>
    public void OnOffDetector(bool in_isOn)
    {
        if (detectorCollider != null)
        {
            detectorCollider.enabled = in_isOn;
        }

        if (!in_isOn)
        {
            collidedObject = null;
        }
    }

    public string ReturnCollidedObjectShapeID()
    {
        return ReturnShapeID(collidedObject);
    }

    public string ReturnDefaultObjectShapeID()
    {
        return ReturnShapeID(defaultObject);
    }

    void OnTriggerEnter2D(Collider2D in_collider)
    {
        GameObject optionObject = ReturnOptionObject(in_collider);

        if (optionObject != null)
        {
            collidedObject = optionObject;
        }
    }

    void OnTriggerExit2D(Collider2D in_collider)
    {
        GameObject optionObject = ReturnOptionObject(in_collider);

        if (optionObject != null && optionObject == collidedObject)
        {
            collidedObject = null;
        }
    }

    /// <summary>
    /// The figure a collider belongs to: a P51_CriminalScript_257 figure (the adaptive games) or a
    /// P51_OptionScript figure (game 257); null for anything else.
    /// </summary>
    private GameObject ReturnOptionObject(Collider2D in_collider)
    {
        P51_CriminalScript_257 criminal = in_collider.GetComponentInParent<P51_CriminalScript_257>();
        if (criminal != null)
        {
            return criminal.gameObject;
        }

        P51_OptionScript option = in_collider.GetComponentInParent<P51_OptionScript>();
        if (option != null)
        {
            return option.gameObject;
        }

        return null;
    }

    private string ReturnShapeID(GameObject in_optionObject)
    {
        if (in_optionObject == null)
        {
            return string.Empty;
        }

        P51_CriminalScript_257 criminal = in_optionObject.GetComponent<P51_CriminalScript_257>();
        if (criminal != null)
        {
            return criminal.optionShapeID;
        }

        return in_optionObject.GetComponent<P51_OptionScript>().optionShapeID;
    }
}
