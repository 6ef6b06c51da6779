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
}
