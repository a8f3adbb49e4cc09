/*
 * Runs a catch-and-count mini-game. It fetches questions from a server, then lets the player catch
 * falling parts of three types in a bin and asks a difference question about the counts, cycling
 * three answer choices until one is submitted. Control runs from Start through GETQuestion to
 * ConvertedReturnGETJSON, OnStoryPanelAfterGetQuestion and GameSetup, which waits for a tutorial
 * button. EnableTutorial runs RunTutorial before RunGame, while DisableTutorial goes straight to
 * RunGame. RunGame plays five questions, then StartCalculateResult posts the answers and shows the
 * result panel. All these coroutines share the part lists, the caught counters, timeBonus,
 * playerScore and the submittedAnswer flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  //List
using Newtonsoft.Json;

public class GameManager_DatabarFactory : MonoBehaviour
{
	/// <summary>
	/// Caches the start positions that ResetAll and the animations later restore, puts the UI into
	/// its loading state, and requests the questions. The rest of setup continues in the network
	/// callback.
	/// </summary>
	void Start() {
		draggableBinStartPos = draggableBin.transform.localPosition;
		panelLoading.SetActive(true);
		panelTutorial.SetActive(false);

		spriteSmoke.gameObject.SetActive(false);
		spriteLeverKnobGlow.gameObject.SetActive(false);
		spriteScreenCover.gameObject.SetActive(true);

		spriteSmokeInitialPosition = spriteSmoke.transform.localPosition;

		spriteQuestionResultInitialPosition = spriteQuestionResult.transform.localPosition;

		// The knob rests at the top of the lever handle: the handle's position plus its full
		// height. LeverAnimation returns it to this same spot.
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height);

		spriteQuestionResult.gameObject.SetActive(false);

		foreach(GameObject g in groupPartsDisplay) {
			g.SetActive(false);
		}

		foreach(UI2DSprite s in spriteFailSmoke) {
			s.gameObject.SetActive(false);
		}

		spritePartsWindowPulsing.gameObject.SetActive(false);

		// The flag is set before the request, so Update does not call Start again once this has
		// run.
		isStartedPreparing = true;
		GETQuestion ();
	}

	/// <summary>
	/// Fills three parallel lists with five playable questions: quantities as "a|b|c", the question
	/// text, and the answer. It then appends a sixth fixed entry that RunTutorial reads with
	/// currentQuestion 6. This must run before GenerateParts, which indexes these lists by
	/// currentQuestion - 1.
	/// </summary>
	private void InitializeQuestion() {
		// Local questions are built only in debug builds with useDummyQuestion set. Otherwise the
		// first five entries of the server response are used, and a response with fewer than five
		// would throw ArgumentOutOfRangeException.
		if(Debug.isDebugBuild && useDummyQuestion) {
			Debug.Log ("Generating questions for offline use...");

			// Get random questions (not sent to backend; as your dummy question)
			for (int i = 0; i < 5; i++) {

				int x = 0, y = 0, z = 0;
				x = UnityEngine.Random.Range(1, 13); // 1 - 12
				// x is 1 to 12 and y is 1 to 13 - x, so z = 15 - x - y is at least 2. z equals y
				// exactly when x + 2y = 15, and equals x when 2x + y = 15, so the loop rejects any
				// pair that would repeat a quantity. For example, x = 4 and y = 5 give z = 6.
				do {
					y = UnityEngine.Random.Range(1, (14 - x));
				} while(x == y || x + (y * 2) == 15 || (x * 2) + y == 15); // Ensures no parts with the same quantity

				z = 15 - x - y;

				// Integer Random.Range excludes its upper bound, so the type is 0, 1 or 2. Each
				// answer is the absolute difference of the named pair; for example, A = 4 and C =
				// 6 give "2".
				int genQuestionType = UnityEngine.Random.Range(0, 3); // 0 - 2
				string questionDisplay = "";
				string questionAnswer = "";

				switch(genQuestionType) {
				case 0:
				default:
					questionDisplay = "What's the difference between Parts A & B?";
					questionAnswer = Mathf.Abs(x - y).ToString();
					break;
				case 1:
					questionDisplay = "What's the difference between Parts A & C?";
					questionAnswer = Mathf.Abs(x - z).ToString();
					break;
				case 2:
					questionDisplay = "What's the difference between Parts B & C?";
					questionAnswer = Mathf.Abs(y - z).ToString();
					break;
				}

				// GenerateParts splits this string on '|' to get the three spawn counts.
				listPartsQuantity.Add(x + "|" + y + "|" + z);
				listQuestionDisplay.Add(questionDisplay);
				listAnswer.Add(questionAnswer);
			}
		}
		else {
			Debug.Log ("Using online-generated questions...");

			for (int i = 0; i < 5; i++) {

				// question_param_1 to question_param_3 become parts A, B and C in that order. The
				// answer is stored as sent and later compared with the chosen option by exact
				// string equality.
				string partsQuantity = sQuestions.data.questions[i].question_param_1 + "|"
									 + sQuestions.data.questions[i].question_param_2 + "|" 
									 + sQuestions.data.questions[i].question_param_3;
				string questionDisplay = sQuestions.data.questions[i].question;
				string questionAnswer = sQuestions.data.questions[i].answer;

				listPartsQuantity.Add(partsQuantity);
				listQuestionDisplay.Add(questionDisplay);
				listAnswer.Add(questionAnswer);
				Debug.Log ("Question " + (i + 1) + ": [" + partsQuantity + "] [" + questionDisplay + "] [" + questionAnswer + "]");
			}
		}

		// Add last question
		string finaPartsQuantity = "4|1|0";
		// The tutorial entry spawns four type-0 parts, one type-1 part and no type-2 parts, so its
		// answer is 4 - 1 = 3.
		string finalQuestionDisplay = "What's the difference between Parts A & B?";
		string finalQuestionAnswer = "3";

		listPartsQuantity.Add(finaPartsQuantity);
		listQuestionDisplay.Add(finalQuestionDisplay);
		listAnswer.Add(finalQuestionAnswer);

		// totalParts is the exclusive upper bound when drawing wrong options, so distractors come
		// from 1 to 6.
		totalParts = 7;
	}

	/// <summary>
	/// Waits one frame, then builds the question lists, clears the playfield and starts the gauge
	/// updater, which runs for the rest of the scene. The game then waits for EnableTutorial or
	/// DisableTutorial.
	/// </summary>
	IEnumerator GameSetup() {
		yield return null;
	
		InitializeQuestion();
		// Reset everything
		ResetAll ();

		// This coroutine loops forever and is started only here.
		StartCoroutine(UpdateLabelPartsQuantityInContainer());

		panelLoading.SetActive(false);
		panelTutorial.SetActive(true);
		audioSourceBGM.Play();
	}

	/// <summary>
	/// Returns the playfield to its pre-question state. It destroys every spawned part, whether
	/// still falling or already in the bin, empties the spawn queue, and moves the scene, parts
	/// window and bin back. The caught counts go to zero, but the totals set by GenerateParts are
	/// left unchanged.
	/// </summary>
	void ResetAll() {
		// Destroy all objects in list
		for(int i = 0; i < objectPartsInScene.Count; i++) {
			Destroy(objectPartsInScene[i].gameObject);
		}

		for(int i = 0; i < objectPartsInContainer.Count; i++) {
			Destroy(objectPartsInContainer[i].gameObject);
		}

		// Clear lists
		objectPartsToSpawn.Clear();
		objectPartsInScene.Clear();
		objectPartsInContainer.Clear();

		// Reset position (ending state)
		Transform t = objectMovableScene.transform;
		// Zero is where the scene and the parts window start. RunGame raises the scene to 1920 and
		// MoveBinWindowUp lifts and scales the window, so both are undone here.
		Vector3 p = Vector3.zero;

		groupPartsDisplayWindow.transform.localPosition = p;
		t.localPosition = p;
		groupPartsDisplayWindow.transform.localScale = Vector3.one;

		// Reset draggable component position and UI
		draggableBin.transform.localPosition = draggableBinStartPos;

		// The result sprite slides right each time a result is shown, so its cached start position
		// is put back.
		spriteQuestionResult.transform.localPosition = spriteQuestionResultInitialPosition;

		// Reset and enable all group parts on display
		groupPartsDisplay[0].SetActive(true);
		groupPartsDisplay[1].SetActive(true);
		groupPartsDisplay[2].SetActive(true);

		// Reset variables
		quantityInContainerPart1 = quantityInContainerPart2 = quantityInContainerPart3 = 0;
	}

	/// <summary>
	/// Reads the "a|b|c" entry for the 1-based currentQuestion and stores each count as that type's
	/// catch target. It then appends the part IDs to objectPartsToSpawn in random order. For
	/// "4|1|0" the temporary list is [0,0,0,0,1], and the queue becomes a permutation such as
	/// [0,1,0,0,0]. int.Parse throws FormatException if an entry is not a whole number.
	/// </summary>
	void GenerateParts() {
		// Get number of parts to be generated
		string[] partsQuantity = listPartsQuantity[currentQuestion - 1].Split('|');

		// Get individual parts quantity
		int part1Quantity, part2Quantity, part3Quantity;
		// These totals drive the end condition of the catch loops and the caught/total label in
		// Update.
		quantityInContainerPart1Total = part1Quantity = int.Parse(partsQuantity[0]);
		quantityInContainerPart2Total = part2Quantity = int.Parse(partsQuantity[1]);
		quantityInContainerPart3Total = part3Quantity = int.Parse(partsQuantity[2]);

		List<int> spawn = new List<int>();

		// Add number of each part type items in temporary spawn list
		for(int i = 0; i < part1Quantity; i++) {
			spawn.Add(0);
		}

		for(int i = 0; i < part2Quantity; i++) {
			spawn.Add(1);
		}

		for(int i = 0; i < part3Quantity; i++) {
			spawn.Add(2);
		}

		// Shuffle list
		int spawnCount = spawn.Count;
		Debug.Log("[Items in spawn list]");
		// Each pass draws a random index and removes that item, so every item is taken exactly
		// once and the order is a uniform shuffle. spawnCount is read first because spawn.Count
		// shrinks. The queue is appended to, not cleared; ResetAll empties it between questions.
		for(int i = 0; i < spawnCount; i++) {
			int random = UnityEngine.Random.Range(0, spawn.Count);
			Debug.Log((i + 1) + ". Type " + (spawn[random] + 1)); // Log start from 1, 0 is the first element of list
			objectPartsToSpawn.Add(spawn[random]); // Add to final cue
			spawn.RemoveAt(random); // Remove from temp list
		}
	}

	/// <summary>
	/// Instantiates one part per queued ID under gameObjectParent and adds it to
	/// objectPartsInScene, which the catch loops scan each frame.
	/// </summary>
	void SpawnParts() {
		// Spawn objects with a staggered delay before moving
		for(int i = 0; i < objectPartsToSpawn.Count; i++) {

			// Create and place the new object part to the list
			ObjectPart_DatalienFactory o = Instantiate(objectPartsPrefab[objectPartsToSpawn[i]]);
			o.transform.parent = gameObjectParent.transform;
			// Each part gets a random horizontal offset of up to objectPartsSpawnRandomOffsetX
			// either side of the shared spawn point. The result is also kept in spawnPoint, so a
			// missed part can be sent back to the same place.
			o.transform.localPosition = o.spawnPoint = objectPartsSpawnPoint + new Vector3(Random.Range(-objectPartsSpawnRandomOffsetX, objectPartsSpawnRandomOffsetX), 0, 0);
			o.transform.localScale = Vector3.one;
			// Calculate wait time before moving
			o.delayBeforeMoving = (2.2f + i) * (objectPartsTimeBeforeMovePerPart + (objectPartsTimeBeforeMovePerPartAdjustPerDifficulty * currentDifficulty));
			o.partID = objectPartsToSpawn[i];

			objectPartsInScene.Add(o);
		}
	}

	/// <summary>
	/// Refreshes the UI each frame from state the coroutines write: score, miss lights, and the
	/// caught/total label and gauge. It also eases the bin sprite back to normal size after a catch
	/// enlarges it.
	/// </summary>
	void Update() {
		// Score update
		labelPlayerScore.text = playerScore.ToString();
		// Parts miss indicator
		for(int i = 0; i < spriteMissIndicator.Length; i++) {
			// With partsMissed = 1, the first indicator is red and the rest are green.
			if(partsMissed > i) {
				spriteMissIndicator[i].color = Color.red;
			}
			else {
				spriteMissIndicator[i].color = Color.green;
			}
		}

		// If preparing still isn't finished, just finish preparing
		if(!isStartedPreparing) {
			Start ();
		}

		labelPartsCaughtAndTotal.text = (quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3).ToString() + "/" + (quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total).ToString();
		// The gauge empties as parts are caught: 3 of 5 caught gives 1 - 0.6 = 0.4. The casts make
		// this a float division, so a zero total does not throw.
		spriteGaugePartsCaught.fillAmount = (1f - ((float)(quantityInContainerPart1 + quantityInContainerPart2 + quantityInContainerPart3) / (float)(quantityInContainerPart1Total + quantityInContainerPart2Total + quantityInContainerPart3Total)));

		// Each frame the scale moves binScaleReadjust × deltaTime of the remaining way back to
		// one. At the default 4 and 60 fps, that is about 6% of the gap per frame.
		spriteDraggableBin.transform.localScale = Vector3.Lerp(spriteDraggableBin.transform.localScale, Vector3.one, binScaleReadjust * Time.deltaTime);
	}

	/// <summary>
	/// Plays questions 1 to 5 in turn. For each, it spawns parts and runs the catch phase until all
	/// are caught or two are missed. It then either records a wrong result, or moves the bin up,
	/// offers three rotating options and grades the submitted one. After the fifth question it
	/// starts StartCalculateResult.
	/// </summary>
	IEnumerator RunGame() {
		yield return null;

		// Reset all game variables
		ResetAll();

		// Repeat for all questions
		currentQuestion = 0;
		// currentQuestion rises at the top of each pass, so it is 1-based and indexes the lists as
		// currentQuestion - 1.
		while(true) {

			// 1. Generate parts (and its order)
			currentQuestion++;
			Debug.Log("Current question ID: " + currentQuestion);
			GenerateParts();

			// 2. Spawn parts
			SpawnParts();

			StartCoroutine(ScreenCoverFadeOut());
			// Hide question & answer
			labelCurrentQuestion.text = string.Empty;
			labelCurrentAnswer.text = string.Empty;
			// Move and spawn the objects to sort step
			audioSourceConveyorBelt.Play();
			// currentStep is 0 while parts are being caught and 1 once the bin moves on.
			currentStep = 0;
			// Misses are counted per question, and two of them end the catch phase.
			partsMissed = 0;

			// 3. Check for distance spawned objects and movable bin
			while(true) {
				for (int i = 0; i < objectPartsInScene.Count; i++) {
					float distance = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);
					// A part counts as caught when its local position is within binPartCatchRadius
					// of the bin's local position.
					if(distance <= binPartCatchRadius) {
						objectPartsInContainer.Add(objectPartsInScene[i]);
						// Reparenting makes the caught part follow the bin as it moves, and the
						// part is kept in objectPartsInContainer so ResetAll can destroy it.
						objectPartsInScene[i].transform.parent = draggableBin.transform;
						Vector3 position = new Vector3(Random.Range(-binPartPositionOffset.x, binPartPositionOffset.x), Random.Range(-binPartPositionOffset.y, binPartPositionOffset.y), 0);
						objectPartsInScene[i].transform.localPosition = position; // Reposition relative to the cat head sprite center
						objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;
						objectPartsInScene[i].stopMoving = true;
						objectPartsInScene[i].GetComponent<BoxCollider2D>().enabled = true;
						// Increase the radius of bin container by rate
						spriteDraggableBin.transform.localScale = (binScaleAdjustOnCatchPart);

						// The part ID picks which caught counter rises. IDs are the prefab indexes
						// from GenerateParts, 0 to 2.
						switch(objectPartsInScene[i].partID) {
						case 0:
							quantityInContainerPart1++;
							break;
						case 1:
							quantityInContainerPart2++;
							break;
						case 2:
							quantityInContainerPart3++;
							break;
						default:
							Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID);
							break;
						}
						
						// Remove from active list
						objectPartsInScene.RemoveAt(i);
						// Play sounds
						audioSourceSFX.PlayOneShot(clipCollectPart);
					}
					else if(objectPartsInScene[i].transform.localPosition.y < objectPartsInScene[i].despawnAtPositionY) {
						// Hide sprite
						objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear;
						// Move back to spawn location
						objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;
						// Increase wait time before move
						objectPartsInScene[i].delayBeforeMoving = objectPartsTimeBeforeMoveAfterMiss + (objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * currentDifficulty);
						// A part below its despawn height counts as missed. It is hidden, sent
						// back to its spawnPoint with a new delay and its starting speed, and that
						// delay is also taken off timeBonus: 3 + (-0.1 × 2) = 2.8 seconds at
						// difficulty 2. The part stays in objectPartsInScene, so it can fall
						// again.
						objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;
						// Deduct time bonus
						timeBonus -= objectPartsTimeBeforeMoveAfterMiss + (objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty * currentDifficulty);

						// The indicator at the current miss count is animated before the count
						// rises, so the first miss plays index 0 and the second index 1.
						tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().ResetToBeginning();
						tweenMissIndicator[partsMissed].GetComponent<TweenAlpha>().PlayForward();
						tweenMissIndicator[partsMissed].GetComponent<TweenScale>().ResetToBeginning();
						tweenMissIndicator[partsMissed].GetComponent<TweenScale>().PlayForward();
						partsMissed++;

						// The drop sound depends on the part type; the type-2 clip plays at 0.8
						// volume.
						switch(objectPartsInScene[i].partID) {
						case 0:
							audioSourceSFX.PlayOneShot(clipDropBlue);
							break;
						case 1:
							audioSourceSFX.PlayOneShot(clipDropRed);
							break;
						case 2:
							audioSourceSFX.PlayOneShot(clipDropYellow, 0.8f);
							break;
						default:
							Debug.LogError("ERROR: Object part's ID is invalid and undefined. Part ID: " + objectPartsInScene[i].partID);
							break;
						}

						Debug.Log("Oh no, you missed a part. partsMissed: " + partsMissed);
					}
				}

				// Run loop until caught or missed enough parts
				if(quantityInContainerPart1 >= quantityInContainerPart1Total 
				&& quantityInContainerPart2 >= quantityInContainerPart2Total 
				&& quantityInContainerPart3 >= quantityInContainerPart3Total) {
					// The phase ends when all three caught counts reach their totals. A type with
					// a total of 0 is satisfied from the start.
					break;
				}

				// Fail-safe check: exit the loop when still not finished catching parts while having missed a few
				if(partsMissed >= 2) {
					// Two misses end the phase even if parts are still falling.
					break;
				}

				// Fail-safe in case above conditions are not met for debug testing
				if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)) {
					break;
				}

				// Yielding once per frame lets parts move and the bin change position between
				// checks.
				yield return null;
			}

			// Remove from scene
			for (int i = 0; i < objectPartsInScene.Count; i++) {
				// Destroys parts that are still falling. Caught parts stay in the bin until
				// ResetAll.
				Destroy(objectPartsInScene[i].gameObject);
			}
			objectPartsInScene.Clear();

			// Failsafe: If player already missed two parts, go to next question
			if(partsMissed >= 2) {
				// This path adds "wrong" to listResult but no AnswerP264, so listUserAnswer gets
				// no entry for this question.
				Debug.Log("Missed at least two parts. Moving on to next question.");
				listResult.Add("wrong");
				audioSourceSFX.PlayOneShot(clipResultWrong);
				panelFeedback.setWrong();
				// Each loop that adds deltaTime is a scaled-time wait: here 1.2 s, then 0.8 s,
				// then 1 s while the cover fades in.
				for(float f = 0; f < 1.2f; f += Time.deltaTime) {
					yield return null;
				}
				// Progress bar slots are zero-based, hence currentQuestion - 1.
				panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
				for(float f = 0; f < 0.8f; f += Time.deltaTime) {
					yield return null;
				}
				StartCoroutine(ScreenCoverFadeIn());
				for(float f = 0; f < 1f; f += Time.deltaTime) {
					yield return null;
				}
				panelFeedback.setDisable();
			}
			else {
				Debug.Log("Alright! Move on to part 2!");

				// 4. Move parts container item to end; fly in the parts window
				StartCoroutine(MoveBinToEndLocation());
				// These three coroutines run alongside this one. The bin travels toward its end
				// spot while the parts window rises and grows. MoveBinToEndLocation waits for the
				// scene scroll below to finish before its last leg.
				StartCoroutine(MoveBinWindowUp());
				StartCoroutine(MoveBinWindowScale());
				currentStep = 1;

				// 5. Move the whole scene up
				for(int i = 0; i < 1920; i += sceneMoveRate) {
					objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
					yield return null;
				}
				// The scroll advances sceneMoveRate units per frame; 16 takes 120 frames to pass
				// 1920. This assignment then snaps to exactly 1920, which MoveBinToEndLocation
				// waits for with its 1919 check.
				objectMovableScene.transform.localPosition = Vector3.up * 1920;

				// 2.1 Generate available answer choices
				List<string> listSelectableAnswers = new List<string>();
				Debug.Log("[List of selectable answers]");
				// Letter answers get the three letters in random order. Numeric answers get the
				// correct value plus two distractors.
				if(listAnswer[currentQuestion - 1] == "A" || listAnswer[currentQuestion - 1] == "B" || listAnswer[currentQuestion - 1] == "C") {
					List<string> tempList = new List<string>();
					tempList.Add("A");
					tempList.Add("B");
					tempList.Add("C");
					for(int i = 0; i < 3; i++) {
						int rand = Random.Range(0, tempList.Count);
						Debug.Log("Item " + i + ": " + tempList[rand]);
						listSelectableAnswers.Add(tempList[rand]);
						tempList.RemoveAt(rand);
					}
				}
				else {
					List<string> tempList = new List<string>();

					// Distractors are drawn from 1 to totalParts - 1 and redrawn until they differ
					// from the answer and from each other. For example, answer 3 might give
					// ["3","5","1"] before shuffling. The answer must parse as an int, or
					// int.Parse throws.
					int correctAnswer = int.Parse(listAnswer[currentQuestion - 1]);
					tempList.Add(listAnswer[currentQuestion - 1]);
					int ranOption1 = 0;
					int ranOption2 = 0;
					do {
						ranOption1 = Random.Range(1, totalParts);
					}while(correctAnswer == ranOption1);
					do {
						ranOption2 = Random.Range(1, totalParts);
					}while(correctAnswer == ranOption2 || ranOption1 == ranOption2);
					tempList.Add(ranOption1.ToString());
					tempList.Add(ranOption2.ToString());

					// This is the same draw-and-remove shuffle as GenerateParts, so the correct
					// answer can land in any of the three slots.
					for(int i = 0; i < 3; i++) {
						int rand = Random.Range(0, tempList.Count);
						Debug.Log("Item " + (i + 1).ToString() + ": " + tempList[rand] + " (" + (rand + 1).ToString() + "/" + tempList.Count.ToString() + " in temporary list)" );
						listSelectableAnswers.Add(tempList[rand]);
						tempList.RemoveAt(rand);
					}
				}

			    // 2.2 Select answer
				string playerAnswer = string.Empty;
				submittedAnswer = false;
				int currentAnswerID = 0;
				float timer = 0;
				spriteLeverKnobGlow.gameObject.SetActive(true);
				Debug.Log("This question's answer: " + listAnswer[currentQuestion - 1]);
				// Every frame spent choosing takes deltaTime off timeBonus. Every
				// timeInBetweenSwitchingAnswers seconds the shown option advances and wraps, so at
				// 2.5 s the three options cycle every 7.5 s.
				while(true) {
					timeBonus -= Time.deltaTime;
					timer += Time.deltaTime;
					if(timer >= timeInBetweenSwitchingAnswers) {
						timer = 0;
						StartCoroutine(RotateAnswersAnimation());
						currentAnswerID++;
					}
					if(currentAnswerID > 2) {
						currentAnswerID = 0;
					}

					// Update answers display
					labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];
					// The previous label also wraps: at index 0 it shows the last option.
					if(currentAnswerID == 0) {
						labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
					}
					else {
						labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];
					}

					// SubmitAnswer sets this flag. Clearing it here stops one press from also
					// submitting a later question.
					if(submittedAnswer) {
						submittedAnswer = false;
						playerAnswer = listSelectableAnswers[currentAnswerID];
						break;
					}

					// Debug shortcuts: Space submits the correct answer, Tab submits an empty answer
					if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)) {
						playerAnswer = listAnswer[currentQuestion - 1];
						break;
					}
					if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Tab)) {
						playerAnswer = string.Empty;
						break;
					}

					yield return null;
				}
				spriteLeverKnobGlow.gameObject.SetActive(false);

				// 3. Submit the answer
				StartCoroutine(LeverAnimation());
				for(float f = 0; f < 1.2f; f += Time.deltaTime) {
					yield return null;
				}
				// SmokeAnimation overwrites this colour's alpha, so only its grey RGB has an
				// effect.
				StartCoroutine(SmokeAnimation(new Color(0.5f, 0.5f, 0.5f, 0.3f)));
				audioSourceSFX.PlayOneShot(clipMachineShake);

				// Each pass nudges every shake object up, waits objectShakeOnSubmitVibrationDelay,
				// then moves it down by the same amount and waits again, so the objects end where
				// they started. The length is checked only at the top of the loop, so with the
				// defaults of 0.4 and 0.4 exactly one up-down pass of about 0.8 s runs.
				float shakeTimer = 0;
				while(shakeTimer < objectShakeOnSubmitLengthInSeconds) {
					foreach(GameObject g in objectShakeOnSubmit) {
						g.transform.localPosition += (Vector3.up * objectShakeOnSubmitIntensity);
					}
					for(float f = 0; f < objectShakeOnSubmitVibrationDelay; f += Time.deltaTime) {
						shakeTimer += Time.deltaTime;
						yield return null;
					}
					foreach(GameObject g in objectShakeOnSubmit) {
						g.transform.localPosition += (Vector3.down * objectShakeOnSubmitIntensity);
					}
					for(float f = 0; f < objectShakeOnSubmitVibrationDelay; f += Time.deltaTime) {
						shakeTimer += Time.deltaTime;
						yield return null;
					}
				}

				// Prepourse results
				yield return null;
				for(float f = 0; f < 0.8f; f += Time.deltaTime) {
					yield return null;
				}


				// The answer record takes its question id from the server entry at the same index
				// as the answer. Only questions that reach this step get one.
				AnswerP264 userAnswer = new AnswerP264();
				userAnswer.answer = playerAnswer;
				userAnswer.question_id = sQuestions.data.questions[currentQuestion - 1].id.ToString();

				// 3.1 If correct, pass; otherwise, fail and play idling animation
				if(playerAnswer == (listAnswer[currentQuestion - 1])) {
					Debug.Log("Right! Answer matched.");
					audioSourceSFX.PlayOneShot(clipAssembly);
					spriteResultAttention.gameObject.SetActive(true);
					spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
					spriteResultAttention.GetComponent<TweenScale>().PlayForward();
					spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
					spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
					spriteQuestionResult.sprite2D = spriteQuestionResultRight;
					spriteQuestionResult.gameObject.SetActive(true);
					// The result sprite slides right with its speed falling linearly to zero over
					// spriteQuestionResultMoveTime. It therefore covers about half of rate × time:
					// 10 × 1.5 / 2 = 7.5 units with the defaults.
					for(float i = 0; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
						spriteQuestionResult.transform.localPosition += (Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime) * ((spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime);
						yield return null;
					}
					listResult.Add("right");
					userAnswer.correct = "1";
					// Each correct answer adds 1000, and StartCalculateResult divides by 1000 to
					// recover the count.
					playerScore += 1000;
					audioSourceSFX.PlayOneShot(clipResultRight);
					panelFeedback.setCorrect();
					for(float f = 0; f < 1.2f; f += Time.deltaTime) {
						yield return null;
					}
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
					for(float f = 0; f < 0.8f; f += Time.deltaTime) {
						yield return null;
					}
					StartCoroutine(ScreenCoverFadeIn());
					for(float f = 0; f < 1f; f += Time.deltaTime) {
						yield return null;
					}
					panelFeedback.setDisable();
				}
				else {
					Debug.Log("Wrong! Answer mismatch.");
					audioSourceSFX.PlayOneShot(clipWindowAttach);
					spriteQuestionResult.sprite2D = spriteQuestionResultWrong;
					spriteQuestionResult.gameObject.SetActive(true);
					// Shows each fail smoke sprite and restarts its tweens from the beginning.
					// They are hidden again after the feedback waits below.
					foreach(UI2DSprite s in spriteFailSmoke) {
						s.gameObject.SetActive(true);
						s.GetComponent<TweenPosition>().ResetToBeginning();
						s.GetComponent<TweenAlpha>().ResetToBeginning();
						s.GetComponent<TweenPosition>().PlayForward();
						s.GetComponent<TweenAlpha>().PlayForward();
					}
					for(float i = 0; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
						spriteQuestionResult.transform.localPosition += (Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime) * ((spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime);
						yield return null;
					}
					listResult.Add("wrong");
					userAnswer.correct = "0";
					audioSourceSFX.PlayOneShot(clipResultWrong);
					panelFeedback.setWrong();
					for(float f = 0; f < 1.2f; f += Time.deltaTime) {
						yield return null;
					}
					panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);
					for(float f = 0; f < 0.8f; f += Time.deltaTime) {
						yield return null;
					}
					StartCoroutine(ScreenCoverFadeIn());
					for(float f = 0; f < 1f; f += Time.deltaTime) {
						yield return null;
					}
					panelFeedback.setDisable();
					foreach(UI2DSprite s in spriteFailSmoke) {
						s.gameObject.SetActive(false);
					}
				}

				// Add result to list
				listUserAnswer.Add(userAnswer);
				spriteQuestionResult.gameObject.SetActive(false);
			}

			// Play sounds
			audioSourceConveyorBelt.Stop();

			yield return null;

			// Only five questions are played here; the sixth list entry is the tutorial's.
			// ResetAll is skipped after the fifth, so the last playfield is left as it is.
			if(currentQuestion < 5) {
				ResetAll();
			}
			else {
				break;
			}
		}

		yield return null;
		
		Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");

		// currentQuestion is 5 here and is passed to the result calculation as the question count.
		StartCoroutine(StartCalculateResult());
	}

	/// <summary>
	/// Moves the bin in two legs. First it heads toward a point 120 units above draggableBinEndPos
	/// at 0.7 × sceneMoveRate per frame. Once the scene scroll passes 1919, it goes straight to the
	/// end spot at 0.4 × sceneMoveRate and snaps there. It then shows the question text and plays a
	/// fading pulse on the parts window.
	/// </summary>
	IEnumerator MoveBinToEndLocation() {
		yield return null;
		while(true) {
			Vector3 moveDir = draggableBinEndPos - draggableBin.transform.localPosition;
			moveDir.y += 120;
			draggableBin.transform.localPosition += moveDir.normalized * 0.7f * sceneMoveRate * Time.timeScale;
			// Stop moving as soon as destination is reached
			if(Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos + new Vector3(0, 120f, 0)) < 0.7f * sceneMoveRate) {
				break;
			}
			yield return null;
		}
		audioSourceConveyorBelt.Stop();
		
		while(objectMovableScene.transform.localPosition.y < 1919) {
			yield return null;
		}
		
		
		while(true) {
			Vector3 moveDir = draggableBinEndPos - draggableBin.transform.localPosition;
			moveDir = moveDir.normalized;
			draggableBin.transform.localPosition += moveDir * 0.4f * sceneMoveRate * Time.timeScale;
			// Stop moving as soon as destination is reached
			if(Vector3.Distance(draggableBin.transform.localPosition, draggableBinEndPos) < 0.5f * sceneMoveRate) {
				break;
			}
			yield return null;
		}
		audioSourceSFX.PlayOneShot(clipWindowAttach);
		// The question text appears only once the bin arrives, and passes through
		// GameSetting.GetLocalizedString.
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
		draggableBin.transform.localPosition = draggableBinEndPos;

		// Play parts window pulse feedback
		spritePartsWindowPulsing.gameObject.SetActive(true);
		float currentScale = 1.0f;
		// Alpha falls from 1 at spritePartsWindowPulsingOpacityDecrementRate per second while the
		// scale grows. The defaults give about one second, ending near scale 1.5.
		for(float f = 1.0f; f > 0.0f; f -= (Time.deltaTime * spritePartsWindowPulsingOpacityDecrementRate)) {
			currentScale += spritePartsWindowPulsingScaleIncreaseRate * Time.deltaTime;
			spritePartsWindowPulsing.transform.localScale = Vector3.one * currentScale;
			Color colorAlpha = spritePartsWindowPulsing.color;
			colorAlpha.a = f;
			spritePartsWindowPulsing.color = colorAlpha;
			yield return null;
		}
		spritePartsWindowPulsing.gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the parts window by 0.4 × sceneMoveRate per frame until it passes
	/// groupPartsDisplayWindowMovePosY. It then snaps to that height with x and z at zero.
	/// </summary>
	IEnumerator MoveBinWindowUp() {
		yield return null;
		while(true) {
			groupPartsDisplayWindow.transform.localPosition += Vector3.up * 0.4f * sceneMoveRate * Time.timeScale;

			if(groupPartsDisplayWindow.transform.localPosition.y > groupPartsDisplayWindowMovePosY) {
				groupPartsDisplayWindow.transform.localPosition = new Vector3(0, groupPartsDisplayWindowMovePosY, 0);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Grows the parts window from scale 1 at groupPartsDisplayWindowScaleIncreaseRate per second
	/// and clamps it at the target. The defaults take (1.3 - 1) / 0.25 = 1.2 seconds.
	/// </summary>
	IEnumerator MoveBinWindowScale() {
		yield return null;
		float windowScale = 1.0f;
		while(true) {
			windowScale += groupPartsDisplayWindowScaleIncreaseRate * Time.deltaTime;
			groupPartsDisplayWindow.transform.localScale = Vector3.one * windowScale;
			if(windowScale > groupPartsDisplayWindowScaleTarget) {
				groupPartsDisplayWindow.transform.localScale = Vector3.one * groupPartsDisplayWindowScaleTarget;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Started each time the shown option changes. It plays the change sound, sets the pivot to the
	/// starting angle, and turns it at pivotLabelAnswersRotationRate degrees per second while the
	/// angle is below zero. A start of -30 at 120 degrees per second takes about 0.25 s. A positive
	/// start such as the default 30 passes one frame in the do-while and then snaps to zero.
	/// </summary>
	IEnumerator RotateAnswersAnimation() {
		float cRotation = pivotLabelAnswersStartingRotation;
		pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0, 0, cRotation);
		audioSourceSFX.PlayOneShot(clipAnswerChange);
		do {
			yield return null;
			cRotation += pivotLabelAnswersRotationRate * Time.deltaTime;
			pivotLabelAnswers.transform.localRotation = Quaternion.Euler(0, 0, cRotation);
		} while(cRotation < 0.0f);
		pivotLabelAnswers.transform.localRotation = Quaternion.Euler(Vector3.zero);
		yield return null;
	}

	/// <summary>
	/// Only raises the flag. The answer loops use it to submit, and the last tutorial screen uses
	/// it to continue; each of them clears it.
	/// </summary>
	public void SubmitAnswer() {
		submittedAnswer = true;
	}

	/// <summary>
	/// Squashes the lever handle's y scale from 1 down to spriteLeverSubmitAdjustTarget, then back
	/// up at twice that speed, keeping the knob at height × scale. With rate 1 and target 0.4,
	/// going down takes 0.6 s and coming back 0.3 s; both are then snapped to rest.
	/// </summary>
	IEnumerator LeverAnimation() {
		yield return null;
		audioSourceSFX.PlayOneShot(clipMachineSwitch);
		for(float i = 1; i > spriteLeverSubmitAdjustTarget; i -= (spriteLeverSubmitAdjustRate * Time.deltaTime)) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * i);
			yield return null;
		}
		
		for(float i = spriteLeverSubmitAdjustTarget; i < 1; i += (spriteLeverSubmitAdjustRate * Time.deltaTime * 2f)) {
			spriteLeverHandleSubmit.transform.localScale = new Vector3(1, i, 1);
			spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height * i);
			yield return null;
		}
		spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + (Vector3.up * spriteLeverHandleSubmit.height);
		spriteLeverHandleSubmit.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Shows the smoke at its cached start, drifts it up at spriteSmokeMoveSpeed and fades it out.
	/// Alpha is half the countdown value, so it starts at 0.5 whatever alpha tColor carried.
	/// </summary>
	IEnumerator SmokeAnimation(Color tColor) {
		yield return null;
		spriteSmoke.gameObject.SetActive(true);
		spriteSmoke.transform.localPosition = spriteSmokeInitialPosition;
		
		for(float i = 1.0f; i > 0.0f; i -= (spriteSmokeOpacityDecreaseRate * Time.deltaTime)) {
			spriteSmoke.transform.localPosition += Vector3.up * Time.deltaTime * spriteSmokeMoveSpeed;
			tColor.a = i * 0.5f;
			spriteSmoke.color = tColor;
			yield return null;
		}
		spriteSmoke.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every 0.1 s, shows gauge segment i of each type only when i + 1 ≤ that type's caught count.
	/// A count of 3 shows the first three segments, and counts above the array length simply fill
	/// it.
	/// </summary>
	IEnumerator UpdateLabelPartsQuantityInContainer() {
		yield return null;
		while(true) {
			for(int i = 0; i < groupPartsQuantityGaugeBar1.Length; i++) {
				if((i + 1) <= quantityInContainerPart1) {
					groupPartsQuantityGaugeBar1[i].transform.localScale = Vector3.one;
				}
				else {
					groupPartsQuantityGaugeBar1[i].transform.localScale = Vector3.zero;
				}
			}
			for(int i = 0; i < groupPartsQuantityGaugeBar2.Length; i++) {
				if((i + 1) <= quantityInContainerPart2) {
					groupPartsQuantityGaugeBar2[i].transform.localScale = Vector3.one;
				}
				else {
					groupPartsQuantityGaugeBar2[i].transform.localScale = Vector3.zero;
				}
			}
			for(int i = 0; i < groupPartsQuantityGaugeBar3.Length; i++) {
				if((i + 1) <= quantityInContainerPart3) {
					groupPartsQuantityGaugeBar3[i].transform.localScale = Vector3.one;
				}
				else {
					groupPartsQuantityGaugeBar3[i].transform.localScale = Vector3.zero;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Activates the cover and fades it from transparent to opaque at
	/// spriteScreenCoverOpacityAdjustRate per second, ending at full alpha.
	/// </summary>
	IEnumerator ScreenCoverFadeIn() {
		StopCoroutine(ScreenCoverFadeOut());

		yield return null;
		spriteScreenCover.gameObject.SetActive(true);
		Color tc = spriteScreenCover.color;
		for(float i = 0.0f; i < 1.0f; i += (spriteScreenCoverOpacityAdjustRate * Time.deltaTime)) {
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		tc.a = 1.0f;
		spriteScreenCover.color = tc;
	}

	/// <summary>
	/// Fades the cover from opaque to transparent and then deactivates it. RunGame and RunTutorial
	/// start this as each round's parts spawn.
	/// </summary>
	IEnumerator ScreenCoverFadeOut() {
		StopCoroutine(ScreenCoverFadeIn());

		yield return null;
		Color tc = spriteScreenCover.color;
		for(float i = 1.0f; i > 0.0f; i -= (spriteScreenCoverOpacityAdjustRate * Time.deltaTime)) {
			tc.a = i;
			spriteScreenCover.color = tc;
			yield return null;
		}
		spriteScreenCover.gameObject.SetActive(false);
	}

	/// <summary>
	/// This path plays the practice round first; DisableTutorial goes straight to the scored game.
	/// </summary>
	public void EnableTutorial() {
		panelTutorial.SetActive(false);
		StartCoroutine(RunTutorial());
	}

	public void DisableTutorial() {
		panelTutorial.SetActive(false);
		StartCoroutine(RunGame());
	}

	/// <summary>
	/// Practice round on the sixth, fixed question ("4|1|0", answer 3). Unlike RunGame, misses
	/// never end the catch phase, and a wrong option only shows a hint while selection continues.
	/// No score, result or answer record is kept. It ends by waiting for one more SubmitAnswer
	/// call, then starts RunGame.
	/// </summary>
	IEnumerator RunTutorial() {
		yield return null;

		// Generate parts for tutorial
		currentQuestion = 6;
		GenerateParts();
		SpawnParts();
		StartCoroutine(ScreenCoverFadeOut());

		// Hide question & answer
		labelCurrentQuestion.text = string.Empty;
		labelCurrentAnswer.text = string.Empty;
		// Move and spawn the objects to sort step
		currentStep = 0;
		partsMissed = 0;
		objectTutorialStep[0].SetActive(true);
		audioSourceConveyorBelt.Play();

		// 2. Allow sorting
		while(true) {
			for (int i = 0; i < objectPartsInScene.Count; i++) {
				float distance = Vector3.Distance(draggableBin.transform.localPosition, objectPartsInScene[i].transform.localPosition);
				if(distance <= binPartCatchRadius) {
					objectPartsInContainer.Add(objectPartsInScene[i]);
					objectPartsInScene[i].transform.parent = draggableBin.transform;
					Vector3 position = new Vector3(Random.Range(-binPartPositionOffset.x, binPartPositionOffset.x), Random.Range(-binPartPositionOffset.y, binPartPositionOffset.y), 0);
					objectPartsInScene[i].transform.localPosition = position; // Reposition relative to the cat head sprite center
					objectPartsInScene[i].transform.localScale = Vector3.one * binPartScaleAdjust;
					objectPartsInScene[i].stopMoving = true;
					// Increase the radius of bin container by rate
					spriteDraggableBin.transform.localScale = binScaleAdjustOnCatchPart;

					switch(objectPartsInScene[i].partID) {
					case 0:
						quantityInContainerPart1++;
						break;
					case 1:
						quantityInContainerPart2++;
						break;
					case 2:
						quantityInContainerPart3++;
						break;
					}
					
					// Remove from active list
					objectPartsInScene.RemoveAt(i);
					// Play sounds
					audioSourceSFX.PlayOneShot(clipCollectPart);
					}
				else if(objectPartsInScene[i].transform.localPosition.y < objectPartsInScene[i].despawnAtPositionY) {
					// Hide sprite
					objectPartsInScene[i].GetComponent<UI2DSprite>().color = Color.clear;
					// Move back to spawn location
					objectPartsInScene[i].transform.localPosition = objectPartsInScene[i].spawnPoint;
					// Increase wait time before move
					objectPartsInScene[i].delayBeforeMoving = objectPartsTimeBeforeMoveAfterMiss +objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty;
					// A miss here only resets the part: there is no timeBonus penalty and no
					// indicator animation. The delay adds the per-difficulty adjustment once, not
					// multiplied by currentDifficulty.
					objectPartsInScene[i].moveSpeed = objectPartsInScene[i].initialMoveSpeed;
					partsMissed++;
				}
			}

			// Run loop until caught or missed enough parts
			if(quantityInContainerPart1 >= quantityInContainerPart1Total 
			&& quantityInContainerPart2 >= quantityInContainerPart2Total 
			&& quantityInContainerPart3 >= quantityInContainerPart3Total) {
				// This is the only exit, so every part must eventually be caught, since a missed
				// part respawns.
				break;
			}
			yield return null;
		}
		objectTutorialStep[0].SetActive(false);

		// Remove from scene
		for (int i = 0; i < objectPartsInScene.Count; i++) {
			Destroy(objectPartsInScene[i].gameObject);
		}
		objectPartsInScene.Clear();

		// Success: Move on to part 2!

		// 4. Move parts container item to end; fly in the parts window
		StartCoroutine(MoveBinToEndLocation());
		StartCoroutine(MoveBinWindowUp());
		StartCoroutine(MoveBinWindowScale());
		currentStep = 1;

		// 5. Move the whole scene up
		for(int i = 0; i < 1920; i += sceneMoveRate) {
			objectMovableScene.transform.localPosition = Vector3.up * i * Time.timeScale;
			yield return null;
		}
		// This is the same 1920-unit scene scroll as RunGame; MoveBinToEndLocation waits for this
		// snap.
		objectMovableScene.transform.localPosition = Vector3.up * 1920;

		// 2.1 Generate available answer choices
		List<string> listSelectableAnswers = new List<string>();
		List<string> tempList = new List<string>();

		// The tutorial answer is numeric, so only the numeric distractor path is used.
		int correctAnswer = int.Parse(listAnswer[currentQuestion - 1]);
		tempList.Add(listAnswer[currentQuestion - 1]);
		int ranOption1 = 0;
		int ranOption2 = 0;
		do {
			ranOption1 = Random.Range(1, totalParts);
		}while(correctAnswer == ranOption1);
		do {
			ranOption2 = Random.Range(1, totalParts);
		}while(correctAnswer == ranOption2 || ranOption1 == ranOption2);
		tempList.Add(ranOption1.ToString());
		tempList.Add(ranOption2.ToString());

		for(int i = 0; i < 3; i++) {
			int rand = Random.Range(0, tempList.Count);
			listSelectableAnswers.Add(tempList[rand]);
			tempList.RemoveAt(rand);
		}

		// 2.2 Select answer
		string playerAnswer = string.Empty;
		submittedAnswer = false;
		int currentAnswerID = 0;
		float timer = 0;
		// Time spent practising is given back: timeBonus is restored to this value after the loop.
		float timeBonusBeforePractice = timeBonus;
		spriteLeverKnobGlow.gameObject.SetActive(true);
		objectTutorialStep[1].SetActive(true);
		labelCurrentQuestion.text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
		while(true) {
			timeBonus -= Time.deltaTime;
			timer += Time.deltaTime;
			if(timer >= timeInBetweenSwitchingAnswers) {
				timer = 0;
				StartCoroutine(RotateAnswersAnimation());
				currentAnswerID++;
			}
			if(currentAnswerID > 2) {
				currentAnswerID = 0;
			}

			// Update answers display
			labelCurrentAnswer.text = listSelectableAnswers[currentAnswerID];
			if(currentAnswerID == 0) {
				labelPreviousAnswer.text = listSelectableAnswers[listSelectableAnswers.Count - 1];
			}
			else {
				labelPreviousAnswer.text = listSelectableAnswers[currentAnswerID - 1];
			}

			if(submittedAnswer) {
				submittedAnswer = false;
				playerAnswer = listSelectableAnswers[currentAnswerID];
				// Only the correct option ends the loop. A wrong one swaps in the hint
				// objectTutorialStep[2], and selection continues.
				if(playerAnswer == (listAnswer[currentQuestion - 1])) { // Tutorial completed!
					break;
				}
				else { // Make player submit correct answer during tutorial
					objectTutorialStep[1].SetActive(false);
					objectTutorialStep[2].SetActive(true);
				}
			}
			yield return null;
		}
		objectTutorialStep[1].SetActive(false);
		objectTutorialStep[2].SetActive(false);
		timeBonus = timeBonusBeforePractice;
		spriteLeverKnobGlow.gameObject.SetActive(false);

		StartCoroutine(LeverAnimation());
		for(float f = 0; f < 1.2f; f += Time.deltaTime) {
			yield return null;
		}
		StartCoroutine(SmokeAnimation(new Color(0.5f, 0.5f, 0.5f, 0.5f)));
		audioSourceSFX.PlayOneShot(clipMachineShake);

		float shakeTimer = 0;
		while(shakeTimer < objectShakeOnSubmitLengthInSeconds) {
			foreach(GameObject g in objectShakeOnSubmit) {
				g.transform.localPosition += (Vector3.up * objectShakeOnSubmitIntensity);
			}
			for(float f = 0; f < objectShakeOnSubmitVibrationDelay; f += Time.deltaTime) {
				shakeTimer += Time.deltaTime;
				yield return null;
			}
			foreach(GameObject g in objectShakeOnSubmit) {
				g.transform.localPosition += (Vector3.down * objectShakeOnSubmitIntensity);
			}
			for(float f = 0; f < objectShakeOnSubmitVibrationDelay; f += Time.deltaTime) {
				shakeTimer += Time.deltaTime;
				yield return null;
			}
		}

		// Prepare question result message & feedback
		yield return null;
		for(float f = 0; f < 0.8f; f += Time.deltaTime) {
			yield return null;
		}

		audioSourceSFX.PlayOneShot(clipAssembly);
		spriteResultAttention.gameObject.SetActive(true);
		spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
		spriteResultAttention.GetComponent<TweenScale>().PlayForward();
		spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
		spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
		spriteQuestionResult.sprite2D = spriteQuestionResultRight;
		spriteQuestionResult.gameObject.SetActive(true);
		for(float i = 0; i < spriteQuestionResultMoveTime; i += Time.deltaTime) {
			spriteQuestionResult.transform.localPosition += (Vector3.right * spriteQuestionResultMoveRate * Time.deltaTime) * ((spriteQuestionResultMoveTime - i) / spriteQuestionResultMoveTime);
			yield return null;
		}
		audioSourceSFX.PlayOneShot(clipResultRight);
		panelFeedback.setCorrect();
		for(float f = 0; f < 3f; f += Time.deltaTime) {
			yield return null;
		}
		panelFeedback.setDisable();
		spriteQuestionResult.gameObject.SetActive(false);
		objectTutorialStep[3].SetActive(true);
		// Cleared before the final screen, so only a new SubmitAnswer call moves on.
		submittedAnswer = false;
		StartCoroutine(ScreenCoverFadeIn());

		while(!submittedAnswer) {
			yield return null;
		}
		objectTutorialStep[3].SetActive(false);

		// RunGame begins with ResetAll, which destroys the tutorial's caught parts before question
		// 1.
		StartCoroutine(RunGame());
	}

	// Screen Boards

	public void GETQuestion () {
		// Requests this planet's questions, with the reply delivered to ConvertedReturnGETJSON. In
		// debug builds a non-empty overrideDifficulty is sent; otherwise the difficulty saved
		// under "playerSelectedDiff" is sent, or "NULL" if none was saved.
		ServerRequest sr = new ServerRequest();
		sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);

		// Check if difficulty is overridden
		if(Debug.isDebugBuild && overrideDifficulty != string.Empty) {
			StartCoroutine (sr.wwwGETQuestion(planetID, overrideDifficulty));
		}
		else {
			StartCoroutine (sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
		}
	}

	/// <summary>
	/// Parses the reply into sQuestions, which InitializeQuestion, RunGame and StartCalculateResult
	/// all read, so GameSetup is started only from here. It also stores the server difficulty used
	/// in spawn timing and shows the top score when online.
	/// </summary>
	void ConvertedReturnGETJSON(string jsonStr) {
		print ("jsonStr : " + jsonStr);
		
		sQuestions = JsonConvert.DeserializeObject<JsonResponseP264>(jsonStr);
		
		currentDifficulty = sQuestions.data.status.difficulty;
		GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());
		// If online but the top-score list is empty, the label keeps its current text.
		if(GameSetting.isOnline()){if (sQuestions.data.planet_top_score.Count != 0) {
			labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
			panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
		}}
		else {
			labelWorldRecord.text = "Offline";
		}
		
		OnStoryPanelAfterGetQuestion ();
	}

	/// <summary>
	/// Stops the music and computes the result from the number correct, the question count and the
	/// remaining timeBonus. It posts the result as JSON and then shows the result panel without
	/// waiting for the reply.
	/// </summary>
	IEnumerator StartCalculateResult() {
		audioSourceBGM.GetComponent<AudioSource>().Stop();
		
		diff = sQuestions.data.status.difficulty.ToString();
		
		yield return new WaitForSeconds(0.2f);
		
		GameResult gr = new GameResult();
		

		// Integer division turns the score back into the number of correct answers: 3000 gives 3.
		gr = GameUtilZap.calculateGameResult (sQuestions.data.planet.id.ToString(), diff, playerScore / 1000, currentQuestion, timeBonus, 60);
		
		print ("gr.userScore : " + gr.userScore);

		JsonResultP264 jr = new JsonResultP264 ();
		jr.score = gr.userScore.ToString();
		// The bool results are sent as their ToString forms, "True" or "False".
		jr.status = gr.isPassed.ToString();
		jr.difficulty = sQuestions.data.status.difficulty.ToString();
		BadgesP264 badges = new BadgesP264 ();
		badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
		badges.speed = gr.isAcquiredSpeedBadge.ToString ();
		jr.badges = badges;

		// Only questions that reached the answer step have entries here.
		jr.answers = listUserAnswer;

		string serializedResult = Newtonsoft.Json.JsonConvert.SerializeObject (jr);

		ServerRequest sr = new ServerRequest ();
		sr.Callback_POST += new ServerRequest.CallbackEventHandler (sr_PostCallBack);
		StartCoroutine (sr.wwwPOSTGameResult (sQuestions.data.planet.id.ToString(), serializedResult));


		panelResult.SetActive(true);
		panelGame.SetActive(false);
		panelGeneralUI.SetActive(false);

		
		panelResult.GetComponent<ResultPageScript>().setScore (sQuestions.data.planet.id.ToString(), 
			gr.userAccuracy, 
			gr.userScore, 
			gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions.data.coin_rewards);
	}

	void sr_PostCallBack(string postResult) {
		// The reply to the posted result is only logged.
		print ("postResult : " + postResult);
	}

	/// <summary>
	/// Shows the game panel with the localized story text and starts GameSetup.
	/// </summary>
	public void OnStoryPanelAfterGetQuestion () {
		panelGame.SetActive(true);
		
		labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);

		StartCoroutine (this.GameSetup ());
	}

	/// <summary>
	/// Root of the question reply as deserialized by Newtonsoft.Json, which matches properties to
	/// JSON keys by name.
	/// </summary>
	public class JsonResponseP264{
		public string status {get;set;}
		public ResponseDataP264 data {get;set;}
	}

	public class ResponseDataP264{
		public ResponsePlanetP264 planet {get;set;}
		public ResponseStatusP264 status {get;set;}
		public List<PlanetTopScoreP264> planet_top_score {get;set;}
		public List<ResponseQuestionsP264> questions {get;set;}
		public ResponseCoinReward coin_rewards {get;set;}
	}

	public class PlanetTopScoreP264{
		public string nickname1 {get;set;}
		public string nickname2 {get;set;}
		public string avatar {get;set;}
		public int score {get;set;}
	}

	/// <summary>
	/// One question: the three params are the A, B and C quantities, and answer is the expected
	/// option string.
	/// </summary>
	public class ResponseQuestionsP264{
		public int id {get;set;}
		public string question {get;set;}
		public string question_param_1 {get;set;}
		public string question_param_2 {get;set;}
		public string question_param_3 {get;set;}
		public string answer {get;set;}
		public int difficulty {get;set;}
	}

	public class ResponsePlanetP264{
		public int id {get;set;}
		public string name {get;set;}
		public string description {get;set;}
		public int question_count {get;set;}
		public BadgeGetP264 badges {get;set;}
	}

	public class SubjectP264{
		public string subject_code {get;set;}
		public string name {get;set;}
		public string description {get;set;}
	}

	public class ResponseSubjectsP264{
		public string id {get;set;}
		public string code {get;set;}
	}

	public class ResponseStatusP264{
		public int star {get;set;}
		public int difficulty {get;set;}
		public int top_score {get;set;}
	}

	public class BadgeGetP264{
		public string speed {get;set;}
		public string accuracy {get;set;}
		public string score_mul_base {get;set;}
		public string score_mul_accuracy {get;set;}
		public string score_mul_speed {get;set;}
	}

	/// <summary>
	/// Result body serialized in StartCalculateResult; every value is a string.
	/// </summary>
	public class JsonResultP264{
		public string score {get;set;}
		public string status {get;set;}
		public string difficulty {get;set;}
		public BadgesP264 badges {get;set;}
		public List<AnswerP264> answers {get;set;}
	}

	/// <summary>
	/// One graded question; correct is "1" or "0".
	/// </summary>
	public class AnswerP264{
		public string question_id {get;set;}
		public string answer {get;set;}
		public string correct {get;set;}
	}

	public class BadgesP264{
		public string speed {get;set;}
		public string accuracy {get;set;}
	}

	/// <summary>
	/// Takes effect only in debug builds, where it switches to locally generated questions.
	/// </summary>
	public bool useDummyQuestion = false;

	/// <summary>
	/// In debug builds, a non-empty value replaces the saved difficulty in the request.
	/// </summary>
	public string overrideDifficulty = string.Empty;
	public JsonResponseP264 sQuestions;
	List<AnswerP264> listUserAnswer = new List<AnswerP264>();
	/// <summary>
	/// Server difficulty; it scales the spawn and respawn delays in RunGame.
	/// </summary>
	public int currentDifficulty;
	string diff = string.Empty;

	private const string gameTitle = "Databar Factory";
	private const string gameID = "28";
	private const string planetID = "264";
	public string[] listUserRankNames = new string[5]{"Beginner", "Rookie", "Captain", "Ranger", "Champion"};

	public GameObject gameObjectParent;
	public ObjectPart_DatalienFactory[] objectPartsPrefab;
	public Vector3 objectPartsSpawnPoint;
	/// <summary>
	/// Shuffled part IDs from GenerateParts, consumed by SpawnParts.
	/// </summary>
	List<int> objectPartsToSpawn = new List<int>();
	/// <summary>
	/// Parts still falling; the catch loops scan this list every frame.
	/// </summary>
	List<ObjectPart_DatalienFactory> objectPartsInScene = new List<ObjectPart_DatalienFactory>();
	/// <summary>
	/// Caught parts, parented to the bin until ResetAll destroys them.
	/// </summary>
	List<ObjectPart_DatalienFactory> objectPartsInContainer = new List<ObjectPart_DatalienFactory>();
	public float objectPartsSpawnRandomOffsetX = 300f;
	public float objectPartsTimeBeforeMovePerPart = 5f;
	public float objectPartsTimeBeforeMoveAfterMiss = 3f;
	/// <summary>
	/// Added once per difficulty level, so negative values shorten the delays.
	/// </summary>
	public float objectPartsTimeBeforeMovePerPartAdjustPerDifficulty = -0.1f;
	public float objectPartsTimeBeforeMoveAfterMissAdjustPerDifficulty = -0.1f;
	public DraggableCollectionBin draggableBin;
	public UI2DSprite spriteDraggableBin;
	Vector3 draggableBinStartPos;
	public Vector3 draggableBinEndPos;
	public float binPartCatchRadius = 300f;
	public Vector2 binPartPositionOffset = new Vector2(10, 10);
	public float binPartScaleAdjust = 0.6f;
	/// <summary>
	/// Scale set on each catch; Update eases it back to one.
	/// </summary>
	public Vector3 binScaleAdjustOnCatchPart = Vector3.one;
	public float binScaleReadjust = 4f;
	/// <summary>
	/// Units per frame for the scene scroll, also used as the base step for the bin and window
	/// moves.
	/// </summary>
	public int sceneMoveRate = 16;
	public GameObject objectMovableScene;
	public UI2DSprite[] spriteMissIndicator;
	public UI2DSprite[] tweenMissIndicator;
	public GameObject groupPartsDisplayWindow;
	public float groupPartsDisplayWindowMovePosY;
	public float groupPartsDisplayWindowScaleTarget = 1.3f;
	public float groupPartsDisplayWindowScaleIncreaseRate = 0.25f;
	public GameObject[] groupPartsDisplay;
	public UILabel[] labelPartsQuantity;
	public GameObject[] groupPartsQuantityGaugeBar1;
	public GameObject[] groupPartsQuantityGaugeBar2;
	public GameObject[] groupPartsQuantityGaugeBar3;
	public UI2DSprite spritePartsWindowPulsing;
	public float spritePartsWindowPulsingScaleIncreaseRate = 0.5f;
	public float spritePartsWindowPulsingOpacityDecrementRate = 1.0f;
	public UILabel labelPartsCaughtAndTotal;
	public UI2DSprite spriteGaugePartsCaught;
	public ProgressBar panelProgressBar;
	public GameObject panelLoading;
	public GameObject panelTutorial;
	public GameObject panelGame;
	public GameObject panelGeneralUI;
	public GameObject panelResult;
	public P11_PanelFeedbackScript panelFeedback;
	public UILabel labelPlayerScore;
	public UILabel labelWorldRecord;
	public UILabel labelStoryText;
	string stringStoryText = "Hey Mathling, help us make some devices!";
	public GameObject[] objectTutorialStep;
	int currentQuestion; // Used to keep track of the current active question
	public UILabel labelCurrentQuestion;
	public UILabel labelCurrentAnswer;
	public UILabel labelPreviousAnswer;
	/// <summary>
	/// Starts at 120. Seconds spent choosing answers and miss penalties are taken off, and the
	/// remainder goes to the result calculation.
	/// </summary>
	float timeBonus = 120f;
	public float timeInBetweenSwitchingAnswers = 2.5f;
	public GameObject pivotLabelAnswers;
	public float pivotLabelAnswersStartingRotation = 30f;
	public float pivotLabelAnswersRotationRate = 120f;
	public GameObject[] objectShakeOnSubmit;
	public float objectShakeOnSubmitIntensity = 20f;
	public float objectShakeOnSubmitVibrationDelay = 0.4f;
	public float objectShakeOnSubmitLengthInSeconds = 0.4f;
	public UI2DSprite spriteLeverHandleSubmit;
	public UI2DSprite spriteLeverKnobSubmit;
	public UI2DSprite spriteLeverKnobGlow;
	public float spriteLeverSubmitAdjustRate = 1.0f;
	public float spriteLeverSubmitAdjustTarget = 0.4f;
	public UI2DSprite spriteSmoke;
	Vector3 spriteSmokeInitialPosition;
	public UI2DSprite[] spriteFailSmoke;
	public float spriteSmokeMoveSpeed = 100f;
	public float spriteSmokeOpacityDecreaseRate = 1.0f;
	public UI2DSprite spriteQuestionResult;
	public UI2DSprite spriteResultAttention;
	Vector3 spriteQuestionResultInitialPosition;
	public Sprite spriteQuestionResultRight;
	public Sprite spriteQuestionResultWrong;
	public float spriteQuestionResultMoveRate = 10f;
	public float spriteQuestionResultMoveTime = 1.5f;
	public UI2DSprite spriteScreenCover;
	public float spriteScreenCoverOpacityAdjustRate = 1f;
	[HideInInspector] public int currentStep = 0;
	/// <summary>
	/// Rises by 1000 per correct answer.
	/// </summary>
	int playerScore = 0;
	public AudioSource audioSourceBGM;
	public AudioSource audioSourceSFX;
	public AudioSource audioSourceConveyorBelt;
	public AudioClip clipAssembly;
	public AudioClip clipCollectPart;
	public AudioClip clipDropBlue;
	public AudioClip clipDropRed;
	public AudioClip clipDropYellow;
	public AudioClip clipWindowAttach;
	public AudioClip clipAnswerChange;
	public AudioClip clipMachineSwitch;
	public AudioClip clipMachineShake;
	public AudioClip clipResultRight;
	public AudioClip clipResultWrong;
	/// <summary>
	/// Set by Start so that Update's fallback call to Start does not repeat.
	/// </summary>
	bool isStartedPreparing = false;

	// Lists question and answer
	List<string> listPartsQuantity = new List<string>();
	/// <summary>
	/// Parallel to listPartsQuantity: index i holds question i + 1's text, and the next list holds
	/// its answer.
	/// </summary>
	List<string> listQuestionDisplay = new List<string>();
	List<string> listAnswer = new List<string>();
	List<string> listResult = new List<string>();

	int quantityInContainerPart1 = 0;
	int quantityInContainerPart2 = 0;
	int quantityInContainerPart3 = 0;
	/// <summary>
	/// Catch targets per type, set by GenerateParts and compared with the caught counts above.
	/// </summary>
	int quantityInContainerPart1Total = 0;
	int quantityInContainerPart2Total = 0;
	int quantityInContainerPart3Total = 0;
	/// <summary>
	/// Misses in the current question; two end the catch phase, and Update colours the indicators
	/// from it.
	/// </summary>
	int partsMissed = 0;

	/// <summary>
	/// Set by SubmitAnswer and cleared by whichever loop consumes it.
	/// </summary>
	bool submittedAnswer = false;
	/// <summary>
	/// Set to 7 by InitializeQuestion; the exclusive upper bound for distractor values.
	/// </summary>
	int totalParts = 0;
}
