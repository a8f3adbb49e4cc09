/*
 * Turns a released drag of the attached object into a side choice for GameManager_P511, then snaps
 * the object back to its rest point at (0, -250).
 */
using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class MazeEscapeSwipe: MonoBehaviour
{
    public BoxCollider2D coll;
    public GameManager_P511 manager;
    void Start ()
    {
    }

    private void OnPress(bool isPressed)
    {
        // Only a release counts, and only if the object was dragged more than 100 units from rest;
        // shorter drags just snap back.
        if(!isPressed)
        {
            if(Vector3.Distance(this.transform.localPosition,new Vector3(0,-250,0)) > 100)
            {
                // The larger offset from rest picks the axis. A release at (150, -200) compares
                // 150 against 50, so right is chosen.
                if(Mathf.Abs(this.transform.localPosition.x) > Mathf.Abs(this.transform.localPosition.y + 250))
                {
                    if(this.transform.localPosition.x > 0)
                    {
                        manager.ansright = true;
                        manager.SubmitAnswer();
                    }
                    else
                    {
                        manager.ansleft = true;
                        manager.SubmitAnswer();
                    }
                }
                else
                {
                    if(this.transform.localPosition.y > -250)
                    {
                        manager.ansup = true;
                        manager.SubmitAnswer();
                    }
                    else
                    {
                        manager.ansdown = true;
                        manager.SubmitAnswer();
                    }
                }
            }
            
            this.transform.localPosition = new Vector3(0,-250,0);
        }

    }

    void Update()
    {

    }
}
