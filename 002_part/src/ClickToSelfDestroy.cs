/*
 * Public method lets a button or event destroy this whole game object.
 */
using UnityEngine;

public class ClickToSelfDestroy : MonoBehaviour {

    public void ClickToDestroyThisObject(){
        Destroy(gameObject);
    }
}
