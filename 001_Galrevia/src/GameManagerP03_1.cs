/*
 * Runs a true/false picture quiz. Start reads a CSV text resource, keeps each row's first, fourth
 * and fifth fields as id, label and answer, then starts the first question. The answer buttons
 * call answerTrue or asnwerFalse, which set userAnswer; checkAnswer then compares it with
 * currentAnswer, counts the answer, sets the progress target and starts the next question. The
 * coroutine locks both buttons, slides the image away, fills in a random row's label, image and
 * answer, then slides the image back and unlocks the buttons. Meanwhile Update eases the slider
 * toward the progress target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameManagerP03_1 : MonoBehaviour {

   
    public int numberOfQuestions = 5;
    public GameObject thumbnail;
    public GameObject imgQuestion;
    public GameObject lblQuestion;
    public GameObject btnTrue;
    public GameObject btnFalse;
    public GameObject progressBar;
    public int userAnswerCount =0;
    private int currentQuestionId;
    private string userAnswer;
    Texture2D _texture;

    private TextAsset csvFile;
    private string[] content;
    List<string[]> csvConverted;
    string currentAnswer;

    /// <summary>
    /// Maps column names to positions in each converted three-field row, not to positions in the
    /// CSV line.
    /// </summary>
    Dictionary<string, int> columnDict;


    private float progressBarUpdate;

    Texture2D mTex;


    // Use this for initialization
    void Start()
    {
        _texture = new Texture2D(978, 950);
	
		csvConverted = new List<string[]> ();
		columnDict = new Dictionary<string, int> ();

		columnDict.Add ("qid",0);
		columnDict.Add ("qLabel",1);
		columnDict.Add ("qAnswer",2);

			 csvFile = Resources.Load("#Fenmenix/P03_1/P03_1_CSV",typeof(TextAsset)) as TextAsset;
			string[] tempSplit = csvFile.text.Split("\n"[0]);

		// Index 0 is skipped because it is the header line.
		for (int i = 1; i < tempSplit.Length; i++) {
			
			var tempRow = tempSplit[i].Split(","[0]);
			// Lines with fewer than five comma-separated fields, such as a trailing empty line,
			// are dropped.
			if (tempRow.Length < 5) continue;
			content = new[]{tempRow[0],tempRow[3],tempRow[4]};
			csvConverted.Add(content);
		}
        foreach (string[] row in csvConverted)
        {
			print (
				"Question : "+row[columnDict["qid"]] +
				" Label :" + row[columnDict["qLabel"]] +
				" Answer : "+ row[columnDict["qAnswer"]]);
           
        }

        generateQuestion();
    }

    void Update()
    {
        // Each frame the slider covers deltaTime*5 of the remaining gap, which is about 8% at 60
        // fps.
        progressBar.GetComponent<UISlider>().value = Mathf.Lerp(progressBar.GetComponent<UISlider>().value, progressBarUpdate, (Time.deltaTime*5));
    }

    public void answerTrue()
    {
        userAnswer = "TRUE";
        checkAnswer();
    }

    public void asnwerFalse()
    {
        userAnswer = "FALSE";
        checkAnswer();
    }
    void checkAnswer()
    {

        if (userAnswer == currentAnswer)
        {
            Debug.Log("Right");
        }
        else
        {
            Debug.Log("Wrong");
        }
		userAnswerCount ++;
		print ("userAnswerCount : " + userAnswerCount);
		print ("numberOfQuestions : " + numberOfQuestions);
        // For example, after 2 of 5 answers the slider target becomes 0.4.
        progressBarUpdate = (float)userAnswerCount/ (float)numberOfQuestions;
		print ("progressBarUpdate : " + progressBarUpdate );
       generateQuestion();
    }

    void generateQuestion()
    {
        StartCoroutine(animNextQuestion());
    }

    IEnumerator animNextQuestion()
    {

        // The colliders stay off until the new question is shown, so no answer can be given during
        // the transition.
        btnTrue.GetComponent<BoxCollider2D>().enabled = false;
        btnFalse.GetComponent<BoxCollider2D>().enabled = false;
        TweenRotation.Begin(imgQuestion,0.3f , Quaternion.Euler(new Vector3(0,0,90)));

        TweenPosition.Begin(imgQuestion, 0.3f, new Vector3(-2000, 167, 0));
        yield return new WaitForSeconds(0.3f);


        // The integer overload excludes the maximum, so ids run from 0 to numberOfQuestions - 1
        // and can repeat.
        currentQuestionId = Random.Range(0, numberOfQuestions);

        Debug.Log("Loading QID : " + currentQuestionId);
        var question = csvConverted[currentQuestionId];
        lblQuestion.GetComponent<UILabel>().text = question[1];
		print("question[0] : " + question[0]);

        TextAsset imgTemp = Resources.Load("#Fenmenix/P03_1/" + question[0],typeof(TextAsset)) as TextAsset;
		_texture.LoadImage(imgTemp.bytes);
		imgQuestion.GetComponent<UITexture>().mainTexture = _texture;
        currentAnswer = question[2];



        // This zero-duration move jumps the image to the right edge, so it slides in from the
        // right.
        TweenPosition.Begin(imgQuestion, 0f, new Vector3(2000, 167, 0));
        yield return new WaitForSeconds(0.2f);

        TweenPosition.Begin(imgQuestion, 0.5f, new Vector3(-116, 167, 0));
        TweenRotation.Begin(imgQuestion,0.5f, Quaternion.Euler(new Vector3(0,0,0)));
        btnTrue.GetComponent<BoxCollider2D>().enabled = true;
        btnFalse.GetComponent<BoxCollider2D>().enabled = true;

    }
}
