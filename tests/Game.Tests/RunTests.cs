/*
 * Checks a run from start to death: the pause menu, the track built piece by piece, item lanes,
 * ship motion, pickups and boosters, scoring with dodges, and the saved scores. Helpers stage the
 * ship's encounters by sending OnTriggerEnter, OnTriggerExit and OnCollisionEnter through
 * Engine.Send, and then move time on with Engine.Step, RunFrames or RunUntil. The static piece
 * field carries the ship's next trigger from one PassPortions call to the next. StartRun clears
 * it, so tests that pass portions start their run through StartRun and begin at the new track's
 * first piece.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests {

	/// <summary>
	/// Looked up by name on each access, since each test builds a new scene.
	/// </summary>
	static GameObject Ship { get { return GameObject.Find("Controller"); } }
	static Collider ShipCollider { get { return Ship.GetComponent<Collider>(); } }
	static ScoresCounter Counter { get { return GameObject.Find("Scores").GetComponent<ScoresCounter>(); } }

	/// A normal run, with no piece of an earlier world remembered.
	static void StartRun() {
		// Without this, PassPortions would carry on from a piece of the previous test's track.
		piece = null;
		World.StartRun();
	}

	[Fact]
	public void StartTapCalibratesThenPlaysAndThePauseMenuResumesReplaysOrGoesHome() {
		using (World w = new World()) {
			// A hundred frames of play must give some distance and score.
			StartRun();
			Engine.RunFrames(100);
			Assert.True(DistanceMeter.distance > 0);
			Assert.True(Counter.ReturnMainScore() > 0);

			EventGame.PauseGame();
			World.Tap("GUIController.HUDResumeOnClick");
			// Resuming goes through calibration again before play. RunUntil gives up after 400
			// frames and returns false if play never starts.
			Assert.True(EventGame.isCalibration);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			// Replay from the pause menu zeroes score and distance at once, then calibrates again.
			World.Tap("GUIController.HUDPauseReplayOnClick");
			Assert.Equal(0, Counter.ReturnMainScore());
			Assert.Equal(0f, DistanceMeter.distance);
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			EventGame.PauseGame();
			// Home from the pause menu shows the home canvas and hides the HUD.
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
			// After a hit and a declined revive, EndScreenPlay rebuilds the track, with its first
			// spawned portion back at the origin.
			World.FrontHit();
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
			// With no tutorial saved, start launches the tutorial (count 1) with only a single
			// portion built.
			World.Tap("GUIController.MMStartOnClick");
			Assert.Equal(1, TutorialManager.TutorialCount);
			Assert.Single(CreatePath.instance.lastSpawnedPortions);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// The ship passes the trigger of each portion in turn; returns the names of the portions built, in order
	/// (those built without ItemGeneration marked " bare").
	static List<string> PassPortions(int count, int frames) {
		// Each pass triggers the current piece, moves `piece` one piece on and records the portion
		// cached on the piece after that, which is two past the one triggered.
		List<string> built = new List<string>();
		if (!piece) {
			piece = GameObject.Find("first").GetComponentInChildren<Piece>();
		}
		for (int i = 0; i < count; i++) {
			// The frames between triggers give the path time to build and place items before the
			// next read; fewer frames make the test pass portions faster.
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

	/// <summary>
	/// The root object of each Piece is one portion; Distinct folds together pieces that share a
	/// root.
	/// </summary>
	static GameObject[] LivePortions() {
		return Object.FindObjectsOfType<Piece>().Select(p => p.transform.root.gameObject).Distinct().ToArray();
	}

	[Fact]
	public void PassingPiecesBuildsPortionsLevelByLevelWithItemsAndDynamicPortions() {
		using (World w = new World()) {
			StartRun();
			// Fourteen passes are 6 + 8, enough to leave both configured level sizes behind, so
			// currentLevel reads 2.
			List<string> built = PassPortions(14, 60);
			// conf_base PortionsPerLevel: 6 then 8
			Assert.Equal(2, CreatePath.instance.currentLevel);
			Assert.All(built.Take(5), name => Assert.StartsWith("Straight_1", name));
			Assert.Contains(built.Skip(6), name => name.StartsWith("Straight_2"));
			Assert.Contains(built.Skip(6), name => name.StartsWith("Dynamique"));
			// The last non-dynamic portion must hold items after 60 more frames; dynamic portions
			// are skipped here.
			GameObject portion = CreatePath.instance.lastSpawnedPortions.Last(p => !p.name.StartsWith("Dynamique"));
			Engine.RunFrames(60);
			Assert.NotEmpty(portion.GetComponentsInChildren<Item>());
			// Only 2 to 5 portions may be alive, so passed portions have to be removed as new ones
			// come.
			Assert.InRange(LivePortions().Length, 2, 5);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ConsecutivePortionsNeverRepeatNorTurnTwiceTheSameWayAndDynamicOnesCarryNoItems() {
		using (World w = new World()) {
			StartRun();
			// Sixty passes at 3 frames each sample many portion choices quickly.
			List<string> built = PassPortions(60, 3);
			for (int i = 1; i < built.Count; i++) {
				Assert.NotEqual(built[i - 1], built[i]);
				// A portion named e_L_… is never followed by another e_L_…, and likewise for e_R_.
				Assert.False(built[i - 1].StartsWith("e_L_") && built[i].StartsWith("e_L_"));
				Assert.False(built[i - 1].StartsWith("e_R_") && built[i].StartsWith("e_R_"));
			}
			Assert.Contains(built, name => name.StartsWith("e_"));
			Assert.DoesNotContain(built.Take(6), name => name.StartsWith("Dynamique"));
			// A portion is dynamic exactly when it was built without ItemGeneration.
			Assert.All(built, name => Assert.Equal(name.StartsWith("Dynamique"), name.EndsWith(" bare")));
			Assert.InRange(CreatePath.instance.lastSpawnedPortions.Count, 1, 5);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// A guide mesh of the piece: pairs of vertices 2 apart across, 10 apart down -y, from pair `from` to the fifth.
	static void GuideMesh(GameObject piece, string name, float x, int from) {
		// For from = 0 this gives five pairs at y 0, -10, -20, -30 and -40; for from = 2 it gives
		// three pairs at -20, -30 and -40, each pair at x − 1 and x + 1.
		GameObject mesh = new GameObject(name, typeof(MeshFilter));
		mesh.transform.parent = piece.transform;
		List<Vector3> vertices = new List<Vector3>();
		for (int i = from; i < 5; i++) {
			vertices.Add(new Vector3(x - 1f, -10f * i, 0f));
			vertices.Add(new Vector3(x + 1f, -10f * i, 0f));
		}
		mesh.GetComponent<MeshFilter>().sharedMesh.vertices = vertices.ToArray();
	}

	[Fact]
	public void AForkedPieceKeepsEachLaneOnItsSideAtTheSplitMeasuresItsMainLineAndItsSavedForkReadsBack() {
		using (World w = new World()) {
			GameObject piece = new GameObject("Forked");
			GuideMesh(piece, "ItemMain", 0f, 0);
			GuideMesh(piece, "ItemSide", 5f, 2);
			ItemGeneration lanes = piece.AddComponent<ItemGeneration>();
			// A main lane at x 0 and a side lane at x 5 that starts 20 units down give Generate
			// two lines to join.
			lanes.Generate(false);
			// the main lanes split at their fourth point, past the side line's start
			Point split = lanes.GetItemLines()[3].GetNextPoint().GetNextPoint().GetNextPoint();
			Assert.IsType<SplitPoint>(split);
			Assert.Equal(lanes.GetItemLinePoint(3, 2).x, split.position.x);
			// The length recorded for the "Forked" prefab must be 30, to three decimal places.
			Assert.Equal(30f, ItemController.prefabLength["Forked"], 3);

			// A fork whose left branch is the split found above is written with ToJSON, parsed and
			// rebuilt; the left point of its left branch must come back at the same position, so
			// nested split points survive the round trip.
			SplitPoint fork = new SplitPoint(Vector3.zero, 0f);
			fork.AddPoint(new Point(-Vector3.up, 1f));
			fork.SetLeftPoint(split);
			SplitPoint read = new SplitPoint(SimpleJSON.JSON.Parse(fork.ToJSON().ToString()).AsObject);
			Assert.Equal(((SplitPoint)split).GetLeftPoint().position, Assert.IsType<SplitPoint>(read.GetLeftPoint()).GetLeftPoint().position);
		}
	}

	/// <summary>
	/// The straight-line distance the ship covers in the given frames, used below as its speed.
	/// </summary>
	static float Flown(int frames) {
		Vector3 start = Ship.transform.position;
		Engine.RunFrames(frames);
		return Vector3.Distance(start, Ship.transform.position);
	}

	[Fact]
	public void TheShipRollsWithTheTiltSpeedsUpWithScoreAndSpeedBallsAndCountsItsTime() {
		using (World w = new World()) {
			StartRun();
			// At the run's start the speed effect is on and the camera widens its field of view
			// past 60.
			GameObject speedEffect = EventGame.Instance.simpleSpeedPrefab;
			Assert.True(speedEffect.activeSelf);
			Engine.RunFrames(5);
			Assert.True(Camera.main.fieldOfView > 60f);
			Vector3 up = Ship.transform.up, forward = Ship.transform.forward;
			// An acceleration of 0.3 on x is a tilt to the right; after 50 frames the ship must
			// have rolled more than 5 degrees with no change of heading.
			Input.acceleration = new Vector3(0.3f, 0f, 0f);
			Engine.RunFrames(50);
			float rolled = Vector3.Angle(up, Ship.transform.up);
			Assert.True(rolled > 5f);
			// tilted right, it rolls to the right of its way (-forward)
			Assert.True(Vector3.Dot(Ship.transform.up, Vector3.Cross(up, -forward)) > 0f);
			Assert.True(Vector3.Angle(forward, Ship.transform.forward) < 0.1f);
			// from the origin along -forward, the way its camera looks (CollisionHandler's way ahead)
			Assert.True(Vector3.Angle(-forward, Ship.transform.position) < 1f && Vector3.Angle(-forward, Camera.main.transform.forward) < 1f);
			// Tilting the other way for 50 frames brings the roll back under a quarter of its
			// peak.
			Input.acceleration = new Vector3(-0.3f, 0f, 0f);
			Engine.RunFrames(50);
			Assert.True(Vector3.Angle(up, Ship.transform.up) < rolled / 4f);
			// The run has lasted 5 + 50 + 50 = 105 frames, and the time counter must read 1.9 to
			// 2.2 seconds.
			Assert.InRange(TubeAndGyro.timeSpentInGame, 1.9f, 2.2f);

			float cruise = Flown(20);
			// A score of 5000 lifts the ship's speed to at least 60 after one step, so it covers
			// more ground in 20 frames.
			Counter.MainScores = 5000;
			Engine.Step();
			Assert.True(TubeAndGyro.shipMagn >= 60f);
			Assert.True(Flown(20) > cruise);

			cruise = Flown(30);
			// Up to 40 portions are passed until a speed ball exists; touching it must raise the
			// distance flown by more than 20%.
			for (int i = 0; i < 40 && !Object.FindObjectOfType<SpeedEnhancerManager>(); i++) {
				PassPortions(1, 3);
			}
			GameObject ball = Object.FindObjectOfType<SpeedEnhancerManager>().gameObject;
			Engine.Send(ball, "OnTriggerEnter", ShipCollider);
			Assert.True(Flown(30) > cruise * 1.2f);
			// After 150 frames the acceleration has ended; 100 more frames bring the field of view
			// back to 60 and turn the effect off.
			Engine.RunFrames(150);
			Assert.False(SpeedEnhancerManager.isAccelerated);
			Engine.RunFrames(100);
			Assert.Equal(60f, Camera.main.fieldOfView);
			Assert.False(speedEffect.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	static Item Placed(string prefab) {
		// Unity names instances "<prefab>(Clone)"; FirstOrDefault returns null when there is none
		// in the scene.
		return Object.FindObjectsOfType<Item>().FirstOrDefault(i => i.name == prefab + "(Clone)");
	}

	static void Touch(Item item) {
		Engine.Send(item.gameObject, "OnTriggerEnter", ShipCollider);
	}

	[Fact]
	public void PortionsGetCoinsAGemAndABonusAndTouchingThemCollectsThem() {
		using (World w = new World()) {
			// With CompleteGemDistance at 1, a gem is expected on the coming portions.
			PlayerPrefs.SetInt("CompleteGemDistance", 1);
			StartRun();
			PassPortions(2, 20);
			Item coin = Placed("Coin");
			Touch(coin);
			Assert.Equal(1, ItemController.collectedCoins);
			// The label shows the running coin total including the coin just caught.
			Assert.Equal((GUIController.coins + 1).ToString(), GameObject.Find("nullTocreatePath").GetComponent<ItemController>().CoinsCountLabel.text);
			Assert.True(coin.GetComponent<CoinsAnimScript>().objectCatched);
			// A second touch of a caught coin does not count again; after one step the coin is
			// destroyed, which Unity's bool test reports as false.
			Touch(coin);
			Engine.Step();
			Assert.Equal(1, ItemController.collectedCoins);
			Assert.False(coin);

			// the owed gem, then a bonus once the track has run past the bonus distance (2000 to 2500)
			Item gem = null, bonus = null;
			for (int i = 0; i < 40 && !bonus; i++) {
				PassPortions(1, 20);
				if (!gem && (gem = Placed("Gem"))) {
					Touch(gem);
				}
				// Any item that is neither a coin nor a gem counts as the bonus.
				bonus = Object.FindObjectsOfType<Item>().FirstOrDefault(it => !it.name.StartsWith("Coin(") && !it.name.StartsWith("Gem("));
			}
			Assert.Equal(1, ItemController.collectedGems);
			Assert.False(ItemController.needGem);
			Touch(bonus);
			// Exactly one of the three booster counters went up, and the first slot of the booster
			// board is shown.
			Assert.Equal(1, ItemController._collectedShield + ItemController._collectedMagnet + ItemController._collectedMultiplier);
			Assert.True(GameLoader.guiController.boosterBoard.transform.GetChild(0).gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// A pickup placed as Point.CreateItem places it, at an offset from the ship.
	static Item Spawn(string prefab, Vector3 offset) {
		// Loaded from Resources under Items/ and instantiated without rotation at the ship's
		// position plus the offset.
		return Object.Instantiate(Resources.Load<GameObject>("Items/" + prefab), Ship.transform.position + offset, Quaternion.identity).GetComponent<Item>();
	}

	[Fact]
	public void BonusesLastTheirBoosterLevelsDurationAndTheMaxShieldUntilBroken() {
		using (World w = new World()) {
			// Booster levels 1, 0 and 2 for shield, magnet and score set the durations worked out
			// below.
			PWManager.boost_shield_current_lvl = 1;
			PWManager.boost_magnet_current_lvl = 0;
			PWManager.boost_score_current_lvl = 2;
			StartRun();
			Touch(Spawn("Bonuses/Shield", Vector3.zero));
			Touch(Spawn("Bonuses/CoinMagnet 1", Vector3.zero));
			Touch(Spawn("Bonuses/x2_Bonus", Vector3.zero));
			Assert.Equal("x2", Counter.MultiplierText.text);
			Assert.True(Shield.isActivated);
			// the magnet draws a coin 30 units off the track: 6 + 2 x (0 + 1) = 8 s
			int coins = ItemController.collectedCoins;
			// Thirty units above the ship the coin is still drawn in, and it must be caught within
			// 100 frames.
			Item near = Spawn("Coin", Ship.transform.up * 30f);
			Engine.RunFrames(100);
			Assert.Equal(coins + 1, ItemController.collectedCoins);
			Assert.True(near.GetComponent<CoinsAnimScript>().objectCatched);
			// The frame counts bracket the durations: the second coin appears after 400 frames,
			// the shield is checked off after 460 and x1 after 610.
			Engine.RunFrames(300);
			Item far = Spawn("Coin", Ship.transform.up * 30f);
			Engine.RunFrames(10);
			Assert.Equal(coins + 1, ItemController.collectedCoins);
			Assert.False(far.GetComponent<CoinsAnimScript>().objectCatched);
			// shield 5 + 2 x (1 + 1) = 9 s, x2 6 + 2 x (2 + 1) = 12 s
			Assert.True(Shield.isActivated);
			Engine.RunFrames(60);
			Assert.False(Shield.isActivated);
			Assert.Equal("x2", Counter.MultiplierText.text);
			Engine.RunFrames(150);
			Assert.Equal("x1", Counter.MultiplierText.text);

			// At the maximum level the shield does not run out on its own: it still holds after
			// 1500 frames, until CancelAllBooster.
			PWManager.boost_shield_current_lvl = PWManager.maxBoostLvl;
			Touch(Spawn("Bonuses/Shield", Vector3.zero));
			Engine.RunFrames(1500);
			Assert.True(Shield.isActivated);
			Item.CancelAllBooster();
			Assert.False(Shield.isActivated);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// A bare box collider whose only obstacle marking is the "obstacles" tag.
	/// </summary>
	static GameObject NewObstacle() {
		GameObject obstacle = new GameObject("obstacle", typeof(BoxCollider));
		obstacle.tag = "obstacles";
		return obstacle;
	}

	/// An obstacle passes through the dodge trigger without hitting the ship; near a wall when the ship's side ray touches one.
	static void Dodge(bool nearWall = false) {
		GameObject trigger = GameObject.Find("ObstacleTrigger"), ray = GameObject.Find("Controller/RaycastTrigger");
		Collider obstacle = NewObstacle().GetComponent<Collider>(), wall = new GameObject("wall", typeof(BoxCollider)).GetComponent<Collider>();
		// The obstacle enters the trigger, the side ray touches the wall if asked, and one step
		// lets the frame see both. The wall is then released before the obstacle leaves, and a
		// second step processes the exit.
		Engine.Send(trigger, "OnTriggerEnter", obstacle);
		if (nearWall) {
			Engine.Send(ray, "OnTriggerEnter", wall);
		}
		Engine.Step();
		if (nearWall) {
			Engine.Send(ray, "OnTriggerExit", wall);
		}
		Engine.Send(trigger, "OnTriggerExit", obstacle);
		Engine.Step();
	}

	[Fact]
	public void DistanceMakesTheScoreDodgesRaiseTheMultiplierAndDeathSavesTheScores() {
		using (World w = new World()) {
			StartRun();
			Engine.RunFrames(100);
			Time.timeScale = 0.1f; // less than half a metre a frame
			Engine.RunFrames(100);
			Time.timeScale = 1f;
			// The slowed frames keep the score within 3 of the distance.
			Assert.InRange(Counter.ReturnMainScore(), DistanceMeter.distance - 3, DistanceMeter.distance + 3);
			Assert.Equal(Counter.ReturnMainScore().ToString("### ### ### ##0") + " " + Scores.scoreWording, Counter.MainScoresText.text);
			// Five dodges with no wall nearby are five good ones, enough for x2.
			for (int i = 0; i < 5; i++) {
				Dodge();
			}
			Assert.Equal("x2", Counter.MultiplierText.text);
			Assert.Equal("perfect_0_good_5", ObstacleTrigger.GetNumberOfPerfectAndGood());
			int score = Counter.ReturnMainScore();
			float distance = DistanceMeter.distance;
			Engine.RunFrames(50);
			// At x2 the score grows about twice as fast as the distance over the next 50 frames,
			// within 50 points.
			Assert.InRange(Counter.ReturnMainScore() - score, 2 * (DistanceMeter.distance - distance) - 50, 2 * (DistanceMeter.distance - distance) + 50);

			// A front hit ends the run: the score is saved as the high, weekly and last score, and
			// the distance stops growing.
			World.FrontHit();
			Engine.Step();
			score = Counter.ReturnMainScore();
			Assert.True(score > 0);
			Assert.Equal(score, PlayerPrefs.GetInt("HighScores_score"));
			Assert.Equal(score, PlayerPrefs.GetInt("WeeklyScores_score"));
			Assert.Equal(score, PlayerPrefs.GetInt("Scores_score"));
			distance = DistanceMeter.distance;
			Engine.RunFrames(20);
			Assert.Equal(distance, DistanceMeter.distance);
			Assert.Empty(Engine.Exceptions);
		}
	}

	static void SideHit() {
		Collider wall = new GameObject("wall", typeof(BoxCollider)).GetComponent<Collider>();
		Engine.Send(Ship, "OnCollisionEnter", new Collision(wall, new ContactPoint { otherCollider = wall, point = Ship.transform.position + Ship.transform.right, normal = -Ship.transform.right }));
	}

	[Fact]
	public void PerfectDodgesCountDoubleTheMultiplierStopsAtEightASideHitDropsALevelAndCalibrationDodgesDoNotCount() {
		using (World w = new World()) {
			// The tutorial is marked as played, so start goes straight to calibration.
			TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);
			World.Tap("GUIController.MMStartOnClick");
			Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
			// A dodge during calibration counts as neither perfect nor good.
			Dodge();
			Assert.Equal("perfect_0_good_0", ObstacleTrigger.GetNumberOfPerfectAndGood());
			Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));

			// Three perfect dodges (with a wall touched) already reach x2, where the previous test
			// needed five good ones.
			for (int i = 0; i < 3; i++) {
				Dodge(true);
			}
			Assert.Equal("perfect_3_good_0", ObstacleTrigger.GetNumberOfPerfectAndGood());
			Assert.Equal("x2", Counter.MultiplierText.text);
			// Twenty-four more perfect dodges would go past the cap, and the multiplier stops at
			// x8.
			for (int i = 0; i < 24; i++) {
				Dodge(true);
			}
			Assert.Equal("x8", Counter.MultiplierText.text);
			Assert.Equal(8, ObstacleTrigger.GetMaxMultiplierInGame());
			// A side collision, with the wall to the ship's right and its normal facing back,
			// drops the multiplier by one level but leaves the recorded maximum.
			SideHit();
			Assert.Equal("x7", Counter.MultiplierText.text);
			Assert.Equal(8, ObstacleTrigger.GetMaxMultiplierInGame());
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// Front hit, the player declines the revive and plays again from the end screen.
	static void DieAndReplay() {
		// The asserts inside fail the calling test at this point if the revive popup or the replay
		// never comes.
		World.FrontHit();
		Assert.True(Engine.RunUntil(() => GUIController.revivePopup.activeInHierarchy, 200));
		World.Tap("GUIController.HUDReviveNoOnClickBtn");
		World.Tap("GUIController.EndScreenPlay");
		Assert.True(Engine.RunUntil(() => EventGame.isGame, 600));
	}

	[Fact]
	public void LastWeeksScoreIsDroppedALowerRunKeepsTheHighScoreAndANewHighScoreStartsTheNextRunFaster() {
		// Both saved scores are 4000 and dated eight days back. They are written after
		// Engine.Reset and before boot, so the boot sees a past week.
		System.DateTime old = System.DateTime.Now.AddDays(-8);
		using (World w = new World(beforeBoot: path => {
			Engine.Reset(path);
			foreach (string type in new[] { "HighScores", "WeeklyScores" }) {
				PlayerPrefs.SetInt(type + "_score", 4000);
				PlayerPrefs.SetInt(type + "_dd", old.Day);
				PlayerPrefs.SetInt(type + "_mm", old.Month);
				PlayerPrefs.SetInt(type + "_yy", old.Year);
			}
		})) {
			// The boot drops the weekly score of the old week but keeps the high score.
			Assert.Equal(0, PlayerPrefs.GetInt("WeeklyScores_score"));
			StartRun();
			Engine.RunFrames(50);
			int score = Counter.ReturnMainScore();
			DieAndReplay();
			Assert.Equal(4000, PlayerPrefs.GetInt("HighScores_score"));
			Assert.Equal(score, PlayerPrefs.GetInt("WeeklyScores_score"));
			// A run below 4000 leaves the high score in place, and the next run starts at speed
			// 50.
			Assert.Equal(50f, TubeAndGyro.shipMagn, 1);

			// Setting 6000 makes a new high score, and the following run starts at speed 60.
			Counter.MainScores = 6000;
			DieAndReplay();
			Assert.Equal(6000, PlayerPrefs.GetInt("HighScores_score"));
			Assert.Equal(60f, TubeAndGyro.shipMagn, 1);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
