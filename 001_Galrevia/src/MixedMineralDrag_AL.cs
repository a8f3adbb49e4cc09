/*
 * Snaps a dragged object's local y onto the nearest of a set of fixed line positions and reports
 * which line it is on. Start derives the shorter lists lines3 and lines2 from lines4 by removing
 * chosen entries. Every frame, Update finds the nearest line, shows its index in targetlabel and
 * clamps y to the limits. On release, OnPress moves the object onto that line and stores the index
 * in draganswer. The list used is chosen by x together with the text of the manager's qdenom2
 * label (x true) or qdenom1 label (x false): "4", "3" or "2".
 */
using UnityEngine;
using System.Collections.Generic;

public class MixedMineralDrag_AL : MonoBehaviour
{
    public GameManager_P314_AL manager;
    public UILabel targetlabel;
    /// <summary>
    /// Index of the line the object was last snapped to on release, adjusted the same way as test
    /// when x is false.
    /// </summary>
    public int draganswer;
    /// <summary>
    /// Live nearest-line index recomputed each frame and shown in targetlabel. It keeps its old
    /// value when the denominator text is not "4", "3" or "2".
    /// </summary>
    public int test;
    /// <summary>
    /// Bounds on local y, enforced at the end of each Update.
    /// </summary>
    public int limitmin;
    public int limitmax;
    /// <summary>
    /// Selects both which denominator label is read and which entries Start removes from the
    /// copies.
    /// </summary>
    public bool x;
    /// <summary>
    /// The full set of line y positions. When x is false it needs at least 15 entries, and when x
    /// is true at least 5, or the RemoveAt calls in Start throw.
    /// </summary>
    public List<int> lines4 = new List<int>();
    public List<int> lines3 = new List<int>();
    public List<int> lines2 = new List<int>();
    /// <summary>
    /// Scratch list of rounded distances, parallel by index to whichever line list is being
    /// searched. It is cleared before each search.
    /// </summary>
    public List<int> distance = new List<int>();

    void Start()
    {
        // lines3 and lines2 start as copies of lines4 and are then trimmed.
        foreach (int number in lines4)
        {
            lines3.Add(number);
            lines2.Add(number);
        }

        if (x == true)
        {
            // Removing index 4 before index 3 means both indices refer to positions in the
            // original lines4.
            lines3.RemoveAt(4);
            lines2.RemoveAt(4);
            lines2.RemoveAt(3);
        }
        else
        {
            // Indices are removed from highest to lowest so each one still matches its original
            // position in lines4. For example, lines3 loses entries 4, 9 and 14, leaving 12 of 15.
            lines3.RemoveAt(14);
            lines3.RemoveAt(9);
            lines3.RemoveAt(4);
            lines2.RemoveAt(14);
            lines2.RemoveAt(13);
            lines2.RemoveAt(9);
            lines2.RemoveAt(8);
            lines2.RemoveAt(4);
            lines2.RemoveAt(3);
        }
    }

    /// <summary>
    /// Runs only on release. The first block advances the tutorial when it is at index 1 and hides
    /// the two tutorial objects before snapping.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            if (manager.tutorialIndex == 1)
            {
                manager.tutorialIndex = 1;
                manager.GoToNextTutorialStep();
                manager.tutorialsliderx.SetActive(false);
                manager.tutorialslidery.SetActive(false);
            }

            // Must be cleared first, or distances from the previous search would shift the indices
            // found below.
            distance.Clear();

