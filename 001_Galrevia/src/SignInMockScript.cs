/*
 * Shows mock sign-in screens one after another, then plays a loading animation for one second
 * before loading the customisation scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SignInMockScript : MonoBehaviour
{
    public Animator loadinganim;
    public int i;
    public List<GameObject> mocksignin = new List<GameObject>();

    void Start()
    {
        i = 0;
    }

    public void loadgame()
    {
        StartCoroutine(runnextscene());
    }

  
   
    
    /// <summary>
    /// Shows screen i+1 and hides screen i; since Start sets i to zero, the first call moves from
    /// entry 0 to entry 1.
    /// </summary>
    public void nextmocksignin()
    { 
        i++;
        mocksignin[i].SetActive(true);
        mocksignin[i - 1].SetActive(false);
    }

    IEnumerator runnextscene()
    {
        loadinganim.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("CustomizeMathling");
    }
    private void Update()
    {
    }
}
