using UnityEngine;

/// <summary>
/// Sushimetry 502 prototype: the bowl of P01_Sushimetry_K_502_ScriptManager for the prototype's
/// sushi pieces, plus a hint hand that comes back when the player has not touched the belt for a
/// while.
/// </summary>
public class P01_Sushimetry_K_502_ScriptManager_Proto : P01_Sushimetry_K_502_ScriptManager
{
    public GameObject hand;
    public float handDelay = 10f;
    // While handbool is set, handtimer counts up with the pointer released; at handDelay the hint
    // hand shows again. Touching the belt hides the hand and restarts the count.
    public bool handbool;
    public float handtimer;

    /// <summary>
    /// The prototype's ShapeType lists the same shapes in the same order, so each maps to the
    /// shape of the same value.
    /// </summary>
    public void GenerateSushiInBowl(P01_Sushimetry_K_SushiScript_Proto.ShapeType in_shapeType, int in_spriteID)
    {
        GenerateSushiInBowl((P01_Sushimetry_K_SushiScript.ShapeType)in_shapeType, in_spriteID);
    }

    void Update()
    {
        if (!handbool)
        {
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            handtimer += Time.deltaTime;
        }

        if (handtimer >= handDelay)
        {
            handbool = false;
            handtimer = 0f;
            hand.SetActive(true);
        }
    }
}
