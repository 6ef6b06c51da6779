using UnityEngine;
using System.Collections;

/// <summary>
/// Sur "Canvas_FeedBack" : fait apparaître et disparaître (alpha) les retours du choc latéral, de
/// la mort et du bouclier, colore le tube selon la difficulté et, après une mort, propose de
/// continuer : la popup de résurrection avec son compte à rebours. À la fin du compte à rebours le
/// joueur a refusé.
/// </summary>
public class GUIAnimateAlpha : MonoBehaviour
{
	public static GUIAnimateAlpha instanceGUIAnimateAlpha;

	public static bool activateSideShock = false;

	public float sideShockAnimTime = 0.5f;
	public float deathAnimTime = 1f;
	public float reviveCountDownTime = 5f;
	public float fadeSpeed = 4f;

	public CanvasGroup sideShockGroup;
	public CanvasGroup deathGroup;
	public CanvasGroup shieldGroup;
	public CanvasGroup shieldBreakGroup;

	public Material tubeMaterial;
	// Une couleur par niveau de difficulté (BasketPicker donne 0 à 7)
	public Color[] tubeColors = new Color[] {
		new Color(0.306f, 0.643f, 0.937f),
		new Color(0.306f, 0.643f, 0.937f),
		new Color(0.2f, 0.8f, 0.8f),
		new Color(0.3f, 0.85f, 0.4f),
		new Color(0.9f, 0.85f, 0.3f),
		new Color(1f, 0.6f, 0.2f),
		new Color(1f, 0.35f, 0.2f),
		new Color(0.9f, 0.1f, 0.3f)
	};

	private bool isDeath = false;
	private bool isShield = false;
	private bool isProposingContinue = false;

	void Awake()
	{
		instanceGUIAnimateAlpha = this;
		EventGame.ResetEvent += OnReset;
	}

	void OnDestroy()
	{
		EventGame.ResetEvent -= OnReset;
	}

	void Update()
	{
		float step = Time.deltaTime * fadeSpeed;
		sideShockGroup.alpha = Mathf.MoveTowards(sideShockGroup.alpha, activateSideShock ? 1f : 0f, step);
		deathGroup.alpha = Mathf.MoveTowards(deathGroup.alpha, isDeath ? 1f : 0f, step);
		shieldGroup.alpha = Mathf.MoveTowards(shieldGroup.alpha, isShield ? 1f : 0f, step);
		shieldBreakGroup.alpha = Mathf.MoveTowards(shieldBreakGroup.alpha, 0f, step);
	}

	public void SideCollActivate()
	{
		activateSideShock = true;
	}

	public void DesactivateSideShock()
	{
		activateSideShock = false;
	}

	public void ActiveShieldFeedback()
	{
		isShield = true;
	}

	public void DeactiveShieldFeedback()
	{
		isShield = false;
	}

	public void BreakShieldFeedback()
	{
		isShield = false;
		shieldBreakGroup.alpha = 1f;
	}

	public void ChangeTubeColorInFunctionOfDifficultyLevel(int level)
	{
		tubeMaterial.color = tubeColors[Mathf.Clamp(level, 0, tubeColors.Length - 1)];
	}

	/// <summary>
	/// En jeu (choc sur un obstacle, invincible au tutoriel), ce n'est qu'un flash. Sinon la mort
	/// est suivie de la proposition de continuer.
	/// </summary>
	public void ActivateDeath()
	{
		isDeath = true;
		activateSideShock = false;

		if (EventGame.isPlayable)
		{
			StartCoroutine(EndDeathFlash());
		}
		else
		{
			isProposingContinue = true;
			StartCoroutine(ProposeContinue());
		}
	}

	public void DesactivateDeath()
	{
		isDeath = false;
	}

	public void StopProposeContinue()
	{
		isProposingContinue = false;
	}

	IEnumerator EndDeathFlash()
	{
		yield return new WaitForSeconds(deathAnimTime);
		if (EventGame.isPlayable)
		{
			isDeath = false;
		}
	}

	IEnumerator ProposeContinue()
	{
		yield return new WaitForSeconds(deathAnimTime);

		if (!isProposingContinue)
			yield break;

		// Mort pendant le tutoriel : pas de popup, le vaisseau repart et le robot se replace.
		if (TutorialManager.isTutoPlaying())
		{
			isProposingContinue = false;
			CollisionHandler.Revive();
			EventGame.CalibrationStart();
			yield break;
		}

		GUIController guiController = GameLoader.guiController;
		GUIController.endScreen.SetActive(true);
		GUIController.panelReviveAndDaily.SetActive(true);
		GUIController.revivePopup.SetActive(true);
		guiController.PrintHeaderRevive();

		// La première mort après le tutoriel offre la résurrection : pas de compte à rebours.
		bool isFirstDeath = TutorialManager.IsFirstDeath;
		if (isFirstDeath)
		{
			guiController.ActiveTutoReviveDescription();
		}

		float time = 0f;
		guiController.countDownRevive.fillAmount = 1f;
		while (isProposingContinue && (isFirstDeath || time < reviveCountDownTime))
		{
			if (!isFirstDeath)
			{
				time += Time.deltaTime;
				guiController.countDownRevive.fillAmount = Mathf.Clamp01(1f - time / reviveCountDownTime);
			}
			yield return null;
		}

		// Temps écoulé : le joueur n'a pas choisi de continuer
		if (isProposingContinue)
		{
			isProposingContinue = false;
			guiController.HUDReviveNoOnClick();
		}
	}

	void OnReset()
	{
		StopAllCoroutines();
		isProposingContinue = false;
		isDeath = false;
		isShield = false;
		activateSideShock = false;
	}
}