            // The nested ifs are not an else chain, but the label text can match at most one
            // value, so at most one block runs.
            if (x == true) if (manager.qdenom2.text == "4")
            {
                foreach (int number in lines4)
                {
                    // Distances are rounded to whole units, so two lines at nearly equal distance
                    // can tie.
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                // FindIndex returns the first match, so a tie resolves to the lower index. The
                // list must not be empty, since the index is read back from it.
                draganswer = distance.FindIndex(num => num == tempin);
                // Only y is replaced; x is kept and z is forced to 0.
                transform.localPosition = new Vector3(transform.localPosition.x, lines4[draganswer], 0);
            }
            if (x == true) if (manager.qdenom2.text == "3")
            {
                foreach (int number in lines3)
                {
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == tempin);
                transform.localPosition = new Vector3(transform.localPosition.x, lines3[draganswer], 0);

            }
            if (x == true) if (manager.qdenom2.text == "2")
            {
                foreach (int number in lines2)
                {
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == tempin);
                transform.localPosition = new Vector3(transform.localPosition.x, lines2[draganswer], 0);

            }

            if (x == false) if (manager.qdenom1.text == "4")
            {
                foreach (int number in lines4)
                {
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == tempin);
                transform.localPosition = new Vector3(transform.localPosition.x, lines4[draganswer], 0);

                // With x false, the index into lines4 is compressed. 0 to 4 stay, 5 to 9 drop by
                // one and 10 to 14 drop by two, so a snap to index 10 stores 8.
                if (draganswer <= 9 && draganswer >= 5)
                    draganswer--;
                if (draganswer <= 14 && draganswer >= 10)
                    draganswer = draganswer - 2;
            }
            if (x == false) if (manager.qdenom1.text == "3")
            {
                foreach (int number in lines3)
                {
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == tempin);
                transform.localPosition = new Vector3(transform.localPosition.x, lines3[draganswer], 0);

                // Same compression for lines3. 4 to 7 drop by one and 8 to 11 by two, so index 9
                // becomes 7.
                if (draganswer <= 7 && draganswer >= 4)
                    draganswer--;
                if (draganswer <= 11 && draganswer >= 8)
                    draganswer = draganswer - 2;
            }
            if (x == false) if (manager.qdenom1.text == "2")
            {
                foreach (int number in lines2)
                {
                    int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                    distance.Add(difference);
                }

                int tempin = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == tempin);
                transform.localPosition = new Vector3(transform.localPosition.x, lines2[draganswer], 0);

                // For lines2, 3 to 5 drop by one and 6 to 8 by two, so index 6 becomes 4.
                if (draganswer <= 5 && draganswer >= 3)
                    draganswer--;
                if (draganswer <= 8 && draganswer >= 6)
                    draganswer = draganswer - 2;
            }
        }
    }

    /// <summary>
    /// Repeats the OnPress search every frame without moving the object, so the label follows the
    /// object while it is dragged.
    /// </summary>
    void Update()
    {
        distance.Clear();
        // With x true the index is shown unadjusted, as in OnPress.
        if (x == true) if (manager.qdenom2.text == "4")
        {
            foreach (int number in lines4)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);
        }
        if (x == true) if (manager.qdenom2.text == "3")
        {
            foreach (int number in lines3)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);
        }
        if (x == true) if (manager.qdenom2.text == "2")
        {
            foreach (int number in lines2)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);
        }
        if (x == false) if (manager.qdenom1.text == "4")
        {
            foreach (int number in lines4)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);

            if (test <= 9 && test >= 5)
                test--;
            if (test <= 14 && test >= 10)
                test = test - 2;
        }
        if (x == false) if (manager.qdenom1.text == "3")
        {
            foreach (int number in lines3)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);

            if (test <= 7 && test >= 4)
                test--;
            if (test <= 11 && test >= 8)
                test = test - 2;
        }
        if (x == false) if (manager.qdenom1.text == "2")
        {
            foreach (int number in lines2)
            {
                int difference = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - number));
                distance.Add(difference);
            }

            int tempin = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == tempin);

            if (test <= 5 && test >= 3)
                test--;
            if (test <= 8 && test >= 6)
                test = test - 2;
        }

        // Written before clamping, so in a frame where y is past a limit the label reflects the
        // unclamped position.
        targetlabel.text = test.ToString();

        // Clamping resets z to 0 as well. It runs after the label update, so the clamped position
        // is used by the next frame's search.
        if (transform.localPosition.y > limitmax)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limitmax, 0);
        }

        if (transform.localPosition.y < limitmin)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limitmin, 0);
        }
    }


}
