using UnityEngine;

/// <summary>
/// Car that snaps into its team's next slot when dropped inside the target rectangle, otherwise
/// returns to defaultpos. A parked car keeps its slot.
/// </summary>
public class CrashTenDrag : MonoBehaviour
{
    public GameManager_P218 manager;

    public int minx;
    public int maxx;
    public int miny;
    public int maxy;
    public Vector3 defaultpos;
    public bool TeamA;
    private bool parked;

    private void Start()
    {
    }

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            // Bounds are exclusive, so a drop exactly on an edge counts as outside. A parked car
            // takes no second slot: wherever it is dropped again it goes back to its own.
            if (!parked && transform.localPosition.y > miny && transform.localPosition.y < maxy)
            {
                if (transform.localPosition.x > minx && transform.localPosition.x < maxx)
                {
                    if (TeamA)
                    {
                        // Each accepted drop takes the next slot and advances the team's counter.
                        transform.localPosition = manager.fixedcarpos[manager.teamAcarnum];
                        manager.teamAcarnum++;
                    }
                    else
                    {
                        transform.localPosition = manager.fixedcarpos[manager.teamBcarnum];
                        manager.teamBcarnum++;
                    }
                    defaultpos = transform.localPosition;
                    parked = true;
                }
                else
                {
                    transform.localPosition = defaultpos;
                }
            }
            else
            {
                transform.localPosition = defaultpos;
            }
        }
    }

    private void Update()
    {
    }
}
