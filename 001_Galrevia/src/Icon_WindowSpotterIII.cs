/*
 * Keeps two index-matched sets of scene icons, thief icons and aim icons, for points A and B.
 * Initialize and ResetIcon hide every icon. The setters move or show one icon by index, so an
 * index outside either array throws.
 */
using System.Linq;
using UnityEngine;

public class Icon_WindowSpotterIII : MonoBehaviour {

    public GameObject[] theifGroup;
    public GameObject[] aimIconGroup;

    public void Initialize()
    {
        ResetIcon();
    }

    public void ResetIcon()
    {
        // Converting to a list only gives access to ForEach; the icons are hidden but the arrays
        // themselves are not changed.
        theifGroup.ToList().ForEach(x => x.gameObject.SetActive(false));
        aimIconGroup.ToList().ForEach(x => x.gameObject.SetActive(false));
    }

    public void SetThiefIconLocation(int index, Vector3 position)
    {
        theifGroup[index].transform.position = position;
    }

    public void SetAimIconLocation(int index, Vector3 position)
    {
        aimIconGroup[index].transform.position = position;
    }

    public void SetThiefIcon(int index, bool enable)
    {
        theifGroup[index].gameObject.SetActive(enable);
    }

    public void SetAimIcon(int index, bool enable)
    {
        aimIconGroup[index].gameObject.SetActive(enable);
    }
}
