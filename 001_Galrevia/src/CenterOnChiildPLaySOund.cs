/*
 * An empty component class that adds no behaviour of its own.
 */
using UnityEngine;

public class CenterOnChiildPLaySOund : MonoBehaviour
{
}
