/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class VisualNovelScript : MonoBehaviour {

}
