using UnityEngine;

/// <summary>
/// Screen ripple played when the ship hits the flight boundary. The impact point is in screen
/// space from 0 to 1 on each axis; the wave spreads from it for waveDuration seconds.
/// </summary>
public class ImpactWave : MonoBehaviour
{
    public float waveDuration = 1f;

    public Vector2 impactPos = new Vector2(0.5f, 0.5f);
    // 0 when the wave starts, 1 once it has spread out.
    public float waveProgress = 1f;

    public void setImpactPos(Vector2 in_impactPos)
    {
        impactPos = in_impactPos;
        waveProgress = 0f;
    }

    void Update()
    {
        if (waveProgress < 1f)
        {
            waveProgress = Mathf.Min(1f, waveProgress + Time.deltaTime / waveDuration);
        }
    }
}
