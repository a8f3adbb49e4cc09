/*
 * Drives a test scene. Start initializes the ladders and the big device and routes the drag area's
 * finished line to the snake's Move. Update reapplies ladder heights every frame and starts pawn
 * coroutines on key presses. ladderHeight is read in parallel with ladders, and jumpData with
 * pawns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SnakeLadder : MonoBehaviour
{

    public Ladder_SnakesAndLadders[] ladders;
    public Snake_SnakesAndLadders snake;
    public DragArea_SnakesAndLadders drag;

    public Pawn_SnakesAndLadders[] pawns;

    public BigDevice_SnakesAndLadders bigDevice;

    [Range(1,10)]
    public int[] ladderHeight;
    [Range(0, 5)]
    public int[] jumpData;

    public int REF;

    public List<string> current_custom_range;
    public List<string> current_range;



    void Start()
    {

        ladders.ToList().ForEach(x => x.Initialize());

        drag.FinishDrawLineCallback = snake.Move;
        drag.isEnableDraw = true;

        current_custom_range = new List<string>();
        current_custom_range.AddRange(current_range);
        // Pads the range with "0" at both ends; after the first insert, Count + 1 is the end of
        // the list, so ["2","3"] becomes ["0","2","3","0"].
        current_custom_range.Insert(0, "0");
        current_custom_range.Insert(current_range.Count + 1, "0");

        bigDevice.Initialize();

        bigDevice.SubmitAnswerCallback = answerSubmit;

    }



    public void answerSubmit()
    {
        Debug.Log("LLALLALLLAA");
    }


    void Update()
    {
        for (int i = 0; i < ladders.Length; i++)
        {
            ladders[i].SetupLadder(ladderHeight[i]);
        }



        if (Input.GetMouseButtonDown(1))
        {
            drag.isEnableDraw = true;


        }


        // Q hops every pawn at once, each starting from REF as its shown index.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            for (int i = 0; i < pawns.Length; i++)
            {
                pawns[i].PawnIndex = REF;
                StartCoroutine(pawns[i].RunMove());
            }

        }

        

        if (Input.GetKeyDown(KeyCode.W))
        {



            for (int i = 0; i < pawns.Length; i++)
            {
                // W and E move each pawn up or down by its jumpData entry, starting from REF.
                pawns[i].climbStep = jumpData[i];
                pawns[i].PawnIndex = REF;

                StartCoroutine(pawns[i].RunGoUp());
            }

        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            for (int i = 0; i < pawns.Length; i++)
            {
                pawns[i].climbStep = jumpData[i];
                pawns[i].PawnIndex = REF;
                StartCoroutine(pawns[i].RunGoDown());
            }

        }


    }
}
