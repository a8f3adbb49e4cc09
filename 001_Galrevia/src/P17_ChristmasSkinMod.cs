/*
 * At Start, when the saved preference dataIsSharedForChristmas equals 1, reskins the scene once:
 * it shows child index 4 of each ball, puts Santa sprites onto God's children in order, and
 * activates each ChristmasObjects entry.
 */
using UnityEngine;

public class P17_ChristmasSkinMod : MonoBehaviour
{
    public Sprite[]     Santa;
    public GameObject[] Balls;
    public GameObject   God;

    public GameObject[] ChristmasObjects;

	void ChristmasReskin ()
    {
        Debug.Log("Is Christmas!");
        for (int i = 0; i < Balls.Length; i++)
        {
            Balls[i].transform.GetChild(4).gameObject.SetActive(true);
        }
        for (int i = 0; i < Santa.Length; i++)
        {
            // Sprite i goes to child i, so God needs at least Santa.Length children.
            God.transform.GetChild(i).GetComponent<UI2DSprite>().sprite2D = Santa[i];
        }
        for (int i = 0; i < ChristmasObjects.Length; i++)
        {
            ChristmasObjects[i].SetActive(true);
        }
    }

	void Start ()
    {
        if (PlayerPrefs.GetInt("dataIsSharedForChristmas") == 1)
        {
            ChristmasReskin();
        }
    }
    void Update()
    {

    }
}
