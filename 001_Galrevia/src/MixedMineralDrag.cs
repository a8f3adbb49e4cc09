/*
 * A handle dragged along a vertical scale snaps to the nearest of a fixed set of y marks and
 * reports which mark it is on. Start derives lines3 and lines2 from lines4. On release, OnPress
 * snaps to the nearest mark in the list chosen by x and the manager's denominator label, and
 * stores that mark's index in draganswer. Update computes the same index each frame into test,
 * writes it to targetlabel and clamps y between limitmin and limitmax. A release while the
 * manager's tutorial is at step 1 also advances the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class MixedMineralDrag : MonoBehaviour
{
    public GameManager_P314_AL manager;

    public UILabel targetlabel;

    /// <summary>
    /// Entries are appended after anything lines3 and lines2 already hold, so the removal indices
    /// assume both start empty; removals run from high index to low so earlier indices stay valid.
    /// </summary>
    private void Start()
    {
        foreach (var item in lines4)
        {
            lines3.Add(item);
            lines2.Add(item);
        }
        // With x true, lines4 needs at least five entries: lines3 loses index 4 and lines2 loses
        // indices 4 and 3.
        if (x == true)
        {
            lines3.RemoveAt(4);

            lines2.RemoveAt(4);
            lines2.RemoveAt(3);
        }
        else
        {
            // With x false, lines4 needs fifteen entries in three blocks of five (0-4, 5-9,
            // 10-14). lines3 drops the last entry of each block, leaving 12 in blocks of four.
            // lines2 drops the last two, leaving 9 in blocks of three.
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
    /// Y positions of the snap marks, compared with transform.localPosition.y.
    /// </summary>
    public List<int> lines4 = new List<int>();
    public List<int> lines3 = new List<int>();
    public List<int> lines2 = new List<int>();
    /// <summary>
    /// Mark index from the last release, after the block adjustment applied when x is false.
    /// </summary>
    public int draganswer;

    /// <summary>
    /// True uses qdenom2 and raw indices; false uses qdenom1 and block-adjusted indices.
    /// </summary>
    public bool x;
    private void OnPress(bool isPressed)
    {
        if (isPressed == false)
        {
            if (manager.tutorialIndex == 1)
            {
                manager.tutorialIndex = 1;
                manager.GoToNextTutorialStep();
                manager.tutorialsliderx.SetActive(false);
                manager.tutorialslidery.SetActive(false);
            }
            // distance is shared with Update, so it is rebuilt here from empty.
            distance.Clear();

            // Only one branch can match a given x and label text; if the label is not 2, 3 or 4,
            // nothing is computed and the handle is not snapped.
            if (x == true && manager.qdenom2.text == "4")
            {

                foreach (var item in lines4)
                {
                    // Distances are rounded to whole numbers, so two marks can tie; FindIndex then
                    // takes the lower index.
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);
                transform.localPosition = new Vector3(transform.localPosition.x, lines4[draganswer], 0f);
            }
            if (x == true && manager.qdenom2.text == "3")
            {

                foreach (var item in lines3)
                {
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);
                transform.localPosition = new Vector3(transform.localPosition.x, lines3[draganswer], 0f);
            }
            if (x == true && manager.qdenom2.text == "2")
            {
                foreach (var item in lines2)
                {
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);
                transform.localPosition = new Vector3(transform.localPosition.x, lines2[draganswer], 0f);
            }
            if (x == false && manager.qdenom1.text == "4")
            {
                foreach (var item in lines4)
                {
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);

                transform.localPosition = new Vector3(transform.localPosition.x, lines4[draganswer], 0f);
                // Subtracts one per earlier block so indices skip the removed block ends: lines4
                // index 7 gives 6 and index 12 gives 10.
                if(draganswer <= 9 && draganswer >= 5)
                {
                    draganswer--;
                }
                if (draganswer <= 14 && draganswer >= 10)
                {
                    draganswer -=2;
                }
            }

            if (x == false && manager.qdenom1.text == "2")
            {
                foreach (var item in lines2)
                {
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);
                transform.localPosition = new Vector3(transform.localPosition.x, lines2[draganswer], 0f);
                // For lines2 in blocks of three: index 4 gives 3 and index 7 gives 5.
                if (draganswer <= 5 && draganswer >= 3)
                {
                    draganswer--;
                }
                if (draganswer <= 8 && draganswer >= 6)
                {
                    draganswer -= 2;
                }
            }

            if (x == false && manager.qdenom1.text == "3")
            {
                foreach (var item in lines3)
                {
                    int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                    distance.Add(tempdistance);
                }
                int temp = Mathf.Min(distance.ToArray());
                draganswer = distance.FindIndex(num => num == temp);
                transform.localPosition = new Vector3(transform.localPosition.x, lines3[draganswer], 0f);

                // For lines3 in blocks of four: index 5 gives 4 and index 9 gives 7.
                if (draganswer <= 7 && draganswer >= 4)
                {
                    draganswer--;
                }
                if (draganswer <= 11 && draganswer >= 8)
                {
                    draganswer -= 2;
                }
            }
        }
    }


    /// <summary>
    /// Live mark index from the current y, shown in targetlabel even while dragging.
    /// </summary>
    public int test = 0;

    /// <summary>
    /// Repeats the OnPress search without moving the handle, so the label follows the drag; if no
    /// branch matches, test keeps its last value.
    /// </summary>
    private void Update()
    {
        distance.Clear();

        if (x == true && manager.qdenom2.text == "4")
        {

            foreach (var item in lines4)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);

            }
            int temp = Mathf.Min(distance.ToArray());

            test = distance.FindIndex(num => num == temp);

        }
        if (x == true && manager.qdenom2.text == "3")
        {

            foreach (var item in lines3)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);

            }
            int temp = Mathf.Min(distance.ToArray());

            test = distance.FindIndex(num => num == temp);

        }
        if (x == true && manager.qdenom2.text == "2")
        {
            foreach (var item in lines2)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);

            }
            int temp = Mathf.Min(distance.ToArray());

            test = distance.FindIndex(num => num == temp);

        }
        if (x == false && manager.qdenom1.text == "4")
        {
            foreach (var item in lines4)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);

            }
            int temp = Mathf.Min(distance.ToArray());

            test = distance.FindIndex(num => num == temp);
            if (test <= 9 && test >= 5)
            {
                test--;
            }
            if (test <= 14 && test >= 10)
            {
                test -= 2;
            }
        }
        if (x == false && manager.qdenom1.text == "3")
        {
            foreach (var item in lines3)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);
            }
            int temp = Mathf.Min(distance.ToArray());

            test = distance.FindIndex(num => num == temp);

            if (test <= 7 && test >= 4)
            {
                test--;
            }
            if (test <= 11 && test >= 8)
            {
                test -= 2;
            }
        }
        if (x == false && manager.qdenom1.text == "2")
        {
            foreach (var item in lines2)
            {
                int tempdistance = Mathf.RoundToInt(Mathf.Abs(transform.localPosition.y - item));
                distance.Add(tempdistance);
            }
            int temp = Mathf.Min(distance.ToArray());
            test = distance.FindIndex(num => num == temp);

            if (test <= 5 && test >= 3)
            {
                test--;
            }
            if (test <= 8 && test >= 6)
            {
                test -= 2;
            }
        }

        // Written before the clamp below, so this frame's value comes from the unclamped position.
        targetlabel.text = test.ToString();

        // A drag past either limit is pulled back each frame.
        if (transform.localPosition.y > limitmax)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limitmax, 0f);

        }


        if (transform.localPosition.y < limitmin)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, limitmin, 0f);

        }

    }


    public int limitmin;
    public int limitmax;
    /// <summary>
    /// Scratch list of rounded distances, one per mark in the list being searched.
    /// </summary>
    public List<int> distance = new List<int>();
}
