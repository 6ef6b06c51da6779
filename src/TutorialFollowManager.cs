/*
 * Spawns the tutorial circuit at a start marker found in the level, gives its robot manager a
 * storm instance and the animator, and starts the robot's intro approach. CreateTutorialCircuit
 * must run first, because LaunchTutoRobot reads the manager and circuit name it sets. During
 * calibration in a first tutorial run, it shows the first tutorial text whenever the robot is on
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityStandardAssets.Utility;

public class TutorialFollowManager : MonoBehaviour
{
    private GameObject nullObjectStart;

    public Animator mirAnimator;
    public GameObject circuitToInstantiate;
    public GameObject darkMatterStorm;


    private TutoRobotManager instTutoRobotManager;

    public static string darkMatterStormName = null;

    public static string circuitToInstantiateName = null;  

    TutorialTriggersScript tutoTriggerScriptInst;


    public void CreateTutorialCircuit()
    {
        // Tries the marker under "first", then under "straight(Clone)"; if both are missing, the
        // Instantiate below throws.
        nullObjectStart = GameObject.Find("first/P_A_Line_straight_long_LOD0/P_A_Line_straight_long_Null_LOD0");

        if (nullObjectStart == null) {

            nullObjectStart = GameObject.Find("straight(Clone)/P_A_Line_straight_long_LOD0/P_A_Line_straight_long_Null_LOD0");

        }

        GameObject go = Instantiate(circuitToInstantiate, nullObjectStart.transform.position, Quaternion.identity) as GameObject;
        // Instance names are stored statically so that scene paths can be built from them, such as
        // the ship and "WaypointsFinal".
        circuitToInstantiateName = go.name;
        instTutoRobotManager = GameObject.Find(go.name + "/Ship_Model_").GetComponent<TutoRobotManager>();

        LaunchTutoRobot();
    }

    public void LaunchTutoRobot()
    {
        tutoTriggerScriptInst = GameObject.Find("Controller").GetComponent<TutorialTriggersScript>();

        GameObject go = Instantiate(darkMatterStorm, new Vector3(0f, 0f, 50f), Quaternion.identity) as GameObject;
        darkMatterStormName = go.name;

        instTutoRobotManager.wayPath = GameObject.Find(circuitToInstantiateName + "/WaypointsFinal");
        // The animation flag is set before StartTutorial, and the storm is given in the same call,
        // so both are ready by the robot's next Update.
        TutoRobotManager.waitForRobotAnimation = true;
        instTutoRobotManager.StartTutorial();
        instTutoRobotManager.InitMirAndDarkStorm(mirAnimator, go);
    }

    private void Update()
    {
        // The value 0 stands for the tutorial not yet played, as set by
        // TutorialManager.SetTutoPlayerprefs.
        if (TutorialManager.tutoPlayedIntPlayerpref == 0 && EventGame.isCalibration == true)
        {
            CheckIfRobotIsVisible(); 
        }
    }

    private void CheckIfRobotIsVisible() {
        if (TutoRobotManager.robotShip.GetComponent<Renderer>().isVisible)
        {
            tutoTriggerScriptInst.TutoTextToChoose("TutoTrigger_0");
        }
    }
}
