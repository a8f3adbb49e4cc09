using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves only as a holder for the question list; its Start and Update are empty.
/// </summary>
public class QuestionList : MonoBehaviour
{
    public List<int> question;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
