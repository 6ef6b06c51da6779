/*
 * Closes the tutorial when the player first enters this trigger. Start hands the last tutorial
 * portion's transform to CreatePath.instance; the trigger then counts the finished tutorial,
 * reports it to GAManager and sets the time scale back to 1. Two coroutines follow: one, after the
 * frame ends, wakes CreatePath, starts the game through EventGame and saves the tutorial prefs;
 * the other sets the ship's starting magnitude from the tutorial time and, five seconds later,
 * destroys the tutorial circuit and storm objects.
 */
using UnityEngine;
using System.Collections;

public class EndTriggerTuto : MonoBehaviour
{
	CreatePath instCreatePath;
	public GameObject lastTutoPortionNullObject, lastTutoPortionBase;

	private bool isTriggered;

	public static bool isLastTriggerOfTuto;

	void Start()
	{
		instCreatePath = GameObject.Find("nullTocreatePath").GetComponent<CreatePath>();
		isTriggered = false;
		isLastTriggerOfTuto = false;

		CreatePath.instance.lastTutoPortionInst = lastTutoPortionBase;
		CreatePath.instance.lastTutoPortionInstWorldRot = lastTutoPortionBase.transform.rotation.eulerAngles;
		CreatePath.instance.lastTutoPortionInstWorldPos = lastTutoPortionBase.transform.position; 
	}

	void OnTriggerEnter(Collider _collider)
	{
		// isTriggered makes this one-shot per component, so a second contact does not repeat the
		// count, the event or the coroutines.
		if (_collider.gameObject.tag == "Player" && !isTriggered)
		{
			if (TutorialManager.nbOfTutoFinished == 0)
			{
				TutorialManager.IsFirstDeath = true;
				CollisionHandler.Instance.firstDeathWording.SetActive(true);
			}

			TutorialManager.nbOfTutoFinished++;

			GAManager.SendEvent(GAEventCategories.tuto, GAEventActions.tutorialFinished,
				TutorialManager.nbOfTutoFinished.ToString(), 1);

			Time.timeScale = 1f;

			isTriggered = true;
			isLastTriggerOfTuto = true;

			StartCoroutine(WaitToGetFirstPortion());
			StartCoroutine(WaitToDestroyTuto());
		}
	}

	IEnumerator WaitToDestroyTuto()
	{
		// Faster tutorials start at a higher level index: a tutoTimer of 35 picks index 2, and 55
		// picks index 0. Only the 30 to 40 band also copies the value into shipMagn.
		if (TutoRobotManager.instance.tutoTimer <= 30f) TubeAndGyro.shipMagnInit = TubeAndGyro.shipMagnLevelsToStart[3];
		else if (TutoRobotManager.instance.tutoTimer <= 40f) {
			TubeAndGyro.shipMagnInit = TubeAndGyro.shipMagnLevelsToStart[2];
			TubeAndGyro.shipMagn = TubeAndGyro.shipMagnInit;
		}
		else if (TutoRobotManager.instance.tutoTimer <= 50f) TubeAndGyro.shipMagnInit = TubeAndGyro.shipMagnLevelsToStart[1];
		else TubeAndGyro.shipMagnInit = TubeAndGyro.shipMagnLevelsToStart[0];

		TubeAndGyro.instance.LerpSpeedAfterTuto();

		yield return new WaitForSeconds(5f);

		GameObject circuitTutoInst = GameObject.Find(TutorialFollowManager.circuitToInstantiateName);
		GameObject darkMatterInst = GameObject.Find(TutorialFollowManager.darkMatterStormName);

		Destroy(circuitTutoInst);
		Destroy(darkMatterInst);
	}

	IEnumerator WaitToGetFirstPortion()
	{
		yield return new WaitForEndOfFrame();

		CreatePath.instance.AwakeAfterStartTuto();

		EventGame.Instance.StartGame();

		TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);
	}
}
