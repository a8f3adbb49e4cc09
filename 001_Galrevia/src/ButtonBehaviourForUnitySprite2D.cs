using UnityEngine;

/// <summary>
/// <para>A behaviour for UnitySprite component for use as a normal button. The UISprite component's updateAnchors property must be set to None since UIAnchors are set to a UISprite during a certain occurrence.<para>
/// <para>Unlike the normal ButtonBehaviour, this script requires UIEventTrigger component that is located in the parent object of the sprite originally.<para>
/// <para>The width and height of this sprite may also be adjustable to match the width and height of the contents within; for better alignment.</para>
/// </summary>
[AddComponentMenu("Zap Zap Math/UI/Button Behaviour For Unity Sprite 2D")]
[RequireComponent(typeof(Collider2D))]
public class ButtonBehaviourForUnitySprite2D : ButtonBehaviourForUnitySprite
{
}
