using UnityEngine;
using System.Collections;

/// <summary>
/// Sur "Controller", le vaisseau. Seul lecteur de l'inclinaison de l'appareil : elle fait rouler le
/// vaisseau, qui avance tout droit (vers -transform.forward) à la vitesse shipMagn, atteinte avec
/// l'accélération shipSpeed. shipMagn part de shipMagnInit et monte jusqu'à maxMagn.
/// </summary>
public class TubeAndGyro : MonoBehaviour
{
	//Valeurs de la config (EditableValues)
	public static float lowPassFilterFactor = 0.2f;
	public static float rollSpeedFactor = 3f;
	public static float rolldivideFactor = 2f;
	public static float shipSpeed = 60f;
	public static float maxMagn = 120f;
	public static float increaseShipMagnFactor = 0.5f;
	public static float magnFactor = 1f;
	// Ces valeurs règlent la sustentation physique du vaisseau, que le stand-in n'a pas ; elles
	// sont seulement conservées.
	public static float increaseHoverForceFactor;
	public static float hoverForceMax;
	public static float hoverForceInit;
	public static float hoverHeight;

	public static int[] ScoreLevelToSetShipMagn = new int[4];
	public static int[] shipMagnLevelsToStart = new int[4];

	public static float shipMagn;
	public static float timeSpentInGame;

	public static bool blockControl = false;

	public static TubeAndGyro instance;

	// Niveau de départ gardé d'une session à l'autre (EditableValues ne le sème qu'une fois).
	public static float shipMagnInit
	{
		get { return PlayerPrefs.GetFloat("shipMagnInit", 50f); }
		set { PlayerPrefs.SetFloat("shipMagnInit", value); }
	}

	public static float shipMagnTutoInit
	{
		get { return PlayerPrefs.GetFloat("shipMagnTutoInit", 50f); }
		set { PlayerPrefs.SetFloat("shipMagnTutoInit", value); }
	}

	// Levé par RaycastTrigger tant qu'un mur est tout près.
	private bool _rayStartTrigger;
	public bool rayStartTrigger
	{
		get { return _rayStartTrigger; }
		set
		{
			if (value && !_rayStartTrigger && EventGame.isPlayable)
			{
				SoundManager.PlaySound(GameSounds.NearWall);
			}
			_rayStartTrigger = value;
		}
	}

	private Vector3 filteredAcceleration;
	private Vector3 calibratedAcceleration;
	private int nextScoreLevel = 0;
	private float currentSpeed = 0f;
	// L'écart de CollisionHandler.torqueForce déjà appliqué à la rotation du vaisseau.
	private Quaternion appliedTorque = Quaternion.identity;

	private Vector3 startPosition;
	private Quaternion startRotation;

	private Rigidbody rb;
	private ScoresCounter sc;

	private float lerpAfterTutoTime = 2f;

	void Awake()
	{
		instance = this;
		startPosition = transform.position;
		startRotation = transform.rotation;

		EventGame.ResetEvent += OnReset;
	}

	void OnDestroy()
	{
		EventGame.ResetEvent -= OnReset;
	}

	void Start()
	{
		rb = GetComponent<Rigidbody>();
		sc = GameObject.Find("Scores").GetComponent<ScoresCounter>();
		ResetSpeedValue();
	}

	void Update()
	{
		filteredAcceleration = Vector3.Lerp(filteredAcceleration, Input.acceleration, lowPassFilterFactor);

		// Après un choc latéral, la rotation suit torqueForce, que CollisionHandler ramène à l'identité.
		if (CollisionHandler.needRotCorrection)
		{
			transform.rotation = CollisionHandler.torqueForce * Quaternion.Inverse(appliedTorque) * transform.rotation;
			appliedTorque = CollisionHandler.torqueForce;
		}
		else
		{
			appliedTorque = Quaternion.identity;
		}

		if (!EventGame.isPlayable)
			return;

		timeSpentInGame += Time.deltaTime;

		if (!blockControl)
		{
			// Roulis : l'écart d'inclinaison depuis la calibration, en degrés par image ; l'appareil penché à droite,
			// le vaisseau (qui avance vers -forward) roule à droite.
			float tilt = filteredAcceleration.x - calibratedAcceleration.x;
			transform.Rotate(0f, 0f, tilt * rollSpeedFactor / rolldivideFactor);
		}

		UpdateShipMagn();

		// shipMagn est la vitesse visée ; shipSpeed est l'accélération pour l'atteindre.
		if (rb.constraints == RigidbodyConstraints.FreezeAll || rb.constraints == RigidbodyConstraints.FreezePosition)
		{
			currentSpeed = 0f;
			return;
		}

		float wantedSpeed = shipMagn * magnFactor;
		if (SpeedEnhancerManager.isAccelerated)
		{
			wantedSpeed *= SpeedEnhancerManager.speedFactor;
		}
		currentSpeed = Mathf.MoveTowards(currentSpeed, wantedSpeed, shipSpeed * Time.deltaTime);
		transform.position = transform.position - transform.forward * currentSpeed * Time.deltaTime;
	}

