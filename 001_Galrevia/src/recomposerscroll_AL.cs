/*
 * Drives a vertical scroll wheel whose local y position selects a digit. Update compares y with
 * the previous frame to find the scroll direction. It wraps the wheel between 497 and -503 so it
 * loops, and it maps y windows within 10 units of each multiple of 100 to currnumber. When the
 * press is released, OnPress snaps y to the nearest multiple of 100, lowers it by about 3 units,
 * and advances the shared GameManager_P201_AL tutorial when it is at step 4.
 */
using UnityEngine;
using UnityEngine.UI;
using DigitalRuby.Tween;
using TMPro;

public class recomposerscroll_AL : MonoBehaviour
{
  public GameManager_P201_AL manager;
    /// <summary>
    /// Digit read from y in Update; it keeps its last value while y sits between two windows.
    /// </summary>
    public int currnumber;
    /// <summary>
    /// Together with currenty, holds y from the previous and current frame; comparing them sets the
    /// direction flags.
    /// </summary>
    public float prevposy;
    public float currenty;
    private int num1;
    private int num2;
    private string[] split;
    /// <summary>
    /// The direction flags are left unchanged when y does not move between frames, so the wrap
    /// check keeps using the last direction.
    /// </summary>
    private bool goingup;
    private bool goingdown;
    // Start is called before the first frame update
    void Start()
    {
        transform.gameObject.SetActive(true);
    }

    void OnPress(bool isPressed)
    {
        // Runs on both press and release, so any touch resets the manager's handtimer and disables
        // its handpanel.
        manager.handtimer = 0;
        manager.handpanel.enabled = false;
        if (!isPressed)
        {
            // Whole-number magnitude of y. Its text has no '.', so split[0] is the full digit
            // string.
            num1 = Mathf.RoundToInt(transform.localPosition.y);
            num1 = Mathf.Abs(num1);
            Debug.Log(num1);
            split = num1.ToString().Split(new char[] { '.' });
            if (split[0].Length == 4)
            {
                // The last two digits give the distance past the lower hundred. A value of 50 or
                // more moves y away from zero by the rest of the hundred; less moves it toward
                // zero. Example: y = 1262.4 gives num2 = 62, so y moves up by 38 to 1300.4.
                num2 = int.Parse(split[0][2].ToString() + split[0][3].ToString());
                if (num2 >= 50)
                {
                    num2 = 100 - num2;
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                }
                else
                {
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }

                }
            }
            if (split[0].Length == 3)
            {
                // Three digits, same rule. Example: y = -347 gives num2 = 47; y is negative, so y
                // + 47 = -300.
                num2 = int.Parse(split[0][1].ToString() + split[0][2].ToString());
                if (num2 >= 50)
                {
                    num2 = 100 - num2;
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                }
                else
                {
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }

                }
            }

            if (split[0].Length == 2)
            {
                // Two digits are the whole remainder. Example: y = -80 gives num2 = 80, so 20 more
                // gives -100.
                num2 = int.Parse(split[0][0].ToString() + split[0][1].ToString());
                if (num2 >= 50)
                {
                    num2 = 100 - num2;
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                }
                else
                {
                    if (transform.localPosition.y > 0)
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y - num2, 0);
                    }
                    else
                    {
                        transform.localPosition = new Vector3(0, transform.localPosition.y + num2, 0);
                    }

                }
            }

            if (split[0].Length == 1)
            {
                // Magnitudes below 10 snap straight to 0.
                transform.localPosition = new Vector3(0, 0, 0);
            }

            // Lowers the snapped value and rounds up. Example: 300.4 becomes ceil(297.4) = 298,
            // and -300 becomes -303. Both stay inside their 10-unit digit windows, matching the -3
            // offset of the wrap points.
            transform.localPosition = new Vector3(0, Mathf.CeilToInt(transform.localPosition.y - 3), 0);
                // The tutorial only advances on a release made during step 4, which then also
                // shows highlight4.
                if (manager.tutorialIndex == 4)
                {
                    manager.GoToNextTutorialStep();
                    manager.highlight4.SetActive(true);
                }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Shifts last frame's y into prevposy before reading the new y.
        prevposy = currenty;
        currenty = transform.localPosition.y;

        if (currenty > prevposy)
        {
            goingup = true;
            goingdown = false;
        }
        else if (currenty < prevposy)
        {
            goingdown = true;
            goingup = false;
        }

        if (goingup)
        {
            // Moving up past 497 jumps 1000 units down to -503, so the ten 100-unit slots loop.
            // Both points read as digit 5.
            if (transform.localPosition.y > 497f)
            {
                goingup = false;
                transform.localPosition = new Vector3(0f, -503f, 0f);
            }

        }

        if (goingdown)
        {
            // Moving down past -503 jumps back up to 497, closing the loop from the other side.
            if (transform.localPosition.y < -503f)
            {
                goingup = false;
                transform.localPosition = new Vector3(0f, 497f, 0f);
            }

        }


        //off
        if (transform.localPosition.y > -10f)
        {
            // Each window is 20 units wide around a multiple of 100. Going down from 0, y = -100·n
            // reads digit n up to 6 at -600.
            if (transform.localPosition.y < 10f)
            {
                currnumber = 0;
            }
        }

        //1
        if (transform.localPosition.y > -110-0)
        {
            // Example: a snap to -103 lies between -110 and -90, so currnumber becomes 1.
            if (transform.localPosition.y < -90f)
            {
                currnumber = 1;
            }
        }

        //2
        if (transform.localPosition.y > -210)
        {
            if (transform.localPosition.y < -190)
            {
                currnumber = 2;
            }
        }

        //3
        if (transform.localPosition.y > -310)
        {
            if (transform.localPosition.y < -290)
            {
                currnumber = 3;
            }
        }


        //4
        if (transform.localPosition.y > -410)
        {
            if (transform.localPosition.y < -390)
            {
                currnumber = 4;
            }
        }


        //5
        if (transform.localPosition.y > -510)
        {
            if (transform.localPosition.y < -490)
            {
                currnumber = 5;
            }
        }

        //6
        if (transform.localPosition.y > -610)
        {
            if (transform.localPosition.y < -590)
            {
                currnumber = 6;
            }
        }

        //9
        if (transform.localPosition.y > 90)
        {
            // Above zero the digits run backward: 100 reads 9, 200 reads 8, and so on down to 4 at
            // 600.
            if (transform.localPosition.y < 110)
            {
                currnumber = 9;
            }
        }

        //8
        if (transform.localPosition.y > 190)
        {
            if (transform.localPosition.y < 210)
            {
                currnumber = 8;
            }
        }

        //7
        if (transform.localPosition.y > 290)
        {
            if (transform.localPosition.y < 310)
            {
                currnumber = 7;
            }
        }

        //6

        if (transform.localPosition.y > 390)
        {
            if (transform.localPosition.y < 410)
            {
                // Together with the -600 window, this gives digit 6 at both 400 and -600, which
                // sit 1000 units apart like the wrap points.
                currnumber = 6;
            }
        }
        //5

        if (transform.localPosition.y > 490)
        {
            if (transform.localPosition.y < 510)
            {
                currnumber = 5;
            }
        }
        //4

        if (transform.localPosition.y > 590)
        {
            if (transform.localPosition.y < 610)
            {
                currnumber = 4;
            }
        }


    }
}
