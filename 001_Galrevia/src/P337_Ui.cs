/*
 * Runs one ice-block arithmetic puzzle. Each entry of iceRows shows the current expression as
 * tokens. The player presses a block, drags to widen the highlighter, and on release the span is
 * evaluated by TryEval and checked against the move answerMoves expects for this difficulty and
 * row. A correct move either shoots at once or first offers numeric choices, and the stage's shot
 * event then fills the next row with the collapsed expression. Two mistakes on a row end the game,
 * and a row reduced to one token wins; both outcomes are reported through onSelectedAnswer. Awake,
 * Initialize, then PrepareUI must run before play, and the handlers share currentRow, the cached
 * next row and the last highlighted blocks.
 */
using NM.Extensions;

public class P337_Ui : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private P337_StageAnimator stage;

    [UnityEngine.SerializeField]
    public P337_IceBlockRow[] iceRows;

    [UnityEngine.SerializeField]
    private P337_TreasureBlock treasureBlock;

    [UnityEngine.SerializeField]
    private P337_Highlighter highlighter;

    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip showQuestionAudio;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip showQuestionReadyAudio;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip crackAudio;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip solutionButtonClickAudio;

    [System.Serializable]
    public class P337_SelectAnswerEvent : UnityEngine.Events.UnityEvent<bool, System.Collections.Generic.List<string>, System.Collections.Generic.List<string>, P337_QuestionAnswer> {}

    [UnityEngine.SerializeField]
    private P337_Ui.P337_SelectAnswerEvent _onSelectedAnswer = new P337_Ui.P337_SelectAnswerEvent();
    public P337_Ui.P337_SelectAnswerEvent onSelectedAnswer {
        get {
            return this._onSelectedAnswer;
        }
        set {
            this._onSelectedAnswer = value;
        }
    }
    
    /// <summary>
    /// Difficulty minus one, used as the first index into answerMoves; -1 until PrepareUI runs.
    /// </summary>
    private int currentDifficultyZeroBased = -1;
    private int currentBlockId = -1;
    /// <summary>
    /// True for difficulty 4 and above; a correct move then shoots at once instead of showing
    /// solution choices.
    /// </summary>
    private bool disableSolutionChoice;
    /// <summary>
    /// Starts at -1 so the first EnterNextRound call moves it to row 0; also the second index into
    /// answerMoves.
    /// </summary>
    public int currentRow = -1;
    /// <summary>
    /// Mistakes left on the current row; reset to 2 on every new row, and reaching 0 in DealDamage
    /// ends the game.
    /// </summary>
    private int rowHealth = 2;
    private System.Collections.Generic.List<string> currentRowBlocks;
    private bool currentRowHasParentheses = false;
    /// <summary>
    /// Horizontal drag accumulated since the press, in the same units as the 76-per-block width
    /// used by OnDragBlock.
    /// </summary>
    private float cumulativeHighlighterDrag = 2;
    /// <summary>
    /// Eval types of each accepted move in order, sent out with onSelectedAnswer at the end of the
    /// question.
    /// </summary>
    private System.Collections.Generic.List<string> currentQuestionStepsTaken;

    #region - - - - - COMBAT DATA - - - - -
    /// <summary>
    /// Static, so the flags are shared by every instance; iceBlockInteractable is cleared during
    /// row transitions and while solution choices are shown.
    /// </summary>
    public static bool interactable = true;
    public static bool iceBlockInteractable = true;
    
    /// <summary>
    /// Filled only when solution choices are shown, so OnPressSolutionAnswer can check the pick,
    /// record the step and aim damage at the selection's first block.
    /// </summary>
    private int cachedZapIndex = -1;
    /// <summary>
    /// Tokens for the next row, built on a correct move and consumed by OnShotFired once the stage
    /// fires.
    /// </summary>
    private System.Collections.Generic.List<string> cachedNextQuestionBlocks;
    private GameManager_P337_AL.ResponseQuestion_P337 cachedQuestion;
    private string cachedCorrectCurrentSelectionAnswer;
    private string cachedCorrectOperatorEvalType = string.Empty;

    /// <summary>
    /// The same list object that TryEval receives and may extend with brackets or trim, so later
    /// handlers see the span after that adjustment.
    /// </summary>
    private System.Collections.Generic.List<P337_IceBlock> lastHighlightedBlocks;

    /// <summary>
    /// Expected eval type for each row, by difficulty then row. "x" is a multiplication, "any"
    /// another operator, a "()" prefix means the pair sits inside or next to brackets, and "()xi"
    /// is a number written against a bracket. Each list needs at least as many entries as rows the
    /// question can reach.
    /// </summary>
    private static System.Collections.Generic.List<System.Collections.Generic.List<string>> answerMoves = new System.Collections.Generic.List<System.Collections.Generic.List<string>>() {
        // EASY
        new System.Collections.Generic.List<string>() {
            /*3 tiles*/     "x",
            /*3 tiles*/     "any",
            /*3 tiles*/     "any"
        },
        // MEDIUM
        new System.Collections.Generic.List<string>() {
            /*3 tiles*/     "()x",
            /*4 tiles*/     "()xi",
            /*3 tiles*/     "any",
            /*3 tiles*/     "any"
        },
        // ADVANCE
        new System.Collections.Generic.List<string>() {
            /*3 tiles*/     "()any",
            /*4 tiles*/     "()xi",
            /*3 tiles*/     "x",
            /*3 tiles*/     "any"
        },
        // EXPERT
        new System.Collections.Generic.List<string>() {
            /*3 tiles*/     "()x",
            /*3 tiles*/     "()any",
            /*3 tiles*/     "any"
        },
        // MASTER
        new System.Collections.Generic.List<string>() {
            /*3 tiles*/     "()any",
            /*3 tiles*/     "()any",
            /*3 tiles*/     "x"
        }
    };

    /// <summary>
    /// Outcome of evaluating a highlighted span. leftValue and rightValue are the two operands, and
    /// the flags record whether the span sat in brackets and whether those brackets merge into the
    /// result.
    /// </summary>
    private class P337_EvalResult {
        public bool incompleteParentheses;
        public string result;
        /// <summary>
        /// Same list reference the caller passed, so brackets TryEval adds or removes after
        /// construction show up here too.
        /// </summary>
        public System.Collections.Generic.List<P337_IceBlock> relevantBlocks;
        public string evalType = string.Empty;
        // these are used for solution choices
        public int leftValue;
        public int rightValue;

        public bool isInBracket;
        public bool shouldCollapseBracket;

        public P337_EvalResult(string result, bool incompleteParentheses, System.Collections.Generic.List<P337_IceBlock> blocks, int leftNumber, int rightNumber, bool isInBracket = false, bool shouldCollapseBracket = false) {
            this.result = result;
            this.incompleteParentheses = incompleteParentheses;
            this.isInBracket = isInBracket;
            this.shouldCollapseBracket = shouldCollapseBracket;
            this.leftValue = leftNumber;
            this.rightValue = rightNumber;
            this.relevantBlocks = blocks;
        }
    }
    #endregion


    /// <summary>
    /// Subscribes to the stage once; these four callbacks are the only entry points for intro end,
    /// a shot landing, game over and a solved question.
    /// </summary>
    private void Awake() {
        this.stage.onIntroEnd.AddListener(new UnityEngine.Events.UnityAction(this.OnIntroEnd));
        this.stage.onShotFired.AddListener(new UnityEngine.Events.UnityAction(this.OnShotFired));
        this.stage.onGameOver.AddListener(new UnityEngine.Events.UnityAction(this.OnGameOver));
        this.stage.onCorrectOver.AddListener(new UnityEngine.Events.UnityAction(this.OnCorrect));
    }

    /// <summary>
    /// Must run before play so every block in every row reports press, release and drag to this
    /// class.
    /// </summary>
    public void Initialize() {
        for (int i = 0; i < this.iceRows.Length; i++) {
            this.iceRows[i].Initialize();
            this.iceRows[i].SetAllBlocksOnPressListener(OnPressBlock);
            this.iceRows[i].SetAllBlocksOnReleaseListener(OnReleaseBlock);
            this.iceRows[i].SetAllBlocksOnDragListener(OnDragBlock);
        }
    }

    /// <summary>
    /// Handles a pick from the solution choices shown by EvaluateAndProgress. Whether right or
    /// wrong, the highlighter is hidden and blocks are made interactive again.
    /// </summary>
    public void OnPressSolutionAnswer(string s) {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect(this.solutionButtonClickAudio, 1);
        this.HideHighlighter();
        iceBlockInteractable = true;

        // Compared as strings; cachedCorrectCurrentSelectionAnswer comes from ProcessResult, so
        // the button text must match its formatting.
        if (s == this.cachedCorrectCurrentSelectionAnswer) {
            var blocksAffected = this.iceRows[this.currentRow].GetBlocksWithData();
            // Drops every selected block except the first. The first is kept and gets the computed
            // value, so the survivors, read left to right, form the next row.
            blocksAffected.RemoveAll(x => x.highlightIndex != this.lastHighlightedBlocks[0].highlightIndex && this.lastHighlightedBlocks.Contains(x));
            this.lastHighlightedBlocks[0].MutateCachedForNextRound(this.cachedCorrectCurrentSelectionAnswer);

            this.cachedNextQuestionBlocks = new System.Collections.Generic.List<string>();
            foreach (var block in blocksAffected) {
                this.cachedNextQuestionBlocks.Add(block.getCharacter);
            }
            this.stage.PlayShoot();

            this.currentQuestionStepsTaken.Add(cachedCorrectOperatorEvalType);
        }
        else {
            this.DealDamage(this.cachedZapIndex);
        }
    }

    /// <summary>
    /// Resets per-question state and starts the stage intro; play begins only when the intro-end
    /// event calls OnIntroEnd.
    /// </summary>
    public System.Collections.IEnumerator PrepareUI(GameManager_P337_AL.ResponseQuestion_P337 question) {
        this.cachedQuestion = question;
        this.currentQuestionStepsTaken = new System.Collections.Generic.List<string>();
        // qDifficulty must parse as an integer, for example "2" gives index 1 and keeps solution
        // choices on, while "4" turns them off.
        this.disableSolutionChoice = int.Parse(question.qDifficulty) > 3;
        this.currentDifficultyZeroBased = int.Parse(question.qDifficulty) - 1;
        this.rowHealth = 2;
        this.currentRow = -1;
        this.treasureBlock.RandomizeTreasure();
        for (int i = 0; i < this.iceRows.Length; i++) {
            this.iceRows[i].ResetRow();
        }

        this.stage.PlayIntro();
        yield return null;
    }

    private void OnIntroEnd() {
        this.StartCoroutine(this.StartRound());
    }

    /// <summary>
    /// Builds the next row from the cached tokens, with the previous row's explosion starting at
    /// the first highlighted block.
    /// </summary>
    private void OnShotFired() {
        this.StartCoroutine(this.EnterNextRound(this.cachedNextQuestionBlocks, this.lastHighlightedBlocks[0].index));
    }

    /// <summary>
    /// Fills a worked answer for the move expected on the failed row; tileCount and correctAnswer
    /// are written through the out arguments.
    /// </summary>
    private void OnGameOver() {
        var answer = new P337_QuestionAnswer();
        answer.startIndex = GetStartIndexOfCorrectMove(out answer.tileCount, out answer.correctAnswer);
        this.onSelectedAnswer.Invoke(false, this.currentQuestionStepsTaken, this.currentRowBlocks, answer);
    }

    private void OnCorrect() {
        this.onSelectedAnswer.Invoke(true, this.currentQuestionStepsTaken, this.currentRowBlocks, null);
    }

    private System.Collections.IEnumerator StartRound() {
        yield return this.EnterNextRound(this.cachedQuestion.initialBlocks);
    }

    public System.Collections.IEnumerator ShowResult(bool isCorrect) {
        yield return null;
    }

    /// <summary>
    /// Evaluates a highlighted span of 3 to 5 blocks. It returns false for 2 or more than 5 blocks,
    /// or for any shape it does not recognise. It may add the neighbouring brackets to the list, or
    /// strip the span's own brackets from it. Blocks left in the list are merged into the first, so
    /// the list's final contents decide whether brackets vanish in the next row.
    /// </summary>
    private bool TryEval(System.Collections.Generic.List<P337_IceBlock> blocks, out P337_EvalResult result) {
        var count = blocks.Count;
        // A single block never reaches here, because OnReleaseBlock needs at least two
        // highlighted.
        if (count == 2 || count > 5) {
            result = null;
            return false;
        }

        if (count == 3) {
            // Shape "a op b", for example 3 + 4 gives "7" and eval type "any".
            if (this.IsCharacterAnOperator(blocks[1].getCharacter)) {
                if (int.TryParse(blocks[0].getCharacter, out int leftNumber) && int.TryParse(blocks[2].getCharacter, out int rightNumber)) {
                    var shouldEvalBrackets = false;
                    bool isInBrackets = false;

                    P337_IceBlock leftBracket = null;
                    P337_IceBlock rightBracket = null;
                    bool hasLeftBracket = false;
                    bool hasRightBracket = false;
                    // Looks one block beyond each end of the span to learn whether the pair is
                    // wrapped in brackets.
                    bool isLeftMostBlock = TryGetLeftIceBlock(blocks[0], out leftBracket);
                    bool isRightMostBlock = TryGetRightIceBlock(blocks[2], out rightBracket);
                    if (isLeftMostBlock) {
                        hasLeftBracket = leftBracket.getCharacter.Equals("(");
                    }
                    if (isRightMostBlock) {
                        hasRightBracket = rightBracket.getCharacter.Equals(")");
                    }

                    if (hasLeftBracket && hasRightBracket) {
                        isInBrackets = true;
                        P337_IceBlock leftLeftBracket;
                        bool hasLeftLeftBracket = TryGetLeftIceBlock(leftBracket, out leftLeftBracket);
                        // For "( 3 + 4 )" with "2" before the "(", the block left of the bracket
                        // is not an operator, so the brackets stay and later read as a
                        // multiplication with 2. With nothing there or an operator there, the
                        // brackets collapse.
                        bool isMoreThanTwoBracketDeep = hasLeftLeftBracket && !this.IsCharacterAnOperator(leftLeftBracket.getCharacter);
                        if (isMoreThanTwoBracketDeep) {
                            shouldEvalBrackets = false;
                        }
                        else {
                            shouldEvalBrackets = true;
                        }
                    }
                    // A bracket on only one side still marks the pair as in brackets for the eval
                    // type, but nothing collapses.
                    if (hasLeftBracket && !hasRightBracket) {
                        isInBrackets = true;
                    }
                    if (!hasLeftBracket && hasRightBracket) {
                        isInBrackets = true;
                    }

                    result = new P337_EvalResult(this.ProcessResult(blocks[0], blocks[1].getCharacter, blocks[2]), false, blocks, leftNumber, rightNumber, isInBrackets, shouldEvalBrackets);
                    // Any operator other than "x" is graded as "any", so +, - and / are
                    // interchangeable in answerMoves.
                    var op = blocks[1].getCharacter != "x" ? "any" : "x";
                    result.evalType = isInBrackets ? $"(){op}" : op;
                    if (shouldEvalBrackets) {
                        // Adding both brackets to the list makes them disappear with the operator
                        // and right operand when the next row is built.
                        blocks.Add(rightBracket);
                        blocks.Insert(0, leftBracket);
                    }
                    return true;
                }
                else {
                    result = null;
                    return false;
                }
            }
            else if (blocks[1].getCharacter.Equals("(")) {
                // Shape "a ( b" counts as implied multiplication only when the block after b is
                // ")". For example 2 ( 5 ) gives "10" and the ")" joins the span.
                if (int.TryParse(blocks[0].getCharacter, out int leftNumber) && int.TryParse(blocks[2].getCharacter, out int rightNumber)) {
                    // No bounds check here: a b at the row's end would ask the row for the block
                    // past it.
                    var rightBracket = this.GetRightIceBlock(blocks[2]);
                    if (rightBracket.getCharacter.Equals(")")) {
                        blocks.Add(rightBracket);
                        result = new P337_EvalResult(this.ProcessResult(blocks[0], "x", blocks[2]), true, blocks, leftNumber, rightNumber);
                        result.evalType = "()xi";
                        return true;
                    }
                    else {
                        result = null;
                        return false;
                    }
                }
                else {
                    result = null;
                    return false;
                }
            }
            else if (blocks[1].getCharacter.Equals(")")) {
                if (int.TryParse(blocks[0].getCharacter, out int leftNumber) && int.TryParse(blocks[2].getCharacter, out int rightNumber)) {
                    // Mirror shape "a ) b", valid only when the block before a is "(". That "(" is
                    // inserted at the front, and the product uses the shifted blocks[0] and
                    // blocks[2].
                    var leftBracket = this.GetLeftIceBlock(blocks[0]);
                    if (leftBracket.getCharacter.Equals("(")) {
                        blocks.Insert(0, leftBracket);
                        result = new P337_EvalResult(this.ProcessResult(blocks[0], "x", blocks[2]), true, blocks, leftNumber, rightNumber);
                        result.evalType = "()xi";
                        return true;
                    }
                    else {
                        result = null;
                        return false;
                    }
                }
                else {
                    result = null;
                    return false;
                }
            }
            else {
                UnityEngine.Debug.LogError($"Block Length: 3, cannot find solution for {blocks[0].getCharacter}{blocks[1].getCharacter}{blocks[2].getCharacter}");
                result = null;
                return false;
            }
        }
        else if (count == 4) {
            // "a ( b )" is read as a times b, for example 2 ( 5 ) gives "10", and all four blocks
            // are merged.
            if (blocks[1].getCharacter.Equals("(") && blocks[3].getCharacter.Equals(")")) {
                result = new P337_EvalResult(this.ProcessResult(blocks[0], "x", blocks[2]), false, blocks, int.Parse(blocks[0].getCharacter), int.Parse(blocks[2].getCharacter));
                result.evalType = "()xi";
                return true;
            }
            else if (blocks[0].getCharacter.Equals("(") && blocks[2].getCharacter.Equals(")")) {
                // "( a ) b", for example ( 2 ) 5, is also implied multiplication; all four blocks
                // merge into the "(".
                result = new P337_EvalResult(this.ProcessResult(blocks[1], "x", blocks[3]), false, blocks, int.Parse(blocks[1].getCharacter), int.Parse(blocks[3].getCharacter));
                result.evalType = "()xi";
                return true;
            }
            else if (blocks[0].getCharacter.Equals("(") && this.IsCharacterAnOperator(blocks[2].getCharacter)) {
                // Shape "( a op b": the span includes the opening bracket and the block after b
                // decides whether the group closes here.
                var rightBracket = this.GetRightIceBlock(blocks[3]);
                if (rightBracket.getCharacter.Equals(")")) {
                    P337_IceBlock leftLeftBracket;
                    bool shouldCollapseBracket = true;
                    // With no block left of the "(", the bracket collapses. Otherwise it collapses
                    // only when that block is an operator, as in 1 + ( 3 x 4 ).
                    if (TryGetLeftIceBlock(blocks[0], out leftLeftBracket)) {
                        shouldCollapseBracket = this.IsCharacterAnOperator(leftLeftBracket.getCharacter);
                    }
                    result = new P337_EvalResult(this.ProcessResult(blocks[1], blocks[2].getCharacter, blocks[3]), true, blocks, int.Parse(blocks[1].getCharacter), int.Parse(blocks[3].getCharacter), true, shouldCollapseBracket);
                    var op = blocks[2].getCharacter != "x" ? "any" : "x";
                    result.evalType = $"(){op}";
                    if (shouldCollapseBracket) {
                        blocks.Add(rightBracket);
                    }
                    else {
                        // Removing the "(" from the list keeps it on screen; "a" then becomes
                        // blocks[0] and takes the result, for example 2 ( 3 + 4 ) becomes 2 ( 7 ).
                        blocks.RemoveAt(0);
                    }
                    return true;
                }
                else {
                    // No ")" follows, so the group holds more terms. The "(" is taken off the list
                    // so it survives, and only the operand pair is merged.
                    result = new P337_EvalResult(this.ProcessResult(blocks[1], blocks[2].getCharacter, blocks[3]), true, blocks, int.Parse(blocks[1].getCharacter), int.Parse(blocks[3].getCharacter), true);
                    var op = blocks[2].getCharacter != "x" ? "any" : "x";
                    result.evalType = $"(){op}";
                    blocks.RemoveAt(0);
                    return true;
                }
            }
            else if (this.IsCharacterAnOperator(blocks[1].getCharacter) && blocks[3].getCharacter.Equals(")")) {
                // Shape "a op b )", the mirror of the case above, with the block before a checked
                // for "(".
                var leftBracket = this.GetLeftIceBlock(blocks[0]);
                bool shouldCollapseBracket = false;
                if (leftBracket.getCharacter.Equals("(")) {
                    shouldCollapseBracket = true;
                    P337_IceBlock leftLeftBracket;
                    if (TryGetLeftIceBlock(leftBracket, out leftLeftBracket)) {
                        shouldCollapseBracket = this.IsCharacterAnOperator(leftLeftBracket.getCharacter);
                    }

                    result = new P337_EvalResult(this.ProcessResult(blocks[0], blocks[1].getCharacter, blocks[2]), true, blocks, int.Parse(blocks[0].getCharacter), int.Parse(blocks[2].getCharacter), true, shouldCollapseBracket);
                    var op = blocks[1].getCharacter != "x" ? "any" : "x";
                    result.evalType = $"(){op}";
                    if (shouldCollapseBracket) {
                        blocks.Insert(0, leftBracket);
                    }
                    else {
                        // Not collapsing: the ")" leaves the list so it stays visible, and a, op
                        // and b merge into a.
                        blocks.RemoveAt(3);
                    }
                    return true;
                }
                else {
                    result = new P337_EvalResult(this.ProcessResult(blocks[0], blocks[1].getCharacter, blocks[2]), true, blocks, int.Parse(blocks[0].getCharacter), int.Parse(blocks[2].getCharacter), true);
                    var op = blocks[1].getCharacter != "x" ? "any" : "x";
                    result.evalType = $"(){op}";
                    blocks.RemoveAt(3);
                    return true;
                }
            }
            else {
                UnityEngine.Debug.LogError($"Block Length: 4, cannot find solution for {blocks[0].getCharacter}{blocks[1].getCharacter}{blocks[2].getCharacter}{blocks[3].getCharacter}");
                result = null;
                return false;
            }
        }
        else if (count == 5) {
            // Shape "( a op b )", for example ( 3 + 4 ) gives "7" and eval type "()any". The list
            // is trimmed only when the brackets must stay.
            if (blocks[0].getCharacter.Equals("(") && blocks[4].getCharacter.Equals(")")) {
                var shouldCollapseBracket = true;
                P337_IceBlock leftBracket;
                if (TryGetLeftIceBlock(blocks[0], out leftBracket)) {
                    shouldCollapseBracket = this.IsCharacterAnOperator(leftBracket.getCharacter);
                }
                result = new P337_EvalResult(this.ProcessResult(blocks[1], blocks[2].getCharacter, blocks[3]), false, blocks, int.Parse(blocks[1].getCharacter), int.Parse(blocks[3].getCharacter), true, shouldCollapseBracket);
                var op = blocks[2].getCharacter != "x" ? "any" : "x";
                result.evalType = $"(){op}";

                if (!shouldCollapseBracket) {
                    // Index 4 is removed before index 0, so the first removal does not shift the
                    // second.
                    blocks.RemoveAt(4);
                    blocks.RemoveAt(0);
                }
                return true;
            }
            else {
                UnityEngine.Debug.LogError($"Block Length: 5, cannot find solution for {blocks[0].getCharacter}{blocks[1].getCharacter}{blocks[2].getCharacter}{blocks[3].getCharacter}{blocks[4].getCharacter}");
                result = null;
                return false;
            }
        }
        else {
            // Spans of 0 or 1 block, or of other unhandled lengths, end here with the tokens
            // joined into the log message.
            string message = string.Empty;
            foreach (var block in blocks) {
                message += block.getCharacter;
            }
            UnityEngine.Debug.LogError($"Block Length: {blocks.Count}, cannot find solution for {message}");
            result = null;
            return false;
        }
    }

    /// <summary>
    /// Integer arithmetic on the blocks' characters; "x" is multiplication and "/" truncates, so 7
    /// / 2 gives "3". An unknown operator gives an empty string.
    /// </summary>
    private string ProcessResult(P337_IceBlock left, string @operator, P337_IceBlock right) {
        switch (@operator) {
            case "+":
                int a = int.Parse(left.getCharacter);
                int b = int.Parse(right.getCharacter);
                return (a + b).ToString();
            case "-":
                int c = int.Parse(left.getCharacter);
                int d = int.Parse(right.getCharacter);
                return (c - d).ToString();
            case "x":
                int e = int.Parse(left.getCharacter);
                int f = int.Parse(right.getCharacter);
                return (e * f).ToString();
            case "/":
                int g = int.Parse(left.getCharacter);
                int h = int.Parse(right.getCharacter);
                return (g / h).ToString();
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// String version of the same arithmetic, used to build the worked answer from the row's token
    /// list.
    /// </summary>
    private string ProcessResult(string left, string @operator, string right) {
        switch (@operator) {
            case "+":
                int a = int.Parse(left);
                int b = int.Parse(right);
                return (a + b).ToString();
            case "-":
                int c = int.Parse(left);
                int d = int.Parse(right);
                return (c - d).ToString();
            case "x":
                int e = int.Parse(left);
                int f = int.Parse(right);
                return (e * f).ToString();
            case "/":
                int g = int.Parse(left);
                int h = int.Parse(right);
                return (g / h).ToString();
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Moves to the next row and shows the given tokens. Interaction is off until the row is ready.
    /// The previous row explodes from initialExplosionIndex and the reveal waits 1.5 s; the first
    /// row skips this.
    /// </summary>
    private System.Collections.IEnumerator EnterNextRound(System.Collections.Generic.List<string> question, int initialExplosionIndex = 0) {
        iceBlockInteractable = false;
        this.currentRow++;
        this.rowHealth = 2;

        this.currentRowBlocks = question;
        // Rows with a "(" skip the left-to-right check in OnReleaseBlock.
        this.currentRowHasParentheses = this.currentRowBlocks.Contains("(");
        this.iceRows[this.currentRow].SetBlockData(this.currentRowBlocks);
        if (this.currentRow > 0) {
            this.iceRows[this.currentRow - 1].PlayExplosion(initialExplosionIndex, 0);
            yield return new UnityEngine.WaitForSeconds(1.5f);
        }
        this.iceRows[this.currentRow].RevealLabels();

        SoundManager_ZapZapMath.Instance.PlaySoundEffect(this.showQuestionAudio, 1);
        yield return new UnityEngine.WaitForSeconds(0.333f);

        // One token left means the expression is fully reduced, so the question is won instead of
        // waiting for input.
        if (question.Count == 1) {
            yield return this.PlayEndGameExplosion();
        }
        else {
            iceBlockInteractable = true;
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(this.showQuestionReadyAudio, 1);
        }
    }

    /// <summary>
    /// Explodes the current row fully and every later row, then waits 0.75 s before the stage plays
    /// its correct sequence, which comes back as OnCorrect.
    /// </summary>
    private System.Collections.IEnumerator PlayEndGameExplosion() {
        this.iceRows[this.currentRow].PlayExplosion(-1, 0);

        // j walks the rows below and i counts them from 1, so with currentRow 2 of 5 rows, row 3
        // explodes after 0.1 s and row 4 after 0.2 s.
        for (int j = this.currentRow + 1, i = 1; j < this.iceRows.Length; j++, i++) {
            var row = this.iceRows[j];
            float delay = i * 0.1f;
            row.PlayExplosion(-1, delay);
        }

        yield return new UnityEngine.WaitForSeconds(0.75f);
        this.stage.PlayCorrectOver();
    }

    /// <summary>
    /// Same staggered explosion as on a win, but the current row's explosion starts at the failed
    /// selection. The stage's game-over event then reaches OnGameOver.
    /// </summary>
    private void PlayGameOverExplosions(int startIndex) {
        this.iceRows[this.currentRow].PlayExplosion(startIndex, 0);

        for (int j = this.currentRow + 1, i = 1; j < this.iceRows.Length; j++, i++) {
            var row = this.iceRows[j];
            float delay = i * 0.1f;
            row.PlayExplosion(-1, delay);
        }

        this.stage.PlayGameOver();
    }

    /// <summary>
    /// Starts a selection at the pressed block. The drag total is seeded with the block's offset so
    /// OnDragBlock measures from where the press began.
    /// </summary>
    private void OnPressBlock(P337_IceBlock block) {
        this.highlighter.gameObject.SetActive(true);
        this.highlighter.transform.position = block.transform.position;
        this.highlighter.width = 2;
        this.currentBlockId = block.highlightIndex;
        this.cumulativeHighlighterDrag = block.offsetFromCenter;
    }

    /// <summary>
    /// Ends a selection. Fewer than two highlighted blocks is treated as a cancel and costs no
    /// health.
    /// </summary>
    private void OnReleaseBlock(P337_IceBlock block) {
        var highlighted = this.highlighter.GetHighlighted();
        this.lastHighlightedBlocks = highlighted;
        if (highlighted.Count > 1) {
            // In a row with no brackets and no "x", moves must go left to right, so only a
            // selection starting at highlightIndex 0 is evaluated. Any other start costs health.
            if (!this.currentRowHasParentheses) {
                if (this.currentRowBlocks.Contains("x")) {
                    this.EvaluateAndProgress(highlighted);
                }
                else {
                    if (highlighted[0].highlightIndex == 0) {
                        UnityEngine.Debug.Log($"correct selection! no parentheses, should be left to right!");
                        this.EvaluateAndProgress(highlighted);
                    }
                    else {
                        UnityEngine.Debug.Log($"wrong! no parentheses, should be left to right!");
                        this.HideHighlighter();
                        this.DealDamage(highlighted[0].index);
                    }
                }
            }
            else {
                this.EvaluateAndProgress(highlighted);
            }
        }
        else { this.HideHighlighter(); }
    }

    /// <summary>
    /// Grades a selection. An unparseable span or an eval type different from answerMoves for this
    /// row costs health. A match either commits the move now (no solution choice) or shows choices
    /// and defers to OnPressSolutionAnswer.
    /// </summary>
    private void EvaluateAndProgress(System.Collections.Generic.List<P337_IceBlock> blocks) {
        if (this.TryEval(blocks, out P337_EvalResult result)) {
            if (this.disableSolutionChoice) {
                // Only the move type is graded here; the computed value is not compared with
                // anything.
                if (result.evalType == answerMoves[currentDifficultyZeroBased][this.currentRow]) {
                    var blocksAffected = this.iceRows[this.currentRow].GetBlocksWithData();
                    // Keeps the first selected block and removes the other selected ones, then
                    // gives the first block the result, so the next row reads, for example, 2 + 3
                    // x 4 as 2 + 12.
                    blocksAffected.RemoveAll(x => x.highlightIndex != blocks[0].highlightIndex && blocks.Contains(x));
                    blocks[0].MutateCachedForNextRound(result.result);

                    this.cachedNextQuestionBlocks = new System.Collections.Generic.List<string>();
                    foreach (var block in blocksAffected) {
                        this.cachedNextQuestionBlocks.Add(block.getCharacter);
                    }
                    UnityEngine.Debug.Log($"correct! diff: {currentDifficultyZeroBased + 1}, row: {currentRow + 1}, resultEvalType: {result.evalType}, moveEvalType: {answerMoves[currentDifficultyZeroBased][currentRow]}");
                    this.stage.PlayShoot();

                    this.currentQuestionStepsTaken.Add(result.evalType);
                }
                else {
                    UnityEngine.Debug.Log($"wrong! diff: {currentDifficultyZeroBased + 1}, row: {currentRow + 1}, resultEvalType: {result.evalType}, moveEvalType: {answerMoves[currentDifficultyZeroBased][currentRow]}");
                    this.DealDamage(blocks[0].index);
                }
                this.HideHighlighter();
            }
            else if (result.evalType == answerMoves[currentDifficultyZeroBased][this.currentRow]) {
                // Cached because the move is committed only after the player picks the matching
                // choice.
                this.cachedZapIndex = blocks[0].index;
                this.cachedCorrectCurrentSelectionAnswer = result.result;
                this.cachedCorrectOperatorEvalType = result.evalType;

                // Four choices from the operands: sum, difference, product and a distractor. The
                // difference is signed when it equals the result, else positive. For 3 + 4 the
                // choices are 7, 1, 12 and 2 (3 x 2 = 6 > 4, so 6 - 4).
                var solutionChoices = new System.Collections.Generic.List<int>() {
                        result.leftValue + result.rightValue,
                        result.result == (result.leftValue - result.rightValue).ToString() ? result.leftValue - result.rightValue : (result.leftValue < result.rightValue ? (result.rightValue - result.leftValue) : (result.leftValue - result.rightValue)),
                        result.leftValue * result.rightValue,
                        result.leftValue * 2 > result.rightValue ? result.leftValue * 2 - result.rightValue : result.leftValue * 3 - result.rightValue
                    };
                solutionChoices.Shuffle();
                this.highlighter.ShowSolutionChoice(solutionChoices);
                // Blocks stay locked until a choice is picked; OnPressSolutionAnswer turns them
                // back on.
                iceBlockInteractable = false;
                UnityEngine.Debug.Log($"correct! diff: {currentDifficultyZeroBased + 1}, row: {currentRow + 1}, resultEvalType: {result.evalType}, moveEvalType: {answerMoves[currentDifficultyZeroBased][currentRow]}");
            }
            else {
                UnityEngine.Debug.Log($"wrong! diff: {currentDifficultyZeroBased + 1}, row: {currentRow + 1}, resultEvalType: {result.evalType}, moveEvalType: {answerMoves[currentDifficultyZeroBased][currentRow]}");
                this.HideHighlighter();
                this.DealDamage(blocks[0].index);
            }
        }
        else {
            this.HideHighlighter();
            this.DealDamage(blocks[0].index);
        }
    }

    /// <summary>
    /// Spends one of the row's two lives. The first mistake cracks the row, the second starts the
    /// game-over explosions from startIndex.
    /// </summary>
    private void DealDamage(int startIndex) {
        this.rowHealth--;
        if (this.rowHealth <= 0) {
            this.PlayGameOverExplosions(startIndex);
        }
        else {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(this.crackAudio, 1);
            this.iceRows[this.currentRow].CrackRow();
        }
    }
    /// <summary>
    /// Resets the highlighter to the state OnPressBlock expects, including the drag total of 2.
    /// </summary>
    private void HideHighlighter() {
        this.highlighter.HideSolutionChoice();
        this.highlighter.gameObject.SetActive(false);
        this.highlighter.width = 0;
        this.cumulativeHighlighterDrag = 2;
    }

    /// <summary>
    /// Converts accumulated drag into highlighter width in whole blocks of 76 units. With 5 tokens,
    /// a press on block 1 and a total of 160, 160 / 76 = 2 blocks, so the width is 152. It is
    /// capped at 3, the blocks to the right.
    /// </summary>
    private void OnDragBlock(UnityEngine.Vector2 drag) {
        this.cumulativeHighlighterDrag += drag.x;
        int numIndicesToMove = UnityEngine.Mathf.Clamp((int)(cumulativeHighlighterDrag / 76f), 0, this.currentRowBlocks.Count - 1 - this.currentBlockId);
        this.highlighter.width = numIndicesToMove * 76;
    }

    /// <summary>
    /// Describes the move answerMoves expected on the current row for the game-over report: the
    /// index of its first token, how many tiles it spans, and a text such as "3 x 4 = 12".
    /// </summary>
    private int GetStartIndexOfCorrectMove(out int tileCount, out string answer) {
        switch (answerMoves[currentDifficultyZeroBased][this.currentRow]) {
            // Takes the first three tokens, for example 8 - 3 + 1 gives "8 - 3 = 5" at index 0.
            case "any":
                tileCount = 3;
                answer = $"{this.currentRowBlocks[0]} {this.currentRowBlocks[1]} {this.currentRowBlocks[2]} = {this.ProcessResult(this.currentRowBlocks[0], this.currentRowBlocks[1], this.currentRowBlocks[2])}";
                return 0;
            case "x":
                tileCount = 3;
                // Uses the first "x", for example 2 + 3 x 4 gives "3 x 4 = 12" and index 2.
                var xIndex = this.currentRowBlocks.FindIndex(x => x == "x");
                answer = $"{this.currentRowBlocks[xIndex - 1]} x {this.currentRowBlocks[xIndex + 1]} = {this.ProcessResult(this.currentRowBlocks[xIndex - 1], "x", this.currentRowBlocks[xIndex + 1])}";
                return xIndex - 1;
            case "()x":
                // Finds the first "x" at or after the first "(", so a multiplication outside the
                // group earlier in the row is ignored.
                var bracketIndex = this.currentRowBlocks.FindIndex(x => x == "(");
                var multiplyIndex = this.currentRowBlocks.FindIndex(bracketIndex, x => x == "x");
                tileCount = 3;
                answer = $"{this.currentRowBlocks[multiplyIndex - 1]} x {this.currentRowBlocks[multiplyIndex + 1]} = {this.ProcessResult(this.currentRowBlocks[multiplyIndex - 1], "x", this.currentRowBlocks[multiplyIndex + 1])}";
                return multiplyIndex - 1;
            case "()xi": {
                    var bracketIndex1 = this.currentRowBlocks.FindIndex(x => x == "(");
                    // encapulated 
                    if (!this.IsCharacterAnOperator(this.currentRowBlocks[bracketIndex1 - 1]) && !this.IsCharacterAnOperator(this.currentRowBlocks[bracketIndex1 + 1])) {
                        tileCount = 4;
                        answer = $"{this.currentRowBlocks[bracketIndex1 - 1]} ({this.currentRowBlocks[bracketIndex1 + 1]}) = {this.ProcessResult(this.currentRowBlocks[bracketIndex1 - 1], "x", this.currentRowBlocks[bracketIndex1 + 1])}";
                        return bracketIndex1 - 1;
                    }
                    // heavy parentheses
                    var bracketIndex2 = this.currentRowBlocks.FindIndex(bracketIndex1 + 1, x => x == "(");
                    // Falls back to the next "(" in the row and reads the number before it and the
                    // one after it.
                    tileCount = 4;
                    answer = $"{this.currentRowBlocks[bracketIndex2 - 1]} ({this.currentRowBlocks[bracketIndex2 + 1]}) = {this.ProcessResult(this.currentRowBlocks[bracketIndex2 - 1], "x", this.currentRowBlocks[bracketIndex2 + 1])}";
                    return bracketIndex2 - 1;
                }
            case "()any":
                // Reads the three tokens right after the first "(", for example ( 3 + 4 ) gives "3
                // + 4 = 7" at index 1.
                var bracketIndex3 = this.currentRowBlocks.FindIndex(x => x == "(");
                tileCount = 3;
                answer = $"{this.currentRowBlocks[bracketIndex3 + 1]} {this.currentRowBlocks[bracketIndex3 + 2]} {this.currentRowBlocks[bracketIndex3 + 3]} = {this.ProcessResult(this.currentRowBlocks[bracketIndex3 + 1], this.currentRowBlocks[bracketIndex3 + 2], this.currentRowBlocks[bracketIndex3 + 3])}";
                return bracketIndex3 + 1;

            default:
                tileCount = 0;
                answer = string.Empty;
                return 0;
        }
    }

    #region - - - - - UTILS - - - - -
    /// <summary>
    /// The multiplication sign is the letter "x", matching the tokens in the rows and the eval
    /// types.
    /// </summary>
    private bool IsCharacterAnOperator(string s) {
        return s.Equals("+") || s.Equals("-") || s.Equals("x") || s.Equals("/");
    }

    /// <summary>
    /// Bounds are checked by highlightIndex, while the neighbour lookups below fetch by index.
    /// </summary>
    private bool HasLeftBlock(P337_IceBlock block) {
        return block.highlightIndex > 0;
    }

    private bool HasRightBlock(P337_IceBlock block) {
        return block.highlightIndex < this.iceRows[this.currentRow].GetDataLength() - 1;
    }

    /// <summary>
    /// Returns false only for the block at highlightIndex 0. Otherwise it fetches the block at
    /// index - 1 from the current row.
    /// </summary>
    private bool TryGetLeftIceBlock(P337_IceBlock block, out P337_IceBlock blockReturn) {
        if (block.highlightIndex == 0) {
            blockReturn = null;
            return false;
        }
        else {
            blockReturn = this.iceRows[this.currentRow].GetIceBlock(block.index - 1);
            return true;
        }
    }
    private bool TryGetRightIceBlock(P337_IceBlock block, out P337_IceBlock blockReturn) {
        if (block.highlightIndex == this.iceRows[this.currentRow].GetDataLength() - 1) {
            blockReturn = null;
            return false;
        }
        else {
            blockReturn = this.iceRows[this.currentRow].GetIceBlock(block.index + 1);
            return true;
        }
    }

    /// <summary>
    /// No bounds check, unlike the Try versions; callers rely on the span not touching the row's
    /// edge.
    /// </summary>
    private P337_IceBlock GetLeftIceBlock(P337_IceBlock block) {
        return this.iceRows[this.currentRow].GetIceBlock(block.index - 1);
    }
    private P337_IceBlock GetRightIceBlock(P337_IceBlock block) {
        return this.iceRows[this.currentRow].GetIceBlock(block.index + 1);
    }
    #endregion
}
