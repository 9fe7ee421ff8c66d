/*
 * Runs one level of a dice-matching board: it spawns dice, rocks and star or coin items onto free
 * ground cells, moves the selected die from keyboard or swipe input, and removes groups of
 * touching dice that show the same face. Update smooths frame time, records whether any die is
 * moving, advances the spawn timer, reads input and advances the level clock, while LateUpdate
 * runs any requested match pass and then decides win, loss, time-up or out-of-moves. A match pass
 * relinks dice and items to grounds by position, has each die define itself, then flood-fills
 * same-face neighbours. Spawning and item creation only request a pass through
 * startCheckAndDestroy, so the pass runs once, in LateUpdate. Level settings come from the
 * MainBoard arrays indexed by selectedLevel, and the outcome flags on MainBoard are shared with
 * the popups.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameBoard : MonoBehaviour {

    public MainBoard mainBoard;

    public GameObject panelGameInfo;

    /// <summary>
    /// Board cells; dice and items are tied to a cell only when their world position equals the
    /// cell's position.
    /// </summary>
    public List<GroundObj> grounds = new List<GroundObj>();

    /// <summary>
    /// Scratch list that addNewDicesEveryXSecond rebuilds before each spawn; a cell is removed as
    /// soon as something is placed on it.
    /// </summary>
    public List<GroundObj> emptyGrounds = new List<GroundObj>();

    public List<DiceObj> dices = new List<DiceObj>();

    /// <summary>
    /// Filled by addNewDice only when p_isBase is true.
    /// </summary>
    public List<DiceObj> baseDices = new List<DiceObj>();

    /// <summary>
    /// Scratch list for one flood fill; checkAndDestroy clears it and seeds it with the starting
    /// die.
    /// </summary>
    public List<DiceObj> sameDices = new List<DiceObj>();

    /// <summary>
    /// Rebuilt on every match pass; holds the starting die of each group that met the size rule.
    /// </summary>
    public List<DiceObj> dices2Destroy = new List<DiceObj>();

    /// <summary>
    /// Only read here; while it has entries, the win and loss checks in LateUpdate wait.
    /// </summary>
    public List<DiceObj> dicesMarkedAsDestroy = new List<DiceObj>();

    public List<ItemObj> items = new List<ItemObj>();

    /// <summary>
    /// Holds the keyboard axis value, or the swipe delta in pixels after a release.
    /// </summary>
    private float horz;

    private float vert;

    public DiceObj prefabDice;

    public DiceObj activeDice;

    public DiceObj targetDice;

    public DiceObj prevDice;

    public ItemObj activeItem;

    public ItemCoin prefabItemCoin;

    public ItemStar prefabItemStar;

    public ItemRock prefabItemRock;

    public GameObject prefabTutorPack1;

    public GameObject prefabTutorPack2;

    public GameObject prefabTutorPack3;

    public GameObject prefabTutorPack4;

    public GameObject prefabTutorPack5;

    public GameObject prefabTutorPack6;

    public GameObject prefabTutorPack7;

    public GameObject prefabTutorPack8;

    public EffectExplode prefabEffectExplode;

    public EffectExplode prefabEffectFadeCircle;

    public EffectExplode prefabEffectScoreMultiply;

    public EffectExplode prefabEffectCoinUp;

    public EffectExplode prefabEffectCoinPop;

    public EffectExplode prefabEffectSnow;

    public GameObject prefabEffectTimeUp;

    public GameObject prefabEffectTimeTick;

    public GameObject prefabEffectMoveTick;

    public Material prefabDiceMaterial;

    public Material prefabDiceActiveMaterial;

    public Material prefabDiceInvertedMaterial;

    public Material prefabBaseDiceMaterial;

    public Material prefabBaseDiceActiveMaterial;

    public Material prefabBaseDiceInvertedMaterial;

    /// <summary>
    /// Moves left; it starts at totalMoves, and move mode ends once it reaches 0 or below.
    /// </summary>
    public int counterMove;

    /// <summary>
    /// Floor of extraMovePercent of the move count; for example 20 moves at 25 percent gives 5.
    /// </summary>
    public int counterExtraMove = 0;

    private ObscuredFloat gameScore = 0;

    /// <summary>
    /// Seconds between automatic spawns.
    /// </summary>
    private ObscuredFloat everyXSecond = 10;

    /// <summary>
    /// Regular spawns place Random.Range(everyXAmount - 3, everyXAmount) pieces; the upper bound is
    /// exclusive, so 4 gives 1 to 3.
    /// </summary>
    private ObscuredInt everyXAmount = 4;

    private ObscuredInt startXAmount = 12;

    /// <summary>
    /// Start sets this to everyXSecond, so the first call to addNewDicesEveryXSecond spawns at once
    /// instead of counting.
    /// </summary>
    public ObscuredFloat currentSecond = 0;

    /// <summary>
    /// Elapsed level time; addBonusSecond can wind it back toward 0.
    /// </summary>
    public ObscuredFloat timerSecond = 0f;

    public ObscuredFloat timerEndAt = 0f;

    /// <summary>
    /// extraTimePercent of the level time; for example 60 seconds at 10 percent gives 6.
    /// </summary>
    public ObscuredFloat timerExtra = 0f;

    public ObscuredInt totalMoves = 0;

    private ObscuredFloat totalTargetScore;

    /// <summary>
    /// Remaining count per die face, indexed by face number; Start fills only indices 2 to 6 from
    /// level data, and completeTargetBy leaves negative entries alone.
    /// </summary>
    private ObscuredInt[] totalTarget = new ObscuredInt[7];

    /// <summary>
    /// Face a combo must use; a value below 2 accepts any face.
    /// </summary>
    private ObscuredInt targetComboDiceNumber = -1;

    private ObscuredInt targetComboCount;

    public ObscuredInt doneComboCount = 0;

    /// <summary>
    /// Either "moving" or empty; defineNewState recomputes it each frame, and spawning is blocked
    /// while it is "moving".
    /// </summary>
    private string newState = string.Empty;

    private string prevState = string.Empty;

    public ObscuredString gameMode = "timer";

    public ObscuredString targetType = "dice";

    private ObscuredBool isDemoMode = false;

    /// <summary>
    /// Exponential moving average of frame time, moving a tenth of the gap each frame; from 0.02, a
    /// 0.03 frame gives 0.021.
    /// </summary>
    float deltaTime = 0.0f;

    Vector3 touchPosition;

    Vector3 lastTouchPosition;

    /// <summary>
    /// Set in OnGUI and consumed on the next checkInput.
    /// </summary>
    bool isDoubleClick;

    bool isClicked;

    /// <summary>
    /// Makes the first LateUpdate after Start run a match pass over the starting pieces.
    /// </summary>
    bool isFirst = false;

    /// <summary>
    /// Lets several requests in one frame collapse into a single match pass in LateUpdate.
    /// </summary>
    bool isCheckNow = false;

    /// <summary>
    /// These four flags make each end-of-level popup open only once.
    /// </summary>
    public bool isShownWon;

    public bool isShownLost;

    public bool isShownTimeUp;

    public bool isShownOutOfMove;

    public ProgressBar progress2NextDice;

    public ProgressBar progress2NextDice2;

    public StatusProgressBars statusProgressBars;

    public Text textTotalScore;

    public GameObject progressTimer;

    public GameObject progressMoves;

    public GameObject progressStar;

    public GameObject targetBarDices;

    public GameObject targetBarScores;

    public GameObject targetBarCombo;

    public TextMesh textGameMode;

    public GameObject flyDestination;

    /// <summary>
    /// The first time-up or out-of-moves popup keeps the retry price; each later one multiplies
    /// gameRetry_piceMultiplier by 1.5.
    /// </summary>
    private bool isFirstRetry = true;

    private ObscuredFloat fillScoreValue = 0f;

    /// <summary>
    /// Start delay for dice sent flying, growing by 0.19 per die so they leave one after another.
    /// </summary>
    private float flyTimeCounter;

    /// <summary>
    /// Number of spawned dice that may still be frozen in this level.
    /// </summary>
    private int availableFreezeCount;

    private int givenStars;

    /// <summary>
    /// Exclusive upper bound for maxStars, so Random.Range(2, limitStars) yields 2 to 5.
    /// </summary>
    private int limitStars = 6;

    private int maxStars;

    // Use this for initialization
    private void Awake() {
        // Finds the board by object name and registers this instance on it, so MainBoard can reach
        // the level state.
        mainBoard = GameObject.Find("mainBoard").GetComponent<MainBoard>();
        mainBoard.gameBoard = this;

        gameScore = 0;

        givenStars = 0;
        // Start draws this again, so the value from Start is the one play uses.
        maxStars = Random.Range(2, limitStars);
    }

    /// <summary>
    /// Marks the board as "moving" if at least one die is moving, and clears the state otherwise.
    /// </summary>
    void defineNewState() {
        newState = string.Empty;

        DiceObj d = null;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            if (d.isMoving) {
                newState = "moving";
                break;
            }
        }
    }

    public string getNewState() {
        return newState;
    }

    public int getTarget(int p_targetNumber) {
        return totalTarget[p_targetNumber];
    }

    /// <summary>
    /// A combo passes when the required face is unset (below 2) or matches, and the count reaches
    /// the target; with target face 4 and count 5, face 4 at 5 passes and face 3 at 6 fails.
    /// </summary>
    bool isCanPassTargetCombo(int p_sideNumber, int p_comboCount) {
        if (targetComboDiceNumber < 2 || targetComboDiceNumber == p_sideNumber) {
            if (p_comboCount >= targetComboCount) {
                return true;
            }
        }

        return false;
    }

    public void checkTargetCombo(int p_sideNumber, int p_comboCount) {
        if (isCanPassTargetCombo(p_sideNumber, p_comboCount)) {
            // Gets past the check only with a count at or above the target, so any stored value
            // already meets the goal.
            doneComboCount = p_comboCount;
        }
    }

    /// <summary>
    /// Returns how much of the goal is left, and 0 means won. Combo gives the gap in counts, score
    /// gives the floored missing points (target 500, score 480.5 gives 19), and dice gives the sum
    /// of the positive per-face counts. Each result is clamped at 0.
    /// </summary>
    public int getTotalTarget() {
        if (targetType.Equals("combo")) {
            int rest = Mathf.FloorToInt(targetComboCount - doneComboCount);
            if (rest < 0) {
                rest = 0;
            }

            return rest;
        } else if (targetType.Equals("score")) {
            int restScore = Mathf.FloorToInt(totalTargetScore - gameScore);
            if (restScore < 0) {
                restScore = 0;
            }

            return restScore;
        } else {
            int amount = 0;
            int targetAmount = 0;
            for (int i = 0; i < totalTarget.Length; i++) {
                targetAmount = totalTarget[i];
                if (targetAmount > 0) {
                    amount += targetAmount;
                }
            }

            return amount;
        }
    }

    /// <summary>
    /// Lowers one face's remaining count by p_value without going below 0; negative entries are
    /// skipped. Bonus time is granted only if the count is still above 0: 3 minus 1 gives 2 and a
    /// bonus, 3 minus 5 gives 0 and none.
    /// </summary>
    public void completeTargetBy(int p_targetNumber, int p_value = 1) {
        int currValue = totalTarget[p_targetNumber];
        if (currValue < 0) {
            return;
        }

        if (currValue > p_value) {
            currValue -= p_value;
        } else {
            currValue = 0;
        }
        totalTarget[p_targetNumber] = currValue;

        if (currValue > 0) {
            addBonusSecond();
        }
    }

    /// <summary>
    /// Reports whether dice already on their way out would still move the goal. Combo and score
    /// goals read both pending lists and ignore p_diceList. A combo goal with no passing die falls
    /// through to the per-face check, while a score goal returns at once with pending score plus
    /// gameScore compared to the target. For the per-face check, a die qualifies if its face still
    /// has a positive count.
    /// </summary>
    bool isTargetInDiceList(List<DiceObj> p_diceList) {
        if (targetType.Equals("combo")) {
            DiceObj d = null;

            for (int ilist = 0; ilist < dices2Destroy.Count; ilist++) {
                d = dices2Destroy[ilist];
                if (isCanPassTargetCombo(d.getActiveNumber(), d.scoreMultipler)) {
                    return true;
                }
            }
            for (int ilist = 0; ilist < dicesMarkedAsDestroy.Count; ilist++) {
                d = dicesMarkedAsDestroy[ilist];
                if (isCanPassTargetCombo(d.getActiveNumber(), d.scoreMultipler)) {
                    return true;
                }
            }
        }

        if (targetType.Equals("score")) {
            float totalScore = 0f;
            DiceObj d = null;

            for (int ilist = 0; ilist < dices2Destroy.Count; ilist++) {
                d = dices2Destroy[ilist];
                totalScore += d.destroyScore;
            }
            for (int ilist = 0; ilist < dicesMarkedAsDestroy.Count; ilist++) {
                d = dicesMarkedAsDestroy[ilist];
                totalScore += d.destroyScore;
            }

            return (totalScore + gameScore) >= totalTargetScore;
        }

        bool isFound = false;
        int dieTarget;
        int dieNumber;
        DiceObj dObj = null;
        for (int idie = 0; idie < totalTarget.Length; idie++) {
            dieTarget = totalTarget[idie];
            dieNumber = idie;
            if (dieTarget <= 0) {
                continue;
            }

            for (int ilist2 = 0; ilist2 < p_diceList.Count; ilist2++) {
                dObj = p_diceList[ilist2];
                if (dieNumber == dObj.getActiveNumber()) {
                    isFound = true;
                    break;
                }
            }

            if (isFound) {
                break;
            }
        }

        return isFound;
    }

    /// <summary>
    /// Only values 1 to 8 create a tutorial pack; any other number creates nothing.
    /// </summary>
    void prepareDemoMode(int p_tutorPackNumber) {
        switch (p_tutorPackNumber) {
            case 1: Instantiate(prefabTutorPack1); break;
            case 2: Instantiate(prefabTutorPack2); break;
            case 3: Instantiate(prefabTutorPack3); break;
            case 4: Instantiate(prefabTutorPack4); break;
            case 5: Instantiate(prefabTutorPack5); break;
            case 6: Instantiate(prefabTutorPack6); break;
            case 7: Instantiate(prefabTutorPack7); break;
            case 8: Instantiate(prefabTutorPack8); break;
        }
    }

    // Use this for initialization
    void Start() {
        // Levels up to totalTutorials run in demo mode, where automatic spawning is off.
        if (mainBoard.selectedLevel > mainBoard.totalTutorials) {
            isDemoMode = false;
        } else {
            isDemoMode = true;

            prepareDemoMode(mainBoard.selectedLevel);
        }

        mainBoard.checkAndUnlockItem();

        // Level 1 and the first level after the tutorials get the basic tutorial popup, and the
        // remaining tutorial levels get their own popup.
        if (mainBoard.selectedLevel <= mainBoard.totalTutorials + 1) {
            if (mainBoard.selectedLevel == 1) {
                mainBoard.mainPopups.showBasicTutor();
            } else if (mainBoard.totalTutorials + 1 == mainBoard.selectedLevel) {
                mainBoard.mainPopups.showBasicTutor();
            } else {
                mainBoard.mainPopups.showTutor(mainBoard.selectedLevel);
            }
        }

        availableFreezeCount = mainBoard.levelItemIceCount[mainBoard.selectedLevel];

        totalTargetScore = mainBoard.levelTargetScore[mainBoard.selectedLevel];
        totalTarget[2] = mainBoard.levelTargetNumber2[mainBoard.selectedLevel];
        totalTarget[3] = mainBoard.levelTargetNumber3[mainBoard.selectedLevel];
        totalTarget[4] = mainBoard.levelTargetNumber4[mainBoard.selectedLevel];
        totalTarget[5] = mainBoard.levelTargetNumber5[mainBoard.selectedLevel];
        totalTarget[6] = mainBoard.levelTargetNumber6[mainBoard.selectedLevel];

        targetComboDiceNumber = mainBoard.levelTargetComboDiceNumber[mainBoard.selectedLevel];
        targetComboCount = mainBoard.levelTargetComboDiceCount[mainBoard.selectedLevel];

        timerSecond = 0f;
        timerEndAt = mainBoard.levelTime2Complete[mainBoard.selectedLevel];
        // Extra time is a percentage of the level time, for example 10 percent of 60 seconds gives
        // 6.
        timerExtra = (timerEndAt * mainBoard.extraTimePercent) / 100f;

        totalMoves = mainBoard.levelMove2Complete[mainBoard.selectedLevel];
        counterMove = totalMoves;
        counterExtraMove = Mathf.FloorToInt((counterMove * mainBoard.extraMovePercent) / 100f);

        gameMode = mainBoard.levelGameMode[mainBoard.selectedLevel];
        targetType = mainBoard.levelTargetType[mainBoard.selectedLevel];

        // Only the meter for the active mode is shown, and its label is translated with an English
        // fallback.
        progressTimer.SetActive(gameMode.Equals("timer"));
        progressMoves.SetActive(gameMode.Equals("move"));
        if (gameMode.Equals("timer")) {
            textGameMode.text = mainBoard.GetComponent<TextDictionary>().translateNow("textTimerMeter", "Timer");
        } else {
            textGameMode.text = mainBoard.GetComponent<TextDictionary>().translateNow("textMovesMeter", "Moves");
        }

        progressStar.SetActive(true);

        targetBarDices.SetActive(targetType.Equals("dice"));
        targetBarScores.SetActive(targetType.Equals("score"));
        targetBarCombo.SetActive(targetType.Equals("combo"));

        isFirst = true;
        // Starting at the full interval lets the next call spawn at once.
        currentSecond = everyXSecond;

        // Clears outcome flags that may still be set from a previous attempt on the shared
        // MainBoard.
        mainBoard.isTimeUp = false;
        mainBoard.isWon = false;
        mainBoard.isLost = false;
        mainBoard.isOutOfMove = false;

        givenStars = 0;
        maxStars = Random.Range(2, limitStars);

        startXAmount = mainBoard.levelStartDiceAmount[mainBoard.selectedLevel];
        // Places the starting pieces; since currentSecond already equals the interval, this goes
        // straight to the spawn branch unless in demo mode.
        addNewDicesEveryXSecond(startXAmount);
    }

    void Update() {
        // Runs before the pause check so the HUD keeps updating while paused or loading.
        updateGameInfo();

        if (mainBoard.getState().Equals("pause") || mainBoard.isLoading) {
            if (activeDice != null) {
                // Drops the selection so a die cannot stay active while paused or loading.
                activeDice.deActivateNow();
            }

            return;
        }

        // Once any outcome is set, spawning, input and the level clock stop; LateUpdate still
        // settles the outcome.
        if (mainBoard.isWon || mainBoard.isLost || mainBoard.isTimeUp || mainBoard.isOutOfMove) {
            return;
        }

        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        // Must come before spawning and input, since both check newState to avoid acting while a
        // die moves.
        defineNewState();

        addNewDicesEveryXSecond();

        checkInput();

        timerSecond += Time.deltaTime;

        prevState = newState;
    }

    /// <summary>
    /// Runs after all Update calls, so dice created or moved this frame are matched in one pass
    /// before the outcome is judged.
    /// </summary>
    private void LateUpdate() {
        if (mainBoard.isLoading) {
            return;
        }

        if (isFirst || isCheckNow) {
            doCheckAndDestroy();

            isFirst = false;
            isCheckNow = false;
        }

        mainBoard.lastScore = gameScore;

        // While coin, heart or bonus effects are pending, no outcome is judged, though the warning
        // ticks below still run.
        if (mainBoard.coinList.Count > 0 || mainBoard.heartList.Count > 0 || mainBoard.bonusList.Count > 0) {
        } else if (!mainBoard.isWon && getTotalTarget() == 0 && dicesMarkedAsDestroy.Count == 0) {
            mainBoard.isWon = true;

            explodeAllDices();

            updateGameInfo();
        } else if (mainBoard.isWon && dicesMarkedAsDestroy.Count == 0) {
            if (!isShownWon) {
                if (gameMode.Equals("timer")) {
                    mainBoard.wonScore = gameScore + (statusProgressBars.timerProgressBar.fillAmount * mainBoard.levelTargetStarScore[mainBoard.selectedLevel]);
                } else {
                    mainBoard.wonScore = gameScore + (statusProgressBars.moveProgressBar.fillAmount * mainBoard.levelTargetStarScore[mainBoard.selectedLevel]);
                }
                mainBoard.mainPopups.clickButton("wonGame");

                isShownWon = true;
            }
        } else if (dices.Count + items.Count == grounds.Count && dices2Destroy.Count == 0 && dicesMarkedAsDestroy.Count == 0) {
            if (!isShownLost) {
                mainBoard.isLost = true;

                mainBoard.mainPopups.clickButton("lostGame");

                isShownLost = true;
            }
        } else if (gameMode.Equals("timer")) {
            // The first frame past the time limit only sets the flag and starts the alarm; the
            // popup waits until that animation ends.
            if (timerSecond >= timerEndAt && !mainBoard.isTimeUp) {
                mainBoard.isTimeUp = true;

                //---MAKE SOUND && PLAY TIME UP ANIM-------
                prefabEffectTimeUp.GetComponent<Animation>().Play("animTimeUp");
                mainBoard.startPlaySfx(mainBoard.audioSfxAlarmClock);
                //-----------------------------------------
            } else if (mainBoard.isTimeUp && getTotalTarget() > 0 && !isTargetInDiceList(dices2Destroy) && !isTargetInDiceList(dicesMarkedAsDestroy)) {
                if (!isShownTimeUp && !prefabEffectTimeUp.GetComponent<Animation>().isPlaying) {
                    if (isFirstRetry) {
                        isFirstRetry = false;
                    } else {
                        mainBoard.gameRetry_piceMultiplier *= 1.5f;
                    }

                    mainBoard.mainPopups.clickButton("timeUpGame");

                    isShownTimeUp = true;
                }
            } else if (mainBoard.isTimeUp && getTotalTarget() > 0 && !prefabEffectTimeUp.GetComponent<Animation>().isPlaying) {
                if (isTargetInDiceList(dices2Destroy) || isTargetInDiceList(dicesMarkedAsDestroy)) {
                    flyDices2Destroy();
                }
            }
        } else if (gameMode.Equals("move")) {
            // Move mode follows the same pattern as the timer without the alarm animation.
            if (counterMove <= 0 && !mainBoard.isOutOfMove) {
                mainBoard.isOutOfMove = true;
            } else if (mainBoard.isOutOfMove && getTotalTarget() > 0 && !isTargetInDiceList(dices2Destroy) && !isTargetInDiceList(dicesMarkedAsDestroy)) {
                if (!isShownOutOfMove) {
                    if (isFirstRetry) {
                        isFirstRetry = false;
                    } else {
                        mainBoard.gameRetry_piceMultiplier *= 1.5f;
                    }

                    mainBoard.mainPopups.clickButton("outOfMove");

                    isShownOutOfMove = true;
                }
            } else if (mainBoard.isOutOfMove && getTotalTarget() > 0) {
                if (isTargetInDiceList(dices2Destroy) || isTargetInDiceList(dicesMarkedAsDestroy)) {
                    flyDices2Destroy();
                }
            }
        }

        if (!isShownLost && !isShownTimeUp && !isShownWon && !isShownOutOfMove) {
            // Warning ticks play while the active meter is above 0 and at or below 20 percent, and
            // only while no end popup is up.
            if (gameMode.Equals("timer") && statusProgressBars.timerProgressBar.fillAmount > 0
                && statusProgressBars.timerProgressBar.fillAmount <= 0.2f) {
                if (!prefabEffectTimeTick.activeSelf) {
                    prefabEffectTimeTick.SetActive(true);
                }
                if (!prefabEffectTimeTick.GetComponent<Animation>().isPlaying) {
                    prefabEffectTimeTick.GetComponent<Animation>().Play("animTimeTick");
                    mainBoard.startPlaySfx(mainBoard.audioSfxTimeTick);
                }
            } else if (!gameMode.Equals("timer") && statusProgressBars.moveProgressBar.fillAmount > 0
                && statusProgressBars.moveProgressBar.fillAmount <= 0.2f) {
                if (!prefabEffectMoveTick.GetComponent<Animation>().isPlaying) {
                    prefabEffectMoveTick.GetComponent<Animation>().Play("animMoveTick");
                }
            } else {
                if (gameMode.Equals("timer") && prefabEffectTimeTick.activeSelf) {
                    prefabEffectTimeTick.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Always takes the first die and ends only when the list is empty, so startExplode must remove
    /// the die from dices.
    /// </summary>
    public void explodeAllDices() {
        DiceObj d = null;

        while (0 < dices.Count) {
            d = dices[0];
            d.startExplode();
        }
    }

    /// <summary>
    /// Sends each pending die that is not already flying, with delays 3.2, 3.39, 3.58 and so on.
    /// </summary>
    public void flyDices2Destroy() {
        DiceObj d = null;

        flyTimeCounter = 3.2f;
        for (int idice = 0; idice < dices2Destroy.Count; idice++) {
            d = dices2Destroy[idice];
            if (!d.isFlying) {
                d.flyTime = flyTimeCounter;
                d.flyToDestroyPoint();

                flyTimeCounter += 0.19f;
            }
        }
    }

    /// <summary>
    /// Only sets a flag; the pass itself runs in the next LateUpdate.
    /// </summary>
    public void startCheckAndDestroy() {
        isCheckNow = true;
    }

    /// <summary>
    /// Links are refreshed before defineSelf and the match pass, so both read the current board
    /// layout.
    /// </summary>
    public void doCheckAndDestroy() {
        bindDicesToGrounds();
        bindItemsToGrounds();

        defineDices();

        checkAndDestroyDices();
    }

    /// <summary>
    /// Clears every link first, so a die no longer on a cell keeps a null activeGround. A die is
    /// tied to the first ground whose position equals its own, using Unity's Vector3 equality with
    /// its small tolerance.
    /// </summary>
    public void bindDicesToGrounds() {
        //RESET LINKS
        GroundObj g = null;
        DiceObj d = null;
        for (int iground = 0; iground < grounds.Count; iground++) {
            g = grounds[iground];
            g.activeDice = null;
        }
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            d.activeGround = null;
        }

        //BIND LINKS
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            for (int iground = 0; iground < grounds.Count; iground++) {
                g = grounds[iground];
                if (g.transform.position == d.transform.position) {
                    g.activeDice = d;
                    d.activeGround = g;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same relinking as for dice, for rocks, stars and coins.
    /// </summary>
    public void bindItemsToGrounds() {
        //RESET LINKS
        GroundObj g = null;
        ItemObj item = null;
        for (int iground = 0; iground < grounds.Count; iground++) {
            g = grounds[iground];
            g.activeItem = null;
        }
        for (int iitem = 0; iitem < items.Count; iitem++) {
            item = items[iitem];
            item.activeGround = null;
        }

        //BIND LINKS
        for (int iitem = 0; iitem < items.Count; iitem++) {
            item = items[iitem];
            for (int iground = 0; iground < grounds.Count; iground++) {
                g = grounds[iground];
                if (g.transform.position == item.transform.position) {
                    g.activeItem = item;
                    item.activeGround = g;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs in the GUI event loop; a double click drops the current selection and defers the spawn
    /// to checkInput.
    /// </summary>
    void OnGUI() {
        if (Event.current.clickCount == 2) {
            if (activeDice != null) {
                activeDice.deActivateNow();
            }
            isDoubleClick = true;
        }
    }

    void checkInput() {
        // A double click on an empty cell spawns a selected die there, unless a target die is
        // recorded or a die is moving, in which case addNewDice returns null. A match pass is
        // requested either way, and move handling is skipped for this frame.
        if (isDoubleClick) {
            GroundObj g = getGroundByPosition((Vector2)Input.mousePosition);
            if (targetDice == null && g != null && g.activeDice == null && g.activeItem == null) {
                DiceObj d = addNewDice(g.transform.position);
                if (d != null) {
                    d.activateNow();
                    d.activeGround = g;
                    g.activeDice = d;

                    Vector3 effPos = new Vector3((g.transform.position.x), (g.transform.position.y), (g.transform.position.z - 1f));
                    addEffectFadeCircle(effPos, d.getActiveColor());

                    mainBoard.startPlaySfx(mainBoard.audioSfxMove);
                }
            }

            isDoubleClick = false;
            startCheckAndDestroy();

            return;
        }

        horz = Input.GetAxis("Horizontal");
        vert = Input.GetAxis("Vertical");

        // Keyboard axes win over the mouse, and horizontal wins over vertical; only the sign of
        // the axis is passed on.
        if (horz != 0) {
            if (activeDice != null) {
                activeDice.startMoving(Mathf.Sign(horz), 0);
            }
        } else if (vert != 0) {
            if (activeDice != null) {
                activeDice.startMoving(0, Mathf.Sign(vert));
            }
        } else {
            // A press selects the die under the pointer and a release measures the swipe. The
            // larger axis of the pixel delta picks the direction, so a drag of (30, -80) moves
            // down; a delta of 0.05 pixels or less on both axes does nothing.
            if (Input.GetMouseButtonDown(0)) {
                touchPosition = Input.mousePosition;

                defineActiveDice();
            }
            if (Input.GetMouseButtonUp(0) && activeDice != null) {
                lastTouchPosition = Input.mousePosition;

                defineTargetDice();

                horz = lastTouchPosition.x - touchPosition.x;
                vert = lastTouchPosition.y - touchPosition.y;

                if (Mathf.Abs(horz) > 0.05 || Mathf.Abs(vert) > 0.05) {
                    if (Mathf.Abs(horz) > Mathf.Abs(vert)) {
                        activeDice.startMoving(Mathf.Sign(horz), 0);
                    } else {
                        activeDice.startMoving(0, Mathf.Sign(vert));
                    }
                }
            }
        }
    }

    void defineDices() {
        DiceObj d = null;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            d.defineSelf();
        }
    }

    /// <summary>
    /// Resets the match flags of dice not yet marked for removal, evaluates every die, then starts
    /// or cancels removal per die. Dice to reset get delays from 3.39 upward, since the counter
    /// grows before it is assigned, and the match sound plays once per pass.
    /// </summary>
    void checkAndDestroyDices() {
        dices2Destroy.Clear();

        DiceObj d = null;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            if (!d.markAsDestroy) {
                d.ready2destroy = false;
                d.ready2reset = false;
            }
        }

        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            checkAndDestroy(d);
        }

        bool isDestroyIt = false;
        flyTimeCounter = 3.2f;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            if (d.ready2destroy) {
                if (d.ready2reset) {
                    flyTimeCounter += 0.19f;

                    d.flyTime = flyTimeCounter;
                    isDestroyIt = true;
                }
                d.startDestroy();
            } else {
                d.cancelDestroy();
            }
        }

        if (isDestroyIt) {
            mainBoard.startPlaySfx(mainBoard.audioSfxMatch);
        }
    }

    /// <summary>
    /// Evaluates the group that contains p_dice; each die in a group runs its own fill, so one
    /// group is marked once per member.
    /// </summary>
    public void checkAndDestroy(DiceObj p_dice) {
        sameDices.Clear();
        sameDices.Add(p_dice);

        collectSameDices(p_dice);
        bool canReset = checkResetableSameDices(p_dice);

        p_dice.ready2reset = canReset;
        p_dice.sameDicesCount = sameDices.Count;
        destroySameDices(p_dice, canReset);
    }

    /// <summary>
    /// Depth-first fill over neighbours with the same face; the Contains check keeps a die from
    /// being visited twice, and recursion depth grows with group size.
    /// </summary>
    void collectSameDices(DiceObj p_dice) {
        DiceObj d = null;
        for (int idice = 0; idice < p_dice.neighborDices.Count; idice++) {
            d = p_dice.neighborDices[idice];
            if (!sameDices.Contains(d) && d.getActiveNumber() == p_dice.getActiveNumber()) {
                sameDices.Add(d);

                collectSameDices(d);
            }
        }
    }

    /// <summary>
    /// A group counts only if its face is above 1 and it has at least as many dice as its face
    /// shows, so three 3s qualify and two do not. It is resettable when any member's
    /// destroyCountdown is 0.
    /// </summary>
    bool checkResetableSameDices(DiceObj p_dice) {
        if (p_dice.getActiveNumber() <= 1 || sameDices.Count < p_dice.getActiveNumber()) {
            return false;
        }

        //MAKE SOME OF THEM RESETABLE
        bool need2reset = false;
        DiceObj d = null;
        for (int i = 0; i < sameDices.Count; i++) {
            d = sameDices[i];

            if (d.destroyCountdown == 0) {
                need2reset = true;
                break;
            }
        }

        return need2reset;
    }

    /// <summary>
    /// Uses the same size rule as the reset check. It sets ready2reset on members only when
    /// resetting is needed and never clears it here, and it adds only p_dice, once, to
    /// dices2Destroy.
    /// </summary>
    void destroySameDices(DiceObj p_dice, bool p_need2reset = false) {
        if (p_dice.getActiveNumber() <= 1 || sameDices.Count < p_dice.getActiveNumber()) {
            return;
        }

        DiceObj d = null;
        for (int i = 0; i < sameDices.Count; i++) {
            d = sameDices[i];

            d.ready2destroy = true;
            if (p_need2reset) {
                d.ready2reset = p_need2reset;
            }

            if (!dices2Destroy.Contains(p_dice)) {
                dices2Destroy.Add(p_dice);
            }
        }
    }

    /// <summary>
    /// Returns null while any die is moving, so callers must handle a missing die.
    /// </summary>
    public DiceObj addNewDice(Vector3 p_position, bool p_isBase = false) {
        if (newState.Equals("moving")) {
            return null;
        }

        DiceObj d = Instantiate(prefabDice, p_position, Quaternion.identity);
        d.gameBoard = this;

        d.isBase = p_isBase;
        d.GetComponent<Animator>().SetBool("isBase",p_isBase);

        if (p_isBase) {
            baseDices.Add(d);
        }

        // Random.Range(0, 3) gives 0, 1 or 2, so each axis turns by 0, 90 or 180 degrees.
        Vector3 rot = new Vector3(Random.Range(0, 3) * 90, Random.Range(0, 3) * 90, Random.Range(0, 3) * 90);
        d.transform.rotation = Quaternion.Euler(rot);

        //===FREEZE CHECKER=========
        if (Random.Range(0, 10) == 9 && availableFreezeCount > 0) {
            d.freezeItNow();

            availableFreezeCount --;
        }
        //==========================

        d.defineSelf();

        d.animSprite.startAnim();

        dices.Add(d);

        // The new die is matched in the next LateUpdate, together with anything else added this
        // frame.
        startCheckAndDestroy();

        return d;
    }

    /// <summary>
    /// Runs in two phases. It counts up to the interval and redraws both progress bars, and the
    /// count pauses while the coin slide is showing. Once the interval is reached it spawns, unless
    /// a die is moving, in which case the timer stays full and the spawn is retried next frame.
    /// </summary>
    void addNewDicesEveryXSecond(int p_startAmount = -1) {
        if (isDemoMode) {
            return;
        }

        if (currentSecond < everyXSecond) {
            if (mainBoard.mainPopups.slideCoinUp.isOn) {
            } else {
                currentSecond += Time.deltaTime;
            }

            progress2NextDice.redefineProgress(everyXSecond);
            progress2NextDice2.redefineProgress(everyXSecond);

            progress2NextDice.drawProgress(currentSecond);
            progress2NextDice2.drawProgress(currentSecond);
        } else {
            if (newState.Equals("moving")) {
                return;
            }

            currentSecond = 0;

            progress2NextDice.GetComponent<Animation>().Play("animProgressBarBlink");
            progress2NextDice2.GetComponent<Animation>().Play("animProgressBarBlink");

            // Free cells come from the links of the last match pass, so pieces placed since then
            // are only known through their removal from this list.
            emptyGrounds.Clear();
            GroundObj g = null;
            for (int igr = 0; igr < grounds.Count; igr++) {
                g = grounds[igr];
                if (g.activeDice == null && g.activeItem == null) {
                    emptyGrounds.Add(g);
                }
            }

            if (emptyGrounds.Count > 0) {

                bool isBase = false;
                int everyXAmountCounter = 0;

                // The starting call places the level's rocks first, then exactly p_startAmount
                // pieces.
                if (p_startAmount > -1) {
                    everyXAmountCounter = p_startAmount;
                    isBase = false;

                    for (int irock = 0; irock < mainBoard.levelItemRockCount[mainBoard.selectedLevel]; irock++) {
                        int randomIndex = Random.Range(0, emptyGrounds.Count);
                        g = emptyGrounds[randomIndex];

                        addNewRock(g.transform.position);
                        emptyGrounds.Remove(g);
                    }
                } else {
                    everyXAmountCounter = Random.Range(everyXAmount - 3, everyXAmount);
                    isBase = false;
                }

                // Pieces beyond the number of free cells are skipped.
                for (int iadd = 0; iadd < everyXAmountCounter; iadd++) {
                    if (emptyGrounds.Count > 0) {
                        int randomIndex = Random.Range(0, emptyGrounds.Count);
                        g = emptyGrounds[randomIndex];

                        // Stars are spaced evenly up to the star score: with 1000 and maxStars 4,
                        // items come at 0, 250, 500 and 750 points, so the first piece placed
                        // becomes an item at once.
                        float nextStar = mainBoard.levelTargetStarScore[mainBoard.selectedLevel] / maxStars;
                        if (givenStars * nextStar <= gameScore && givenStars < maxStars) {
                            addNewItem(g.transform.position);
                            givenStars++;
                        } else {
                            addNewDice(g.transform.position, isBase);
                        }

                        emptyGrounds.Remove(g);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places a rock item and requests a match pass so the new layout is taken into account.
    /// </summary>
    public void addNewRock(Vector3 p_position) {
        ItemObj item = Instantiate(prefabItemRock, p_position, Quaternion.identity);
        item.gameBoard = this;

        items.Add(item);

        startCheckAndDestroy();
    }

    public void addNewItem(Vector3 p_position) {
        ItemObj item = null;
        // Random.Range(0, 2) returns 0 or 1, giving an even chance of a star or a coin.
        int gift = Random.Range(0, 2);
        if (gift == 0) {
            item = Instantiate(prefabItemStar, p_position, Quaternion.identity);
        } else {
            item = Instantiate(prefabItemCoin, p_position, Quaternion.identity);
        }
        item.gameBoard = this;

        items.Add(item);

        startCheckAndDestroy();
    }

    /// <summary>
    /// Projects the screen point into the world, flattens z to 0 and returns the first ground whose
    /// collider box contains it, or null.
    /// </summary>
    GroundObj getGroundByPosition(Vector2 p_mousePosition) {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(p_mousePosition.x, p_mousePosition.y, 0));
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);

        GroundObj gr = null;
        GroundObj grTarget = null;
        for (int igr = 0; igr < grounds.Count; igr++) {
            gr = grounds[igr];
            if (gr.GetComponent<BoxCollider>().bounds.Contains(mousePos)) {
                grTarget = gr;
                break;
            }
        }

        return grTarget;
    }

    /// <summary>
    /// Activates the first die whose collider box contains the press point; a press on empty space
    /// changes nothing here.
    /// </summary>
    void defineActiveDice() {
        DiceObj d = null;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 0));
            mousePos = new Vector3(mousePos.x, mousePos.y, 0);
            if (d.GetComponent<BoxCollider>().bounds.Contains(mousePos)) {
                d.activateNow();
                break;
            }
        }
    }

    /// <summary>
    /// Records the die under the release point, or null, which checkInput reads to block
    /// double-click spawns.
    /// </summary>
    void defineTargetDice() {
        targetDice = null;
        DiceObj d = null;
        for (int idice = 0; idice < dices.Count; idice++) {
            d = dices[idice];
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(lastTouchPosition.x, lastTouchPosition.y, 0));
            mousePos = new Vector3(mousePos.x, mousePos.y, 0);
            if (d.GetComponent<BoxCollider>().bounds.Contains(mousePos)) {
                targetDice = d;
                break;
            }
        }
    }

    public void addScore(float p_score) {
        gameScore += p_score;
    }

    /// <summary>
    /// Winds the elapsed time back by the level's bonus and clamps at 0; 58 elapsed with a 5 second
    /// bonus gives 53. Any time left clears time-up so play resumes.
    /// </summary>
    public void addBonusSecond() {
        if (timerSecond - mainBoard.levelBonusSecond[mainBoard.selectedLevel] > 0) {
            timerSecond -= mainBoard.levelBonusSecond[mainBoard.selectedLevel];
        } else {
            timerSecond = 0;
        }

        if (mainBoard.isTimeUp && timerSecond > 0) {
            mainBoard.isTimeUp = false;
        }
    }

    public void updateGameInfo() {
        //---TUTOR FOR LEVEL 1----------
        if (mainBoard.selectedLevel == 1 || mainBoard.selectedLevel == mainBoard.totalTutorials + 1) {
            if (mainBoard.mainPopups.activePopup == mainBoard.mainPopups.popupBasicTutor) {
                if (mainBoard.mainPopups.basicTutorNumber == 1) {
                    progressTimer.SetActive(true);
                    progressMoves.SetActive(false);
                    progressStar.SetActive(false);
                    textTotalScore.enabled = false;
                } else if (mainBoard.mainPopups.basicTutorNumber == 2) {
                    progressTimer.SetActive(false);
                    progressMoves.SetActive(false);
                    progressStar.SetActive(true);
                    textTotalScore.enabled = false;
                } else {
                    progressTimer.SetActive(false);
                    progressMoves.SetActive(false);
                    progressStar.SetActive(false);
                    textTotalScore.enabled = false;
                }
            } else {
                progressTimer.SetActive(gameMode.Equals("timer"));
                progressMoves.SetActive(gameMode.Equals("move"));
                progressStar.SetActive(true);
                textTotalScore.enabled = true;
            }
        }
        //-----------------------------

        panelGameInfo.SetActive(!mainBoard.isLoading);

        // Bars freeze while paused or once any end popup is shown.
        if (mainBoard.getState().Equals("pause") || isShownLost || isShownTimeUp || isShownWon || isShownOutOfMove) {
            return;
        }

        // Score as a fraction of the star score; 250 of 1000 gives 0.25.
        fillScoreValue = gameScore / mainBoard.levelTargetStarScore[mainBoard.selectedLevel];

        statusProgressBars.drawTimerNow(timerEndAt, timerSecond);
        statusProgressBars.drawMovesNow(totalMoves, counterMove);
        statusProgressBars.drawScoreNow(gameScore, fillScoreValue);
    }

    /// <summary>
    /// The effect is registered in coinList, which holds off outcome checks in LateUpdate, and the
    /// coin slide it opens also pauses the spawn timer.
    /// </summary>
    public void addEffectCoinUp(Vector3 p_position, float p_coinStartTimer) {
        Vector3 pos = new Vector3(p_position.x, p_position.y, prefabEffectCoinUp.transform.position.z);
        EffectExplode eef = Instantiate(prefabEffectCoinUp, pos, Quaternion.identity);

        mainBoard.coinList.Add(eef.gameObject);

        eef.mainBoard = mainBoard;
        eef.startTimer = p_coinStartTimer;

        mainBoard.mainPopups.showSlide(mainBoard.mainPopups.slideCoinUp);
    }

    public void addEffectCoinPop(Vector3 p_position, float p_coinStartTimer) {
        // Takes its depth from the coin-up prefab.
        Vector3 pos = new Vector3(p_position.x, p_position.y, prefabEffectCoinUp.transform.position.z);
        EffectExplode eef = Instantiate(prefabEffectCoinPop, pos, Quaternion.identity);

        mainBoard.coinList.Add(eef.gameObject);

        eef.mainBoard = mainBoard;
        eef.startTimer = p_coinStartTimer;

        mainBoard.mainPopups.showSlide(mainBoard.mainPopups.slideCoinUp);
    }

    public void addExplodeTo(Vector3 p_position, Color p_color) {
        EffectExplode eef = Instantiate(prefabEffectExplode, p_position, Quaternion.identity);
        // Tints the explosion particles with the die's colour.
        eef.particleExplode.startColor = p_color;
    }

    public void addEffectFadeCircle(Vector3 p_position, Color p_color) {
        EffectExplode eef = Instantiate(prefabEffectFadeCircle, p_position, Quaternion.identity);
        eef.GetComponent<Animation>().GetComponent<SpriteRenderer>().color = p_color;
    }

    public void addEffectSnow(Vector3 p_position) {
        Instantiate(prefabEffectSnow, p_position, Quaternion.identity);
    }

    public void addEffectScoreMultiply(DiceObj p_dice) {
        // Offset right, down and one unit toward the camera, and labelled with the multiplier, for
        // example "x3".
        Vector3 pos = new Vector3((p_dice.transform.position.x + 0.2f), (p_dice.transform.position.y - 0.2f), (p_dice.transform.position.z - 1f));
        EffectExplode eef = Instantiate(prefabEffectScoreMultiply, pos, Quaternion.identity);
        eef.GetComponent<TextMesh>().text = "x" + p_dice.scoreMultipler;
    }
}
