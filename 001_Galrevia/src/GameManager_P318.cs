/*
 * Runs a question round in which the player drags answer shapes onto one or two target shapes,
 * using clones that are moved between parents rather than created per question. OnStart fills
 * shapes_Pool with seven clones per template, lays out a 7×7 grid and renames the template
 * sprites, then calls Reset. Each question flows from Question_SetUp, which returns clones to the
 * pool, reads difficulty and comma-separated names, pulls clones into the target, answer and
 * correct-copy parents and copies template looks. It then plays the Anim_Start intro, and
 * Anim_Submit judges the result and hands off to Question_Submit or Question_TutorialSubmit. Pool
 * child i, list_Shapes[i] and sprites_Parent child i are addressed by one shared index, so the
 * three must list the same shapes in the same order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;

public class GameManager_P318 : GameManager_ZapZapMath
{
	#region Json Classes & Functions

	/// <summary>
	/// JSON envelope filled by Newtonsoft in DeserializeObjectFromJson; properties are matched to
	/// JSON keys by name.
	/// </summary>
	public class JsonResponse_P318 : JsonResponse
	{
		public ResponseData_P318 data { get; set; }
	}

	public class ResponseData_P318 : ResponseData
	{
		public List<ResponseQuestion_P318> questions { get; set; }
	}

	/// <summary>
	/// Besides the two extra strings, this class reads question, difficulty and id from the base
	/// question type.
	/// </summary>
	public class ResponseQuestion_P318 : ResponseQuestion
	{
		public string question1 { get; set; }
		public string question2 { get; set; }
	}

	/// <summary>
	/// Stays null until JSON is deserialized; Question_SetUp then falls back to difficulty "2" and
	/// dummy questions, and Question_Submit skips recording answers.
	/// </summary>
	private JsonResponse_P318 questionData = null;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P318>(jsonString);
	}

	protected override ResponseData GetQuestionResponseData()
	{
		return this.questionData.data;
	}

	/// <summary>
	/// Needs questionData to be set; the base class's current index picks the entry, so an index
	/// past the list throws.
	/// </summary>
	protected ResponseQuestion_P318 GetCurrentQuestion()
	{
		return this.questionData.data.questions[GetCurrentQuestionIndex()];
	}

	#endregion

	/// <summary>
	/// Kept as a string and compared to "2", "3" and "5": "2" builds two targets, "3" and "5" use
	/// same-shape decoys with a hidden quadrant, any other value one target with random decoys.
	/// </summary>
	private string difficulty;

	/// <summary>
	/// Comma-separated target names such as "Cube0,Cube1"; each must contain a sprites_Parent
	/// child's name and should equal one of that child's renamed templates.
	/// </summary>
	private string question;
	private string submission;
	private bool bool_QuestionCorrect;
	private bool bool_Tutorial;

	/// <summary>
	/// Set true in OnStart and cleared only at the end of Anim_Start; this class never sets it back
	/// to true.
	/// </summary>
	public bool bool_Submitting;

	/// <summary>
	/// Children of tutorial_Objects in hierarchy order; tutorialIndex selects the one shown.
	/// </summary>
	private List<GameObject> tutorialStepObjectList = new List<GameObject>();
	private int tutorialIndex;

	public GameObject tutorial_Objects;

	private AudioSource audioSource;
	public UILabel q_Label;
	private bool isPaused;

	/// <summary>
	/// Set in OnStart to three answer slots, 310 units apart, drawn at 0.35 scale.
	/// </summary>
	private int maxAnswerCount;
	private float answerDist;
	private float answerScale;

	/// <summary>
	/// Order matters: OnStart creates shapes_Pool children in this order, and Reset and
	/// Question_SetUp use one index for this list, the pool and sprites_Parent.
	/// </summary>
	public List<Transform> list_Shapes = new List<Transform>();

	/// <summary>
	/// Deactivated in OnStart, so clones parked here stay hidden until moved to another parent.
	/// </summary>
	public Transform shapes_Pool;
	public Transform sprites_Parent;
	public Transform grid_Parent;
	public Transform grid_Node;
	public Transform questions_Parent;
	public Transform answers_Parent;
	/// <summary>
	/// Receives one reveal copy per target; they are shown only after a wrong answer.
	/// </summary>
	public Transform correctAns;

	public TweenPosition tabletTweenPos;
	private TweenAlpha grid_Parent_TweenAlpha;
	public Animator tablet_Animator;
	public Animator icon_Animator;

	public AudioClip audio_Pop;
	public AudioClip audio_Whoosh;
	public AudioClip audio_Fold;
	public AudioClip audio_Hum;
	public AudioClip audio_Crash;
	public AudioClip audio_Hello;
	public AudioClip audio_Yay;
	public AudioClip audio_Nay;

	private string[] questionSplit;

	protected override void OnStart()
	{
		this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

		this.bool_Submitting = true;

		this.audioSource = this.GetComponent<AudioSource>();

		this.bool_Tutorial = false;
		this.tutorialStepObjectList.Clear();
		foreach (Transform _child in this.tutorial_Objects.transform)
		{
			this.tutorialStepObjectList.Add(_child.gameObject);
		}
		foreach (GameObject _obj in this.tutorialStepObjectList)
		{
			_obj.SetActive(false);
		}
		// Pressing the first child of the last tutorial step advances the tutorial; this needs at
		// least one step whose first child has a UIEventTrigger.
		EventDelegate.Set(this.tutorialStepObjectList[this.tutorialStepObjectList.Count - 1].transform.GetChild(0).GetComponent<UIEventTrigger>().onPress, new EventDelegate(this, "GoToNextTutorialStep"));

		this.answerDist = 310;
		this.answerScale = 0.35f;
		this.maxAnswerCount = 3;

		this.q_Label.text = null;
		NGUITools.DestroyChildren(this.questions_Parent);
		NGUITools.DestroyChildren(this.answers_Parent);

		this.icon_Animator.GetComponent<Icon_AnimEvents_P318>().manager = this;

		this.shapes_Pool.gameObject.SetActive(false);
		NGUITools.DestroyChildren(this.shapes_Pool);
		// Each template is configured before cloning so the clones copy its enabled collider,
		// manager link and TweenScale start of 0.35; the loop then clones it into a fresh pool
		// parent until that parent holds seven.
		foreach (Transform _shape in this.list_Shapes)
		{
			NGUITools.AddChild(this.shapes_Pool.gameObject);
			Transform _shape_Parent = this.shapes_Pool.GetChild(this.shapes_Pool.childCount - 1);
			_shape.GetComponent<BoxCollider2D>().enabled = true;
			_shape.GetComponent<ShapeManager_P318>().manager = this;
			_shape.GetComponent<TweenScale>().from = new Vector3(this.answerScale, this.answerScale, this.answerScale);
			_shape.GetComponent<TweenScale>().ResetToBeginning();

			_shape_Parent.name = _shape.gameObject.name + "_Parent";
			while (_shape_Parent.childCount < 7)
			{
				NGUITools.AddChild(_shape_Parent.gameObject, _shape.gameObject);
			}
		}

		NGUITools.DestroyChildren(this.grid_Parent);
		// Nodes are centred on the origin: with 100-wide nodes, x = -350 + 50 + 100w runs from
		// -300 at w = 0 to 300 at w = 6, and y likewise.
		int _grid_Width = 7;
		int _grid_Height = 7;
		for (int h = 0; h < _grid_Height; h++)
		{
			for (int w = 0; w < _grid_Width; w++)
			{
				NGUITools.AddChild(this.grid_Parent.gameObject, grid_Node.gameObject);

				Transform _node = this.grid_Parent.GetChild(this.grid_Parent.childCount - 1);
				float _nodeWidth = _node.GetComponent<UIWidget>().width;
				float _nodeHeight = _node.GetComponent<UIWidget>().height;
				_node.name = w.ToString() + ", " + h.ToString();
				_node.localPosition = new Vector2((-_nodeWidth * _grid_Width / 2) + (_nodeWidth / 2) + (_nodeWidth * w), (-_nodeHeight * _grid_Height / 2) + (_nodeHeight / 2) + (_nodeHeight * h));
				_node.localEulerAngles = Vector3.zero;
			}
		}

		this.sprites_Parent.gameObject.SetActive(false);
		// Renames each template by its parent plus index, e.g. children of "Cube" become "Cube0",
		// "Cube1"; question strings and answer names use these names.
		for (int a = 0; a < this.sprites_Parent.childCount; a++)
		{
			for (int b = 0; b < this.sprites_Parent.GetChild(a).childCount; b++)
			{
				this.sprites_Parent.GetChild(a).GetChild(b).name = this.sprites_Parent.GetChild(a).name + b;
			}
		}


		this.grid_Parent_TweenAlpha = this.grid_Parent.GetComponent<TweenAlpha>();

		// Puts every clone into its default state before the first question is built.
		Reset();
	}

	private void Update()
	{
		if (!this.bool_Submitting)
		{

		}
	}

	protected override void SetUpGame()
	{
	}

	protected override void OnJsonDataDeserialized()
	{
	}

	protected override void OnGameStarted()
	{
	}

	protected override void OnGameEnded()
	{

	}

	protected override void InitializeQuestion()
	{
		Question_SetUp();
	}

	protected override void ProceedToGameTutorial()
	{
		this.bool_Tutorial = true;
		InitializeQuestion();
	}

	protected override void ProceedToPlayingGame()
	{
		InitializeQuestion();
		StartGame();
	}

	protected override void OnAnswerSubmitted()
	{

	}

	protected override void RunSubmittingAnswer()
	{
		StartCoroutine(Anim_Submit());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(Anim_Submit());
	}

	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	protected override void GenerateDummyQuestions()
	{
		Debug.Log("Dummy Question Used");
		//QUESTION is a combination of the object you want to see
		if (this.difficulty == "2")
		{
			this.question = "Cube0,Cube1";
		}
		else
		{
			this.question = "Cube0";
		}
	}

	/// <summary>
	/// Returns all clones to the pool and undoes per-question changes; Question_SetUp calls it
	/// first so that it draws from a full pool.
	/// </summary>
	private void Reset()
	{
		this.q_Label.enabled = true;
		this.icon_Animator.Play("Null");

		this.tabletTweenPos.ResetToBeginning();
		this.grid_Parent_TweenAlpha.ResetToBeginning();

		// Correct copies and targets are first moved to answers_Parent so a single loop below can
		// re-pool every clone.
		while (this.correctAns.childCount > 0)
		{
			this.correctAns.GetChild(this.correctAns.childCount - 1).parent = this.answers_Parent;
		}

		while (this.questions_Parent.childCount > 0)
		{
			Transform _question = this.questions_Parent.GetChild(this.questions_Parent.childCount - 1);
			// A target with more than one child is treated as holding an answer as its last child;
			// that answer is detached before the target itself moves.
			if (_question.childCount > 1)
			{
				_question.GetChild(_question.childCount - 1).parent = this.answers_Parent;
			}
			_question.parent = this.answers_Parent;
		}

		while (this.answers_Parent.childCount > 0)
		{
			Transform _answer = this.answers_Parent.GetChild(this.answers_Parent.childCount - 1);
			// Each clone goes back to the pool parent of the first template whose name it
			// contains, e.g. "Cube3" returns to the parent built for "Cube".
			for (int i = 0; i < this.shapes_Pool.childCount; i++)
			{
				if (_answer.name.Contains(this.list_Shapes[i].name))
				{
					_answer.parent = this.shapes_Pool.GetChild(i);
					break;
				}
			}
		}

		// Restores default scale, full alpha, disabled dragging, zero position and rotation, and
		// reactivates quadrants hidden for decoys in difficulty 3 and 5.
		foreach (Transform _shape_Parent in this.shapes_Pool)
		{
			foreach (Transform _shape in _shape_Parent)
			{
				_shape.localScale = Vector3.one;
				_shape.GetComponent<UIPanel>().alpha = 1;
				_shape.GetComponent<UIDragObject>().enabled = false;
				_shape.GetComponent<BoxCollider2D>().enabled = true;
				_shape.GetChild(0).GetComponent<Animator>().Play("Null");
				_shape.localPosition = _shape.localEulerAngles = Vector3.zero;
				foreach (Transform _sprite in _shape.GetChild(0).GetChild(0))
				{
					_sprite.gameObject.SetActive(true);
				}
			}
		}
	}

	#region Question_Start

	/// <summary>
	/// Plays the intro in strict order, each step waiting on the previous tween's duration, and
	/// only then unlocks submitting.
	/// </summary>
	private IEnumerator Anim_Start()
	{
		Debug.Log("Anim Start");

		yield return new WaitForSeconds(0.5f);

		this.audioSource.PlayOneShot(this.audio_Whoosh);
		this.tabletTweenPos.PlayForward();
		yield return new WaitForSeconds(this.tabletTweenPos.duration);

		this.audioSource.PlayOneShot(this.audio_Hum);
		this.grid_Parent_TweenAlpha.PlayForward();
		yield return new WaitForSeconds(this.grid_Parent_TweenAlpha.duration);
		this.icon_Animator.Play("CharIconAnim");

		yield return new WaitForSeconds(3.5f);
		this.icon_Animator.Play("CharIconIdle");

		// Targets pop in one by one, 0.1 s apart.
		foreach (Transform _child in this.questions_Parent)
		{
			_child.gameObject.SetActive(true);
			audioSource.PlayOneShot(this.audio_Pop);
			_child.GetChild(0).GetComponent<Animator>().Play("Enter2");
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(1f);

		// Each target swings 0 → -90 → 0 → 90 → 0, pausing the tween's duration plus 0.5 s per
		// swing; a 0.5 s tween makes this 4 s per target.
		foreach (Transform _child in this.questions_Parent)
		{
			TweenRotation tweenRot = _child.GetComponent<TweenRotation>();
			tweenRot.from = Vector3.zero;
			tweenRot.to = new Vector3(_child.transform.localEulerAngles.x, _child.transform.localEulerAngles.y, -90);
			tweenRot.ResetToBeginning();
			tweenRot.PlayForward();
			yield return new WaitForSeconds(tweenRot.duration + 0.5f);
			tweenRot.from = tweenRot.to;
			tweenRot.to = new Vector3(_child.transform.localEulerAngles.x, _child.transform.localEulerAngles.y, 0);
			tweenRot.ResetToBeginning();
			tweenRot.PlayForward();
			yield return new WaitForSeconds(tweenRot.duration + 0.5f);
			tweenRot.from = tweenRot.to;
			tweenRot.to = new Vector3(_child.transform.localEulerAngles.x, _child.transform.localEulerAngles.y, 90);
			tweenRot.ResetToBeginning();
			tweenRot.PlayForward();
			yield return new WaitForSeconds(tweenRot.duration + 0.5f);
			tweenRot.from = tweenRot.to;
			tweenRot.to = new Vector3(_child.transform.localEulerAngles.x, _child.transform.localEulerAngles.y, 0);
			tweenRot.ResetToBeginning();
			tweenRot.PlayForward();
			yield return new WaitForSeconds(tweenRot.duration + 0.5f);
		}

		foreach (Transform _child in this.answers_Parent)
		{
			_child.gameObject.SetActive(true);
			audioSource.PlayOneShot(this.audio_Pop);
			_child.GetChild(0).GetComponent<Animator>().Play("Enter1");
			yield return new WaitForSeconds(0.1f);
		}

		yield return new WaitForSeconds(1f);

		// The first tutorial step is shown only on the first tutorial pass, after all shapes are
		// visible.
		if (this.bool_Tutorial && this.tutorialIndex == 0) { GoToNextTutorialStep(); }

		this.bool_Submitting = false;
	}

	#endregion

	#region Question_Submit

	/// <summary>
	/// Judges the placed answers, plays the fold and feedback animations, then starts the scoring
	/// coroutine; both submit overrides start it, and bool_Tutorial decides which follow-up runs.
	/// </summary>
	public IEnumerator Anim_Submit()
	{
		foreach (GameObject _step in this.tutorialStepObjectList)
		{
			_step.SetActive(false);
		}


		// Starts as correct; any failing target clears it.
		this.bool_QuestionCorrect = true;

		this.submission = null;


		// A target counts as right when its last child, where the placed answer is expected as in
		// Reset, carries the target's own name.
		foreach (Transform _question in this.questions_Parent)
		{
			if (_question.GetChild(_question.childCount - 1).name != _question.name)
			{
				this.bool_QuestionCorrect = false;
			}
			else if (this.difficulty == "3" || this.difficulty == "5")
			{
				// In difficulty 3 and 5 a same-named answer can still fail: an inactive quadrant,
				// or an active sprite nested under a quadrant, clears the flag; the inner break
				// leaves only the sprite loop.
				foreach (Transform _quadrant in _question.GetChild(_question.childCount - 1).GetChild(0).GetChild(0))
				{
					if (_quadrant.childCount > 0)
					{
						foreach (Transform _sprite in _quadrant)
						{
							if (_sprite.gameObject.activeSelf)
							{
								this.bool_QuestionCorrect = false;
								break;
							}
						}
					}
					if (!_quadrant.gameObject.activeSelf) { this.bool_QuestionCorrect = false; break; }
				}
			}

			// Names are joined in target order, e.g. "Cube0, Cube1", and sent later as the answer
			// text.
			if (this.submission == null)
			{
				this.submission = _question.GetChild(_question.childCount - 1).name;
			}
			else
			{
				this.submission += ", " + _question.GetChild(_question.childCount - 1).name;
			}
		}

		yield return new WaitForSeconds(0.5f);


		foreach (Transform _question in this.questions_Parent)
		{
			this.audioSource.PlayOneShot(this.audio_Pop);
			_question.GetChild(_question.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Fold");
		}

		yield return new WaitForSeconds(1.7f);

		if (this.bool_QuestionCorrect)
		{
            this.icon_Animator.Play("CharIconCorrect");
            yield return new WaitForSeconds(2.2f);
        }
		else
		{

			// Repeats the checks only to unfold the failing answers; in difficulty 3 and 5 the
			// crash sound plays once per failing quadrant or sprite.
			foreach (Transform _question in this.questions_Parent)
			{
				if (_question.GetChild(_question.childCount - 1).name != _question.name)
				{
					this.audioSource.PlayOneShot(this.audio_Crash);
					_question.GetChild(_question.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
				}
				else if (this.difficulty == "3" || this.difficulty == "5")
				{
					foreach (Transform _quadrant in _question.GetChild(_question.childCount - 1).GetChild(0).GetChild(0))
					{
						if (_quadrant.childCount > 0)
						{
							foreach (Transform _sprite in _quadrant)
							{
								if (_sprite.gameObject.activeSelf)
								{
									this.audioSource.PlayOneShot(this.audio_Crash);
									_question.GetChild(_question.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
								}
							}
						}
						if (!_quadrant.gameObject.activeSelf)
						{
							this.audioSource.PlayOneShot(this.audio_Crash);
							_question.GetChild(_question.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
						}
					}
				}
			}
			yield return new WaitForSeconds(1f);

			this.q_Label.enabled = false;
			yield return new WaitForSeconds(0.25f);

			// Reveals the correct copies; the wait uses the first copy's tween duration, so at
			// least one copy must exist.
			foreach (Transform _bg in this.correctAns)
			{
				_bg.gameObject.SetActive(true);
				_bg.GetComponent<TweenScale>().PlayForward();
			}
			yield return new WaitForSeconds(this.correctAns.GetChild(0).GetComponent<TweenScale>().duration);

			this.icon_Animator.Play("CharIconWrong");
			yield return new WaitForSeconds(1.5f);
		}

		// The follow-up coroutine is started, not awaited, so it runs while the correct copies
		// shrink and hide below.
		if (bool_Tutorial) { StartCoroutine(Question_TutorialSubmit()); }
		else { StartCoroutine(Question_Submit()); }

		if (!this.bool_QuestionCorrect)
		{
			foreach (Transform _bg in this.correctAns)
			{
				_bg.GetComponent<TweenScale>().PlayReverse();
			}
			yield return new WaitForSeconds(this.correctAns.GetChild(0).GetComponent<TweenScale>().duration);

			foreach (Transform _bg in this.correctAns)
			{
				_bg.gameObject.SetActive(false);
			}
		}

		this.icon_Animator.Play("CharIconClose");

	}

	#endregion

	/// <summary>
	/// Builds the next question from the pool and starts its intro; called for every question,
	/// tutorial or not.
	/// </summary>
	private void Question_SetUp()
	{
		Debug.Log("Setting Up Question");
		Reset();

		if (questionData != null)
		{
			this.difficulty = GetCurrentQuestion().difficulty;

		}
		else
		{
			this.difficulty = "2";
		}

		// The tutorial always uses dummy names, even when JSON data exists, but keeps the
		// difficulty read above.
		if (this.bool_Tutorial || this.questionData == null)
		{
			GenerateDummyQuestions();
		}
		else
		{
			Debug.Log("Question Found");
			this.question = GetCurrentQuestion().question;
		}

		Debug.Log("Q : " + this.question + ", D: " + this.difficulty);
		// Splitting "Cube0,Cube1" gives two names, one target each.
		this.questionSplit = this.question.Split(',');
		foreach (string _cN in questionSplit)
		{
			for (int s = 0; s < this.sprites_Parent.childCount; s++)
			{
				// The sprites_Parent index found by name containment is also used as the pool
				// index.
				if (_cN.Contains(this.sprites_Parent.GetChild(s).name))
				{
					// Takes three successive clones from that pool parent: the correct answer
					// option, the target and the reveal copy.
					this.shapes_Pool.GetChild(s).GetChild(0).parent = this.answers_Parent;
					this.shapes_Pool.GetChild(s).GetChild(0).parent = this.questions_Parent;
					this.shapes_Pool.GetChild(s).GetChild(0).parent = this.correctAns;

					Transform _q = this.questions_Parent.GetChild(this.questions_Parent.childCount - 1);
					Transform _a = this.answers_Parent.GetChild(this.answers_Parent.childCount - 1);
					// Indexing by answers_Parent's count works because each name adds exactly one
					// clone to each of the three parents.
					Transform _c = this.correctAns.GetChild(this.answers_Parent.childCount - 1);

					_q.name = _a.name = _c.name = _cN;

					_q.localPosition = _a.localPosition = _c.localPosition = Vector2.zero;

					// Copies the exact-named template's sprite scale, colour, image and flip, one
					// nesting level deep, into the target and the reveal copy; answer looks are
					// copied further down.
					foreach (Transform _sprite_Parent in this.sprites_Parent.GetChild(s))
					{
						if (_sprite_Parent.name == _cN)
						{
							for (int i = 0; i < _sprite_Parent.childCount; i++)
							{
								Transform _qS = _q.GetChild(0).GetChild(0).GetChild(i);
								Transform _cS = _c.GetChild(0).GetChild(0).GetChild(i);

								_qS.localScale = _cS.localScale = _sprite_Parent.GetChild(i).localScale;
								_qS.GetComponent<UI2DSprite>().color = _cS.GetComponent<UI2DSprite>().color = _sprite_Parent.GetChild(i).GetComponent<UI2DSprite>().color;
								_qS.GetComponent<UI2DSprite>().sprite2D = _cS.GetComponent<UI2DSprite>().sprite2D = _sprite_Parent.GetChild(i).GetComponent<UI2DSprite>().sprite2D;
								_qS.GetComponent<UI2DSprite>().flip = _cS.GetComponent<UI2DSprite>().flip = _sprite_Parent.GetChild(i).GetComponent<UI2DSprite>().flip;

								if (_qS.childCount > 0)
								{
									for (int j = 0; j < _qS.childCount; j++)
									{
										Transform _cQ = _qS.GetChild(j);
										Transform _cC = _cS.GetChild(j);

										_cC.localScale = _cQ.localScale = _sprite_Parent.GetChild(i).GetChild(j).localScale;
										_cC.GetComponent<UI2DSprite>().color = _cQ.GetComponent<UI2DSprite>().color = _sprite_Parent.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().color;
										_cC.GetComponent<UI2DSprite>().sprite2D = _cQ.GetComponent<UI2DSprite>().sprite2D = _sprite_Parent.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().sprite2D;
										_cC.GetComponent<UI2DSprite>().flip = _cQ.GetComponent<UI2DSprite>().flip = _sprite_Parent.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().flip;
									}
								}
							}
						}
					}

					break;
				}
			}

		}

		// Difficulty "2" needs at least two names, otherwise GetChild(1) throws.
		if (this.difficulty == "2")
		{
			this.questions_Parent.GetChild(0).localPosition = new Vector2(-200, 200);
			this.questions_Parent.GetChild(1).localPosition = new Vector2(400, -400);
			this.correctAns.GetChild(0).localPosition = new Vector2(-550, 0);
			this.correctAns.GetChild(1).localPosition = new Vector2(550, 0);
			this.q_Label.text = GameSetting.GetLocalizedString("Pick the correct net for these buildings.");
		}
		else
		{
			this.questions_Parent.GetChild(0).localPosition = this.correctAns.GetChild(0).localPosition = Vector2.zero;
			this.q_Label.text = GameSetting.GetLocalizedString("Pick the correct net for the building.");
		}

		// Targets start faded and hidden; Anim_Start reveals them.
		foreach (Transform _q in this.questions_Parent)
		{
			_q.GetComponent<UIPanel>().alpha = 0.35f;
			_q.gameObject.SetActive(false);
		}
		foreach (Transform _c in this.correctAns)
		{
			_c.GetComponent<BoxCollider2D>().enabled = false;
			_c.localScale = Vector3.one;
			_c.gameObject.SetActive(false);
		}

		// Adds decoys until three answers exist; with difficulty "2" the two correct answers leave
		// room for one.
		while (this.answers_Parent.childCount < this.maxAnswerCount)
		{
			if (this.difficulty == "3" || this.difficulty == "5")
			{
				for (int i = 0; i < this.list_Shapes.Count; i++)
				{
					if (this.questionSplit[0].Contains(this.list_Shapes[i].name))
					{
						// In difficulty "5" decoys get a random suffix such as "Cube3"; in "3"
						// they share the target's name, so only the hidden quadrant below tells
						// them apart.
						if (this.difficulty == "5") { this.shapes_Pool.GetChild(i).GetChild(0).name = this.list_Shapes[i].name + UnityEngine.Random.Range(0, 5); }
						else { this.shapes_Pool.GetChild(i).GetChild(0).name = this.questionSplit[0]; }

						this.shapes_Pool.GetChild(i).GetChild(0).parent = this.answers_Parent;

						Transform _sprite_Parent = this.answers_Parent.GetChild(this.answers_Parent.childCount - 1).GetChild(0).GetChild(0);
						// Hides one random quadrant so this decoy fails the quadrant check in
						// Anim_Submit.
						_sprite_Parent.GetChild(UnityEngine.Random.Range(0, _sprite_Parent.childCount)).gameObject.SetActive(false);

						break;
					}
				}
			}
			else
			{
				// Integer Random.Range excludes its upper bound, so the suffix is 0 to 4; the look
				// copy below needs templates with those names.
				int _i = UnityEngine.Random.Range(0, this.list_Shapes.Count);
				this.shapes_Pool.GetChild(_i).GetChild(0).name = this.list_Shapes[_i].name + UnityEngine.Random.Range(0, 5);
				this.shapes_Pool.GetChild(_i).GetChild(0).parent = this.answers_Parent;
			}

		}

		// Answers whose name matches no template exactly keep the look their clone last had.
		foreach (Transform _a in this.answers_Parent)
		{
			_a.localPosition = Vector2.zero;
			for (int i = 0; i < this.sprites_Parent.childCount; i++)
			{
				if (_a.name.Contains(this.sprites_Parent.GetChild(i).name))
				{
					foreach (Transform _sprite_Parent in this.sprites_Parent.GetChild(i))
					{
						if (_sprite_Parent.name == _a.name)
						{
							for (int j = 0; j < _sprite_Parent.childCount; j++)
							{
								Transform _sprite = _a.GetChild(0).GetChild(0).GetChild(j);
								_sprite.localScale = _sprite_Parent.GetChild(j).localScale;
								_sprite.GetComponent<UI2DSprite>().color = _sprite_Parent.GetChild(j).GetComponent<UI2DSprite>().color;
								_sprite.GetComponent<UI2DSprite>().sprite2D = _sprite_Parent.GetChild(j).GetComponent<UI2DSprite>().sprite2D;
								_sprite.GetComponent<UI2DSprite>().flip = _sprite_Parent.GetChild(j).GetComponent<UI2DSprite>().flip;

								if (_sprite.childCount > 0)
								{
									for (int k = 0; k < _sprite.childCount; k++)
									{
										_sprite.GetChild(k).localScale = _sprite_Parent.GetChild(j).GetChild(k).localScale;
										_sprite.GetChild(k).GetComponent<UI2DSprite>().color = _sprite_Parent.GetChild(j).GetChild(k).GetComponent<UI2DSprite>().color;
										_sprite.GetChild(k).GetComponent<UI2DSprite>().sprite2D = _sprite_Parent.GetChild(j).GetChild(k).GetComponent<UI2DSprite>().sprite2D;
										_sprite.GetChild(k).GetComponent<UI2DSprite>().flip = _sprite_Parent.GetChild(j).GetChild(k).GetComponent<UI2DSprite>().flip;
									}
								}
							}
						}
					}
					break;
				}
			}
		}

		// Moves each of the first three answers to a random sibling slot to shuffle their order.
		for (int i = 0; i < this.maxAnswerCount; i++)
		{
			this.answers_Parent.GetChild(i).SetSiblingIndex(UnityEngine.Random.Range(0, this.answers_Parent.childCount));
		}
		// Lays answers out by sibling order at x = -310, 0 and 310, storing each position as
		// oldPos on its ShapeManager_P318; they stay hidden until Anim_Start.
		for (int i = 0; i < this.answers_Parent.childCount; i++)
		{
			this.answers_Parent.GetChild(i).localScale = new Vector3(this.answerScale, this.answerScale, this.answerScale);
			this.answers_Parent.GetChild(i).localPosition = this.answers_Parent.GetChild(i).GetComponent<ShapeManager_P318>().oldPos = new Vector2(-this.answerDist + (this.answerDist * i), 0);
			this.answers_Parent.GetChild(i).gameObject.SetActive(false);
			this.answers_Parent.GetChild(i).GetComponent<UIDragObject>().enabled = true;
		}

		StartCoroutine(Anim_Start());
	}

	/// <summary>
	/// Scores the judged answer, animates the score, records the answer and moves on to the next
	/// question or ends the game.
	/// </summary>
	private IEnumerator Question_Submit()
	{
		Debug.Log("Question Submit");

		JsonAnswer userAnswer = new JsonAnswer();
		if (this.bool_QuestionCorrect)
		{
			ShowCorrect();
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			IncreaseUserCorrectCount();

			userAnswer.correct = "1";

			ShowCorrect();
		}
		else
		{
			ShowWrong();
			GetSoundManager().PlaySoundEffect(losingSoundClip);

			userAnswer.correct = "0";

			ShowWrong();
		}

		yield return new WaitForSeconds(1);
		UpdateCurrentQuestionInProgressBar(this.bool_QuestionCorrect);

		yield return new WaitForSeconds(0.5f);

		int _userCorrectCount = GetUserCorrectCount();

		if (_userCorrectCount > 0)
		{
			// The score is the correct count followed by three zeros, e.g. 4 → "4000"; a count of
			// zero leaves the score unchanged.
			SetUserScore(_userCorrectCount.ToString() + "000");
		}

		GameObject _userScoreObject = GetUserScoreObject();
		// Pulses the score to 1.3 scale and back over 0.8 s.
		TweenScale.Begin(_userScoreObject, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));

		yield return new WaitForSeconds(0.4f);
		TweenScale.Begin(_userScoreObject, 0.4f, Vector3.one * 1);

		yield return new WaitForSeconds(0.5f);

		// An answer is recorded only when the question came from JSON data.
		if (questionData != null)
		{
			userAnswer.question_id = GetCurrentQuestion().id;
			userAnswer.answer = this.submission;
			AddUserAnswerIntoList(userAnswer);

			Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
		}

		// In accuracy mode a wrong answer resets the count and ends the game.
		if (!this.bool_QuestionCorrect && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
		{
			ResetUserCorrectCount();
			EndGame();
		}
		else
		{
			NextQuestion();
		}
	}

	/// <summary>
	/// Drives the tutorial after a submit. If tutorialIndex was 1: a right answer raises it to 2,
	/// shows step 2 and leaves tutorial mode; a wrong one shows step 1 and returns the index to 1
	/// for another try.
	/// </summary>
	private IEnumerator Question_TutorialSubmit()
	{
		Debug.Log("Question Tutorial Submit");

		// Clearing bool_Tutorial after the step is shown makes the next question a real one.
		if (this.bool_QuestionCorrect)
		{
			ShowCorrect();
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			yield return new WaitForSeconds(2.0f);
			this.tutorialIndex++;
			GoToNextTutorialStep();
			this.bool_Tutorial = false;
		}
		else
		{
			ShowWrong();
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			yield return new WaitForSeconds(2.0f);
			GoToNextTutorialStep();
			this.tutorialIndex--;
		}



		// Builds the next question, which goes through Question_SetUp.
		RunNextQuestionAnimation();
	}

	/// <summary>
	/// Hides all steps, then shows the step at tutorialIndex or starts the game once the index
	/// passes the last step. The index advances while the status is TUTORIAL and resets to 0
	/// otherwise, so each call moves one step forward.
	/// </summary>
	public void GoToNextTutorialStep()
	{
		foreach (GameObject _step in this.tutorialStepObjectList)
		{
			_step.SetActive(false);
		}
		if (this.tutorialIndex < this.tutorialStepObjectList.Count)
		{
			this.tutorialStepObjectList[this.tutorialIndex].SetActive(true);
		}
		else
		{
			StartGame();
		}

		if (this.tutorialIndex == 0) { foreach (Transform _q in this.questions_Parent) { _q.GetComponent<UIPanel>().depth = 10; } }
		else { foreach (Transform _q in this.questions_Parent) { _q.GetComponent<UIPanel>().depth = 8; } }

		if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			this.tutorialIndex++;
		}
		else
		{
			this.tutorialIndex = 0;
		}
	}

}
