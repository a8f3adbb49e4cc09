using UnityEngine;

/// <summary>
/// <para>A behaviour for UIButton component along with BoxCollider component for Input Event Checking.</para>
/// 
/// <br />
/// 
/// <para>This behaviour will adjust the position of a label component in a UIButton object when it is <b>pressed</b> into the more 'depressed' state by 
/// moving it downwards. This will give a simulation of a 3D button even if it is in 3D. Float-type limitations is also applicable for this script; please use 2 decimals for the
/// most accurate representation. This script will attach a label component automatically removing this component. Please adjust this component's layer and sorting order value
/// depending on the underneath objects.</para>
/// 
/// <br />
/// 
/// <para>INSTRUCTIONS:
/// <br />
/// ORIGINAL COLOR TINT: If UIButton's visual color changes are not wanted, set useUIButtonColor to false.
/// <br />
/// TARGET TEXT POSITION: Set a UILabel/UILabel object if wanting to adjust position of a target text upon pressing it.
/// <br />
/// ADJUSTABLE: Use 'buttonObjectPositionUponPressed' over 'buttonLabelLocalPositionUponPressed' if supported. The latter may not display the expected position due to float-inaccuracy.</para>
/// </summary>
[AddComponentMenu("Zap Zap Math/UI/Button Behaviour 3D")]
[RequireComponent(typeof(Collider))]
public class ButtonBehaviour3D : ButtonBehaviour
{
}
