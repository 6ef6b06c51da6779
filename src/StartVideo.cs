/*
 * Runs the launch sequence: it plays the intro movie, shows a random tip in the chosen language,
 * then loads scene 1 additively while a fill bar and a percentage text follow its progress. Start
 * launches PlayVideoCoroutine, which hides the transition canvas and hands over to LoadNextLevel.
 * Update animates the bar only while LoadNextLevel keeps launchLoader set. When loading ends, the
 * display is set to 100 %, ComputeInterface3DPosition.LaunchComputePos is called and the camera
 * under GUIController.controller is turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Prime31;

public class StartVideo : MonoBehaviour {
	/// <summary>
	/// True only during the progress loop in LoadNextLevel, and it gates the fill animation in
	/// Update.
	/// </summary>
	private bool launchLoader;
	public Text percentDebug;
	public GameObject canvasLoad;
	public GameObject canvasTransition;
	public GameObject cam;
	private AsyncOperation loadLevel;
	public GameObject eventSystem;
	public Image titleFull;
	public Text tipsAndTricks;
	/// <summary>
	/// Latest load progress from 0 to 1; LoadNextLevel writes it and Update moves the bar toward
	/// it.
	/// </summary>
	private float targetFillAmount;
	public static GameObject introDecorGO;
	public static string loadingText = "LOADING";
	
	public static string tempTips;
	
	public static string tipsAndTricksString = "Pour survivre plus longtemps dans le Tube, n'oublies pas d'améliorer ton bouclier.\n Fais un tour dans la boutique !";
	private string[] tipsAndTricksFR = {"BOUCLIER, MAGNET, MULTI : deviens un As dans le Tube en améliorant ton vaisseau dans la Boutique !","C’est qui le patrooon ?? En te connectant à Facebook, tu pourras comparer ton score avec tes amis !","Pour une meilleure sensation de jeu, n’hésite pas à jouer debout !",
				"Si tu meurs dans le Tube, pas d’inquiétude ! Récupère des Lifes pour continuer le jeu! Longue vie et prospérité !",
				"Tu trouves le Tube excellent ? Viens en discuter avec nous et rejoins-nous sur Facebook, Twitter, ou www.our-game.example !",
				"Chaque semaine, tu peux participer au weekly challenge pour gagner de supers cadeaux ! Prouve ta valeur, jeune Padawan !",
				"En manque de Coins ? Regarde une vidéo pour en obtenir !"};
	private string[] tipsAndTricksEN = {"SHIELD, MAGNET, MULTI : become a Tube Project Ace by upgrading your ship in the Store!","Who's the boss now?? When you connect to Facebook, you can compare scores with your friends!","Do you think you can finish the Tube Project?",
				"For more thrilling gameplay, try playing standing up!",
				"If you die in the Tube, no problem! Pick up Lives to continue playing! Live long and prosper!",
				"You think the Tube Project is great? Talk about it with us by joining us on Facebook, Twitter, or www.our-game.example!",
				"Each week, you can take part in the weekly challenge to win great prizes! Prove your worth, young Padawan!",
				"Short of Coins? Watch a video to get some!"};
	private string[] tipsAndTricksES = {"ESCUDO, IMÁN, MULTI : ¡Conviértete en un as de The Tube Project mejorando tu nave en la tienda!","¿Quién es el líder? ¡Si te conectas a Facebook, puedes comparar puntuaciones con tus amigos!","¿Te ves capaz de acabar The Tube Project?",
				"¡Para una experiencia más emocionante, prueba a jugar de pie!",
				"¡Si mueres en la partida, no te preocupes! Usa vidas para seguir jugando. ¡Larga vida a los campeones!",
				"¿The Tube Project te parece genial? ¡Cuéntaselo a todos uniéndote a nosotros en Facebook, Twitter o www.our-game.example!",
				"¡Participa todas las semanas en el desafío semanal para ganar premios fabulosos! ¡Demuestra tu valía, joven Padawan!",
				"¿ Tienes pocas Coins ? ¡ Consigue unas cuantas viendo un vídeo !"};
	private string[] tipsAndTricksPORT = {"ESCUDO, ÍMÃ, MULTI = melhore sua nave na Loja e torne-se um Ás do The Tube Project!","Mostre quem manda! Conecte-se ao Facebook e compare suas pontuações com as de seus amigos!","Acha que consegue chegar ao fim do The Tube Project?",
				"Para tornar o jogo ainda mais emocionante, experimente jogar em pé!",
				"Se você morrer no Tube, não se preocupe! Colete Vidas para continuar jogando! Vida longa e próspera!",
				"Achou The Tube Project genial? Fale conosco no Facebook, no Twitter ou em www.our-game.example!",
				"Participe dos desafios semanais e ganhe prêmios fantásticos! Prove seu valor, jovem Padawan!",
				"Está sem Moedas? Assista a um vídeo e receba algumas!"};
	private string[] tipsAndTricksDEUTCH = {"SCHUTZSCHILD, MAGNET, MULTIPLIKATOR: Werde ein Ass bei Tube Project, indem du dein Raumschiff im Shop upgradest!","Wer ist der Boss?! Verbinde dich mit Facebook und vergleiche deinen Score mit deinen Freunden!","Für ein noch größeres Spielvergnügen, spiele mal im Stehen! Mit Tube Project kommt man in Bewegung!",
				"Kein Grund zur Sorge, wenn du bei Tube Project stirbst! Nutze Leben, um weiterzuspielen! Ein langes Leben und viel Erfolg!",
				"Dir gefällt Tube Project? Sprich mit uns und folge uns auf Facebook, Twitter, oder www.our-game.example!",
				"Jede Woche kannst du an der wöchentlichen Challenge teilnehmen, um tolle Geschenke zu gewinnen! Beweise dein Talent, junger Padawan!",
				"Dir fehlen Coins? Schaue dir ein Video an, um mehr zu erhalten!",
				"Dir fehlen Coins? Schaue dir ein Video an, um mehr zu erhalten!"};
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (PlayVideoCoroutine ());
	
		// Drawn from the French array's length and used only in the French case; every other
		// language draws its own index from its own array.
		int randomIndex = Random.Range(0, tipsAndTricksFR.Length);
        string language;
        // A saved "Language" preference wins over the device language, whose enum name gives
        // strings such as "French" or "German".
        if (PlayerPrefs.HasKey("Language"))
        {
            language = PlayerPrefs.GetString("Language");
        }
        else
        {
            language = Application.systemLanguage.ToString();
        }

		switch (language) 
		{
			case "French":
				tipsAndTricks.text = tipsAndTricksFR[randomIndex];
			break;
			case "Spanish":
				tipsAndTricks.text = tipsAndTricksES[Random.Range(0, tipsAndTricksES.Length)];
			break;
			case "PortugueseBR":
			case "Portuguese":
				tipsAndTricks.text = tipsAndTricksPORT[Random.Range(0, tipsAndTricksPORT.Length)];
			break;
			case "German":
				tipsAndTricks.text = tipsAndTricksDEUTCH[Random.Range(0, tipsAndTricksDEUTCH.Length)];
			break;
			// Any language not listed above falls back to the English tips.
			default:
				tipsAndTricks.text = tipsAndTricksEN[Random.Range(0, tipsAndTricksEN.Length)];
			break;
		}
		percentDebug.text = loadingText+" 0 %";
		// Kept in a static field so other classes can reach the decor object with this tag.
		introDecorGO = GameObject.FindWithTag("IntroDecor");

	}

	void Update() 
	{
		if (launchLoader) 
		{
			// Time.deltaTime * 1000 is above 1 at any usual frame rate (about 16.7 at 60 fps), and
			// Mathf.Lerp clamps t to 1, so the fill snaps to the target each frame.
			titleFull.fillAmount = Mathf.Lerp(titleFull.fillAmount, targetFillAmount, Time.deltaTime * 1000f);
		}
	}

	/// <summary>
	/// WaitForEndOfFrame is needed here because when the video comes to an end, the screen will be black in the field of the Update
	/// the transition canvas is disabled (in order to have a dynamic transition). the whole implementation takes a frame so we delayed the loading screen
	/// shown by a few frame (2 is OK here) by using either WaitForSeconds or WaitForEndOfFrame  
	/// </summary>
	/// <returns>The video coroutine.</returns>
	IEnumerator PlayVideoCoroutine()
	{
		// The player can cancel the movie with any input; black fills the space the aspect-fit
		// scaling leaves.
		Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		canvasTransition.SetActive(false);
		StartCoroutine(LoadNextLevel());
	}

	IEnumerator WaitForTest()
	{
		// Same handover as PlayVideoCoroutine without the movie and with a single frame's wait,
		// and it also keeps the shown tip in tempTips.
		yield return new WaitForEndOfFrame();
		canvasTransition.SetActive(false);	
		tempTips = tipsAndTricks.text;
		StartCoroutine(LoadNextLevel());
	}
	/// <summary>
	/// load additive level in order to destroy precedent level and avoid any memory issue 
	/// </summary>
	/// <returns>The next level.</returns>
	IEnumerator LoadNextLevel()
	{
		loadLevel = Application.LoadLevelAdditiveAsync(1);
		// The scene camera is destroyed as soon as the additive load of build index 1 starts.
		Destroy(cam);

		launchLoader = true;
		while (!loadLevel.isDone) {
			// A progress of 0.456 gives percent 45 after the int cast truncates it, a target fill
			// of 0.45 and the text "LOADING 45 %".
			int percent = (int) (loadLevel.progress * 100);
			targetFillAmount = percent / 100f;
			percentDebug.text = loadingText +" "+percent.ToString()+" %";
			yield return new WaitForEndOfFrame();
		}
		launchLoader = false;

		// The operation is already done here, so this yield adds no further loading wait.
		yield return loadLevel;
		// Set directly because the loop exits before Update can move the bar to the end.
		titleFull.fillAmount = 1;
		percentDebug.text = loadingText+ " 100 %";
		ComputeInterface3DPosition.LaunchComputePos();
		// Runs only after loading has finished, and disables the first Camera found under
		// GUIController.controller.
		GUIController.controller.GetComponentInChildren<Camera>().enabled = false;
	}
}
