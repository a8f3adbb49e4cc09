/// <summary>
/// The pivot a WebGL stretcher script sets on its widget; chosen in the inspector. No script
/// names a value, so none is declared here.
/// </summary>
public enum WebGLPivotChange
{
}
