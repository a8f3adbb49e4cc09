/*
 * Shows a text description of one audio source or audio filter setting in a single shared label.
 * Six enums each list the settings of one effect group, and one public field per group holds the
 * selected setting. Each OnClick handler reads only its own group's field and writes the matching
 * text into descriptionLabelClass, so the handler that ran last decides what the label shows. The
 * handlers share no other state and need no call order.
 */
using UnityEngine;

public class AudioObjectsTestScript : MonoBehaviour
{
    public enum BasicComponents
    {
        /// <summary>
        /// Member order fixes the underlying values: INTRODUCTION is 0, PITCH 1, STEREO_PAN 2,
        /// SPATIAL_BLEND 3.
        /// </summary>
        INTRODUCTION, PITCH, STEREO_PAN , SPATIAL_BLEND
    }

    public enum ChorusComponents
    {
        /// <summary>
        /// DELAY, WET_MIX and DRY_MIX also appear in EchoComponents. Each enum is its own scope, so
        /// the names don't clash, and every case label below qualifies them with the enum type.
        /// </summary>
        INTRODUCTION, DRY_MIX, WET_MIX, DELAY, RATE, DEPTH
    }

    public enum DistortionComponents
    {
        INTRODUCTION, DISTORTION_LEVEL
    }

    public enum EchoComponents
    {
        INTRODUCTION, DELAY, DECAY_RATIO, WET_MIX, DRY_MIX
    }

    public enum LowPassComponents
    {
        INTRODUCTION, CUTOFF_FREQUENCY, LOWPASS_RESONANCE
    }

    public enum ReverbComponents
    {
        /// <summary>
        /// Fifteen members numbered 0 to 14. The trailing comma after REFLECTIONS_DELAY only
        /// carries the list onto the next line, so REVERB_LEVEL is 9 and DENSITY is 14.
        /// </summary>
        INTRODUCTION, DRY_LEVEL, ROOM, ROOM_HF, ROOM_LF, DECAY_TIME, DECAY_HFRATIO, REFLECTIONS_LEVEL, REFLECTIONS_DELAY,
    REVERB_LEVEL, REVERB_DELAY, HF_REFERENCE, LF_REFERENCE, DIFFUSION, DENSITY
    }

    /// <summary>
    /// Each selector starts at its INTRODUCTION member, the enum value 0, until it is set
    /// otherwise. A handler run before its field is changed therefore shows that group's
    /// introduction text.
    /// </summary>
    public BasicComponents currentBasicComponent;
    public ChorusComponents currentChorusComponent;
    public DistortionComponents currentDistortionComponent;
    public EchoComponents currentEchoComponent;
    public LowPassComponents currentLowPassComponent;
    public ReverbComponents currentReverbComponent;

    /// <summary>
    /// Every handler writes through this reference with no null check, so it must be assigned
    /// before any OnClick method runs.
    /// </summary>
    public UILabel descriptionLabelClass;

    void Start()
    {
        
    }

    /// <summary>
    /// Maps currentBasicComponent to one fixed string. For example, STEREO_PAN, value 2, selects
    /// the left and right pan text.
    /// </summary>
    public void OnClickBasicComponents()
    {
        switch(currentBasicComponent)
        {
            case BasicComponents.INTRODUCTION:
            descriptionLabelClass.text = "A component that play audio clips and basic controls for 2D and 3D effects";
            break;
            case BasicComponents.PITCH:
            descriptionLabelClass.text = "Change in pitch either slowdown or speed up, default is 1";
            break;
            case BasicComponents.STEREO_PAN:
            descriptionLabelClass.text = "Change between Left (negative) to Right (positive) ear";
            break;
            case BasicComponents.SPATIAL_BLEND:
            descriptionLabelClass.text = "Change between 2D and 3D world audio effect";
            break;
            // Reached only for a value outside the four declared members, such as an integer cast
            // to BasicComponents.
            default:
            descriptionLabelClass.text = "error input basic";
            break;
        }
    }

    /// <summary>
    /// Same pattern for the chorus group: six members, one string each, and a fallback for
    /// out-of-range values.
    /// </summary>
    public void OnClickChorusComponents()
    {
        switch(currentChorusComponent)
        {
            case ChorusComponents.INTRODUCTION:
            descriptionLabelClass.text = "Takes an audio clip and creating a chorus effect";
            break;
            case ChorusComponents.DRY_MIX:
            descriptionLabelClass.text = "Original signal as output";
            break;
            case ChorusComponents.WET_MIX:
            descriptionLabelClass.text = "Volume of different chorus tap, have 3 level, from 0f to 1f, default is 0.5";
            break;
            case ChorusComponents.DELAY:
            descriptionLabelClass.text = "The LFO (low frequency oscillator) delay in ms. from 0.1 to 100.0, default is 40.0ms";
            break;
            case ChorusComponents.RATE:
            descriptionLabelClass.text = "The LFO (low frequency oscillator) modulation rate in Hz, from 0.0 to 20.0, default is 0.8Hz";
            break;
            case ChorusComponents.DEPTH:
            descriptionLabelClass.text = "Chorus modulation depth 0f to 1f, default is 0.03";
            break;
            // Only an enum value above 5 or below 0 lands here.
            default:
            descriptionLabelClass.text = "error input chorus";
            break;
        }
    }

