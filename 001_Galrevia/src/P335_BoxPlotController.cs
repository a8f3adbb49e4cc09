/*
 * Runs a drag-to-place box plot on a number line of grid cells: five pips sit on cells, and the
 * grid array records for each cell which pip holds it or which pip may cross it. ArrangePips
 * stores a question's starting cells, redrawing the ones the player must place, and
 * ArrangePipsInternal positions the pips, applies the question's enable row and rebuilds the grid.
 * During a drag, OnPipMovedHorizontally turns the drag into a target cell and
 * TraceGridForValidIndex walks toward it, stopping where CheckIfPipPossibleToMove refuses a code.
 * On drop the pip snaps to its last valid cell and UpdateGridMoveableFlags rebuilds the codes and
 * decides which pips can be grabbed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class P335_BoxPlotController : MonoBehaviour {
	[SerializeField]
	public List<P335_BoxPlotPip> pips = new List<P335_BoxPlotPip> ();
	/// <summary>
	/// Finds a pip by its type when placing starting cells; Dictionary.Add in Awake throws if two
	/// pips share a type.
	/// </summary>
	Dictionary<P335_BoxPlotPip.P335_PipType, P335_BoxPlotPip> pipDict;

	/// <summary>
	/// One int per cell. After UpdateGridMoveableFlags, 1 to 5 mark a cell holding the pip with
	/// that enum value, 6 marks the gap between min and first quartile, 8 the gap between first
	/// quartile and median, 9 the gap between median and third quartile, 7 the gap between third
	/// quartile and max, and 0 lies outside min and max.
	/// </summary>
	public int[] grid = new int[21];
	public int spacing= 42;

	[Header("SFX")]
	[SerializeField]
	AudioClip pipSelectAudio;
	[SerializeField]
	AudioClip pipMoveAudio;

	/// <summary>
	/// Local x of cell 0, set in Awake to minus ten spacings, so with 21 cells and spacing 42, cell
	/// 0 sits at -420, cell 10 at 0 and cell 20 at 420.
	/// </summary>
	int leftMost;
	int gridLength;

	/// <summary>
	/// Starting cell per pip type after redrawing; ResetToInitial replays these same cells instead
	/// of drawing new ones.
	/// </summary>
	Dictionary<P335_BoxPlotPip.P335_PipType, int> currentQuestionDefaults;
	GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType currentQuestionType;

	/// <summary>
	/// Per-pip flags saved while the controller is non-interactable; Awake sizes it to the pip
	/// count, which the setter's index loops depend on.
	/// </summary>
	List<bool> interactableStates;
	bool _interactable = true;
	public bool interactable {
		get { return _interactable; }
		set {
			_interactable = value;

			// Turning off saves each pip's own flag and disables the pip; turning on restores the
			// saved list, so any pip flag changed in between is replaced by what was saved or
			// stored by SetPipInteractables.
			if (!value) {
				for (int i = 0; i < pips.Count; i++) {
					interactableStates [i] = pips [i].interactable;
					pips [i].interactable = false;
				}
			} else {
				for (int i = 0; i < pips.Count; i++) {
					pips[i].interactable = interactableStates[i];
				}
			}
		}	
	}

	/// <summary>
	/// Last dropped of the first quartile and median, and of the third quartile and median; when
	/// such a pair shares a cell, ValidatePipInteractiblity uses these to pick which one stays
	/// grabbable. ArrangePips resets both to the median.
	/// </summary>
	P335_BoxPlotPip lastQ1MedianPip = null;
	P335_BoxPlotPip lastQ3MedianPip = null;
	//min, q1, median, q3, max
	List<List<bool>> cachedInitialInteractableStates = new List<List<bool>> {
		new List<bool>  { false, false, false, false, false },
		new List<bool>  { true , false, false, false, true  },
		new List<bool>  { false, false, true , false, false },
		new List<bool>  { false, true , false, false, false },
		new List<bool>  { false, true , false, true , false },
		new List<bool>  { true , true , true , true , true  },
	};

	/// <summary>
	/// Every pip's pick-up, drag and drop events are wired to this controller here, so the pips
	/// report movement without referencing it.
	/// </summary>
	public void Awake () {
		leftMost = - (spacing * 10);
		gridLength = grid.Length; 

		pipDict = new Dictionary<P335_BoxPlotPip.P335_PipType, P335_BoxPlotPip> ();

		_interactable = true;
		interactableStates = new List<bool> ();

		for (int i = 0; i < pips.Count; i++) {
			pips [i].onPipMovedHorizontally.AddListener (OnPipMovedHorizontally);
			pips [i].onPickedUp.AddListener (OnPipPickedUp);
			pips [i].onDropped.AddListener (OnPipDropped);

			pipDict.Add (pips [i].type, pips [i]);
			interactableStates.Add (true);
		}

		//Manually disable the 'type min' pip
		pips[0].interactable = false;
	}

	void CleanGrid () {
		for (int i = 0; i < grid.Length; i++) {
			grid [i] = 0;
		}
	}

	/// <summary>
	/// Copies the given cells so the caller's dictionary is not modified, then redraws the pips the
	/// question type asks the player to place. Unity's integer Random.Range excludes its upper
	/// bound, so for MINMAX with the first quartile at 6 the min lands in 0 to 5, and with the
	/// third quartile at 14 the max lands in 14 to 20.
	/// </summary>
	public void ArrangePips (Dictionary<P335_BoxPlotPip.P335_PipType, int> pipIndices, GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType questionType) {
		currentQuestionDefaults = new Dictionary<P335_BoxPlotPip.P335_PipType, int>(pipIndices);
		currentQuestionType = questionType;

		switch (questionType) {
		case GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType.MINMAX:
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MIN] = Random.Range (0, (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.FIRSTQ]));
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MAX] = Random.Range (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.THIRDQ], grid.Length);
			break;
		case GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType.MEDIAN:
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MEDIAN] = Random.Range (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.FIRSTQ], currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.THIRDQ]);
			break;
		case GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType.FIRSTQUARTILE:
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.FIRSTQ] = Random.Range (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MIN], currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MEDIAN]);
			break;
		case GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType.BOTHQUARTILE:
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.FIRSTQ] = Random.Range (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MIN], currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MEDIAN]);
			// The +1 keeps the third quartile's lower bound off the median's cell.
			currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.THIRDQ] = Random.Range (currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MEDIAN] + 1, currentQuestionDefaults [P335_BoxPlotPip.P335_PipType.MAX]);
			break;
		// Draws happen in order, each range using the neighbour already redrawn above it, so the
		// median's range starts at the new first quartile and the max's range at the new third
		// quartile.
		case GameManager_P335_AL.ResponseQuestion_P335.P335_QuestionType.ALL:
			currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MIN] = Random.Range(0, currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.FIRSTQ]);
			currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.FIRSTQ] = Random.Range(currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.FIRSTQ], currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MEDIAN]);
			currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MEDIAN] = Random.Range(currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.FIRSTQ], currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.THIRDQ]);
			currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.THIRDQ] = Random.Range(currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MEDIAN] + 1, currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MAX]);
			currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.MAX] = Random.Range(currentQuestionDefaults[P335_BoxPlotPip.P335_PipType.THIRDQ], grid.Length);
			break;
		}

		// The median starts as the winner of any shared-cell tie on both sides.
		lastQ1MedianPip = pips [2];
		lastQ3MedianPip = pips [2];

		ArrangePipsInternal ();
	}

	/// <summary>
	/// Needs ArrangePips to have run first, since it reads currentQuestionDefaults.
	/// </summary>
	public void ResetToInitial () {
		ArrangePipsInternal ();
	}

	/// <summary>
	/// Order matters: the grid is cleared, the pips are placed, the question's enable row is
	/// applied, and only then are codes and overlap-based enabling computed from the placed
	/// indices.
	/// </summary>
	void ArrangePipsInternal () {
		//clean the board
		CleanGrid ();

		foreach (KeyValuePair<P335_BoxPlotPip.P335_PipType, int> pip in currentQuestionDefaults) {
			PutPipAt (pipDict [pip.Key], pip.Value);
		}

		//set interactable state for pips
		SetPipInteractables (cachedInitialInteractableStates [(int)currentQuestionType]);

		UpdateGridMoveableFlags ();
	}

	/// <summary>
	/// Pads a short row with false so each pip has a flag; the padding goes into the passed list
	/// itself, here a cached row. While the controller is non-interactable the flags go into the
	/// saved list that the interactable setter applies later.
	/// </summary>
	void SetPipInteractables (List<bool> states) {
		//Making sure we have the right number of states
		if (states.Count < pips.Count) {
			int addedPipCount = pips.Count - states.Count;
			for (int i = 0; i < addedPipCount; i++) {
				states.Add (false);
			}
		}

		if (!interactable) {
			for (int i = 0; i < pips.Count; i++) {
				interactableStates [i] = states [i];
			}
		} else {
			for (int i = 0; i < pips.Count; i++) {
				pips [i].interactable = states [i];
			}
		}
	}

	/// <summary>
	/// Refines the question's enable row by overlaps so only one pip on a shared cell keeps its
	/// collider. An enabled min away from cell 0 wins its cell over a first quartile and median
	/// stacked there, and when the first quartile and median share a cell away from min, the one
	/// dropped last stays enabled. The right side mirrors this with max, third quartile and median.
	/// </summary>
	void ValidatePipInteractiblity () {
		bool minInteractable = GetInitialState (0);
		bool q1Interactable = GetInitialState (1);
		bool medianInteractable = GetInitialState (2);
		bool q3Interactable = GetInitialState (3);
		bool maxInteractable = GetInitialState (4);

		// Here "disabled" means sitting at a grid edge: min at cell 0, max at the last cell.
		bool isMinDisabled = pips [0].index == 0;
		bool isMaxDisabled = pips [4].index == grid.Length - 1;

		// "DisabledOnLeft" and "DisabledOnRight" mean sharing a cell with the neighbouring pip on
		// that side.
		bool isQ1DisabledOnLeft = pips [1].index == pips [0].index;
		bool isMedianDisabledOnLeft = pips [2].index == pips [1].index;
		bool isQ3DisabledOnRight = pips [3].index == pips [4].index;
		bool isMedianDisabledOnRight = pips [2].index == pips [3].index;

		//Test overlap state by checking current interactiblity against current state
		bool q1Old = pips [1].interactable;
		bool medianOld = pips [2].interactable;
		bool q3Old = pips [3].interactable;

		bool q1New = false;
		bool medianNew = false;
		bool q3New = false;

		//check q1 interactability
		if (q1Interactable) {
			if (isQ1DisabledOnLeft) {
				if (isMinDisabled) {
					if (isMedianDisabledOnLeft && medianInteractable) {
						if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.FIRSTQ) {
							q1New = true;
						} else if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
							q1New = false;
						}
					} else {
						q1New = true;
					}
				} else {			
					if (minInteractable) {
						q1New = false;
					} else {
						if (isMedianDisabledOnLeft && medianInteractable) {
							if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.FIRSTQ) {
								q1New = true;
							} else if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
								q1New = false;
							}
						} else {
							q1New = true;
						}
					}
				}
			} else {
				if (isMedianDisabledOnLeft && medianInteractable) {
					if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.FIRSTQ) {
						q1New = true;
					} else if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
						q1New = false;
					}
				} else {
					q1New = true;
				}
			}
		} else {
			q1New = false;
		}

		//Check median interactability
		if (medianInteractable) {
			if (isMedianDisabledOnLeft) {
				if (isQ1DisabledOnLeft) {
					if (isMinDisabled) {
						medianNew = true;
					} else {
						medianNew = !minInteractable;
					}

				} else {
					if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
						medianNew = true;
					}
					if (lastQ1MedianPip.type == P335_BoxPlotPip.P335_PipType.FIRSTQ) {
						medianNew = false;
					}
				}
			} else if (isMedianDisabledOnRight) {
				if (isQ3DisabledOnRight) {
					if (isMaxDisabled) {
						medianNew = true;
					} else {
						medianNew = !maxInteractable;
					}
				} else {
					if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
						medianNew = true;
					}
					if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.THIRDQ) {
						medianNew = false;
					}
				}
			} else {
				medianNew = true;
			}
		} else {
			medianNew = false;
		}

		//Check q3 interactabiltiy
		if (q3Interactable) {
			if (isQ3DisabledOnRight) {
				if (isMaxDisabled) {
					if (isMedianDisabledOnRight && medianInteractable) {
						if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.THIRDQ) {
							q3New = true;
						} else if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
							q3New = false;
						}

					} else {
						q3New = true;
					}
				} else {
					if (maxInteractable) {
						q3New = false;
					} else {
						if (isMedianDisabledOnRight && medianInteractable) {
							if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.THIRDQ) {
								q3New = true;
							} else if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
								q3New = false;
							}
						} else {
							q3New = true;
						}
					}
				}
			} else {
				if (isMedianDisabledOnRight && medianInteractable) {
					if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.THIRDQ) {
						q3New = true;
					} else if (lastQ3MedianPip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
						q3New = false;
					}
				} else {
					q3New = true;
				}
			}
		} else {
			q3New = false;
		}

		// Min stays enabled when its row allows it unless it sits at cell 0 with the first
		// quartile on the same cell; with both at cell 0, min is turned off. Max mirrors this at
		// the last cell with the third quartile.
		pips[0].interactable = minInteractable ? (isMinDisabled ? isQ1DisabledOnLeft ? false : true : true) : false;
		pips[1].interactable = q1New;
		pips[2].interactable = medianNew;
		pips[3].interactable = q3New;
		pips[4].interactable = maxInteractable ? (isMaxDisabled ? isQ3DisabledOnRight ? false : true : true) : false;
	}

	/// <summary>
	/// Gives the question's starting flag for position index, 0 for min through 4 for max, before
	/// any overlap rule.
	/// </summary>
	bool GetInitialState (int index) {
		return cachedInitialInteractableStates [(int)currentQuestionType] [index];
	}

	/// <summary>
	/// Sets index, snaps the transform to that cell's x and shows the index on the label; grid
	/// codes are left for UpdateGridMoveableFlags.
	/// </summary>
	void PutPipAt (P335_BoxPlotPip pip, int index) {
		pip.index = index;
		pip.transform.localPosition = GetPositionFromIndex (index);
		pip.ShowBubble (index);
	}

	/// <summary>
	/// Enabling is decided first, then codes are rebuilt from the pips' index values, so this must
	/// run after every placement or drop.
	/// </summary>
	void UpdateGridMoveableFlags () {
		ValidatePipInteractiblity ();

		CleanGrid ();

		// Pips are written in list order and a cell already holding 2 or 4 is skipped, so a shared
		// cell keeps the quartile's code: min and first quartile together leave 2, first quartile
		// and median leave 2, median and third quartile leave 4, third quartile and max leave 4.
		for (int i = 0; i < pips.Count; i++) {
			if (grid [pips [i].index] == 2 || grid[pips[i].index] == 4) {
				continue;
			}
			grid [pips [i].index] = (int)pips [i].type;
		}

		// Cells left of min return to 0; cells right of max keep 0 from CleanGrid. Of all the
		// pips, only min and max accept 0.
		for (int i = 0; i < pips [0].index; i++) {
			grid [i] = 0;
		}

		//mark q1 moveable falg
		for (int i = pips[0].index + 1; i < pips[1].index; i++) {
			grid [i] = 6;
		}
		//mark median move flag
		for (int i = pips[1].index + 1; i < pips[2].index; i++) {
			grid [i] = 8;
		}
		//mark q3 moveable flag
		for (int i = pips[2].index + 1; i < pips[3].index; i++) {
			grid [i] = 9;
		}
		//mark max moveble flag
		for (int i = pips[3].index + 1; i < pips[4].index; i++) {
			grid [i] = 7;
		}
	}

	/// <summary>
	/// The pip's index is already -1 from its press, so its start cell comes from
	/// lastIndexWhenPickedUp and is recoded. A median leaves 9, or 2 when the first quartile shares
	/// the cell, or 4 when the third quartile does. A min under the first quartile leaves 2, and
	/// any other pick-up leaves 0.
	/// </summary>
	void OnPipPickedUp (P335_BoxPlotPip pip) {
		if (pip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
			int moveableFlag = 9;
			if (pips [1].index == pip.lastIndexWhenPickedUp) {
				moveableFlag = 2;
			} else if (pips [3].index == pip.lastIndexWhenPickedUp) {
				moveableFlag = 4;
			}
			grid [pip.lastIndexWhenPickedUp] = moveableFlag;
		} else if (pip.type == P335_BoxPlotPip.P335_PipType.MIN) {
			int moveableFlag = 0;
			if (pips [1].index == pip.lastIndexWhenPickedUp) {
				moveableFlag = 2;
			}
			grid [pip.lastIndexWhenPickedUp] = moveableFlag;
		} else {
			grid [pip.lastIndexWhenPickedUp] = 0;
		}

		SoundManager_ZapZapMath.Instance.PlaySoundEffect (pipSelectAudio);
	}

	/// <summary>
	/// The pip's index already holds the last approved cell from the drag. Recording the dropped
	/// pip comes first because ValidatePipInteractiblity reads lastQ1MedianPip and lastQ3MedianPip
	/// during the rebuild.
	/// </summary>
	void OnPipDropped (P335_BoxPlotPip pip) {
		if (pip.type == P335_BoxPlotPip.P335_PipType.FIRSTQ || pip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
			lastQ1MedianPip = pip;
		}
		if (pip.type == P335_BoxPlotPip.P335_PipType.THIRDQ || pip.type == P335_BoxPlotPip.P335_PipType.MEDIAN) {
			lastQ3MedianPip = pip;
		}
		PutPipAt (pip, pip.index);
		UpdateGridMoveableFlags ();
	}

	/// <summary>
	/// offsetFromInitial is the negated total drag, so the target x is start x plus drag: a pip
	/// grabbed at cell 10 (x 0) and dragged 100 units right targets x 100, which
	/// GetIndexFromPosition maps to 520 / 42 = cell 12, before the trace may stop it earlier.
	/// </summary>
	void OnPipMovedHorizontally (P335_BoxPlotPip pip, float offsetFromInitial){
		int possibleIndex = Mathf.Clamp(GetIndexFromPosition (pip.initialPosition.x - offsetFromInitial), 0, gridLength - 1);

		bool wasStopped;
		int idx = TraceGridForValidIndex (pip, possibleIndex, out wasStopped);
		pip.SetPossibleIndexIfDropped (idx);

		Vector3 desiredLocalPosition = GetPositionFromIndex(idx);
		// Need to check actually moved here to prevent repetitive sound playing..
		bool didMove = pip.transform.localPosition != desiredLocalPosition;
		if (didMove) {
			pip.transform.localPosition = GetPositionFromIndex(idx);
			SoundManager_ZapZapMath.Instance.PlaySoundEffect (pipMoveAudio);
		}

		pip.ShowBubble(idx);

		// After a stop the start x moves to the pip's current x and the difference is added to
		// cumulativeDrag, leaving start plus drag unchanged: start -420 with drag 200, stopped at
		// -300, becomes start -300 with drag 80, still summing to -220.
		if (wasStopped) {
			float offsetX = pip.initialPosition.x - pip.transform.localPosition.x;
			pip.initialPosition = pip.transform.localPosition;
			pip.cumulativeDrag.x += offsetX;
		}
	}

	/// <summary>
	/// Joins pip indices in list order, min first, for example "2,5,9,13,18"; a pip still held
	/// reports -1.
	/// </summary>
	public string GetPipValues () {
		List<string> strs = new List<string> ();
		for (int i = 0; i < pips.Count; i++) {
			strs.Add (pips [i].index.ToString ());
		}
		return string.Join (",", strs.ToArray ());
	}

	/// <summary>
	/// Out-of-range indices snap to the ends, so with the default grid -3 maps to x -420 and 25 to
	/// x 420.
	/// </summary>
	Vector3 GetPositionFromIndex (int index) {
		if (index < 0) {
			index = 0;
		} else if (index >= gridLength) {
			index = gridLength - 1;
		}
		return new Vector3 (leftMost + (index * spacing), 0, 0);
	}

	/// <summary>
	/// The ceiling is taken before the integer division, which then truncates: x -400 gives 20 / 42
	/// = 0 and x 30 gives 450 / 42 = 10. Results can fall outside 0 to 20, so the caller clamps.
	/// </summary>
	int GetIndexFromPosition (float localXPosition) {
		return Mathf.CeilToInt (localXPosition - leftMost) / spacing;
	}

	/// <summary>
	/// Traces the grid for valid index.
	/// </summary>
	/// <returns>The valid index in the long run trying to reach the "wanted index" index.</returns>
	/// <param name="pip">The slider being moved.</param>
	/// <param name="wantedIndex">Next wanting index.</param>
	int TraceGridForValidIndex (P335_BoxPlotPip pip, int wantedIndex, out bool wasStopped) {
		P335_BoxPlotPip.P335_PipType type = pip.type;

		int currentIndex = pip.lastIndexWhenPickedUp;
		int nextIdx = currentIndex;

		wasStopped = false;
		if (wantedIndex - currentIndex > 0) {
			for (int i = currentIndex + 1; i <= wantedIndex; i++) {
				if (CheckIfPipPossibleToMove (type, i)) {
					nextIdx = i;
				} else {
					wasStopped = true;
					break;
				}
			}
		} else {
			for (int i = currentIndex - 1; i >= wantedIndex ; i--) {
				if (CheckIfPipPossibleToMove (type, i)) {
					nextIdx = i;
				} else {
					wasStopped = true;
					break;
				}
			}
		}
		return nextIdx;
	}

	/// <summary>
	/// Min accepts 0, 6 and the first quartile's 2; median accepts 8, 9, 2 and 4; first quartile
	/// accepts 6, 8, min's 1 and median's 3; third quartile accepts 9, 7, median's 3 and max's 5;
	/// max accepts 0, 7 and the third quartile's 4. Any other type is refused.
	/// </summary>
	bool CheckIfPipPossibleToMove (P335_BoxPlotPip.P335_PipType type, int nextIndex) {
		switch (type) {
		case P335_BoxPlotPip.P335_PipType.MIN:
			return grid [nextIndex] == 0 || grid [nextIndex] == 6 || grid [nextIndex] == 2;
		case P335_BoxPlotPip.P335_PipType.MEDIAN:
			return grid [nextIndex] == 8 || grid [nextIndex] == 9 || grid [nextIndex] == 2 || grid [nextIndex] == 4;
		case P335_BoxPlotPip.P335_PipType.FIRSTQ:
			return grid [nextIndex] == 6 || grid [nextIndex] == 8 || grid [nextIndex] == 1 || grid [nextIndex] == 3;
		case P335_BoxPlotPip.P335_PipType.THIRDQ:
			return grid [nextIndex] == 9 || grid [nextIndex] == 7 || grid [nextIndex] == 5 || grid [nextIndex] == 3;
		case P335_BoxPlotPip.P335_PipType.MAX:
			return grid [nextIndex] == 0 || grid [nextIndex] == 7 || grid [nextIndex] == 4;
		}
		return false;
	}
}
