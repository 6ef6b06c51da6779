/*
 * Reacts to the ship's physics collisions by sorting each hit into a side graze or a head-on hit,
 * using the angle between the ship's forward axis and the contact normal. A side graze starts a
 * corrective rotation that Update slerps back to identity. It also flashes the hexadot image and
 * sparks on one side and raises a counter that a coroutine lowers again later. A head-on hit
 * breaks an active shield, is absorbed by invincibility, or ends the run through Death or
 * DeathTuto. Revive and Reset restore this shared static state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CollisionHandler : MonoBehaviour
{
    public float timerSwitchControl = 0.1f;

    //Hexadot adaptative transparency color
    Color hexadotColorInit = new Color(0.306f, 0.643f, 0.937f , 1f);

    Color sideShockColor = new Color(1f, 1f , 1f, 0.57f);
    Color sideShockDisableColor = new Color(1f, 1f, 1f, 0f);

    public TubeAndGyro tubeAndGyroScript;
    public ObstacleTrigger obstacleTriggerScript;

    //Save the magn of the ship at the last collision frame
    public float magnShipBeforeCollision;
    //To know if the player comes from front or side
    public static Vector3 hitNormalCollision;

    /// <summary>
    /// Set only when a head-on contact kills the ship, to the name of the root object that was hit.
    /// </summary>
    public string collisionName;

    //Bool to know if the control must be blocked or not
    public static bool blockControl = false;

    //Bool to know if correction must be applied
    public static bool needRotCorrection = false;

    private int _sideColCount = 0;
    /// <summary>
    /// Counts side grazes that are still in their recovery window. Outside the tutorial, a side hit
    /// needs this to be 0, so a second graze before _Repair has lowered the count is treated as
    /// head-on.
    /// </summary>
    private int sideCollisionCount
    {
        get
        {
          return _sideColCount;
        }
        set
        {
            // Only increases schedule a decrement. Setting it to 0 in Start, Reset, Death or
            // revive never starts _Repair.
            if (value > sideCollisionCount)
            {
                StartCoroutine(_Repair());
            }
            _sideColCount = value;
        }
    }

    public static float timerCollisionStay = 2f;

    //Use for correction after hitting wall
    public static Quaternion torqueForce = Quaternion.identity;

    public static int forceAtCollision = 5;

    //Use for correction after hitting wall
    public static Vector3 torqueForceAxe;

    /// <summary>
    /// Assigned in Start. The static Revive and GetLastCollisionTransform go through it.
    /// </summary>
    public static CollisionHandler Instance;

    public GUIAnimateAlpha deathAnimation;

    public Image leftHexImage, rightHexImage;
    public ParticleEmitter sparksL, sparksR;

    GUIController guiControllerInst;
    ScoresCounter sc;
    Scores scoresInstance;

    /// <summary>
    /// Holds the first contact of the latest collision. A default ContactPoint stands for no
    /// collision in IsInCollision.
    /// </summary>
    private static ContactPoint lastCollisionPoint;
    public static ContactPoint LastCollisionPoint
    {
        get
        {
            return lastCollisionPoint;
        }
    }

    private bool needUpdateShieldInvincibility;
    public bool isInvincible;
    private float invincibilityTime = 1f;
    /// <summary>
    /// Runs from 0 to 1 over invincibilityTime seconds of scaled time, so with the value 1 the
    /// window lasts one second.
    /// </summary>
    private float invincibilityFactor;

    /// <summary>
    /// The transform the ship is placed at on revive. Reset clears it to null, so ReviveActions
    /// needs a collision after the last Reset.
    /// </summary>
    public Transform lastCollisionRootTransform;

    public GameObject firstDeathWording;

    /// <summary>
    /// Both revive flags are set only when the tutorial-played preference matches its played value.
    /// </summary>
    public bool wasRevive = false;

    public bool haveReviveThisSession = false;

    /// <summary>
    /// The scene lookups need objects at exactly these hierarchy paths. The ResetEvent subscription
    /// is paired with the unsubscribe in OnDestroy.
    /// </summary>
    private void Awake()
    {
        sparksL = GameObject.Find("MainCameraPrefab/SparksL").GetComponent<ParticleEmitter>();
        sparksR = GameObject.Find("MainCameraPrefab/SparksR").GetComponent<ParticleEmitter>();
        sc = GameObject.Find("Scores").GetComponent<ScoresCounter>();
        scoresInstance = GameObject.Find("Scores").GetComponent<Scores>();
        tubeAndGyroScript = GameObject.Find("Controller").GetComponent<TubeAndGyro>();

        sparksL.emit = false;
        sparksR.emit = false;

        haveReviveThisSession = false;

        EventGame.ResetEvent += Reset;
    }
    private void OnDestroy()
    {
        EventGame.ResetEvent -= Reset;
    }

    void Start()
    {
        sideCollisionCount = 0;
        Instance = this;
        guiControllerInst = GameObject.Find("GUIObject").GetComponent<GUIController>();
        obstacleTriggerScript = GameObject.Find("ObstacleTrigger").GetComponent<ObstacleTrigger>();
    }

    void Update()
    {
        if (needRotCorrection){//Lerp from angle to another
            // Slerp with t = deltaTime removes about that fraction of the remaining rotation each
            // frame, so the offset decays exponentially. At 60 fps that is roughly 1.7% per frame.
            torqueForce = Quaternion.Slerp(torqueForce, Quaternion.identity, Time.deltaTime * 1f);
            
            // Only x and y are tested. For a 28 degree rotation about x the component starts near
            // sin(14°) ≈ 0.24 and falls below 0.01 after about 3.2 seconds. An axis lying along z
            // passes on the first frame.
            if (Mathf.Abs(torqueForce.x) <= 0.01f && Mathf.Abs(torqueForce.y) <= 0.01f)
            {
                RecupGyro();
            }
        }

        // In the tutorial the ship stays invincible every frame. Outside it, the window closes
        // once the factor reaches 1.
        if (isInvincible && !EventGame.isTutorial)
        {
            invincibilityFactor += Time.deltaTime / invincibilityTime;

            if (invincibilityFactor >= 1f)
            {
                isInvincible = false;
            }
        }
        else if (EventGame.isTutorial)
        {
            isInvincible = true;
        }
    }

    public void Reset()
    {
        // A cross-fade duration of 0 snaps both hexadots back to their start color at once.
        rightHexImage.CrossFadeColor(hexadotColorInit, 0f, true, false);
        leftHexImage.CrossFadeColor(hexadotColorInit, 0f, true, false);

        TubeAndGyro.blockControl = false;
        tubeAndGyroScript.ResetTimeSpentInGame();
        tubeAndGyroScript.ResetSpeedValue();
        needRotCorrection = false;
        sideCollisionCount = 0;
        torqueForce = Quaternion.identity;
        torqueForceAxe = Vector3.zero;
        lastCollisionPoint = new ContactPoint();
        lastCollisionRootTransform = null;

        haveReviveThisSession = false;
    }

    public static bool IsInCollision(){
        // This is false while the stored contact point sits at the origin, which is the case after
        // Reset or a revive puts in a default ContactPoint.
        return lastCollisionPoint.point.sqrMagnitude >= 0.01f;
    }

    //Detect the surprised hit trigger
    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact is used, both for the side test and for the left/right choice.
        lastCollisionPoint = collision.contacts[0];
        if (!EventGame.isTutorial)
        {
            lastCollisionRootTransform = lastCollisionPoint.otherCollider.transform.root;
        }
        else
        {
            if (collision.gameObject.tag == "obstacles")
            {
                // In the tutorial, the revive point is an obstacle's parent, or otherwise the hit
                // collider itself.
                lastCollisionRootTransform = lastCollisionPoint.otherCollider.transform.parent.transform;
            }
            else
            {
                lastCollisionRootTransform = lastCollisionPoint.otherCollider.transform;
            }
        }

        // The last tutorial trigger redirects the revive point to the second spawned portion. The
        // flag is cleared here, so this applies to one collision only.
        if(EndTriggerTuto.isLastTriggerOfTuto)
        {
            lastCollisionRootTransform = CreatePath.instance.lastSpawnedPortions[1].transform;
            EndTriggerTuto.isLastTriggerOfTuto = false;
        }

        //Save magn
        magnShipBeforeCollision = TubeAndGyro.shipMagn;
        hitNormalCollision = collision.contacts[0].normal;

        //Normal test side hit or not
        bool sideHit = Vector3.Angle(transform.forward, collision.contacts[0].normal) > 35f && (TutorialManager.isTutoPlaying() || sideCollisionCount<1);
        
        if(sideHit)
        {
            needRotCorrection = true;
            StartCoroutine(tubeAndGyroScript.WaitForPhysics());

            // forced corrective angle
            torqueForceAxe = Vector3.Cross(hitNormalCollision, Camera.main.transform.forward).normalized;
            torqueForce = Quaternion.Euler(-torqueForceAxe * 28f);

            // Side Shock SFX
            SoundManager.PlaySound(GameSounds.SideShock, 1f);

            //If lifegem not booster
            if (!Shield.isActivated)
            {
                // This increment starts a _Repair coroutine through the property setter.
                ++sideCollisionCount;
                obstacleTriggerScript.ResetGaugeValue(sideHit);

                //Test which side we hit (left or right)
                if ((collision.contacts[0].point - (transform.position + transform.right)).sqrMagnitude > (collision.contacts[0].point - (transform.position - transform.right)).sqrMagnitude)
                {
                    rightHexImage.CrossFadeColor(Color.red, 0.1f, true, false);
                    StartCoroutine(_HexImageToNormal(rightHexImage, null, sparksR));
                    // Circle side color animation
                    StartCoroutine(TimerSideShock(deathAnimation.sideShockAnimTime));
                }
                else
                {
                    leftHexImage.CrossFadeColor(Color.red, 0.1f, true, false);
                    StartCoroutine(_HexImageToNormal(leftHexImage, null, sparksL));
                    StartCoroutine(TimerSideShock(deathAnimation.sideShockAnimTime));
                }

                deathAnimation.SideCollActivate();
            }
            else
            {
                // With the shield up, a side hit consumes the shield instead: the counter and
                // hexadots are untouched, and an obstacle is destroyed.
                if (collision.transform.tag == "obstacles")
                {
                    Destroy(collision.gameObject);
                }

                Shield.BreakShield();
            }
        }//end sideHit
        else
        {
            //If lifegem active and sideHit is false
            if (Shield.isActivated)
            {
                Shield.BreakShield();

                // Invincibility starts only after an obstacle breaks the shield. The block below
                // then sees isInvincible and destroys that obstacle in the same call.
                if (collision.transform.tag == "obstacles")
                {
                    ActiveInvincibility();
                }
            }

            // An invincible ship passes through obstacles by destroying them. In the tutorial this
            // still plays the death animation.
            if(isInvincible && collision.transform.tag == "obstacles")
            {
                //Do an animation for particular shield vs wall situation
                if (EventGame.isTutorial)
                {
                    obstacleTriggerScript.ResetGaugeValue(sideHit);

                    deathAnimation.ActivateDeath();
                }

                Destroy(collision.gameObject);
            }
            else if(collision.transform.tag != "FX")
            {
                obstacleTriggerScript.ResetGaugeValue(sideHit);

                collisionName = collision.transform.root.gameObject.name;

                //Nornal death
                if (!EventGame.isTutorial)
                {
                    Death(collision);
                }
                else //Tuto death
                {
                    DeathTuto();
                }
            }
        }//end else
    }//End OnCollisionEnter

    private void ActiveInvincibility()
    {
        // Restarting the factor gives a full invincibilityTime window even if one is already
        // running.
        invincibilityFactor = 0f;
        isInvincible = true;
    }

    void OnCollisionExit()
    {
        timerCollisionStay = 2f;
    }

    void RecupGyro()
    {
        needRotCorrection = false;
        torqueForceAxe = Vector3.zero;
        torqueForce = Quaternion.identity;
    }

    public void SendScoreToSmartConfig(int scoresValue)
    {
        // The score is pushed only while the subscribe flag equals 1. The Facebook flag is raised
        // only when FB also reports a login.
        if (SmartConfigConnections.isSubscribe == 1) // Send best score to SC !
        {
            EditableValues.smartConfig.PushScore(scoresValue, false);

            if (FB.IsLoggedIn == true)
            {
                SmartConfigConnections.isScoreWithFb = 1;
            }
        }
    }

    /// <summary>
    /// The score is read, pushed and saved before StopAllCoroutines. After that the counter is set
    /// to 0 by hand, because any pending _Repair decrements have been cancelled.
    /// </summary>
    void Death(Collision collision)
    {
        EventGame.Instance.simpleSpeedPrefab.SetActive(false);
        // Disable sides bool
        tubeAndGyroScript.ResetNearSideBools();

        ItemController.gamesCount++;

        FreezePlayerPos();

        EventGame.PauseGame();

        //Save score
        int score = sc.ReturnMainScore();

        SendScoreToSmartConfig(score);

        Scores.PushScores(score);
        scoresInstance.SaveScores();
        TubeAndGyro.UpdateShipMagnWithPlayerHighScore();

        //Death SFX
        SoundManager.PlaySound(GameSounds.Death, 1f);
        //End all effects
        StopAllCoroutines();
        Item.CancelAllBooster();

        rightHexImage.CrossFadeColor(Color.red, 0.1f, true, false);
        leftHexImage.CrossFadeColor(Color.red, 0.1f, true, false);

        needRotCorrection = false;
        sideCollisionCount = 0;

        torqueForce = Quaternion.identity;
        torqueForceAxe = Vector3.zero;

        if (sparksL || sparksR)
        {
            sparksL.emit = false;
            sparksR.emit = false;
        }

        deathAnimation.ActivateDeath();

        // Disabling the obstacle's collider stops it raising further collisions with the frozen
        // ship.
        if (collision.gameObject.tag == "obstacles")
        {
            collision.collider.enabled = false;
        }
    }

    /// <summary>
    /// Unlike Death, this saves no score, leaves the games count and boosters alone, and sets
    /// Time.timeScale to 1 after PauseGame.
    /// </summary>
    public void DeathTuto()
    {
        FreezePlayerPos();

        EventGame.PauseGame();
       
        //Death SFX
        SoundManager.PlaySound(GameSounds.Death, 1f);
        //End all effects
        StopAllCoroutines();

        rightHexImage.CrossFadeColor(Color.red, 0.1f, true, false);
        leftHexImage.CrossFadeColor(Color.red, 0.1f, true, false);

        needRotCorrection = false;
        sideCollisionCount = 0;

        torqueForce = Quaternion.identity;
        torqueForceAxe = Vector3.zero;

        if (sparksL || sparksR)
        {
            sparksL.emit = false;
            sparksR.emit = false;
        }

        Time.timeScale = 1f;
        deathAnimation.ActivateDeath();
    }

    void FreezePlayerPos()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // FreezeAll locks both position and rotation on the rigidbody, and zeroing the velocity
        // stops motion already under way.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

        TubeAndGyro.blockControl = true;
    }

    /// <summary>
    /// Sparks run for one second, and then the hexadot fades back over two seconds. The sideImg
    /// argument is not read here.
    /// </summary>
    IEnumerator _HexImageToNormal(Image hexImage, Image sideImg, ParticleEmitter sparks)
    {
        sparks.emit = true;
        yield return new WaitForSeconds(1f);
        sparks.emit = false;
        hexImage.CrossFadeColor(hexadotColorInit, 2f, true, false);

        GUIAnimateAlpha.activateSideShock = false;
    }

    IEnumerator TimerSideShock(float waitTime){
            yield return new WaitForSeconds(waitTime);
            deathAnimation.DesactivateSideShock();
        }

    /// <summary>
    /// Depends on Instance, which is set in Start.
    /// </summary>
    public static void Revive()
    {
        Instance.ReviveActions();
    }

    void ReviveActions()
    {
        sideCollisionCount = 0;

        deathAnimation.DesactivateDeath();

		TubeAndGyro.blockControl = false;

        rightHexImage.CrossFadeColor(hexadotColorInit, 1f, true, false);
        leftHexImage.CrossFadeColor(hexadotColorInit, 1f, true, false);

        if (TutorialManager.isTutorialPlayedStringPlayerpref == TutorialManager.tutoPlayedStringValue)
        {
            wasRevive = true;
            haveReviveThisSession = true;
        }
        else
        {
            TutoRobotManager.instance.Death();
        }

        // Puts the ship at the stored hit transform, with its forward along that transform's
        // negative up axis.
        Transform lastHitTransform = lastCollisionRootTransform;
        transform.position = lastHitTransform.position;
        transform.up = Vector3.up;
        transform.forward = -lastHitTransform.up;

        if (!EventGame.isTutorial)
        {
            Piece piece = lastCollisionRootTransform.GetComponentInChildren<Piece>();

            if (piece)
            {
                piece.DestroyObstacles();
            }
        }

        // Clearing the contact point makes IsInCollision false, and RecupGyro drops any correction
        // still running.
        lastCollisionPoint = new ContactPoint();

        RecupGyro();
    }

    public static Transform GetLastCollisionTransform(){
        return Instance.lastCollisionRootTransform;
    }

    /// <summary>
    /// Each 0.1 step waits 0.1 seconds plus a fixed update, so the real delay is at least
    /// sideShockAnimTime. For example, a time of 1 gives about ten iterations.
    /// </summary>
    IEnumerator _Repair(){
        float time = deathAnimation.sideShockAnimTime;
        while (time > 0f)
        {
            time -= 0.1f;
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForFixedUpdate();
        }

        --sideCollisionCount;
    }
}
