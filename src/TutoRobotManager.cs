/*
 * Moves a tutorial robot ship along a waypoint route with a storm object following it, and slows
 * game time when the camera looks away from the robot. Awake publishes the ship through static
 * fields that other scripts read; StartTutorial and InitMirAndDarkStorm must run before Update
 * reaches the branches that use mirAnimator and darkMatterStorm. While waitForRobotAnimation is
 * set, Update eases the robot toward the route until it nears (0,0,-150), then frees the robot
 * and, two seconds later, the storm. Robot and storm both advance the shared route distance pas.
 * After the last tutorial trigger the robot speeds away backward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

using UnityStandardAssets.Utility;

public class TutoRobotManager : MonoBehaviour
{
    /// <summary>
    /// Read in Awake to get instWaypointCircuit, so it must already be set when the object is
    /// created; assigning it later leaves instWaypointCircuit unchanged.
    /// </summary>
    public GameObject wayPath;
   
    public WaypointCircuit instWaypointCircuit;

    private CalibrationStarter instCalibrationStart;

    private GameObject cam;
    public GameObject player;   
    public GameObject triggerLaunchGameAfterTuto;
    public GameObject canvasTutorial;
    public GameObject canvasTutorialRobot;
    private Animator mirAnimator;

    private GameObject darkMatterStorm;


    /// <summary>
    /// World-space step per frame in the end phase; it grows by 2 each frame, so frame n moves 1 +
    /// 2n units.
    /// </summary>
    private float robotShipSpeed = 1f;

    private float facteurAnimationRobot = 4f;

    private bool isRobotBlocked = true;

    private bool isDarkMatterStormBlocked = true;

    /// <summary>
    /// The robot speeds up pas when closer than this to the player, and the storm moves only while
    /// farther than this.
    /// </summary>
    private float minDistance = 100f;

    private int minWayPointDistance = 50;

    private float baseLerp = .5f;
    private float finalLerp = 1f;

    private int target;

    /// <summary>
    /// Distance along the route passed to GetRoutePosition; the robot, the storm and Death all
    /// change it.
    /// </summary>
    private float pas = 0f;

    /// <summary>
    /// Index into points for the robot's heading; it starts at 1, not 0.
    /// </summary>
    private int pointOfWay = 1;

    private Vector3 distance;

    public static bool isInit = false;

    public static bool waitForRobotAnimation = false;

    public static GameObject robotShip = null;
    private bool isRobotVisible = true;
    public static TutoRobotManager instance = null;
    public float tutoTimer = 0f;
    /// <summary>
    /// Finds objects by scene name, so an object named "Controller" with a CalibrationStarter and a
    /// MainCameraPrefab child must exist, and GameLoader.guiController must be set.
    /// </summary>
    private void Awake()
    {
        instCalibrationStart = GameObject.Find("Controller").GetComponent<CalibrationStarter>();
        
        player = GameObject.Find("Controller");
        cam = GameObject.Find("Controller/MainCameraPrefab");

        canvasTutorial = GameObject.Find("Canvas_Popup_Tuto_");
        instWaypointCircuit = wayPath.GetComponent<WaypointCircuit>();

        isInit = true;

        EventGame.StartTuto();

        robotShip = this.gameObject;

        TrackObjects.SetObjToTrack(robotShip);
                
        robotShipSpeed = 1f;

        instance = this;

        GameLoader.guiController.popUpTuto.SetActive(true);
    }

    /// <summary>
    /// Unity renderer callback; it only counts while EventGame.isTutorial is true.
    /// </summary>
    void OnBecameInvisible() {
        if (EventGame.isTutorial)
        {
            isRobotVisible = false;
        }
}
    private float counterForIsRobotVisible = 0f;
    void OnBecameVisible() {
        if (EventGame.isTutorial)
        {
            isRobotVisible = true;
            counterForIsRobotVisible = 0f;
            TutorialTriggersScript.ActiveUnactiveFirstWording(false, 6);
        }
    }

    private void Update()
    {
        // After more than one second off screen, the intro popup is shown; OnBecameVisible resets
        // the counter and hides it.
        if (!isRobotVisible && EventGame.isTutorial) {
            counterForIsRobotVisible += Time.deltaTime;
            if (counterForIsRobotVisible > 1f) {
                TutorialTriggersScript.ActiveUnactiveFirstWording(true, 6);
            }
        }

        if (!EndTriggerTuto.isLastTriggerOfTuto)
        {
            
            if (TutoRobotManager.waitForRobotAnimation == true)
            {
                var pos = new Vector3(0f, 0f, -150f);

                
                // Intro approach: the robot eases toward the route point at pas until it is within
                // 65 units of (0,0,-150).
                if (Vector3.Distance(robotShip.transform.position, pos) > 65f)
                {                    
                    robotShip.transform.position = Vector3.Lerp(robotShip.transform.position, instWaypointCircuit.GetRoutePosition(pas), Time.deltaTime * facteurAnimationRobot);

                }
                else
                {
                    // The storm is released two seconds after this, and the calibration prompt
                    // coroutine starts at the same moment.
                    StartCoroutine(WaitToUnleashDarkMatterStorm());

                    TutoRobotManager.waitForRobotAnimation = false;
                    isRobotBlocked = false;
                    CanvasAnimMainMenu.waitForTutoRobot = false;
                    StartCoroutine(WaitForCalibrationEnd());
                }

            }



            if (isRobotBlocked == false)
            {
                if (GameLoader.wsCall == true && EventGame.isCalibration == false)
                {
                    // An angle in degrees (0 to 180) between the camera's forward and the direction
                    // to the robot.
                    var angle = Vector3.Angle(cam.transform.forward, robotShip.transform.position - player.transform.position);

                    float scaleA = 1f;

                    #region Time scale
                    
                    // scaleA = 1/angle, so at angle 10 it is 0.1, clamped below to 0.2; at angle 4
                    // it is overridden to 1.
                    if (angle != 0)
                    {
                        scaleA = 1f / angle;
                    }

                    

                    // Within 5 degrees, time runs at full speed and the player's rigidbody is
                    // unfrozen.
                    if (angle < 5f)
                    {
                        scaleA = 1f;
                        Time.timeScale = 1;
                        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                        mirAnimator.SetBool("IsCalibrate", true);
                    }

                    else mirAnimator.SetBool("IsCalibrate", false);



                    // Beyond 30 degrees the player's position is frozen and timeScale is left as
                    // it is. Between 5 and 30 degrees, 1/angle is at most 0.2, so time eases
                    // toward 0.2.
                    if (angle > 30f)
                    {
                        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
                    }
                    else
                    {
                        scaleA = Mathf.Clamp(scaleA, .2f, 1f);
                        Time.timeScale = Mathf.Lerp(Time.timeScale, scaleA, Time.deltaTime);
                    }

                    #endregion

                    #region Mouvement   

                    float dist = Vector3.Distance(robotShip.transform.position, player.transform.position);

                    if (dist < minDistance)
                    {
                        // Example: at distance 50, dbyDistance is 0.5 and pas grows by 4.5 per
                        // frame. At distance near 0 it grows by 3, and near 100 by about 6. It is
                        // not scaled by deltaTime.
                        float dbyDistance = dist / minDistance;

                        pas += (1f + dbyDistance) * 3f;

                    }

                    robotShip.transform.position = Vector3.Lerp(robotShip.transform.position, instWaypointCircuit.GetRoutePosition(pas), Time.deltaTime * 10f);

                    // The heading aims at waypoint pointOfWay. The index moves on once the robot
                    // is within 50 units of that point, back to the start after the circuit's last point.
                    var lookDirection = instWaypointCircuit.points[pointOfWay] - robotShip.transform.position;
                    robotShip.transform.forward = Vector3.Lerp(robotShip.transform.forward, lookDirection, Time.deltaTime * 10f);

                    if (Vector3.Distance(robotShip.transform.position, instWaypointCircuit.points[pointOfWay]) < minWayPointDistance)
                    {
                        pointOfWay = (pointOfWay + 1) % instWaypointCircuit.points.Length;
                    }

                    #endregion
                }

                // Counts scaled time from when the robot is freed, even while the route movement
                // above is skipped.
                tutoTimer += Time.deltaTime;
            }

        }
        else if (EndTriggerTuto.isLastTriggerOfTuto)
        {
            robotShipSpeed += 2f;

            // The ship moves opposite to its forward vector.
            Vector3 posToReach = -robotShip.transform.forward * robotShipSpeed;

            robotShip.transform.Translate(posToReach, Space.World);

            GameLoader.guiController.popUpTuto.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        

        // When the storm is more than minDistance from the player, pas is advanced and the storm
        // eases toward that route point at deltaTime rate.
        if (isDarkMatterStormBlocked == false)
        {
            if (GameLoader.wsCall == true && EventGame.isCalibration == false
                && Vector3.Distance(darkMatterStorm.transform.position, player.transform.position) > minDistance)
            {
                

                if (Vector3.Distance(darkMatterStorm.transform.position, player.transform.position) < 100f)
                {
                    pas += 2f;
                }
                else
                    pas += 1.3f;
                
                
                darkMatterStorm.transform.position = Vector3.Lerp(darkMatterStorm.transform.position, instWaypointCircuit.GetRoutePosition(pas), Time.deltaTime);        

            }
        }
    }


    private void OnDestroy()
    {
    }

    public void StartTutorial()
    {
        StartCoroutine(WaitForRobotPosition());
    }

    public IEnumerator WaitForCalibrationEnd()
    {

        // Shows the intro popup each frame while calibration lasts, then hides it one frame after
        // calibration ends.
        while (EventGame.isCalibration == true)
        {
            TutorialTriggersScript.ActiveUnactiveFirstWording(true, 7);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        TutorialTriggersScript.ActiveUnactiveFirstWording(false, 7);

    }

    public IEnumerator WaitForRobotPosition()
    {

        Vector3 target = new Vector3(0f, 0f, -150f);

        // Runs alongside Update's 65-unit check; whichever reaches its distance first frees the
        // robot. transform is the same object as robotShip, which Awake sets to this.gameObject.
        while (Vector3.Distance(robotShip.transform.position, target) > 10f)
        {
            robotShip.transform.position = Vector3.Lerp(transform.position,
                    instWaypointCircuit.GetRoutePosition(pas),
                    Time.deltaTime * facteurAnimationRobot);
            yield return new WaitForEndOfFrame();

        }
        yield return new WaitForEndOfFrame();
        isRobotBlocked = false;
        CanvasAnimMainMenu.waitForTutoRobot = false;
        
    }

    public void InitMirAndDarkStorm(Animator _mirAnimator, GameObject _darkMatterWall) {
        mirAnimator = _mirAnimator;
        darkMatterStorm = _darkMatterWall;
    }

    public IEnumerator WaitToUnleashDarkMatterStorm()
    {
        // WaitForSeconds uses scaled time, so a lowered timeScale lengthens this delay.
        yield return new WaitForSeconds(2f);
        isDarkMatterStormBlocked = false;
    }

    /// <summary>
    /// Restores normal time and puts the wall 100 units ahead of the player on z. The robot goes to
    /// the nearest waypoint, or to the following one on the circuit if that waypoint has a larger z
    /// than the player. pas is then reset to that waypoint's distance along the route.
    /// </summary>
    public void Death() {
        Time.timeScale = 1;
        // If no waypoint is closer than this sentinel, pos stays at zero and i at 0.
        float nearestDistance = 1000000;
        Vector3 pos = Vector3.zero;
        int i = 0;

        darkMatterStorm.transform.position = player.transform.position + new Vector3(0f, 0f, 100f);

        for (int j = 0 ; j < instWaypointCircuit.Waypoints.Length; j++)
        {
            float waypointDistance = Vector3.Distance(instWaypointCircuit.Waypoints[j].position, player.transform.position);

            if (waypointDistance < nearestDistance)
            {
                nearestDistance = waypointDistance;
                pos = instWaypointCircuit.Waypoints[j].position;
                i = j;
            }
        }

        if (pos.z > player.transform.position.z)
        {
            i = (i + 1) % instWaypointCircuit.Waypoints.Length;
            pos = instWaypointCircuit.Waypoints[i].position;
        }

        robotShip.transform.position = pos;
        pas = 0;
        // pas becomes the sum of segment lengths up to waypoint i: for i = 2 it is |W0W1| +
        // |W1W2|; for i = 0 it stays 0.
        for (int j = 0; j < i; j++)
        {
            pas += Vector3.Distance(instWaypointCircuit.Waypoints[j].position, instWaypointCircuit.Waypoints[j + 1].position);
        }
    }
}
