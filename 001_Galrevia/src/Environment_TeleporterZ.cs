/*
 * Forwards initialize, show/hide and prefab-reset calls to every Mathling_TeleporterZ in the
 * mathlings array, or toggles one of them by index.
 */
using System.Linq;
using UnityEngine;

public class Environment_TeleporterZ : MonoBehaviour
{
    public Mathling_TeleporterZ[] mathlings;

    public void Initialize()
    {
        mathlings.ToList().ForEach(x => x.Initialize());
    }

    public void SetActiveMathlings(bool enable)
    {
        mathlings.ToList().ForEach(x => x.gameObject.SetActive(enable));
    }

    public void SetUpMathling(int index, bool enable)
    {
        // An index outside the array throws IndexOutOfRangeException.
        mathlings[index].gameObject.SetActive(enable);
    }

    public void ResetMathling()
    {
        mathlings.ToList().ForEach(x => x.InstantiatePrefab());
    }
}
