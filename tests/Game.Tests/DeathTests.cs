/*
 * Drives crash, revive, end-screen, interstitial and tutorial flows through World, mostly by
 * faking collisions and tapping buttons by handler name. Hit builds a wall under the newest track
 * portion and sends OnCollisionEnter to the ship with a contact normal turned by a given angle
 * from the ship's forward. Die is a front hit followed by the 55 frames the tests rely on until
 * the revive popup appears. Outcomes are checked through static game state, the revive and
 * end-screen objects, and frame counts run with Engine.RunFrames or RunUntil.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeathTests {

	/// <summary>
	/// The ship is the object named Controller. These helpers look objects up afresh on each read.
	/// </summary>
	static GameObject Ship { get { return GameObject.Find("Controller"); } }
	static GUIController Gui { get { return GameLoader.guiController; } }
	static int Score { get { return GameObject.Find("Scores").GetComponent<ScoresCounter>().ReturnMainScore(); } }
	static string Label(GameObject go) { return go.GetComponent<Text>().text; }

	/// The normal path for a player with an account.
	static void StartRun() {
		// Marks the player as having an account before the run starts.
		SmartConfigConnections.isSubscribe = 1;
		World.StartRun();
	}

	/// The ship touches a wall of the newest portion; the contact normal makes that angle with the ship's forward.
	static GameObject Hit(float angle, string tag = "obstacles") {
		GameObject wall = new GameObject("Wall");
		wall.tag = tag;
		// The wall is parented under the last spawned portion, so the game treats it as part of
		// the current track.
		wall.transform.parent = CreatePath.instance.lastSpawnedPortions[CreatePath.instance.lastSpawnedPortions.Count - 1].transform;
		Collider c = wall.AddComponent<BoxCollider>();
		Transform ship = Ship.transform;
		// The normal is the ship's forward turned by angle degrees about the ship's up. An angle
		// of 0 is head-on, 90 is side-on, and 20 gives a normal 20 degrees off forward.
		Vector3 normal = Quaternion.AngleAxis(angle, ship.up) * ship.forward;
		// The contact point is one unit ahead of the ship along its forward.
		Engine.Send(Ship, "OnCollisionEnter", new Collision(c, new ContactPoint { otherCollider = c, point = ship.position + ship.forward, normal = normal }));
		return wall;
	}

	/// A front hit, then the death feedback's second until the revive popup.
	static void Die() {
		Hit(0f);
		// 55 frames cover the death feedback; the popup must be active by then.
		Engine.RunFrames(55);
		Assert.True(GUIController.revivePopup.activeSelf);
	}

	[Fact]
	public void AFrontHitKillsAndTheUnansweredReviveCountdownEndsOnTheEndScreen() {
		using (World w = new World()) {
			StartRun();
			Engine.RunFrames(100);
			int score = Score;
			Assert.True(score > 0);
			// The 7 collected coins are checked on the revive header and then added to the end
			// total.
			ItemController.collectedCoins = 7;

			Assert.False(CollisionHandler.IsInCollision());
			Hit(20f);
			Assert.True(CollisionHandler.IsInCollision());
			Assert.False(EventGame.isPlayable);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Ship.GetComponent<Rigidbody>().constraints);
			Assert.True(TubeAndGyro.blockControl);
			// The best score is saved at the moment of the crash, before any popup appears.
			Assert.Equal(score, PlayerPrefs.GetInt("HighScores_score"));
			Engine.RunFrames(55);
			Assert.True(GUIController.revivePopup.activeSelf);
			Assert.Equal("7", GUIController.reviveHeaderCoins.text);
			// After 125 of the countdown's frames, about half of it must be left (fill 0.4 to
			// 0.6).
			Engine.RunFrames(125);
			float left = Gui.countDownRevive.fillAmount;
			Assert.InRange(left, 0.4f, 0.6f);

			// 130 more frames exhaust the countdown. The end screen then credits 500 plus the 7
			// collected coins.
			Engine.RunFrames(130);
			Assert.False(GUIController.revivePopup.activeSelf);
			Assert.True(GUIController.endScreen.activeSelf);
			Assert.Equal(7 + 500, GUIController.coins);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ASideHitShakesTheShipButASecondOneInTheShockWindowKills() {
		using (World w = new World()) {
			StartRun();
			ObstacleTrigger gauge = GameObject.Find("ObstacleTrigger").GetComponent<ObstacleTrigger>();

			// A 90 degree hit only shakes the ship and opens the shock window. A head-on hit
			// tagged FX does not kill either.
			Hit(90f);
			Assert.True(EventGame.isGame);
			Assert.True(GUIAnimateAlpha.activateSideShock);
			Hit(0f, "FX");
			Assert.True(EventGame.isGame);
			// After 50 frames the window has closed, and the ship is still turned 5 to 25 degrees
			// by the correction.
			Engine.RunFrames(50);
			Assert.False(GUIAnimateAlpha.activateSideShock);
			Assert.InRange(Vector3.Angle(Vector3.forward, Ship.transform.forward), 5f, 25f); // turned by the correction, easing back

			// A 60 degree hit opens a new window without killing, so the 90 degree hit right after
			// it kills.
			Hit(60f);
			Assert.True(EventGame.isGame);
			Hit(90f);
			Assert.False(EventGame.isPlayable);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void AShieldTakesTheHitThenTheShipIsInvincibleToObstaclesForASecond() {
		using (World w = new World()) {
			StartRun();
			// The shield absorbs the first side hit and goes off. The second hit, right after, is
			// ignored during the invincibility.
			Shield.ActivateShield(5f, false);
			Hit(90f);
			Assert.False(Shield.isActivated);
			Hit(90f);
			Assert.True(EventGame.isGame);

			Engine.RunFrames(50);
			Shield.ActivateShield(5f, false);
			// The shield is raised again: a front hit is absorbed, and a second front hit within
			// the same frame does no harm. After a Step both walls are destroyed, which Unity's
			// object truthiness reports as false.
			GameObject wall = Hit(0f);
			Assert.False(Shield.isActivated);
			Assert.True(EventGame.isGame);
			GameObject second = Hit(0f);
			Engine.Step();
			Assert.True(EventGame.isGame);
			Assert.False(wall);
			Assert.False(second);

			// After 55 more frames the invincibility is over, and a front hit kills.
			Engine.RunFrames(55);
			Hit(0f);
			Assert.False(EventGame.isPlayable);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void LifeGemsReviveAtADoublingCappedPriceTakenFromTheRunsGemsWhenTheTotalIsShort() {
		using (World w = new World()) {
			StartRun();
			// One gem in the total and two collected in this run.
			GUIController.lifeGems = 1;
			ItemController.collectedGems = 2;

			Die();
			World.Tap("GUIController.HUDReviveYesOnClick");
			Assert.False(GUIController.revivePopup.activeSelf);
			// First revive: the total pays 1 (1 to 0), the run's gems stay at 2, and the price
			// doubles to 2.
			Assert.Equal(0, GUIController.lifeGems);
			Assert.Equal(2, ItemController.collectedGems);
			Assert.Equal(2, Gui.revivePrice);
			Assert.True(EventGame.isCalibration);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Equal(RigidbodyConstraints.None, Ship.GetComponent<Rigidbody>().constraints);

			Die();
			World.Tap("GUIController.HUDReviveYesOnClick");
			// Second revive: the total is 0, so the price of 2 comes from the run's gems (2 to 0),
			// and the price doubles to 4.
			Assert.Equal(0, ItemController.collectedGems);
			Assert.Equal(4, Gui.revivePrice);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			Die();
			GUIController.lifeGems = 50;
			Gui.revivePrice = 16;
			World.Tap("GUIController.HUDReviveYesOnClick");
			// Third revive with 50 gems at price 16: the total becomes 34, and the price, which
			// would double to 32, is held at the maximum.
			Assert.Equal(34, GUIController.lifeGems);
			Assert.Equal(ShopEndManager.maxGemNeededToRevive, Gui.revivePrice);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheFirstDeathAfterTheTutorialWaitsForTheFreeRevive() {
		using (World w = new World()) {
			StartRun();
			// After the tutorial's first death, the popup must not time out or close on "no"; only
			// "yes" answers it.
			TutorialManager.IsFirstDeath = true;
			Die();
			Engine.RunFrames(400);
			Assert.True(GUIController.revivePopup.activeSelf);
			World.Tap("GUIController.HUDReviveNoOnClickBtn");
			Assert.True(GUIController.revivePopup.activeSelf);

			World.Tap("GUIController.HUDReviveYesOnClick");
			Assert.False(TutorialManager.IsFirstDeath);
			// The free revive costs nothing: lifeGems stays 0 and the price stays 1 rather than
			// doubling.
			Assert.Equal(0, GUIController.lifeGems);
			Assert.Equal(1, Gui.revivePrice);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void AWatchedVideoRevivesWithoutGems() {
		using (World w = new World()) {
			StartRun();
			Die();
			World.Tap("AdManager.ReviveVideoOnClick");
			// Two frames let the video callback close the popup.
			Engine.RunFrames(2);
			Assert.False(GUIController.revivePopup.activeSelf);
			Assert.False(AdManager.IsReviveVideo());
			// A video revive still doubles the price to 2, and it spends no gems and gives no
			// coins.
			Assert.Equal(2, Gui.revivePrice);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			Assert.Equal(0, GUIController.coins);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheEndScreenShowsTheDailyGiftThenCountsUpTheRunAndGoesHome() {
		using (World w = new World()) {
			StartRun();
			Engine.RunFrames(100);
			int score = Score;
			ItemController.collectedCoins = 7;
			ItemController.collectedGems = 2;
			// A fourth high score is set so that the rating popup appears on the end screen.
			SugestRatting.highscoreCount = 4;
			Die();
			World.Tap("GUIController.HUDReviveNoOnClickBtn");
			Assert.True(GUIController.endScreen.activeSelf);
			// Child 1 of the revive-and-daily panel is the daily gift. The score panel stays
			// hidden until the gift is tapped, although the 500 coins, the run's 2 gems and day 2
			// of the streak are already counted.
			Assert.True(GUIController.panelReviveAndDaily.transform.GetChild(1).gameObject.activeSelf);
			Assert.False(GUIController.endScreenPanelScore.activeSelf);
			Assert.Equal(500 + 7, GUIController.coins);
			Assert.Equal(2, GUIController.lifeGems);
			Assert.Equal(2, PlayerPrefs.GetInt("ConsecutiveDay"));
			Assert.True(Gui.popupSugestRatting.activeSelf);

			World.Tap("DailyGiftManager.OnClickEndScreenDailyGiftButton");
			Assert.True(GUIController.endScreenPanelScore.activeSelf);
			// 350 frames let the score, coin and gem labels finish counting up.
			Engine.RunFrames(350);
			Assert.Equal(score + " " + Scores.scoreWording, Label(GUIController.scoreLabel));
			Assert.Equal("+ 7", Label(GUIController.gameCoinsLabel));
			Assert.Equal("507", Label(GUIController.totalCoinsLabel));
			Assert.Equal("2", Label(GUIController.totalGemsLabel));

			World.Tap("GUIController.EndScreenHome");
			Assert.False(GUIController.endScreen.activeSelf);
			Assert.True(GUIController.canvasHome.activeSelf);
			Assert.Equal(MusicState.Menu, MusicManager.State);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheEndGameInterstitialShowsEveryThirdGameOverButNeverToAPremiumPlayer() {
		using (World w = new World()) {
			StartRun();
			// Four games end in declining the revive and replaying. Only the third shows the ad,
			// and the fourth is played as premium.
			for (int game = 1; game <= 4; game++) {
				if (game == 4) {
					GUIController.isPremiumVersion = true;
				}
				Die();
				World.Tap("GUIController.HUDReviveNoOnClickBtn");
				Assert.Equal(game == 3, AdMobGUI.instance.adWasShowed);
				World.Tap("GUIController.EndScreenPlay");
				Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
			}
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// Flies until the ship has passed that point of the tutorial circuit.
	static void FlyPast(Transform point) {
		// The ship flies toward lower z, so having passed a point means being below its z. Up to
		// 2000 frames are allowed.
		Assert.True(Engine.RunUntil(() => Ship.transform.position.z < point.position.z, 2000));
	}

	[Fact]
	public void TheTutorialRobotLeadsTheShipPastTheHintsToTheEndTriggerThenTheRunStartsFasterForAQuickTutorial() {
		using (World w = new World()) {
			World.Tap("GUIController.MMStartOnClick");
			Assert.Equal(1, TutorialManager.TutorialCount);
			Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
			Transform circuit = GameObject.Find(TutorialFollowManager.circuitToInstantiateName).transform;
			// Making the robot visible and stepping one frame is what lets the first hint popup
			// appear.
			TutoRobotManager.robotShip.GetComponent<Renderer>().isVisible = true;
			Engine.Step();
			Assert.True(TutorialTriggersScript.tutoPopup.activeSelf);
			Assert.Equal(TutorialTriggersScript.tutoTextDescription[0], TutorialTriggersScript.tutoTextGO.text);
			Assert.True(Engine.RunUntil(() => EventGame.isTutorial, 400));

			// At each of the six hint triggers the robot must already be ahead (lower z) when the
			// trigger's text i replaces the previous one.
			for (int i = 1; i <= 6; i++) {
				Transform trigger = circuit.Find("TutoTrigger_" + i);
				FlyPast(trigger);
				Assert.True(TutoRobotManager.robotShip.transform.position.z < Ship.transform.position.z);
				Engine.Send(Ship, "OnTriggerEnter", trigger.GetComponent<Collider>());
				Assert.Equal(TutorialTriggersScript.tutoTextDescription[i], TutorialTriggersScript.tutoTextGO.text);
			}

			Transform end = circuit.Find("EndTriggerTuto");
			FlyPast(end);
			// A timer of 10 to 30 seconds counts as a quick tutorial and selects start level 3.
			// ATutorialCrashRevives... sets 35 and gets level 2.
			Assert.InRange(TutoRobotManager.instance.tutoTimer, 10f, 30f);
			Engine.Send(end.gameObject, "OnTriggerEnter", Ship.GetComponent<Collider>());
			Engine.Step();
			Assert.True(EventGame.isGame);
			Assert.False(TutorialManager.isTutoPlaying());
			Assert.True(TutorialManager.IsFirstDeath);
			Assert.Equal(TubeAndGyro.shipMagnLevelsToStart[3], TubeAndGyro.shipMagnInit);
			Assert.True(CreatePath.instance.lastSpawnedPortions.Count > 1);
			// 260 frames later the circuit object is destroyed and the hint popup is gone.
			Engine.RunFrames(260);
			Assert.False(circuit);
			Assert.False(TutorialTriggersScript.tutoPopup.activeSelf);
			Assert.True(TubeAndGyro.shipMagn >= TubeAndGyro.shipMagnInit);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// A wall of the tutorial circuit just ahead of the ship (which travels along -forward), lying along the track (its up axis points down the track).
	static GameObject TutorialWall(string tag) {
		// The wall sits one unit ahead along -forward, is turned -90 degrees about x, and is hit
		// with the ship's own forward as the normal.
		GameObject wall = new GameObject("TutoWall");
		wall.tag = tag;
		wall.transform.parent = GameObject.Find(TutorialFollowManager.circuitToInstantiateName).transform;
		wall.transform.position = Ship.transform.position - Ship.transform.forward;
		wall.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
		Collider c = wall.AddComponent<BoxCollider>();
		Engine.Send(Ship, "OnCollisionEnter", new Collision(c, new ContactPoint { otherCollider = c, point = wall.transform.position, normal = Ship.transform.forward }));
		return wall;
	}

	[Fact]
	public void ATutorialCrashRevivesByItselfBehindTheRobotAndASlowerTutorialStartsTheRunLower() {
		using (World w = new World()) {
			World.Tap("GUIController.MMStartOnClick");
			Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
			Assert.True(Engine.RunUntil(() => EventGame.isTutorial, 400));
			Transform circuit = GameObject.Find(TutorialFollowManager.circuitToInstantiateName).transform;
			FlyPast(circuit.Find("TutoTrigger_3"));

			// An obstacles-tagged wall in the tutorial is destroyed without ending the tutorial.
			// An untagged one then crashes the ship.
			GameObject obstacle = TutorialWall("obstacles");
			Engine.Step();
			Assert.True(EventGame.isTutorial);
			Assert.False(obstacle);

			TutorialWall("Untagged");
			Assert.False(EventGame.isPlayable);
			// A tutorial crash keeps timeScale at 1 and shows no revive popup. Within 55 frames
			// the ship is back in calibration, facing within 1 degree of forward, with the robot
			// still ahead.
			Assert.Equal(1f, Time.timeScale);
			Engine.RunFrames(55);
			Assert.False(GUIController.revivePopup.activeSelf);
			Assert.True(EventGame.isCalibration);
			Assert.InRange(Vector3.Angle(Vector3.forward, Ship.transform.forward), 0f, 1f);
			Assert.True(TutoRobotManager.robotShip.transform.position.z < Ship.transform.position.z);
			Assert.True(Engine.RunUntil(() => EventGame.isTutorial, 400));
			Engine.RunFrames(20);
			// 20 frames into the resumed tutorial the robot must still be ahead, so it moved on
			// from its waypoint instead of back up the route.
			Assert.True(TutoRobotManager.robotShip.transform.position.z < Ship.transform.position.z); // on from its waypoint, not back up the route

			Transform end = circuit.Find("EndTriggerTuto");
			FlyPast(end);
			// 35 seconds is past the quick range, so the run starts at level 2.
			TutoRobotManager.instance.tutoTimer = 35f;
			Engine.Send(end.gameObject, "OnTriggerEnter", Ship.GetComponent<Collider>());
			Engine.Step();
			Assert.True(EventGame.isGame);
			Assert.Equal(TubeAndGyro.shipMagnLevelsToStart[2], TubeAndGyro.shipMagnInit);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ACrashPastTheLastWaypointRevivesTheRobotAtTheCircuitsStartWhereItGoesRoundAgain() {
		using (World w = new World()) {
			World.Tap("GUIController.MMStartOnClick");
			Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
			Assert.True(Engine.RunUntil(() => EventGame.isTutorial, 400));
			Transform route = GameObject.Find(TutorialFollowManager.circuitToInstantiateName).transform.Find("WaypointsFinal");
			// the robot rounds the last waypoint and turns back up its loop; the ship crashes past that waypoint
			Assert.True(Engine.RunUntil(() => TutoRobotManager.robotShip.transform.position.z > Ship.transform.position.z, 2000));
			// The ship is moved 50 units past the last waypoint, toward lower z, before crashing.
			Ship.transform.position = route.GetChild(route.childCount - 1).position + new Vector3(0f, 0f, -50f);
			TutorialWall("Untagged");
			Engine.RunFrames(55);
			// Vector3 equality is approximate, so the robot must sit within rounding of the first
			// waypoint.
			Assert.Equal(route.GetChild(0).position, TutoRobotManager.robotShip.transform.position);
			Assert.True(Engine.RunUntil(() => EventGame.isTutorial, 400));
			Engine.RunFrames(100);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
