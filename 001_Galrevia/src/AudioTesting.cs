/*
 * Audio clip experiments: Start cuts the first half second of clip1 into clipMix, and the
 * on-screen button plays it through audioSource. The remaining helpers take the larger length,
 * channel count and rate of two clips, and average two sample buffers into one clamped buffer.
 */
using UnityEngine;

public class AudioTesting : MonoBehaviour
{
    public AudioClip clip1;
    public AudioClip clip2;

    public AudioClip clipMix;

    private float[] bufferA;
    private float[] bufferB;
    private float[] bufferMIX;

    public AudioSource audioSource;

    public int position;
    public float fLength = 1.0f;
    public int samplerate = 44100;
    public float frequency = 440;

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "Play Mix"))
        {
            audioSource.clip = clipMix;
            audioSource.Play();
        }
    }


    void Start()
    {
        clipMix = MakeSubclip(clip1, 0f, .5f);
    }


    /// <summary>
    /// Copies a span of a clip into a new clip with the same channel count. At 44100 Hz, 0 to 0.5 s gives 22050 samples.
    /// </summary>
    AudioClip MakeSubclip(AudioClip clip, float start, float stop)
    {

        // Uses the clip's own sample rate; this local hides the frequency field.
        int frequency = clip.frequency;
        float timeLength = stop - start;
        int samplesLength = (int)(frequency * timeLength);
        AudioClip newClip = AudioClip.Create(clip.name + "-sub", samplesLength, clip.channels, frequency, false);
        // Samples are interleaved, so a stereo half second at 44100 Hz needs 44100 floats.
        float[] data = new float[samplesLength * clip.channels];

        // A new float array holds only zeros, so this loop logs zeros.
        foreach (float _data in data)
        {
            Debug.Log("Before: " + _data);
        }




        // The offset counts samples per channel, so a start of 0.25 s at 44100 Hz reads from
        // sample 11025.
        clip.GetData(data, (int)(frequency * start));

        foreach (float _data in data)
        {
            Debug.Log("After: " + _data);
        }


        newClip.SetData(data, 0);
        return newClip;
    }




    void CompareClipSampleLength(AudioClip clipA, AudioClip clipB, out int length, out int channel, out int frequency)
    {
        length = clipA.samples > clipB.samples ? clipA.samples : clipB.samples;
        channel = clipA.channels > clipB.channels ? clipA.channels : clipB.channels;
        frequency = clipA.frequency > clipB.frequency ? clipA.frequency : clipB.frequency;
    }

    float ClampToValidRange(float value)
    {
        float minValue = -1.0f;
        float maxValue = 1.0f;

        // For example, 1.3 returns 1 and -2 returns -1; values within range pass through
        // unchanged.
        return value < minValue ? minValue : value > maxValue ? maxValue : value;
    }

    float[] MixAndClampFloatBuffers(float[] bufferA, float[] bufferB)
    {
        // The result is as long as the shorter buffer; extra samples in the longer one are
        // dropped.
        int minBufferSize = Mathf.Min(bufferA.Length, bufferB.Length);

        float[] bufferC = new float[minBufferSize];

        for (int i = 0; i < minBufferSize; i++)
        {
            // Averaging 0.8 and 0.4 gives 0.6. The mean of two in-range values stays in range, so
            // the clamp only changes out-of-range input.
            bufferC[i] = ClampToValidRange((bufferA[i] + bufferB[i]) / 2);
        }

        return bufferC;
    }
}
