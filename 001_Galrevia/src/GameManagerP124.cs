/*
 * Runs a shopping game. After the tutorial it fetches the questions from the server. Each round
 * then names up to four items to buy with required counts, fills twelve slots with randomly priced
 * items and sets a budget. addSpending and minusSpending, the public entries for buying and
 * returning an item, keep spending, balance, per-item counts and the pass flag in step.
 * submitAnswer records the round, shows feedback, clears the board and builds the next round from
 * currentQID. After five rounds animEnd scores the game, posts the result and opens the result
 * page. Every step reads sQuestions, so none may run before ConvertedReturnGETJSON fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManagerP124 : MonoBehaviour
{
    /// <summary>
    /// Sent with the question and result requests, and used as the key for the stored difficulty.
    /// </summary>
    public string planetID;
    public string GETQuestionUrl;
    public string POSTAnswerUrl;

    public string gameTitle = "Smart Shopping";
    public string[] rankNameArr = new[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    public int numOfQuestions = 5;

    public GameObject panelResultPage;
    public GameObject panelTutorial;
    public GameObject panelGUI;
    public GameObject panelStoryCard;
    public GameObject panelGame;
    public GameObject panelProgressBar;
    public GameObject panelFeedbackCard;
    public GameObject panelLoading;

    public GameObject lblQuestion;
    public GameObject btnSubmit;
    public GameObject lblUserScore;
    public GameObject lblHighScore;

    public GameObject lblBudget;
    public GameObject lblSpending;
    public GameObject lblBalance;

    /// <summary>
    /// The four buy-list arrays are parallel: slot i of each, and buyItemCount[i], belong to
    /// essential_item_(i+1) of the current question.
    /// </summary>
    public GameObject[] buyItemArr;
    public GameObject[] buyItemTickArr;
    public GameObject[] buyItemImageArr;
    public GameObject[] buyItemLabelArr;
    public UI2DSprite[] buyItemSpriteImageReplaceArr;

    /// <summary>
    /// An item's name must equal its prefab name, both for nameToIndex to find the prefab and for
    /// addSpending to match the item against the buy list.
    /// </summary>
    public GameObject[] prefabsArr;

    public GameObject parentBlock;
    public GameObject parentBucket;

    public GameObject panelLowerSide;
    public GameObject prefabBlock;

    /// <summary>
    /// Serves as both the index into the question list and the round counter. It goes up by one per
    /// submit, so the list must hold at least five questions.
    /// </summary>
    int currentQID;
    int userCorrectCount;
    string playerCurrentDifficulty;

    /// <summary>
    /// Counts of each listed item currently bought. They are reset to zero between rounds in
    /// animSubmit.
    /// </summary>
    public int[] buyItemCount = new int[4];

    int currentBudget;
    int currentSpending;
    int currentBalance;

    /// <summary>
    /// The first field holds the sum of the required counts. The second is the running number of
    /// listed items bought so far this round.
    /// </summary>
    int totalToBuyItem;
    int currentTotalToBuyItem;

    bool isThisQuestionCorrect;

    List<UnityEngine.GameObject> listBlock;

    JsonResponseP124 sQuestions;

    List<AnswerP124> userAnswerArr = new List<AnswerP124>();

    /// <summary>
    /// These hold the prefab indices of the named items and the rotating position used to pick
    /// which one is guaranteed on the board. buyListCounter persists across calls.
    /// </summary>
    List<int> mustBuyIndexArr = new List<int>();
    int buyListCounter;

    /// <summary>
    /// Holds the items currently on the board. Bought items leave this list in addSpending, so a
    /// shuffle only deactivates items that were not bought.
    /// </summary>
    List<GameObject> shoppingItems = new List<GameObject>();
    /// <summary>
    /// Starting at 100 and 0 and never reset, these bounds can only widen: later scans can lower
    /// the minimum or raise the maximum, never the reverse.
    /// </summary>
    int lowestPrice = 100;
    int highestPrice;

    int userAnswer;
    // Use this for initialization
    void Start()
    {
        listBlock = new List<GameObject>();

        // A stored value to start with; ConvertedReturnGETJSON overwrites it with the server's
        // difficulty.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
    }
    public void doneTutorial()
    {
        // The loading panel stays up until ConvertedReturnGETJSON hides it once the questions
        // arrive.
        panelLoading.SetActive(true);

        GETQuestion();

        panelTutorial.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Builds the round at currentQID in three steps: buy-list labels and pictures, a fresh board
    /// of twelve items, then the budget labels. ConvertedReturnGETJSON runs the same three steps
    /// for the first round.
    /// </summary>
    private void generateQuestion()
    {


        generateToBuyList();
        generateRandomItemToBlock();
        setBudget();
    }

    private void generateToBuyList()
    {
        // All four count strings are parsed, so even unused slots must carry an integer such as
        // "0". For example, counts 2, 1, 0, 0 give 3 items to buy.
        totalToBuyItem = int.Parse(sQuestions.data.questions.question[currentQID].item_number_1) +
                                   int.Parse(sQuestions.data.questions.question[currentQID].item_number_2) +
                                   int.Parse(sQuestions.data.questions.question[currentQID].item_number_3) +
                                   int.Parse(sQuestions.data.questions.question[currentQID].item_number_4);
        print("totalToBuyItem : " + totalToBuyItem);

        // Renaming the list objects to the item names is what lets addSpending and minusSpending
        // match a bought item by its name.
        buyItemArr[0].name = sQuestions.data.questions.question[currentQID].essential_item_1;
        buyItemArr[1].name = sQuestions.data.questions.question[currentQID].essential_item_2;
        buyItemArr[2].name = sQuestions.data.questions.question[currentQID].essential_item_3;
        buyItemArr[3].name = sQuestions.data.questions.question[currentQID].essential_item_4;

        buyItemLabelArr[0].GetComponent<UILabel>().text = "0/" + sQuestions.data.questions.question[currentQID].item_number_1;
        buyItemLabelArr[1].GetComponent<UILabel>().text = "0/" + sQuestions.data.questions.question[currentQID].item_number_2;
        buyItemLabelArr[2].GetComponent<UILabel>().text = "0/" + sQuestions.data.questions.question[currentQID].item_number_3;
        buyItemLabelArr[3].GetComponent<UILabel>().text = "0/" + sQuestions.data.questions.question[currentQID].item_number_4;

        // nameToIndex falls back to a random prefab for an unknown or empty name, so an unused
        // slot gets an arbitrary picture. The empty-name checks below then hide such slots.
        buyItemImageArr[0].GetComponent<UI2DSprite>().sprite2D = prefabsArr[nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_1)].GetComponentInChildren<UI2DSprite>().sprite2D;
        buyItemImageArr[1].GetComponent<UI2DSprite>().sprite2D = prefabsArr[nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_2)].GetComponentInChildren<UI2DSprite>().sprite2D;
        buyItemImageArr[2].GetComponent<UI2DSprite>().sprite2D = prefabsArr[nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_3)].GetComponentInChildren<UI2DSprite>().sprite2D;
        buyItemImageArr[3].GetComponent<UI2DSprite>().sprite2D = prefabsArr[nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_4)].GetComponentInChildren<UI2DSprite>().sprite2D;

        for (int i = 0; i < 4; i++)
        {
            buyItemTickArr[i].SetActive(false);
            buyItemArr[i].SetActive(true);

            // MakePixelPerfect sets the widget to the sprite's native size, and the fixed 0.3
            // scale then shrinks every picture by the same factor.
            buyItemImageArr[i].GetComponent<UI2DSprite>().MakePixelPerfect();

            buyItemImageArr[i].transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
        
        // Only slots 3 and 4 are hidden on an empty name; slots 1 and 2 stay visible whatever
        // their names hold.
        if (sQuestions.data.questions.question[currentQID].essential_item_3 == string.Empty)
        {
            buyItemArr[2].SetActive(false);
        }

        if (sQuestions.data.questions.question[currentQID].essential_item_4 == string.Empty)
        {
            buyItemArr[3].SetActive(false);
        }

    }

    /// <summary>
    /// Does a linear search by name and returns the first match. The index drawn before the loop is
    /// returned when nothing matches, for example when the name is empty.
    /// </summary>
    private int nameToIndex(string name)
    {
        int indexToRandom = UnityEngine.Random.Range(0, prefabsArr.Length);

        for (int i = 0; i < prefabsArr.Length; i++)
        {
            if (name == prefabsArr[i].name)
            {
                indexToRandom = i;
                break;
            }
        }

        return indexToRandom;
    }

    /// <summary>
    /// Rebuilds the board. It deactivates the previous items and fills twelve slots with random
    /// prefabs. It then swaps one random slot for an item from the buy list, so the board holds at
    /// least one listed item.
    /// </summary>
    private void generateRandomItemToBlock()
    {
        // Old items are only deactivated here; animSubmit destroys the tagged objects at the end
        // of a round.
        foreach (GameObject obj in shoppingItems)
        {
            obj.SetActive(false);
        }

        shoppingItems.Clear();
        mustBuyIndexArr.Clear();

        // The price range must be known before any item is given a price.
        getLowestAndBiggestNumber();

        // Keeps the list order and skips empty slots. For example, names A, B, empty, empty give
        // [index of A, index of B].
        if (sQuestions.data.questions.question[currentQID].essential_item_1 != string.Empty)
        {
            mustBuyIndexArr.Add(nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_1));
        }
        if (sQuestions.data.questions.question[currentQID].essential_item_2 != string.Empty)
        {
            mustBuyIndexArr.Add(nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_2));
        }
        if (sQuestions.data.questions.question[currentQID].essential_item_3 != string.Empty)
        {
            mustBuyIndexArr.Add(nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_3));
        }
        if (sQuestions.data.questions.question[currentQID].essential_item_4 != string.Empty)
        {
            mustBuyIndexArr.Add(nameToIndex(sQuestions.data.questions.question[currentQID].essential_item_4));
        }

        print("mustBuyIndexArr.Count : " + mustBuyIndexArr.Count);
        // The counter advances before use and wraps to 0. With three listed items, successive
        // calls pick positions 1, 2, 0, 1; with one item it stays at 0. At least one item must be
        // named, or the lookup into mustBuyIndexArr below fails.
        buyListCounter++;
        if (buyListCounter >= mustBuyIndexArr.Count)
        {
            buyListCounter = 0;
        }

        print("buyListCounter : " + buyListCounter);

        // posArr on parentBlock needs at least twelve entries. Item i takes slot i's local
        // position and index i.
        for (int i = 0; i < 12; i++)
        {
            GameObject instantiatedObj;
            int random1 = UnityEngine.Random.Range(0, prefabsArr.Length);

            instantiatedObj = Instantiate(prefabsArr[random1]);

            // Instantiate gives the clone a "(Clone)" suffix. Restoring the prefab name keeps name
            // matching in addSpending working.
            instantiatedObj.name = prefabsArr[random1].name;

            instantiatedObj.transform.parent = parentBlock.transform;
            instantiatedObj.transform.localScale = UnityEngine.Vector3.one;
            instantiatedObj.transform.localPosition = parentBlock.GetComponent<BlockScriptP124>().posArr[i].transform.localPosition;

            instantiatedObj.GetComponentInChildren<SmartShopItemScript>().parentBlock = parentBlock;
            instantiatedObj.GetComponentInChildren<SmartShopItemScript>().parentBucket = parentBucket;
            // Integer Random.Range excludes its maximum, hence the +1. For example, a range of 5
            // to 20 yields prices 5 through 20 inclusive.
            instantiatedObj.GetComponentInChildren<SmartShopItemScript>().price = UnityEngine.Random.Range(lowestPrice, highestPrice + 1);
            instantiatedObj.GetComponentInChildren<SmartShopItemScript>().index = i;

            shoppingItems.Add(instantiatedObj);
        }

        print("shoppingItems.Count : " + shoppingItems.Count);
        // The listed item takes the position and slot index of a random board item, which is
        // deactivated and removed. The list stays at twelve, with the listed item last.
        int randomIndex = UnityEngine.Random.Range(0, shoppingItems.Count);

        GameObject instantiatedObj1;
        instantiatedObj1 = Instantiate(prefabsArr[mustBuyIndexArr[buyListCounter]]);

        instantiatedObj1.name = prefabsArr[mustBuyIndexArr[buyListCounter]].name;

        instantiatedObj1.transform.parent = parentBlock.transform;
        instantiatedObj1.transform.localScale = UnityEngine.Vector3.one;
        instantiatedObj1.transform.localPosition = shoppingItems[randomIndex].gameObject.transform.localPosition;

        instantiatedObj1.GetComponentInChildren<SmartShopItemScript>().parentBlock = parentBlock;
        instantiatedObj1.GetComponentInChildren<SmartShopItemScript>().parentBucket = parentBucket;
        instantiatedObj1.GetComponentInChildren<SmartShopItemScript>().price = UnityEngine.Random.Range(lowestPrice, highestPrice + 1);
        instantiatedObj1.GetComponentInChildren<SmartShopItemScript>().index = randomIndex;

        shoppingItems[randomIndex].SetActive(false);
        shoppingItems.RemoveAt(randomIndex);
        shoppingItems.Add(instantiatedObj1);
        print("shoppingItems.Count : " + shoppingItems.Count);
    }

    /// <summary>
    /// Scans the whole price list rather than the current question. For example, prices 30, 8 and
    /// 15 on a first call give 8 and 30.
    /// </summary>
    private void getLowestAndBiggestNumber()
    {
        print("sQuestions.data.questions.price_list.Count : " + sQuestions.data.questions.price_list.Count);

        for (int i = 0; i < sQuestions.data.questions.price_list.Count; i++)
        {
            if (sQuestions.data.questions.price_list[i].item_price > highestPrice)
            {
                highestPrice = sQuestions.data.questions.price_list[i].item_price;
            }
            if (sQuestions.data.questions.price_list[i].item_price < lowestPrice)
            {
                lowestPrice = sQuestions.data.questions.price_list[i].item_price;
            }
        }

        print("lowestPrice : " + lowestPrice);
        print("highestPrice : " + highestPrice);
    }

    /// <summary>
    /// Rebuilds the board with new random items and prices, and keeps the buy-list counts, the
    /// spending and the budget.
    /// </summary>
    public void shuffle()
    {
        generateRandomItemToBlock();
    }

    /// <summary>
    /// Records a bought item. It drops the item from the board list, adds its price, raises the
    /// matching list count, refreshes all four labels and ticks, and recomputes the pass flag.
    /// </summary>
    public void addSpending(int itemPrice, string name, GameObject obj)
    {
        // Matching on the SmartShopItemScript reference removes exactly this object, even when
        // other items share its name.
        shoppingItems.RemoveAll(item => item.GetComponentInChildren<SmartShopItemScript>() == obj.GetComponentInChildren<SmartShopItemScript>());

        print("shoppingItems.Count : " + shoppingItems.Count);

        currentSpending += itemPrice;
        // Balance is budget minus spending, for example 50 - 35 = 15, and it goes negative once
        // spending exceeds the budget.
        currentBalance = currentBudget - currentSpending;

        print("currentBalance : " + currentBalance);


        lblBalance.GetComponent<UILabel>().text = currentBalance.ToString();
        lblSpending.GetComponent<UILabel>().text = currentSpending.ToString();

        for (int i = 0; i < 4; i++)
        {
            print("name : " + name);
            print("buyItemArr[i].name : " + buyItemArr[i].name);

            // Every list slot whose name equals the item's name counts it; an item that is not on
            // the list changes only the spending.
            if (name == buyItemArr[i].name)
            {
                currentTotalToBuyItem++;
                buyItemCount[i]++;
            }

            // The chain selects the count field for slot i. A tick shows once the bought count
            // reaches the required count, for example 2/2.
            if (i == 0)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_1;
                if (buyItemCount[i] >= int.Parse(sQuestions.data.questions.question[currentQID].item_number_1))
                {
                    buyItemTickArr[i].SetActive(true);
                }
            }
            else if (i == 1)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_2;
                if (buyItemCount[i] >= int.Parse(sQuestions.data.questions.question[currentQID].item_number_2))
                {
                    buyItemTickArr[i].SetActive(true);
                }
            }
            else if (i == 2)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_3;
                if (buyItemCount[i] >= int.Parse(sQuestions.data.questions.question[currentQID].item_number_3))
                {
                    buyItemTickArr[i].SetActive(true);
                }

            }
            else if (i == 3)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_4;
                if (buyItemCount[i] >= int.Parse(sQuestions.data.questions.question[currentQID].item_number_4))
                {
                    buyItemTickArr[i].SetActive(true);
                }

            }

        }

        print("currentTotalToBuyItem : " + currentTotalToBuyItem);

        // Passing compares only the summed count of listed items with totalToBuyItem. For example,
        // 3 of 3 sets true and 2 of 3 sets false; spending and balance do not enter into it.
        if (currentTotalToBuyItem >= totalToBuyItem)
        {
            isThisQuestionCorrect = true;
        }
        else
        {
            isThisQuestionCorrect = false;
        }
    }

    /// <summary>
    /// Reverses addSpending for a returned item: it subtracts the price, lowers the matching count,
    /// clears ticks that drop below the requirement and recomputes the pass flag. The object is not
    /// put back into shoppingItems, so a later shuffle leaves it as it is.
    /// </summary>
    public void minusSpending(int itemPrice, string name, GameObject obj)
    {
        print("shoppingItems.Count : " + shoppingItems.Count);

        currentSpending -= itemPrice;
        currentBalance = currentBudget - currentSpending;

        print("currentBalance : " + currentBalance);

        lblBalance.GetComponent<UILabel>().text = currentBalance.ToString();
        lblSpending.GetComponent<UILabel>().text = currentSpending.ToString();

        for (int i = 0; i < 4; i++)
        {
            print("name : " + name);
            print("buyItemArr[i].name : " + buyItemArr[i].name);

            if (name == buyItemArr[i].name)
            {
                currentTotalToBuyItem--;
                buyItemCount[i]--;
            }

            if (i == 0)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_1;
                if (buyItemCount[i] < int.Parse(sQuestions.data.questions.question[currentQID].item_number_1))
                {
                    buyItemTickArr[i].SetActive(false);
                }
            }
            else if (i == 1)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_2;
                if (buyItemCount[i] < int.Parse(sQuestions.data.questions.question[currentQID].item_number_2))
                {
                    buyItemTickArr[i].SetActive(false);
                }
            }
            else if (i == 2)
            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_3;
                if (buyItemCount[i] < int.Parse(sQuestions.data.questions.question[currentQID].item_number_3))
                {
                    buyItemTickArr[i].SetActive(false);
                }

            }
            else if (i == 3)

            {
                buyItemLabelArr[i].GetComponent<UILabel>().text = buyItemCount[i].ToString() + "/" + sQuestions.data.questions.question[currentQID].item_number_4;
                if (buyItemCount[i] < int.Parse(sQuestions.data.questions.question[currentQID].item_number_4))
                {
                    buyItemTickArr[i].SetActive(false);
                }
            }
        }

        print("currentTotalToBuyItem : " + currentTotalToBuyItem);

        if (currentTotalToBuyItem >= totalToBuyItem)
        {
            isThisQuestionCorrect = true;
        }
        else
        {
            isThisQuestionCorrect = false;
        }
    }




    /// <summary>
    /// Disabling the collider blocks repeat submits until animSubmit has built the next round and
    /// enables it again. After the last round it stays disabled.
    /// </summary>
    public void submitAnswer()
    {
        btnSubmit.GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(animSubmit());
    }

    /// <summary>
    /// Records the round from isThisQuestionCorrect and shows feedback for 1.5 s, then advances the
    /// progress bar. It then either ends the game or clears the board and builds the next round.
    /// </summary>
    IEnumerator animSubmit()
    {
        AnswerP124 userAnswerP124 = new AnswerP124();

        if (isThisQuestionCorrect)
        {
            print("Correct !");

            userCorrectCount++;

            userAnswerP124.correct = "1";

            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setCorrect();
            yield return new WaitForSeconds(1.5f);

            // Uses the round index before it is advanced below.
            panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
        }
        else
        {
            print("Wrong!");

            userAnswerP124.correct = "0";

            panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setWrong();
            yield return new WaitForSeconds(1.5f);

            panelProgressBar.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
        }

        // Reads the question id before currentQID advances, so the answer is tied to the round
        // just played.
        userAnswerP124.question_id = sQuestions.data.questions.question[currentQID].id;//only send question id
        userAnswerP124.answer = userAnswer.ToString();


        userAnswerArr.Add(userAnswerP124);

        // Once advanced, generateQuestion and setBudget below read the next question.
        currentQID++;

        // The end screen starts after the fifth round, and this coroutine stops there.
        if (currentQID == 5)
        {
            StartCoroutine(animEnd());
            yield break;
        }

        // The score shows the correct count followed by three zeros, so 3 correct shows 3000. With
        // no correct answers the label keeps its earlier text.
        if (userCorrectCount > 0)
        {
            lblUserScore.GetComponent<UILabel>().text = userCorrectCount.ToString() + "000";
        }

        // Pulses the score to 1.3 times its size and back, 0.4 s each way.
        TweenScale.Begin(lblUserScore, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));

        yield return new WaitForSeconds(0.4f);

        TweenScale.Begin(lblUserScore, 0.4f, UnityEngine.Vector3.one);

        panelFeedbackCard.GetComponent<P11_PanelFeedbackScript>().setDisable();

        // Destroys every object in the scene tagged "One", which must include the board items,
        // then empties the list and the bucket's children.
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("One");

        foreach (GameObject go in goArr)
        {
            Destroy(go);
        }
        shoppingItems.Clear();
        NGUITools.DestroyChildren(parentBucket.transform);

        // Labels are reset by generateToBuyList; only counts and ticks need clearing here.
        for (int i = 0; i < 4; i++)
        {
            buyItemCount[i] = 0;
            buyItemTickArr[i].SetActive(false);
        }


        isThisQuestionCorrect = false;
        currentTotalToBuyItem = 0;
        totalToBuyItem = 0;
        generateQuestion();
        btnSubmit.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Requests questions for this planet at the difficulty saved in PlayerPrefs, or "NULL" when
    /// none is set. The reply arrives in ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest SR = new ServerRequest();
        SR.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(SR.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Fills sQuestions from the reply and saves the server's difficulty for the planet. It shows
    /// the top score, or "Offline", then swaps the loading panel for the game and builds the first
    /// round at currentQID 0.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP124>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // With an empty top-score list the high-score label keeps its current text.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            lblHighScore.GetComponent<UILabel>().text = "Offline";
        }


        panelLoading.SetActive(false);
        panelGame.SetActive(true);

        generateToBuyList();
        generateRandomItemToBlock();
        setBudget();
    }

    /// <summary>
    /// Stops the music, hides the game, scores the rounds with GameUtilZap, posts the result and
    /// opens the result page without waiting for the POST reply.
    /// </summary>
    IEnumerator animEnd()
    {
        gameObject.GetComponent<AudioSource>().Stop();
        string diff = sQuestions.data.status.difficulty.ToString();
        panelGame.SetActive(false);
        panelGUI.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        // currentQID equals 5 here and is passed as the number of rounds played, next to the
        // correct count.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQID, 180f, 60);

        print("gr.userScore : " + gr.userScore);

        JsonResultP124 jr = new JsonResultP124();
        JSONP124Badges badges = new JSONP124Badges();
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;

        // The JSON keys are the JsonResultP124 property names.
        string serializedResult = Newtonsoft.Json.JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        // The POST reply is only printed by sr_PostCallBack; nothing waits on it.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        panelResultPage.SetActive(true);
        // The high score handed on is the label text, which can be "Offline".
        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),
                                                                  gr.userAccuracy,
                                                                  gr.userScore,
                                                                  gr.rank,
                                                                  gr.isAcquiredSpeedBadge,
                                                                  gr.isAcquiredAccuracyBadge,
                                                                  gr.isPassed,
                                                                  diff,
                                                                  gameTitle,
                                                                  rankNameArr,
                                                                  lblHighScore.GetComponent<UILabel>().text,
                                                                  sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Starts the round's money: the budget comes from the question's string, spending is 0 and
    /// balance equals the budget. For example, "50" shows 50, 0, 50. The budget must be an integer
    /// string.
    /// </summary>
    void setBudget()
    {
        currentBudget = int.Parse(sQuestions.data.questions.question[currentQID].budget);
        currentSpending = 0;
        currentBalance = currentBudget;

        lblBudget.GetComponent<UILabel>().text = currentBudget.ToString();
        lblSpending.GetComponent<UILabel>().text = currentSpending.ToString();
        lblBalance.GetComponent<UILabel>().text = currentBalance.ToString();
    }




}
