using UnityEngine;

/// <summary>
/// Car that snaps into its team's next slot when dropped inside the target rectangle, otherwise
/// returns to defaultpos.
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

    private void Start()
    {
    }

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            // Bounds are exclusive, so a drop exactly on an edge counts as outside.
            if (transform.localPosition.y > miny && transform.localPosition.y < maxy)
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
