/*
 * Logs the screen size at start. It opens a web page when its button is clicked, and on request
 * downloads a picture that it applies as the main texture of the display object's material. The
 * remaining coroutines only wait and log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebLinkScript : MonoBehaviour
{

    public string pictureURLString;

    public GameObject displayObject;
    public Renderer displayObjectRenderer;

    public WWW wwwObject;
    // Use this for initialization
    void Start()
    {
        Debug.Log("Screen width: " + Screen.width);
        Debug.Log("Screen height: " + Screen.height);

        // set the paper picture
        pictureURLString = "https://upload.wikimedia.org/wikipedia/commons/c/cd/Papier_-_various_papers_in_day.jpg";
    }
	
    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickInternetButton()
    {
        Application.OpenURL("http://google.com/");
    }

    public void OnClickGetPaperButton()
    {

        StartCoroutine(GetPaperPicture());
    }

    IEnumerator GetPaperPicture()
    {
        Debug.Log("Getting paper picture source!!");

        wwwObject = new WWW(pictureURLString);



        // Yielding the WWW object resumes the coroutine once the download finishes.
        yield return wwwObject;

        displayObjectRenderer = displayObject.GetComponent<Renderer>();
        // The downloaded texture is applied without checking for a download error.
        displayObjectRenderer.material.mainTexture = wwwObject.texture;

    }

    IEnumerator Pause5Second()
    {
        // waiting for 5 seconds
        yield return new WaitForSeconds(5);

        print("Inside Pause5Second" + Time.time);
    }

    IEnumerator AnotherPause(float in_time)
    {
        Debug.Log("Inside Another Pause");
        yield return new WaitForSeconds(in_time);

        Debug.Log("Inside Another Pause End");
    }

    IEnumerator ContinuouslyDoSomething()
    {

        // Logs once per frame until the coroutine is stopped or its object is destroyed.
        while (true)
        {
            Debug.Log("Doing something~~");
            yield return null;
        }
    }


}
