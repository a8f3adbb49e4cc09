/*
 * Holds the slot objects whose local positions the game manager copies onto the twelve board
 * items.
 */
using UnityEngine;

public class BlockScriptP124 : MonoBehaviour
{

    public GameObject[] posArr;

	void Start ()
    {

    }
	void Update ()
    {

    }
}
