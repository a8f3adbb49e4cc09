/*
 * When a press is released, adds the tapFx prefab from Resources as a child of this object.
 */
using UnityEngine;

public class tapEffectForBtn : MonoBehaviour {

	void OnPress ( bool pressed  ) 
	{
		if (!pressed) 
		{
			NGUITools.AddChild ( gameObject, Resources.Load ("tapFx") as GameObject );
		}
	}
}
