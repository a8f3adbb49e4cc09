/*
 * Extends the button behaviour so that a UI2DSprite's sliced border swaps between a default and a
 * pressed set, along with the label and icon movement. OnAwake runs at the end of the base Awake.
 * It can copy the sprite's current border into all four state borders, and it then applies the
 * default one. PressThis and ReleaseThis call the base first, so the base callbacks fire before
 * the border changes. Borders are kept as SlicedImageBorder values and converted to the sprite's
 * Vector4 each time one is applied.
 */
using UnityEngine;

/// <summary>
/// <para>A behaviour for UnitySprite component for use as a normal button. The UISprite component's updateAnchors property must be set to None since UIAnchors are set to a UISprite during a certain occurrence.<para>
/// <para>Unlike the normal ButtonBehaviour, this script requires UIEventTrigger component that is located in the parent object of the sprite originally.<para>
/// <para>The width and height of this sprite may also be adjustable to match the width and height of the contents within; for better alignment.</para>
/// </summary>
[AddComponentMenu("Zap Zap Math/UI/Button Behaviour For Unity Sprite")]
[RequireComponent(typeof(UI2DSprite))]
public class ButtonBehaviourForUnitySprite : ButtonBehaviour
{

    /// <summary>
    /// Image border class to be used for defining image border for the UnitySprite.
    /// </summary>
    [System.Serializable]
    public class SlicedImageBorder
    {
        [SerializeField]
        private float left;

        [SerializeField]
        private float right;

        [SerializeField]
        private float bottom;

        [SerializeField]
        private float top;

        /// <summary>
        /// Arguments go in left, right, bottom, top order, which differs from the sprite's Vector4
        /// order of left, bottom, right, top.
        /// </summary>
        public SlicedImageBorder(float left, float right, float bottom, float top)
        {
            this.left = left;
            this.right = right;
            this.bottom = bottom;
            this.top = top;
        }

        /// <summary>
        /// Returns the left px for the sliced image border.
        /// </summary>
        /// <returns></returns>
        public float GetLeft()
        {
            return left;
        }

        /// <summary>
        /// Returns the right px for the sliced image border.
        /// </summary>
        /// <returns></returns>
        public float GetRight()
        {
            return right;
        }

        /// <summary>
        /// Returns the bottom px for the sliced image border.
        /// </summary>
        /// <returns></returns>
        public float GetBottom()
        {
            return bottom;
        }

        /// <summary>
        /// Returns the top px for the sliced image border.
        /// </summary>
        /// <returns></returns>
        public float GetTop()
        {
            return top;
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public SlicedImageBorder Clone()
        {
            return new SlicedImageBorder(left, right, bottom, top);
        }

    }

    [SerializeField]
    private ButtonBehaviourForUnitySprite.SlicedImageBorder defaultImageBorder;

    [SerializeField]
    private ButtonBehaviourForUnitySprite.SlicedImageBorder hoveredImageBorder;

    [SerializeField]
    private ButtonBehaviourForUnitySprite.SlicedImageBorder pressedImageBorder;

    [SerializeField]
    private ButtonBehaviourForUnitySprite.SlicedImageBorder disabledImageBorder;

    /// <summary>
    /// When true, the inspector values of all four borders are overwritten at Awake by the sprite's
    /// own border.
    /// </summary>
    [SerializeField]
    private bool useDefaultBorder = true;

    private UI2DSprite thisUi2dSprite;

