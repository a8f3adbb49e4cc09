using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Datalien Theme Park prototype: shapes are sorted into a left and a right bin, and tapped shapes
/// are counted on a_Label. A shape that lands in the bin that takes it stays there; any other shape
/// fades out and goes back to the shape parent.
/// </summary>
public class GameManager_DatalienThemePark_Proto1 : MonoBehaviour
{
    public Transform containerL;
    public Transform containerR;
    public Transform shape_Parent;

    // Name parts of the shapes each bin takes, e.g. "Circle" takes "Circle (2)".
    public List<string> containerLList = new List<string>();
    public List<string> containerRList = new List<string>();

    public int sortedShapeCount;

    // Count of highlighted shapes; the shapes keep it as plain integer text.
    public UILabel a_Label;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public AudioClip audio_ObjPress;

    public void Check_ContainerLList(Transform in_shape)
    {
        CheckShapeInContainer(in_shape, containerLList, containerL);
    }

    public void Check_ContainerRList(Transform in_shape)
    {
        CheckShapeInContainer(in_shape, containerRList, containerR);
    }

    /// <summary>
    /// Pops the count label after it changed.
    /// </summary>
    public void Anim_Numbers()
    {
        TweenScale labelTween = a_Label.GetComponent<TweenScale>();
        labelTween.ResetToBeginning();
        labelTween.PlayForward();
    }

    private void CheckShapeInContainer(Transform in_shape, List<string> in_acceptedShapes, Transform in_container)
    {
        bool isAccepted = in_acceptedShapes.Exists(shapeName => in_shape.name.Contains(shapeName));

        if (isAccepted)
        {
            in_shape.parent = in_container;
            sortedShapeCount++;
        }
        else
        {
            // DatalienThemePark_Shape puts the shape back under shape_Parent when the fade ends.
            in_shape.GetComponent<TweenAlpha>().PlayForward();
        }
    }
}
