/*
 * Looks up question audio clips held in five per-difficulty lists plus one extra list, all filled
 * from outside this class, for example in the Inspector. The difficulty arrives as a string "1" to
 * "5" and picks the list; a clip is found either by a substring of its name or by its position.
 * Any other difficulty string selects no list and yields null.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestionAudioListScript : MonoBehaviour
{
    public List<AudioClip> diff1QuestionAudioList = new List<AudioClip>();
    public List<AudioClip> diff2QuestionAudioList = new List<AudioClip>();
    public List<AudioClip> diff3QuestionAudioList = new List<AudioClip>();
    public List<AudioClip> diff4QuestionAudioList = new List<AudioClip>();
    public List<AudioClip> diff5QuestionAudioList = new List<AudioClip>();

    public List<AudioClip> extraAudioClipList = new List<AudioClip>();

    private void Start()
    {

    }

    /// <summary>
    /// Returns the first clip in list order whose name contains the target, so list order decides
    /// ties: a target of "Q1" would match a clip named "Q10" if that comes before "Q1". Returns
    /// null, with a log line, when nothing matches or the difficulty is not "1" to "5".
    /// </summary>
    public AudioClip ReturnQuestionAudioClipBasedName(string in_diff, string in_targetAudioName)
    {
        AudioClip returnAudioClip = null;

        // The comparison is ordinal and case-sensitive, so "01" or " 1" does not select the first
        // list.
        if (in_diff == "1")
        {
            foreach(AudioClip iterateAudioClip in diff1QuestionAudioList)
            {
                if(iterateAudioClip.name.Contains(in_targetAudioName))
                {
                    returnAudioClip = iterateAudioClip;
                    break;
                }
            }
        }
        else if(in_diff == "2")
        {
            foreach (AudioClip iterateAudioClip in diff2QuestionAudioList)
            {
                if (iterateAudioClip.name.Contains(in_targetAudioName))
                {
                    returnAudioClip = iterateAudioClip;
                    break;
                }
            }
        }
        else if (in_diff == "3")
        {
            foreach (AudioClip iterateAudioClip in diff3QuestionAudioList)
            {
                if (iterateAudioClip.name.Contains(in_targetAudioName))
                {
                    returnAudioClip = iterateAudioClip;
                    break;
                }
            }
        }
        else if (in_diff == "4")
        {
            foreach (AudioClip iterateAudioClip in diff4QuestionAudioList)
            {
                if (iterateAudioClip.name.Contains(in_targetAudioName))
                {
                    returnAudioClip = iterateAudioClip;
                    break;
                }
            }
        }
        else if (in_diff == "5")
        {
            foreach (AudioClip iterateAudioClip in diff5QuestionAudioList)
            {
                if (iterateAudioClip.name.Contains(in_targetAudioName))
                {
                    returnAudioClip = iterateAudioClip;
                    break;
                }
            }
        }

        // Both outcomes are logged, giving a trace of every name lookup.
        if(returnAudioClip == null)
        {
            Debug.Log("fail return audio name: " + in_targetAudioName + ", diff: " + in_diff);
        }
        else
        {
            Debug.Log("found return audio name: " + returnAudioClip.name + ", diff: " + in_diff);
        }

        return returnAudioClip;
    }

    /// <summary>
    /// Unlike the name lookup this neither logs nor checks bounds: an index outside the chosen list
    /// throws ArgumentOutOfRangeException, while an unknown difficulty returns null.
    /// </summary>
    public AudioClip ReturnQuestionAudioClipBasedIndex(string in_diff, int in_index)
    {
        AudioClip returnAudioClip = null;

        if (in_diff == "1")
        {
            returnAudioClip = diff1QuestionAudioList[in_index];
        }
        else if (in_diff == "2")
        {
            returnAudioClip = diff2QuestionAudioList[in_index];
        }
        else if (in_diff == "3")
        {
            returnAudioClip = diff3QuestionAudioList[in_index];
        }
        else if (in_diff == "4")
        {
            returnAudioClip = diff4QuestionAudioList[in_index];
        }
        else if (in_diff == "5")
        {
            returnAudioClip = diff5QuestionAudioList[in_index];
        }

        return returnAudioClip;
    }

    /// <summary>
    /// The extra list does not depend on difficulty. An out-of-range index throws before the null
    /// check below, so that check only catches a slot left empty in the list.
    /// </summary>
    public AudioClip ReturnExtraAudioClipBasedIndex(int in_index)
    {
        AudioClip returnAudioClip = null;
        returnAudioClip = extraAudioClipList[in_index];

        if (returnAudioClip == null)
        {
            Debug.Log("fail return audio index: " + in_index);
        }
        else
        {
            Debug.Log("found return audio name: " + returnAudioClip.name);
        }

        return returnAudioClip;
    }

}
