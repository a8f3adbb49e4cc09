/// <summary>
/// Which sides of a widget WebGLUIWidgetStretcher stretches.
/// </summary>
public enum WebGLWidgetChange
{
    WIDTH_AND_HEIGHT
}
