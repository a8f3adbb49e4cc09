/*
 * Runs a sum puzzle on a 4×4 grid. The grid is built so that any four cells taken one per row and
 * one per column add up to 2018. Start fills the cell labels. OnClick records each pick in chosen1
 * to chosen4 in order, and the fourth pick starts AddSelected, which lays the picks out as an
 * equation ending in the year. restartscene and On1Off2 are entry points for the end screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CNY_Dog_Manager : MonoBehaviour
{
    /// <summary>
    /// Row terms x1–x4 and column terms y1–y4; the cell at row r, column c shows xr + yc.
    /// </summary>
    public int x1, x2, x3, x4;
    public int y1, y2, y3, y4;
    public int year;

    public TweenScale firstPLus;
    public TweenScale SecondPlus;
    public TweenScale ThirdPlus;
    public TweenScale equal;
    public TweenScale year2018;
    public TweenScale choose4box;

    public GameObject End;

    public GameObject credits;

    public List<UILabel> label = new List<UILabel>();
    public List<GameObject> box = new List<GameObject>();
    public AudioSource audiosource;
    public AudioClip bouncesound;

    public float tweaknum;

    public GameObject chosen1;
    public GameObject chosen2;
    public GameObject chosen3;
    public GameObject chosen4;

    void Start() {
        // Random.Range with ints excludes the upper bound, so x1 and x4 fall in 250–299 and the
        // other random terms in 200–249.
        x1 = Random.Range(250, 300);
        x2 = Random.Range(200, 250);
        x3 = Random.Range(200, 250);
        x4 = Random.Range(250,300);

        y1 = Random.Range(200, 250);
        y2 = Random.Range(200, 250);
        y3 = Random.Range(200, 250);
        // y4 takes the remainder so all eight terms total 2018. It ranges from 175 (all others at
        // their maximum, sum 1843) to 518 (all at their minimum, sum 1500). Example: x = 260, 220,
        // 230, 270 and y1–y3 = 210, 220, 230 sum to 1640, giving y4 = 378.
        y4 = 2018 - x1 - x2 - x3 - x4 - y1 - y2 - y3;

        // label needs at least 16 entries, indexed row*4 + column. Any one-per-row, one-per-column
        // choice, e.g. indices 0, 5, 10, 15, totals x1+x2+x3+x4+y1+y2+y3+y4 = 2018.
        label[0].text = (x1 + y1).ToString();
        label[1].text = (x1 + y2).ToString();
        label[2].text = (x1 + y3).ToString();
        label[3].text = (x1 + y4).ToString();

        label[4].text = (x2 + y1).ToString();
        label[5].text = (x2 + y2).ToString();
        label[6].text = (x2 + y3).ToString();
        label[7].text = (x2 + y4).ToString();

        label[8].text = (x3 + y1).ToString();
        label[9].text = (x3 + y2).ToString();
        label[10].text = (x3 + y3).ToString();
        label[11].text = (x3 + y4).ToString();

        label[12].text = (x4 + y1).ToString();
        label[13].text = (x4 + y2).ToString();
        label[14].text = (x4 + y3).ToString();
        label[15].text = (x4 + y4).ToString();

    }

    /// <summary>
    /// chosen is the clicked box; obj1–obj6 are six other boxes that are closed and locked. Each
    /// pick fills the first empty slot among chosen1 to chosen4.
    /// </summary>
    public void OnClick(GameObject chosen, GameObject obj1, GameObject obj2, GameObject obj3, GameObject obj4, GameObject obj5, GameObject obj6)
    {
        if (chosen1 == null)
        {
            chosen1 = chosen;
            audiosource.Play();
        }
        else if (chosen2 == null)
        {
            chosen2 = chosen;
            audiosource.Play();
        }
        else if (chosen3 == null)
        {
            chosen3 = chosen;
            audiosource.Play(); 
        }
        else if (chosen4 == null)
        {
            chosen4 = chosen;
            audiosource.Play();
        }

        // Turning off the clicked box's collider stops that box from being picked a second time.
        chosen.GetComponent < BoxCollider2D> ( ).enabled = false ;
        
        obj1.GetComponent<Animator>().Play("BoxClose");
        obj2.GetComponent<Animator>().Play("BoxClose");
        obj3.GetComponent<Animator>().Play("BoxClose");
        obj4.GetComponent<Animator>().Play("BoxClose");
        obj5.GetComponent<Animator>().Play("BoxClose");
        obj6.GetComponent<Animator>().Play("BoxClose");

        obj1.GetComponent<BoxCollider2D>().enabled = false;
        obj2.GetComponent<BoxCollider2D>().enabled = false;
        obj3.GetComponent<BoxCollider2D>().enabled = false;
        obj4.GetComponent<BoxCollider2D>().enabled = false;
        obj5.GetComponent<BoxCollider2D>().enabled = false;
        obj6.GetComponent<BoxCollider2D>().enabled = false;
        
        // Filling the fourth slot starts the reveal sequence.
        if (chosen4 != null)
        {
            StartCoroutine(AddSelected());
        }

    }
    /// <summary>
    /// Waits for the close animations, fades boxes not picked to alpha 0, and slides the picks into
    /// a row at y -350. It then pops the three plus signs one second apart, followed by the equals
    /// sign and the year.
    /// </summary>
    IEnumerator AddSelected()
    {
        yield return new WaitForSeconds(0.75f);

        foreach (GameObject boxes in box)
        {
            // Boxes are compared by reference against the four picks, so box must contain the same
            // objects that OnClick receives.
            if (boxes != chosen1 && boxes != chosen2 && boxes != chosen3 && boxes != chosen4 )
            {
                TweenAlpha.Begin(boxes, 0.25f,0, 0);
            }

            TweenPosition.Begin(chosen1, 0.3f, new Vector3(-900f,-350f, 0f));
            TweenPosition.Begin(chosen2,0.3f, new Vector3(-450f, -350f, 0f));
            TweenPosition.Begin(chosen3, 0.3f, new Vector3(0f, -350f, 0f));
            TweenPosition.Begin(chosen4, 0.3f, new Vector3(450f, -350f, 0f));
        }
       
        yield return new WaitForSeconds(0.8f);
        firstPLus.PlayForward();
        audiosource.PlayOneShot(bouncesound);

        yield return new WaitForSeconds(1);
        SecondPlus.PlayForward();
        audiosource.PlayOneShot(bouncesound);

        yield return new WaitForSeconds(1);
        ThirdPlus.PlayForward();
        audiosource.PlayOneShot(bouncesound);

        yield return new WaitForSeconds(1);
       
        equal.PlayForward();
        year2018.PlayForward();
        audiosource.PlayOneShot(bouncesound);


        yield return new WaitForSeconds(2.5f);

        // Each picked box must carry an Animator, and those Animators are turned off before the
        // picks are scaled down to zero.
        chosen1.GetComponent<Animator>().enabled = false;
        chosen2.GetComponent<Animator>().enabled = false;
        chosen3.GetComponent<Animator>().enabled = false;
        chosen4.GetComponent<Animator>().enabled = false;

       TweenScale.Begin(chosen1,0.3f, new Vector3(0f, 0f, 0f));
        TweenScale.Begin(chosen2, 0.3f, new Vector3(0f, 0f, 0f));
        TweenScale.Begin(chosen3, 0.3f, new Vector3(0f, 0f, 0f));
        TweenScale.Begin(chosen4, 0.3f, new Vector3(0f, 0f, 0f));


        // The plus and equals signs tween back out while choose4box plays forward, so the year is
        // the only part of the equation left showing.
        choose4box.GetComponent<Animator>().enabled = false;
        choose4box.PlayForward();
        equal.PlayReverse();
        firstPLus.PlayReverse();
        SecondPlus.PlayReverse();
        ThirdPlus.PlayReverse();
        

        End.SetActive(true);
        // Waits tweaknum seconds after End appears, then moves the year to its final spot.
        yield return new WaitForSeconds(tweaknum);
       
        TweenPosition.Begin(year2018.gameObject,0.3f, new Vector3(25f, -150f, 0f));
    }

    public void restartscene()
    {
        // Reloading the active scene runs Start again, so every term is rolled anew.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void On1Off2(GameObject obj1, GameObject obj2)
    {
        // Stops End's Animator and then shows obj1 in place of obj2.
        End.GetComponent<Animator>().enabled = false;
        obj1.SetActive(true);
        obj2.SetActive(false);
    }

    private void Update()
    {

    }
}
