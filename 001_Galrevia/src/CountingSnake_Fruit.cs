/*
 * Holds the label whose text the snake submits when it eats this fruit.
 */
using UnityEngine;

public class CountingSnake_Fruit : MonoBehaviour
{
    public UILabel label;
}