    /// <summary>
    /// Two members only: the introduction and the single distortion level setting.
    /// </summary>
    public void OnClickDistortionComponents()
    {
        switch(currentDistortionComponent)
        {
            case DistortionComponents.INTRODUCTION:
            descriptionLabelClass.text = "Takes an audio clip and distort it or creating a low quality radio transmission effect";
            break;
            case DistortionComponents.DISTORTION_LEVEL:
            descriptionLabelClass.text = "Distortion from 0f to 1f, default is 0.5";
            break;
            default:
            descriptionLabelClass.text = "error input distortion";
            break;
        }
    }

    /// <summary>
    /// Three members, covering the introduction, the cutoff frequency and the resonance.
    /// </summary>
    public void OnClickLowPassComponents()
    {
        switch(currentLowPassComponent)
        {
            case LowPassComponents.INTRODUCTION:
            descriptionLabelClass.text = "A component that remove or cutoff any higher frequency based on setting";
            break;
            case LowPassComponents.CUTOFF_FREQUENCY:
            descriptionLabelClass.text = "Lowpass cutoff Hz from 10.0 to 22000.0, default is 5000.0";
            break;
            case LowPassComponents.LOWPASS_RESONANCE:
            descriptionLabelClass.text = "Lowpass resonance quality value from 1.0 to 10.0, default is 1.0";
            break;
            default:
            descriptionLabelClass.text = "error input low pass";
            break;
        }
    }

    /// <summary>
    /// Handles the five echo settings. The group has its own DELAY, WET_MIX and DRY_MIX members,
    /// separate from the chorus ones, so each handler needs only its own selector set.
    /// </summary>
    public void OnClickEchoComponents()
    {
        switch(currentEchoComponent)
        {
            case EchoComponents.INTRODUCTION:
            descriptionLabelClass.text = "Takes an audio clip and creating echo effect";
            break;
            case EchoComponents.DELAY:
            descriptionLabelClass.text = "Echo delay in ms. 10 to 5000, default is 500";
            break;
            case EchoComponents.DECAY_RATIO:
            descriptionLabelClass.text = "Echo decay per delay, from 0f to 1f. 1f mean no decay, 0f mean decay, default is 0.5";
            break;
            case EchoComponents.WET_MIX:
            descriptionLabelClass.text = "Volume of echo to output from 0f to 1f, default is 1f";
            break;
            case EchoComponents.DRY_MIX:
            descriptionLabelClass.text = "Volume of original output from 0f to 1f, default is 1f";
            break;
            default:
            descriptionLabelClass.text = "error input echo";
            break;
        }
    }

    /// <summary>
    /// The largest switch, with one case for each of the fifteen reverb members. For example, a
    /// selector holding 11 is HF_REFERENCE and shows the reference high frequency text.
    /// </summary>
    public void OnClickReverbComponents()
    {
        switch(currentReverbComponent)
        {
            case ReverbComponents.INTRODUCTION:
            descriptionLabelClass.text = "Takes an audio clip and creating reverb effect";
            break;
            case ReverbComponents.DRY_LEVEL:
            descriptionLabelClass.text = "original output in mB from -10000f to 0f, default is 0";
            break;
            case ReverbComponents.ROOM:
            descriptionLabelClass.text = "Room effect level at low frequency in mB from -10000f to 0f, default is 0";
            break;
            case ReverbComponents.ROOM_HF:
            descriptionLabelClass.text = "Room effect high frequency level ind mB from -10000f to 0f, default is 0";
            break;
            case ReverbComponents.ROOM_LF:
            descriptionLabelClass.text = "Room effect low frequency level ind mB from -10000f to 0f, default is 0";
            break;
            case ReverbComponents.DECAY_TIME:
            descriptionLabelClass.text = "Reverberation decay time at low frequency in sec, from 0.1 to 20f, default is 1f";
            break;
            case ReverbComponents.DECAY_HFRATIO:
            descriptionLabelClass.text = "From high frequency to low frequency decay time, from 0.1f to 2f, default is 1f";
            break;
            case ReverbComponents.REFLECTIONS_LEVEL:
            descriptionLabelClass.text = "Early reflection level relative to room effect in mB, from -10000f to 1000f, default is -10000f";
            break;
            case ReverbComponents.REFLECTIONS_DELAY:
            descriptionLabelClass.text = "Early reflection delay time relative to room effect in mB, from -10000f to 2000f, default is 0f";
            break;
            case ReverbComponents.REVERB_LEVEL:
            descriptionLabelClass.text = "Late reverberation level relative to room effect in mB, from -10000f to 2000f, default is 0f";
            break;
            case ReverbComponents.REVERB_DELAY:
            descriptionLabelClass.text = "Late reverberation delay time relative to first reflection in sec, from 0f to 0.1f, default is 0.04f";
            break;
            case ReverbComponents.HF_REFERENCE:
            descriptionLabelClass.text = "Reference high frequency in Hz, from 20f to 20000f, default is 5000f";
            break;
            case ReverbComponents.LF_REFERENCE:
            descriptionLabelClass.text = "Reference low frequency in Hz, from 20f to 1000f, default is 250f";
            break;
            case ReverbComponents.DIFFUSION:
            descriptionLabelClass.text = "Reverberation diffusion (echo density) in percent, from 0f to 100f, default is 100f";
            break;
            case ReverbComponents.DENSITY:
            descriptionLabelClass.text = "Reverberation density (modal density) in percent, from 0f to 100f, default is 100f";
            break;
            // Only a value outside 0 to 14 reaches this fallback.
            default:
            descriptionLabelClass.text = "error input reverb";
            break;
        }
    }

}