	/// <summary>
	/// Hors tutoriel, shipMagn monte de increaseShipMagnFactor par seconde jusqu'à maxMagn, et chaque
	/// palier de score de ScoreLevelToSetShipMagn franchi la porte au moins à la vitesse de ce palier.
	/// </summary>
	void UpdateShipMagn()
	{
		if (EventGame.isTutorial)
			return;

		shipMagn = Mathf.Clamp(shipMagn + increaseShipMagnFactor * Time.deltaTime, 0f, maxMagn);

		if (nextScoreLevel < ScoreLevelToSetShipMagn.Length && sc.ReturnMainScore() >= ScoreLevelToSetShipMagn[nextScoreLevel])
		{
			if (shipMagnLevelsToStart[nextScoreLevel] > shipMagn)
			{
				shipMagn = Mathf.Clamp(shipMagnLevelsToStart[nextScoreLevel], 0f, maxMagn);
			}
			nextScoreLevel++;
		}
	}

	/// <summary>
	/// Début d'une partie depuis le menu : l'inclinaison actuelle devient la position neutre et la
	/// vitesse repart de sa valeur de départ.
	/// </summary>
	public void AttachGyro()
	{
		filteredAcceleration = calibratedAcceleration = Input.acceleration;
		ResetSpeedValue();
	}

	public void ResetSpeedValue()
	{
		shipMagn = TutorialManager.isTutoPlaying() ? shipMagnTutoInit : shipMagnInit;
		nextScoreLevel = 0;
		currentSpeed = 0f;
	}

	public void ResetTimeSpentInGame()
	{
		timeSpentInGame = 0f;
	}

	public void ResetNearSideBools()
	{
		_rayStartTrigger = false;
	}

	/// <summary>
	/// Après un choc latéral, les commandes reprennent une fois la correction physique passée.
	/// </summary>
	public IEnumerator WaitForPhysics()
	{
		blockControl = true;
		yield return new WaitForSeconds(CollisionHandler.Instance.timerSwitchControl);
		yield return new WaitForFixedUpdate();
		blockControl = false;
	}

	public void LerpSpeedAfterTuto()
	{
		StartCoroutine(_LerpSpeedAfterTuto());
	}

	IEnumerator _LerpSpeedAfterTuto()
	{
		float startMagn = shipMagn;
		float factor = 0f;
		while (factor < 1f)
		{
			factor += Time.deltaTime / lerpAfterTutoTime;
			shipMagn = Mathf.Lerp(startMagn, shipMagnInit, factor);
			yield return null;
		}
	}

	/// <summary>
	/// Le niveau de départ suit le meilleur score du joueur : le dernier palier de
	/// ScoreLevelToSetShipMagn atteint choisit la vitesse de shipMagnLevelsToStart. Il ne redescend
	/// pas.
	/// </summary>
	public static void UpdateShipMagnWithPlayerHighScore()
	{
		int level = 0;
		for (int i = 0; i < ScoreLevelToSetShipMagn.Length; i++)
		{
			if (Scores.highScores.score >= ScoreLevelToSetShipMagn[i])
			{
				level = i;
			}
		}

		if (shipMagnLevelsToStart[level] > shipMagnInit)
		{
			shipMagnInit = shipMagnLevelsToStart[level];
		}
	}

	void OnReset()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
		_rayStartTrigger = false;
	}
}
