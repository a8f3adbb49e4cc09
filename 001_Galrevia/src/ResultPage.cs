/*
 * Animates a level-up screen. Setup shows the previous level and its icon, empties the exp circle,
 * and restarts resultAnim. resultAnim fills the circle over TotalExpAnimTime and then switches to
 * the new level and icon with a short pulse. On a daily quest panel it then waits for OpenUpChest,
 * plays the chest-opening sequence and swaps the chest button for the OK button. GoNextLevel loads
 * the scene named in nextSceneLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultPage : MonoBehaviour
{
    /// <summary>
    /// Element n-1 of characterIconImg is the icon for level n. For characerLevel 3, Setup shows
    /// element 1 and resultAnim then shows element 2.
    /// </summary>
    public UI2DSprite expCircle, expBar;
    public UILabel levelText;

    public AudioSource audioSource;

    public GameObject[] characterIconImg;
    public GameObject particleStar;

    public bool isDailyQuestPanel;
    public int characerLevel;

    [Header("daily quest panel")]
    private bool isClickOpenChest = false;
    public GameObject openChestButton;
    public GameObject okButton;
    public GameObject chestBox;
    public GameObject boxCap;
    public GameObject lightBox;
    public GameObject sticker;

    public float time;
    public float TotalExpAnimTime;

    public string nextSceneLevel;

    void Start()
    {
        Setup();
    }

    IEnumerator resultAnim()
    {
        audioSource.Play();
        while (time < TotalExpAnimTime)
        { 
            time += Time.deltaTime;
            // Fill is the share of TotalExpAnimTime elapsed. With a total of 2 s, the fill is 0.5
            // after 1 s, and the loop ends once time reaches 2.
            expCircle.fillAmount = Mathf.Lerp(0, 1, time / TotalExpAnimTime);
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        levelText.text = characerLevel.ToString();
        characterIconImg[characerLevel-1].SetActive(true);
        particleStar.SetActive(true);
        characterIconImg[characerLevel - 1].GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(0.1f);
        characterIconImg[characerLevel - 1].GetComponent<TweenScale>().PlayReverse();
        yield return new WaitForSeconds(0.1f);

        if(isDailyQuestPanel)
        {
            // WaitUntil checks every frame until OpenUpChest sets the flag.
            yield return new WaitUntil(() => isClickOpenChest);
            chestBox.SetActive(true);
            openChestButton.GetComponent<UIButton>().enabled = true;
            boxCap.GetComponent<TweenRotation>().PlayForward();
            boxCap.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.5f);
            lightBox.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            sticker.SetActive(true);
            sticker.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(1.5f);
            // After the reveal the chest button is disabled and hidden, and OK appears. The tweens
            // are rewound so the next Setup can replay the chest from the start.
            openChestButton.GetComponent<UIButton>().enabled = false;
            openChestButton.SetActive(false);
            okButton.SetActive(true);
            boxCap.GetComponent<TweenRotation>().ResetToBeginning();
            boxCap.GetComponent<TweenPosition>().ResetToBeginning();
            sticker.GetComponent<TweenScale>().ResetToBeginning();
            chestBox.SetActive(false);
        }
    }

    public void OpenUpChest()
    {
        isClickOpenChest = true;
    }

    public void GoNextLevel()
    {
        SceneManager.LoadScene(nextSceneLevel);
    }

    private void OnEnable()
    {
        // Runs Setup on each enable as well, so the animation restarts; on the first activation
        // both OnEnable and Start call it, and Setup stops any running animation before starting one.
        Setup();
    }

    void Setup()
    {
        // Both time and the fill must return to zero, or a replayed animation would begin partly
        // filled.
        time = 0;
        expCircle.fillAmount = 0;
        particleStar.SetActive(false);
        for (int i = 0; i < characterIconImg.Length; i++)
        {
            characterIconImg[i].SetActive(false);
        }
        int a = characerLevel - 1;
        // Shows the previous level before the animation switches to characerLevel.
        levelText.text = a.ToString();
        characterIconImg[characerLevel - 2].SetActive(true);

        // Resets every daily quest element so the chest sequence starts closed and waits for a new
        // click.
        if(isDailyQuestPanel)
        {
            chestBox.SetActive(false);
            openChestButton.SetActive(true);
            openChestButton.GetComponent<UIButton>().enabled = true;
            okButton.SetActive(false);
            lightBox.SetActive(false);
            sticker.SetActive(false);
            isClickOpenChest = false;
        }
        StopAllCoroutines();
        StartCoroutine(resultAnim());
    }

    void Update()
    {
        
    }
}
