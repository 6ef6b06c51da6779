using UnityEngine;
using System.Collections;

/// <summary>
/// Sur "Controller". À chaque début de calibration (EventGame.CalibrationStartEvent) : compte à
/// rebours, puis la partie démarre (EventGame.StartGame), ou le tutoriel reprend (EventGame.StartTuto)
/// tant qu'il n'est pas joué.
/// </summary>
public class CalibrationStarter : MonoBehaviour
{
	// Durée du compte à rebours après une résurrection, en secondes (config ReviveLerpTime).
	public static int reviveLerpTime = 3;

	public int calibrationTime = 3;

	void Awake()
	{
		EventGame.CalibrationStartEvent += OnCalibrationStart;
		EventGame.StartGameEvent += OnStartGame;
	}

	void OnDestroy()
	{
		EventGame.CalibrationStartEvent -= OnCalibrationStart;
		EventGame.StartGameEvent -= OnStartGame;
	}

	// La calibration finie (ou le tutoriel), le chemin quitte les portions droites de calibration.
	void OnStartGame()
	{
		CreatePath.instance.isCalibration = false;
	}

	void OnCalibrationStart()
	{
		StopAllCoroutines();
		StartCoroutine(Calibration());
	}

	IEnumerator Calibration()
	{
		int countDown = calibrationTime;
		if (GUIController.isRevive)
		{
			countDown = reviveLerpTime;
			GUIController.isRevive = false;
		}

		SoundManager.PlaySound(GameSounds.CalibrationPending);

		// L'événement est levé avant le passage à l'état calibration. Au tutoriel, on attend aussi
		// que le robot soit arrivé.
		yield return null;
		while (CanvasAnimMainMenu.waitForTutoRobot)
		{
			yield return null;
		}

		for (int i = countDown; i > 0; i--)
		{
			SoundManager.PlaySound(GameSounds.TimerCountdown);
			yield return new WaitForSeconds(1f);
		}

		// Partie quittée pendant le compte à rebours
		if (!EventGame.isCalibration)
			yield break;

		// La valeur CalibrationLost joue le son de calibration réussie.
		SoundManager.PlaySound(GameSounds.CalibrationLost);
		// Libère le vaisseau figé par la mort
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

		if (TutorialManager.isTutoPlaying())
		{
			EventGame.StartTuto();
		}
		else
		{
			EventGame.Instance.StartGame();
		}
	}
}
