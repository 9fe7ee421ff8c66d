/*
 * Controls one dice on the board: rolling it to an adjacent free ground cell, reading the face it
 * shows, tracking nearby dice and items, and running the destroy, freeze and fly-away effects.
 * Update drives the per-frame work, while the shared GameBoard holds the active dice, the dice
 * lists and the scoring. Rolling, face changes, unfreezing and destruction all call
 * gameBoard.startCheckAndDestroy so the board re-evaluates matches. startDestroy and cancelDestroy
 * only set flags that LateUpdate applies after every Update of the frame. A dice leaves play by
 * flying to gameBoard.flyDestination or by exploding; both paths score through confirmDestroy
 * before the GameObject is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DiceObj : MonoBehaviour
{
    public GameBoard gameBoard;

    public GameObject[] sideNumbers;
    public GameObject textInfo;
    public GameObject dice3D;

    public AnimSprite animSprite;

    public  GameObject spriteIce;

    // ground
    private Vector3 old_rotationPoint;
    public GroundObj activeGround;

    // movement
    private Vector3 rotationPoint;
    private Vector3 rotationAxis;
    private float targetAngle;
    /// <summary>
    /// Degrees per second; a 90-degree roll takes about a quarter of a second.
    /// </summary>
    private float rotationDegree = 360.0f; // must rotate to edge
    public float journeyTime = 1f;
    /// <summary>
    /// Multiplied by Time.deltaTime in fly to give each frame's Slerp fraction.
    /// </summary>
    public float flyTime = 0.05f;
    // movement
    public GroundObj targetGround;

    /// <summary>
    /// The four orthogonal dice, rebuilt by defineNeigbors.
    /// </summary>
    public List<DiceObj> neighborDices = new List<DiceObj>();
    /// <summary>
    /// Up to eight surrounding dice, rebuilt by defineAroundDices; freezeDicesAround walks this
    /// list.
    /// </summary>
    public List<DiceObj> aroundDices = new List<DiceObj>();

    /// <summary>
    /// Items on the same eight cells that aroundDices covers.
    /// </summary>
    public List<ItemObj> neighborItems = new List<ItemObj>();

    // status
    // isBase: no one can be sent here
    public bool isBase;
    public bool isFrozen;
    public bool isMoving;
    public bool isFlying;
    public bool ready2reset;
    public bool ready2destroy;
    /// <summary>
    /// Assigned from outside; doStartDestroy uses it as the size of the matched group.
    /// </summary>
    public int sameDicesCount;

    // destroy
    public bool isDestroying = false;
    public bool isDestroyNow;
    /// <summary>
    /// Counts frames while isDestroying; Update copies any change into the Animator parameter of
    /// the same name.
    /// </summary>
    public int destroyCountdown;
    /// <summary>
    /// Last value pushed to the Animator, so SetInteger runs only when the count has changed.
    /// </summary>
    public int prevDestroyCountdown;

    /// <summary>
    /// Deferred requests that LateUpdate consumes.
    /// </summary>
    private bool isStartDestroy;
    private bool isCancelDestroy;
    /// <summary>
    /// Guards confirmDestroy so score and targets are counted once, even though fly calls it every
    /// frame the dice is inside the destination bounds.
    /// </summary>
    private bool isConfirmedDestroy;
    private int activeNumber;
    public float destroyScore;

    public int scoreMultipler;

    public bool markAsDestroy;

    /// <summary>
    /// Set to this dice's own transform, so each frame of fly starts from the current position.
    /// </summary>
    private Transform flySource;
    private float startTime;

	// Use this for initialization
	void Awake ()
    {
   }

    // Use this for initialization
    void Start () {
        // Looks up the board by object name only when none was assigned, and adds this dice to
        // gameBoard.dices without creating a duplicate.
        if (gameBoard == null)
        {
            gameBoard = GameObject.Find("gameBoard").GetComponent<GameBoard>();
            if (gameBoard.dices.IndexOf(this) < 0)
            {
                gameBoard.dices.Add(this);
            }
        }
        old_rotationPoint = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    void Update()
    {
        // A flying dice skips every later check, pause included, so it keeps moving.
        if (isFlying)
        {
            fly();
            return;
        }
        if (gameBoard.mainBoard.isWon && GetComponent<Animator>().GetBool("isExplodeNow"))
        {
            return;
        }
        if (markAsDestroy)
        {
            return;
        }
        // Pausing freezes the Animator by zeroing its speed; the else branch restores speed 1 on
        // the first unpaused frame.
        if (gameBoard.mainBoard.getState().Equals("pause"))
        {
            GetComponent<Animator>().speed = 0;
            return;
        }
        else
        {
            if (GetComponent<Animator>().speed == 0)
            {
                GetComponent<Animator>().speed = 1;
            }
        }

        // Pushes the count left by the previous frame, because the increment below comes after
        // this.
        if (destroyCountdown != prevDestroyCountdown)
        {
            GetComponent<Animator>().SetInteger("destroyCountdown", destroyCountdown);
            prevDestroyCountdown = destroyCountdown;
        }

        if (isMoving) move();

        // While destroying, the count rises by one per frame and the debug text shows it with the
        // face number; otherwise it resets to 0.
        if (isDestroying)
        {
            destroyCountdown ++;
            textInfo.GetComponent<TextMesh>().text = destroyCountdown + ", n: "+ activeNumber;
        }
        else
        {
            destroyCountdown = 0;
        }
    }

    public void LateUpdate()
    {
        // Running after every Update of the frame lets dice flagged in the same frame start or
        // cancel together.
        if (isStartDestroy)
        {
            doStartDestroy();
            isStartDestroy = false;
        }
        if (isCancelDestroy)
        {
            doCancelDestroy();
            isCancelDestroy = false;
        }
    }

    public void startMoving(float p_horz, float p_vert)
    {
        // The move is refused when time is up, when the dice is frozen or a base, when the board
        // is already moving, when the dice is mid-roll, or when it is marked for destruction.
        if (gameBoard.mainBoard.isTimeUp)
        {
            return;
        }
        if (isFrozen || isBase)
        {
            return;
        }
        if (gameBoard.getNewState().Equals("moving") || isMoving || markAsDestroy)
        {
            return;
        }
        // define rotation rotating point
        rotationPoint = old_rotationPoint;
        // Later checks overwrite earlier ones, so with both inputs non-zero the vertical direction
        // wins. Horizontal rolls turn about up or down and vertical ones about left or right, with
        // pivots half a unit out and at z + 0.5.
        if (p_horz < 0)
        {
            rotationPoint = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z+0.5f);
            rotationAxis = Vector3.up;
            targetGround = activeGround.groundLeft;
        }
        if (p_horz > 0)
        {
            rotationPoint = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f);
            rotationAxis = Vector3.down;
            targetGround = activeGround.groundRight;
        }

        if (p_vert < 0)
        {
            rotationPoint = new Vector3(transform.position.x, transform.position.y-0.5f, transform.position.z+0.5f);
            rotationAxis = Vector3.left;
            targetGround = activeGround.groundBottom;
        }
        if (p_vert > 0)
        {
            rotationPoint = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z + 0.5f);
            rotationAxis = Vector3.right;
            targetGround = activeGround.groundTop;
        }

        // With no ground that way, or with a dice or item already on it, the move fails with the
        // fail sound; targetGround still holds the checked cell.
        if (targetGround == null || targetGround.activeDice!=null || targetGround.activeItem != null )
        {
            gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxMoveFail, true);
            return;
        }
        targetAngle = 90.0f;
        isMoving = true;
        GetComponent<Animator>().SetBool("isMoving", isMoving);
        // Applies the active material unless the renderer already shows it.
        if (dice3D.GetComponent<MeshRenderer>().material != gameBoard.prefabDiceActiveMaterial)
        {
            if (isBase)
                dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabBaseDiceActiveMaterial;
            else
                dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabDiceActiveMaterial;
        }

        gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxMove, false);
        // Asks the board to re-check matches as the roll starts; move asks again when it ends.
        gameBoard.startCheckAndDestroy();
    }

    void move()
    {
        if (!isMoving)
        {
            return;
        }
        float currentAngle = rotationDegree * Time.deltaTime;
        // With rotationDegree 360 and deltaTime 0.02 the step is 7.2 degrees, so once less than
        // 14.4 degrees remain, the whole remainder turns and position and angles are rounded to
        // whole units and multiples of 90.
        if (targetAngle - currentAngle < currentAngle)
        {
            currentAngle = targetAngle;
            transform.RotateAround(rotationPoint, rotationAxis, currentAngle);
            transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), Mathf.Round(transform.position.z));
            transform.rotation = Quaternion.Euler(
                    new Vector3(Mathf.Round(transform.eulerAngles.x / 90.0f) * 90.0f,
                                Mathf.Round(transform.eulerAngles.y / 90.0f) * 90.0f,
                                Mathf.Round(transform.eulerAngles.z / 90.0f) * 90.0f)
                                );
            isMoving = false;
            GetComponent<Animator>().SetBool("isMoving", isMoving);
        }
        else
        {
            transform.RotateAround(rotationPoint, rotationAxis, currentAngle);
            targetAngle = targetAngle - currentAngle;
            // end moving                        
            if (targetAngle == 0)
            {
                isMoving = false;
                GetComponent<Animator>().SetBool("isMoving", isMoving);
            }
        }
        // Keeps the debug text over the dice.
        textInfo.transform.position = transform.position;

        // end
        if (!isMoving)
        {
            // Runs in the frame the roll ends: lowers the board's move counter and re-checks
            // matches.
            gameBoard.counterMove--;            
            gameBoard.startCheckAndDestroy();
        }
    }

    public void changeSide(int p_sideNumber)
    {
        // Resetting first makes the Euler angles below absolute instead of relative to the current
        // pose.
        transform.rotation = Quaternion.identity;
        Vector3 newRot = transform.position;
        // Each face number from 1 to 6 maps to one fixed Euler rotation.
        switch (p_sideNumber)
        {
            case 1:
                newRot = new Vector3(0, 270, 0);
                break;
            case 2:
                newRot = new Vector3(0, 180, 0);
                break;
            case 3:
                newRot = new Vector3(90, 0, 0);
                break;
            case 4:
                newRot = new Vector3(270, 0, 0);
                break;
            case 5:
                newRot = new Vector3(0, 0, 0);
                break;
            case 6:
                newRot = new Vector3(0, 90, 0);
                break;
        }
        transform.rotation = Quaternion.Euler(newRot);
        // Realigns the ice sprite after the turn, and the board re-checks matches with the new
        // face.
        allocateIce();
        gameBoard.startCheckAndDestroy();
    }

    public void allocateIce()
    {
        spriteIce.transform.rotation = Quaternion.identity;
        // The ice stays unrotated at z -1.01 over the dice's x and y, whatever the cube's
        // rotation.
        spriteIce.transform.position = new Vector3(transform.position.x, transform.position.y, -1.01f);
    }

    private void defineNumber()
    {
        // Takes the first side marker at world z in (-1, -0.1] and parses its tag as the number,
        // so tags must be integers or int.Parse throws; with no match the number stays 0.
        activeNumber = 0;
        foreach (GameObject obj in sideNumbers)
        {
            if (obj.transform.position.z > -1)
            {
                if (obj.transform.position.z <= -0.1f)
                {
                    activeNumber = int.Parse(obj.tag);
                    break;
                }
            }
        }
        textInfo.transform.rotation = Quaternion.identity;
    }

    private void defineNeigbors()
    {
        // Only the four orthogonal cells count; missing ground or empty cells are skipped.
        neighborDices.Clear();
        if (activeGround == null)
        {
            return;
        }
        if (activeGround.groundLeft != null && activeGround.groundLeft.activeDice != null)
        {
            neighborDices.Add(activeGround.groundLeft.activeDice);
        }
        if (activeGround.groundRight != null && activeGround.groundRight.activeDice != null)
        {
            neighborDices.Add(activeGround.groundRight.activeDice); 
        }
        if (activeGround.groundTop != null && activeGround.groundTop.activeDice != null) {
            neighborDices.Add(activeGround.groundTop.activeDice);
        }
        if (activeGround.groundBottom != null && activeGround.groundBottom.activeDice != null)
        {
            neighborDices.Add(activeGround.groundBottom.activeDice);
        }
    }

    private void defineAroundDices(){
        // Each diagonal is reached through one fixed neighbour (left then bottom, right then top,
        // top then left, bottom then right), so it is found only if that intermediate ground
        // exists.
        aroundDices.Clear();
        if (activeGround == null)
        {
            return;
        }
        if (activeGround.groundLeft != null && activeGround.groundLeft.activeDice != null)
        {
            aroundDices.Add(activeGround.groundLeft.activeDice);
        }
        if (activeGround.groundLeft != null && activeGround.groundLeft.groundBottom != null && activeGround.groundLeft.groundBottom.activeDice != null)
        {
            aroundDices.Add(activeGround.groundLeft.groundBottom.activeDice);
        }
        if (activeGround.groundRight != null && activeGround.groundRight.activeDice != null)
        {
            aroundDices.Add(activeGround.groundRight.activeDice);
        }
        if (activeGround.groundRight != null && activeGround.groundRight.groundTop != null && activeGround.groundRight.groundTop.activeDice != null)
        {
            aroundDices.Add(activeGround.groundRight.groundTop.activeDice);
        }
        if (activeGround.groundTop != null && activeGround.groundTop.activeDice != null)
        {
            aroundDices.Add(activeGround.groundTop.activeDice);
        }
        if (activeGround.groundTop != null && activeGround.groundTop.groundLeft != null && activeGround.groundTop.groundLeft.activeDice != null)
        {
            aroundDices.Add(activeGround.groundTop.groundLeft.activeDice);
        }
        if (activeGround.groundBottom != null && activeGround.groundBottom.activeDice != null)
        {
            aroundDices.Add(activeGround.groundBottom.activeDice);
        }
        if (activeGround.groundBottom != null && activeGround.groundBottom.groundRight != null && activeGround.groundBottom.groundRight.activeDice != null)
        {
            aroundDices.Add(activeGround.groundBottom.groundRight.activeDice);
        }
    }
    private void defineNeigborItems()
    {

        // Same eight cells and paths as defineAroundDices, collecting items instead of dice.
        neighborItems.Clear();
        if (activeGround == null)
        {
            return;
        }
        if (activeGround.groundLeft != null && activeGround.groundLeft.activeItem != null)
        {
            neighborItems.Add(activeGround.groundLeft.activeItem);
        }
        if (activeGround.groundLeft != null && activeGround.groundLeft.groundBottom != null && activeGround.groundLeft.groundBottom.activeItem != null)
        {
            neighborItems.Add(activeGround.groundLeft.groundBottom.activeItem);
        }
        if (activeGround.groundRight != null && activeGround.groundRight.activeItem != null)
        {
            neighborItems.Add(activeGround.groundRight.activeItem);
        }
        if (activeGround.groundRight != null && activeGround.groundRight.groundTop != null && activeGround.groundRight.groundTop.activeItem != null)
        {
            neighborItems.Add(activeGround.groundRight.groundTop.activeItem);
        }
        if (activeGround.groundTop != null && activeGround.groundTop.activeItem != null)
        {
            neighborItems.Add(activeGround.groundTop.activeItem);
        }
        if (activeGround.groundTop != null && activeGround.groundTop.groundLeft != null && activeGround.groundTop.groundLeft.activeItem != null)
        {
            neighborItems.Add(activeGround.groundTop.groundLeft.activeItem);
        }
        if (activeGround.groundBottom != null && activeGround.groundBottom.activeItem != null)
        {
            neighborItems.Add(activeGround.groundBottom.activeItem);
        }
        if (activeGround.groundBottom != null && activeGround.groundBottom.groundRight != null && activeGround.groundBottom.groundRight.activeItem != null)
        {
            neighborItems.Add(activeGround.groundBottom.groundRight.activeItem);
        }
    }

    public void defineSelf()
    {
        // Reads the number first, then the neighbours; the material reset is skipped for the
        // active dice and for dice being destroyed, so they keep their highlight.
        defineNumber();
        defineNeigbors();
        defineAroundDices();
        defineNeigborItems();
        // destroy
        if (gameBoard.activeDice!=this && !isDestroying)
        {
            deInvertNow();
        }
    }

    public int getActiveNumber()
    {
        return activeNumber;
    }

    public int getActiveScore()
    {
        // Faces 0 and 1 score nothing; every higher face gets the board's single-dice score,
        // floored.
        if (activeNumber > 1)
        {
            return Mathf.FloorToInt(gameBoard.mainBoard.getOneDiceScore());
        }
        return 0;
    }

    public Color getActiveColor()
    {
        // Indexed by face number, so diceSideColors needs entries for 0 through 6.
        return gameBoard.mainBoard.diceSideColors[activeNumber];
    }

    // to prevent destroy in the same time and score calculation
    public void startDestroy()
    {
        isStartDestroy = true;
    }
    
    public void doStartDestroy()
    {
        isDestroying = true;
        // Example: face 3 in a group of 4 gives a multiplier of 4 - 3 + 1 = 2 and a score of base
        // * 2 * (3 / 4) = 1.5 * base; the float cast keeps 3 / 4 from becoming integer 0.
        scoreMultipler = sameDicesCount - activeNumber + 1;
        destroyScore = getActiveScore() * scoreMultipler * ((float)activeNumber / sameDicesCount);
        GetComponent<Animator>().SetBool("isDestroy", isDestroying);
        // Only when ready2reset is set does the countdown restart, the shake play, the multiplier
        // effect show for multipliers above 1, and the neighbouring items react through
        // checkNeighborItems.
        if (ready2reset)
        {
            destroyCountdown = 0;
            GetComponent<Animator>().SetInteger("destroyCountdown", destroyCountdown);
            GetComponent<Animator>().Play("diceShakeStart");

            if (scoreMultipler > 1)
            {
                gameBoard.addEffectScoreMultiply(this);
            }
            checkNeighborItems();
        }

        isStartDestroy = false;
    }

    public void cancelDestroy()
    {
        isCancelDestroy = true;
    }

    public void doCancelDestroy()
    {
        // Undoes doStartDestroy's flags and drops the dice from the board's pending list.
        isDestroying = false;
        destroyCountdown = 0;
        GetComponent<Animator>().SetBool("isDestroy", isDestroying);
        GetComponent<Animator>().SetInteger("destroyCountdown", destroyCountdown);
        gameBoard.dices2Destroy.Remove(this);
    }

    public void markAsDestroyNow()
    {
        // Once marked, Update skips its work unless the dice is flying, and startMoving refuses
        // input; the dice moves from the live lists to dicesMarkedAsDestroy.
        markAsDestroy = true;
        gameBoard.dices.Remove(this);
        gameBoard.baseDices.Remove(this);
        gameBoard.dicesMarkedAsDestroy.Add(this);
    }

    private void confirmDestroy()
    {
        if (isConfirmedDestroy) return;
        // Leaves both pending lists, plays the sound, credits one toward the target for this face,
        // and adds destroyScore.
        gameBoard.dices2Destroy.Remove(this);
        gameBoard.dicesMarkedAsDestroy.Remove(this);
        gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxDestroy, false);

        // targets
        gameBoard.completeTargetBy(activeNumber, 1);
        giveScores();

        isConfirmedDestroy = true;
    }

    public void flyToDestroyPoint()
    {
        // A frozen dice only loses its ice and stays in play.
        if (isFrozen)
        {
            crackIceNow();
            return;
        }
        markAsDestroyNow();
        gameBoard.checkTargetCombo(activeNumber, scoreMultipler);

        // check neighbor items
        checkNeighborItems();
        
        // reset ground
        if (activeGround!=null && activeGround.activeDice == this ) {
            activeGround.activeDice = null;
        }

        // show flying
        flySource = transform;
        // Moves the dice to the destination's depth so the bounds test in fly can succeed.
        flySource.transform.position = new Vector3(flySource.transform.position.x, flySource.transform.position.y, gameBoard.flyDestination.transform.position.z);
        startTime = Time.time;
        // Switches from the animated 3D cube to a flat sprite with a trail coloured by face; the
        // collider and Animator are turned off so the dice no longer interacts or animates.
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Animator>().enabled = false;
        dice3D.SetActive(false);
        GetComponent<SpriteRenderer>().enabled = true;
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/anim/" + getActiveNumber() + "/" + getActiveNumber() + "_12");
        transform.rotation = Quaternion.identity;
        TrailRenderer trail = GetComponent<TrailRenderer>();
        trail.enabled = true;
        trail.material = gameBoard.mainBoard.diceTrailMaterial[getActiveNumber()];
        isFlying = true;
    }
    public void fly()
    {
        if (!isFlying)
        {
            return;
        }

        // Arc centre: the midpoint shifted by +3 on x and -3 on y. Slerping the offsets from this
        // centre bends the path into a curve.
        Vector3 center = (flySource.position + gameBoard.flyDestination.transform.position) * 0.5f;
        center -= new Vector3(-3, 3, 0);
        Vector3 riseRelCenter = flySource.position - center;
        Vector3 setRelCenter = gameBoard.flyDestination.transform.position - center;
        // Each frame covers flyTime * deltaTime of the arc from the current spot, e.g. 0.05 * 0.02
        // = 0.001.
        float fracComplete = flyTime * Time.deltaTime;
        transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
        transform.position += center;
        // Spins 360 degrees per second about z.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - (360 * Time.deltaTime));

        // Shrinks by 2.5 per second while the x scale is above 0.3.
        if (transform.localScale.x > 0.3f)
        {
            float op = (2.5f) * Time.deltaTime;
            transform.localScale = new Vector3(transform.localScale.x - op, transform.localScale.y - op, transform.localScale.z - op);
        }

        // fly over the edge
        if (gameBoard.flyDestination.GetComponent<MeshRenderer>().bounds.Contains(transform.position)) {            
            confirmDestroy();
            // destroy first and delete gameObject becaused it's collided.
            if (gameBoard.flyDestination.transform.position == transform.position)
            {
                isFlying = false;
                destroyNow();
            }
        }
    }

    private void checkNeighborItems()
    {
        ItemObj item = null;
        // A marked dice collects coins, triggers star bonuses and cracks rocks, chosen by tag
        // prefix, and skips other tags; an unmarked dice only plays each item's match animation.
        for (int xx = 0; xx < neighborItems.Count; xx++)
        {
            item = neighborItems[xx];
            if (markAsDestroy)
            {
                if (item.tag.StartsWith("itemCoin"))
                {
                    item.GetComponent<ItemCoin>().setCoinPosition(transform.position);
                    continue;
                }
                if (item.tag.StartsWith("itemStar"))
                {
                    item.GetComponent<ItemStar>().giveABonus(transform.position);
                    continue;
                }
                if (item.tag.StartsWith("itemRock"))
                {
                    item.GetComponent<ItemRock>().crackNow();
                    continue;
                }
            }
            else
            {
                item.playMatchAnim();
            }
        }
    }

    //_____________________
    //
    // Destroy Zone
    //_____________________
    public void playSideChangedEffect()
    {
        // Bursts an explosion in the face's colour at the dice position.
        gameBoard.addExplodeTo(transform.position, getActiveColor());
    }

    public void playDestroyEffect()
    {
        gameBoard.addExplodeTo(transform.position, getActiveColor());
    }
    
    public void startExplode()
    {
        // play an animation
        GetComponent<Animator>().Play("diceExplode");
        destroyScore = getActiveScore();

        markAsDestroyNow();
    }

    public void endExplode()
    {
        playDestroyEffect();
        confirmDestroy();
        destroyNow();
    }
    
    public void explodeNow()
    {
        // Does both explosion steps at once.
        markAsDestroyNow();
        playDestroyEffect();
        destroyScore = getActiveScore();
        confirmDestroy();
        // Explode !!
        destroyNow();
    }

    public void crackIceNow()
    {
        // Hides the ice, plays the crack animation and sound, bursts in the frozen colour with
        // alpha 1, scores the current destroyScore, and requests a cancel of any pending destroy.
        isFrozen = false;
        GetComponent<Animator>().SetBool("isFrozen", isFrozen);
        spriteIce.SetActive(false);
        GetComponent<Animator>().Play("diceCrackIce");
        gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxIceCrack, false);
        Color iceCubeColor = new Color(gameBoard.mainBoard.diceFrozenColor.r, gameBoard.mainBoard.diceFrozenColor.g, gameBoard.mainBoard.diceFrozenColor.b);
        gameBoard.addExplodeTo(transform.position, iceCubeColor);
        giveScores();
        cancelDestroy();
        gameBoard.startCheckAndDestroy();
    }
    
    public void freezeItNow()
    {
        // A dice that is already frozen is left alone, so the freeze animation and sound do not
        // replay.
        if (isFrozen)
        {
            return;
        }
        isFrozen = true;
        GetComponent<Animator>().SetBool("isFrozen", isFrozen);
        spriteIce.SetActive(true);
        allocateIce();
        spriteIce.GetComponent<Animation>().Play("animIceFreeze");
        gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxIceFreeze, true);

    }

    public void freezeDicesAround()
    {
        bool freezed = false;
        DiceObj obj = null;
        for (int xx = 0; xx < aroundDices.Count; xx++)
        {
            obj = aroundDices[xx];
            // Skips dice that are being destroyed, rolling or already frozen; if any dice froze,
            // the snow effect plays once, one unit toward -z.
            if (!obj.isDestroying && !obj.isMoving && !obj.isFrozen)
            {
                obj.freezeItNow();
                freezed = true;
            }
        }
        if (freezed)
        {
            Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.0f);
            gameBoard.addEffectSnow(pos);
        }
    }

    public void giveScores()
    {
        gameBoard.mainBoard.startPlaySfx(gameBoard.mainBoard.audioSfxDestroy, false);
        gameBoard.addScore(destroyScore);
    }

    public void destroyNow()
    {
        // Unity removes the object at the end of the frame, so the re-check below still runs with
        // this component alive.
        Destroy(gameObject);
        gameBoard.startCheckAndDestroy();
    }

    //_____________________
    //
    // Active and Invert Zone
    //_____________________
    public void activateNow()
    {
        // Only one dice is active at a time: the previous one is deactivated first, which also
        // records it as gameBoard.prevDice.
        if (gameBoard.activeDice != null)
        {
            gameBoard.activeDice.deActivateNow();
        }
        gameBoard.activeDice = this;
        if (isBase)
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabBaseDiceActiveMaterial;
        }
        else
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabDiceActiveMaterial;
        }
    }
    
    public void deActivateNow()
    {
        // activeDice is cleared before deInvertNow runs, so its early return for the active dice
        // does not apply here.
        gameBoard.prevDice = gameBoard.activeDice;
        gameBoard.activeDice = null;
        if (!isDestroying)
        {
            deInvertNow();
        }
        else
        {
            invertNow();
        }
    }

    public void invertNow()
    {
        if (isBase)
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabBaseDiceInvertedMaterial;
        }
        else
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabDiceInvertedMaterial;
        }
    }

    public void deInvertNow()
    {
        // The active dice keeps its highlight unless it is being destroyed.
        if (!isDestroying && gameBoard.activeDice == this)
        {
            return;
        }
        if (isBase)
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabBaseDiceMaterial;
        }
        else
        {
            dice3D.GetComponent<MeshRenderer>().material = gameBoard.prefabDiceMaterial;
        }
    }
}
