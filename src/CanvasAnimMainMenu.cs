/*
 * Drives the change from main menu to gameplay: it switches between the main camera and the intro
 * and ship cameras, starts the intro or tutorial animations, and hands off to calibration.
 * StartCanvasAnim must run first, because it fills the door, gyro and path references that the
 * other methods use. Update copies the public alpha and interactable fields onto the canvas groups
 * every frame, so anything that changes those fields, such as an animation, appears on the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasAnimMainMenu : MonoBehaviour
{
	public Camera mainCam;
	public Camera introCam;
	public Camera shipCam;
	public Canvas canvasHUD;
	public Canvas canvasMainMenu;
	public Canvas canvasTuto;
	public GameObject tutoCanvasGo;
	public Text tutoCalibrationText;
	public CanvasGroup groupMainMenu;
	public CanvasGroup groupHUD;
	public bool groupMainInteractable;
	public float alphaHUD;
	public float alphaMainMenu = 1;
	public float alphaTuto;
	public GameObject doorEndIntro;
	public Animator doorAnimator;
	public Animator introAnimator;
	public bool fadeMainMenu;
	public static bool waitForTutoRobot = false;
	TutorialFollowManager instTutoFollowManager;
	public GameObject controllerToActivate;
	CreatePath createPathInst;
	TubeAndGyro gyroCtrl;

	public void Awake ()
	{
		// The flag is static, so it survives scene reloads; clearing it here stops a value set
		// during an earlier load from carrying over.
		waitForTutoRobot = false;
	}

	public void StartCanvasAnim ()
	{
		try {
			doorEndIntro = GameObject.Find ("IntroDecor/P_Tuto_Straight_B_End/DoorEndIntro");
			doorAnimator = doorEndIntro.GetComponent<Animator> ();
			controllerToActivate = GUIController.controller;
			gyroCtrl = controllerToActivate.GetComponent<TubeAndGyro> ();
			createPathInst = GameObject.Find ("nullTocreatePath").GetComponent<CreatePath> ();
			mainCam.enabled = false;
			introCam.enabled = true;
			shipCam.enabled = true;
		} catch {
			// Any exception during the lookups reloads the first scene; a GameObject.Find that
			// returns null fails at the GetComponent call that follows it.
			Application.LoadLevel (0);
		}
	}

	private void Update ()
	{
		groupMainMenu.alpha = alphaMainMenu;
		groupHUD.alpha = alphaHUD;
		groupMainMenu.interactable = groupMainInteractable;
	}

	public void startGameStandard ()
	{
		RaycastTrigger.SetRayStartTrigger (false);
		SoundManager.StopShipRoar ();

		// A stored value of 0 takes the tutorial branch, which does not start path building; any
		// other value starts the standard run and builds the path.
		if (TutorialManager.tutoPlayedIntPlayerpref == 0) {
			TutorialManager.TutorialCount++;

			GAManager.SendEvent (GAEventCategories.tuto, GAEventActions.tutorialPlayed, TutorialManager.TutorialCount.ToString (), 1);
			canvasHUD.gameObject.SetActive (true);
			introAnimator.SetBool ("launchStartAnimTuto", false);
			introAnimator.SetBool ("launchStartAnimTuto", true);
		} else {
			canvasHUD.gameObject.SetActive (true);
			introAnimator.SetBool ("launchStartAnim", false);
			introAnimator.SetBool ("launchStartAnim", true);
			ConsumableManager.instance.CheckForDistanceConsumable ();
			createPathInst.StartBuild ();
		}
		GAManager.SendScreen (GAScreens.in_game);
		GAManager.SendEvent (GAEventCategories.home, GAEventActions.start);
	}

	public void StartHUDAnimation ()
	{
		canvasHUD.GetComponent<Animator> ().SetTrigger ("isHudLaunch");
	}

	public void StartClassicCalibration ()
	{
		// Reverses the camera setup made in StartCanvasAnim, returning to the main camera before
		// calibration begins.
		mainCam.enabled = true;
		introCam.enabled = false;
		shipCam.enabled = false;

		StartVideo.introDecorGO.SetActive (false);
		gyroCtrl.AttachGyro ();
		EventGame.CalibrationStart ();
		canvasMainMenu.gameObject.SetActive (false);
	}

	public void StartTutoAnim ()
	{
		// Raised before the tutorial circuit is created; Awake clears it again.
		waitForTutoRobot = true;
		instTutoFollowManager = GameObject.Find ("GUIObject").GetComponent<TutorialFollowManager> ();
		instTutoFollowManager.CreateTutorialCircuit ();
		mainCam.enabled = true;
		introCam.enabled = false;
		shipCam.enabled = false;
		canvasMainMenu.gameObject.SetActive (false);
		gyroCtrl.AttachGyro ();
		Debug.LogWarning ("calibration start here ???");
		EventGame.CalibrationStart ();

		StartVideo.introDecorGO.SetActive (false);
	}

	public void FadeInMainMenu ()
	{
		fadeMainMenu = true;
		introAnimator.SetBool ("fadeInMenu", fadeMainMenu);
	}

	public void closeTheDoor ()
	{
		doorAnimator.SetTrigger ("closeIt");
	}

	public void openTheDoor ()
	{
		doorAnimator.SetTrigger ("openIt");
	}

	public void RestartAnimations ()
	{
		// Clears both launch flags, so startGameStandard can set either one again.
		introAnimator.SetBool ("launchStartAnim", false);
		introAnimator.SetBool ("launchStartAnimTuto", false);
	}
}
