/*
 * Swaps a UI2DSprite between two sprites while DoAnim is set, once the accumulated frame time
 * reaches timer.
 */
using UnityEngine;

public class ElectrodeAnim : MonoBehaviour
{

    public float time;
    public float timer;
    public bool DoAnim;
    public Sprite firstsprite;
    public Sprite secondsprite;
    public UI2DSprite currentsprite;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (DoAnim)
        {
            time += Time.deltaTime;
            if (time >= timer)
            {
                // If the shown sprite is neither firstsprite nor secondsprite, nothing swaps and
                // time keeps growing without being reset.
                if (currentsprite.sprite2D == firstsprite)
                {
                    currentsprite.sprite2D = secondsprite;
                    time = 0;
                }
                else if (currentsprite.sprite2D == secondsprite)
                {
                    currentsprite.sprite2D = firstsprite;
                    time = 0;
                }
            }
        }
    }
}