    protected override void OnAwake()
    {
        if (thisUi2dSprite == null)
        {
            thisUi2dSprite = GetComponent<UI2DSprite>();
        }

        // If useDefaultBorder is set to true, then use the imageBorder of thisUiSprite as default value for the other three image borders.
        if(useDefaultBorder)
        {
            // The Vector4 components are remapped: x is left, z is right, y is bottom, w is top. A
            // sprite border of (10, 20, 30, 40) gives left 10, right 30, bottom 20, top 40, and
            // SetToDefaultBorder turns that back into (10, 20, 30, 40).
            ButtonBehaviourForUnitySprite.SlicedImageBorder tempSlicedImageBorder = new ButtonBehaviourForUnitySprite.SlicedImageBorder(thisUi2dSprite.border.x, thisUi2dSprite.border.z, thisUi2dSprite.border.y, thisUi2dSprite.border.w);
            // Each state gets its own instance rather than all four sharing one object.
            defaultImageBorder = tempSlicedImageBorder.Clone();
            hoveredImageBorder = tempSlicedImageBorder.Clone();
            pressedImageBorder = tempSlicedImageBorder.Clone();
            disabledImageBorder = tempSlicedImageBorder.Clone();
        }

        // With useDefaultBorder false, defaultImageBorder and pressedImageBorder must be assigned
        // in the inspector, because both are read without a null check.
        SetToDefaultBorder();
    }

    protected override void PressThis()
    {
        base.PressThis();
        // The border swap follows the base call, so OnBeingPressedCallback has already run when
        // the pressed border appears.
        SetToPressedBorder();
    }

    protected override void ReleaseThis()
    {
        base.ReleaseThis();
        SetToDefaultBorder();
    }

    /// <summary>
    /// Sets the imageBorder of thisUiSprite to defaultImageBorder.
    /// </summary>
    public void SetToDefaultBorder()
    {
        // The lazy lookup lets this be called before OnAwake has cached the sprite.
        if (thisUi2dSprite == null)
        {
            thisUi2dSprite = GetComponent<UI2DSprite>();
        }

        // Rebuilds the Vector4 in the sprite's x, y, z, w order of left, bottom, right, top.
        thisUi2dSprite.border = new Vector4(defaultImageBorder.GetLeft(), defaultImageBorder.GetBottom(), defaultImageBorder.GetRight(), defaultImageBorder.GetTop());
    }

    /// <summary>
    /// Sets the imageBorder of thisUiSprite to pressedImageBorder.
    /// </summary>
    public void SetToPressedBorder()
    {
        if (thisUi2dSprite == null)
        {
            thisUi2dSprite = GetComponent<UI2DSprite>();
        }

        thisUi2dSprite.border = new Vector4(pressedImageBorder.GetLeft(), pressedImageBorder.GetBottom(), pressedImageBorder.GetRight(), pressedImageBorder.GetTop());
    }

    /// <summary>
    /// Set the new value for defaultImageBorder variable.
    /// </summary>
    /// <param name="defaultImageBorder"></param>
    public void SetDefaultImageBorder(ButtonBehaviourForUnitySprite.SlicedImageBorder defaultImageBorder)
    {
        // Stores the reference only; the sprite changes the next time SetToDefaultBorder runs,
        // such as on the next release.
        this.defaultImageBorder = defaultImageBorder;
    }

    /// <summary>
    /// Set the new value for hoveredImageBorder variable.
    /// </summary>
    /// <param name="hoveredImageBorder"></param>
    public void SetHoveredImageBorder(ButtonBehaviourForUnitySprite.SlicedImageBorder hoveredImageBorder)
    {
        this.hoveredImageBorder = hoveredImageBorder;
    }

    /// <summary>
    /// Set the new value for pressedImageBorder variable.
    /// </summary>
    /// <param name="pressedImageBorder"></param>
    public void SetPressedImageBorder(ButtonBehaviourForUnitySprite.SlicedImageBorder pressedImageBorder)
    {
        // Takes effect on the next press, when PressThis applies it.
        this.pressedImageBorder = pressedImageBorder;
    }

    /// <summary>
    /// Set the new value for disabledImageBorder variable.
    /// </summary>
    /// <param name="disabledImageBorder"></param>
    public void SetDisabledImageBorder(ButtonBehaviourForUnitySprite.SlicedImageBorder disabledImageBorder)
    {
        this.disabledImageBorder = disabledImageBorder;
    }

    /// <summary>
    /// PressThis dispatches to this class's override either way, so this behaves the same as the
    /// base method.
    /// </summary>
    public override void SetToPressedState()
    {
        PressThis();
    }

    public override void SetToReleasedState()
    {
        ReleaseThis();
    }

}
