/*
 * Wraps one serialized MonoBehaviour reference with parameterless methods that activate or
 * deactivate its GameObject or enable or disable the component alone, plus a getter for the
 * reference.
 */
using UnityEngine;


public class SetActiveTool : MonoBehaviour
{
    [SerializeField]
    private MonoBehaviour monoType;

    public void SetGameObjectActive()
    {
        monoType.gameObject.SetActive(true);
    }

    public void SetGameObjectDeactive()
    {
        monoType.gameObject.SetActive(false);
    }

    public void SetComponentEnable()
    {
        monoType.enabled = true;
    }

    public void SetComponentDisable()
    {
        monoType.enabled = false;
    }

    public MonoBehaviour GetMonoObject()
    {
        return monoType;
    }
}
