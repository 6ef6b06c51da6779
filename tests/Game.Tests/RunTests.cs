using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {

	static GameObject Ship { get { return GameObject.Find("Controller"); } }
	static Collider ShipCollider { get { return Ship.GetComponent<Collider>(); } }
	static ScoresCounter Counter { get { return GameObject.Find("Scores").GetComponent<ScoresCounter>(); } }

	/// The normal path (tutorial played): start tap, the start animation's event, then the calibration countdown.
	static void StartRun() {
		piece = null;
		TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);
		World.Tap("GUIController.MMStartOnClick");
		Engine.Send(GameObject.Find("IntroAnim_Container"), "StartClassicCalibration");
		Assert.True(EventGame.isCalibration);
		Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
	}

	[Fact]
	public void StartTapCalibratesThenPlaysAndThePauseMenuResumesReplaysOrGoesHome() {
		using (World w = new World()) {
			StartRun();
			Engine.RunFrames(100);
			Assert.True(DistanceMeter.distance > 0);
			Assert.True(Counter.ReturnMainScore() > 0);

			EventGame.PauseGame();
			World.Tap("GUIController.HUDResumeOnClick");
			Assert.True(EventGame.isCalibration);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			World.Tap("GUIController.HUDPauseReplayOnClick");
			Assert.Equal(0, Counter.ReturnMainScore());
			Assert.Equal(0f, DistanceMeter.distance);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			EventGame.PauseGame();
			World.Tap("GUIController.HUDHomeOnClick");
			Assert.True(GUIController.canvasHome.activeSelf);
			Assert.False(GameLoader.guiController.canvasHUD.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void EndScreenPlayReplaysFromAFreshTrack() {
		using (World w = new World()) {
			StartRun();
			Engine.RunFrames(100);
			GameObject wall = new GameObject("wall", typeof(BoxCollider));
			Engine.Send(Ship, "OnCollisionEnter", new Collision(wall.GetComponent<Collider>(), new ContactPoint { otherCollider = wall.GetComponent<Collider>(), normal = Ship.transform.forward }));
			Assert.True(Engine.RunUntil(() => GUIController.revivePopup.activeInHierarchy, 200));
			World.Tap("GUIController.HUDReviveNoOnClickBtn");

			World.Tap("GUIController.EndScreenPlay");
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 600));
			Assert.False(GUIController.endScreen.activeSelf);
			Assert.Equal(Vector3.zero, CreatePath.instance.lastSpawnedPortions[0].transform.position);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TheFirstRunStartsTheTutorialInsteadOfTheTrack() {
		using (World w = new World()) {
			World.Tap("GUIController.MMStartOnClick");
			Assert.Equal(1, TutorialManager.TutorialCount);
			Assert.Single(CreatePath.instance.lastSpawnedPortions);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// The ship passes the trigger of each portion in turn; returns the names of the portions built, in order
	/// (those built without ItemGeneration marked " bare").
	static List<string> PassPortions(int count, int frames) {
		List<string> built = new List<string>();
		if (!piece) {
			piece = GameObject.Find("first").GetComponentInChildren<Piece>();
		}
		for (int i = 0; i < count; i++) {
			Engine.Send(piece.gameObject, "OnTriggerEnter", ShipCollider);
			Engine.RunFrames(frames);
			piece = piece.nextPiece;
			GameObject portion = piece.nextPiece.cachePieceGO;
			built.Add(portion.name + (portion.GetComponent<ItemGeneration>() ? "" : " bare"));
		}
		return built;
	}

	// The ship's next trigger
	static Piece piece;

	static GameObject[] LivePortions() {
		return Object.FindObjectsOfType<Piece>().Select(p => p.transform.root.gameObject).Distinct().ToArray();
	}

	[Fact]
	public void PassingPiecesBuildsPortionsLevelByLevelWithItemsAndDynamicPortions() {
		using (World w = new World()) {
			StartRun();
			List<string> built = PassPortions(14, 60);
			// conf_base PortionsPerLevel: 6 then 8
			Assert.Equal(2, CreatePath.instance.currentLevel);
			Assert.All(built.Take(5), name => Assert.StartsWith("Straight_1", name));
			Assert.Contains(built.Skip(6), name => name.StartsWith("Straight_2"));
			Assert.Contains(built.Skip(6), name => name.StartsWith("Dynamique"));
			GameObject portion = CreatePath.instance.lastSpawnedPortions.Last(p => !p.name.StartsWith("Dynamique"));
			Engine.RunFrames(60);
			Assert.NotEmpty(portion.GetComponentsInChildren<Item>());
			Assert.InRange(LivePortions().Length, 2, 5);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ConsecutivePortionsNeverRepeatNorTurnTwiceTheSameWayAndDynamicOnesCarryNoItems() {
		using (World w = new World()) {
			StartRun();
			List<string> built = PassPortions(60, 3);
			for (int i = 1; i < built.Count; i++) {
				Assert.NotEqual(built[i - 1], built[i]);
				Assert.False(built[i - 1].StartsWith("e_L_") && built[i].StartsWith("e_L_"));
				Assert.False(built[i - 1].StartsWith("e_R_") && built[i].StartsWith("e_R_"));
			}
			Assert.Contains(built, name => name.StartsWith("e_"));
			Assert.DoesNotContain(built.Take(6), name => name.StartsWith("Dynamique"));
			Assert.All(built, name => Assert.Equal(name.StartsWith("Dynamique"), name.EndsWith(" bare")));
			Assert.InRange(CreatePath.instance.lastSpawnedPortions.Count, 1, 5);
			Assert.Empty(Engine.Exceptions);
		}
	}

	static float Flown(int frames) {
		float z = Ship.transform.position.z;
		Engine.RunFrames(frames);
		return Ship.transform.position.z - z;
	}

	[Fact]
	public void TheShipRollsWithTheTiltSpeedsUpWithScoreAndSpeedBallsAndCountsItsTime() {
		using (World w = new World()) {
			StartRun();
			GameObject speedEffect = EventGame.Instance.simpleSpeedPrefab;
			Assert.True(speedEffect.activeSelf);
			Engine.RunFrames(5);
			Assert.True(Camera.main.fieldOfView > 60f);
			Input.acceleration = new Vector3(0.3f, 0f, 0f);
			Engine.RunFrames(50);
			float roll = Ship.transform.eulerAngles.z;
			Assert.InRange(roll, 180f, 359f);
			Assert.InRange(TubeAndGyro.timeSpentInGame, 0.9f, 1.1f);

			float cruise = Flown(20);
			Counter.MainScores = 5000;
			Engine.Step();
			Assert.True(TubeAndGyro.shipMagn >= 60f);
			Assert.True(Flown(20) > cruise);

			cruise = Flown(30);
			while (!Object.FindObjectOfType<SpeedEnhancerManager>()) {
				PassPortions(1, 3);
			}
			GameObject ball = Object.FindObjectOfType<SpeedEnhancerManager>().gameObject;
			Engine.Send(ball, "OnTriggerEnter", ShipCollider);
			Assert.True(Flown(30) > cruise * 1.2f);
			Engine.RunFrames(150);
			Assert.False(SpeedEnhancerManager.isAccelerated);
			Engine.RunFrames(100);
			Assert.Equal(60f, Camera.main.fieldOfView);
			Assert.False(speedEffect.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
