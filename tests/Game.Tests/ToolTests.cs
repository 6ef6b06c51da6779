using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ToolTests {

	// The debug buttons of the main menu.
	[Fact]
	public void DebugButtonsAddCurrencyTogglePanelAndResetPrefs() {
		using (World world = new World()) {
			World.Tap("GUIController.DebugAddCoinsOnClick");
			World.Tap("GUIController.DebugAddLifesOnClick");
			Assert.Equal(50000, PlayerPrefs.GetInt("Coins"));
			Assert.Equal(100, PlayerPrefs.GetInt("Gems"));
			Assert.Equal("50000", World.Text("GUIObject/coinsCounter"));
			GameObject panel = Object.FindObjectOfType<GUIController>().canvasDebug;
			bool shown = panel.activeSelf;
			World.Tap("GUIController.ActivateDesactivateDebugPanel");
			Assert.Equal(!shown, panel.activeSelf);
			World.Tap("GUIController.MMHideBtn");
			Assert.Equal(shown, panel.activeSelf);
			World.Tap("GUIController.MMResetPPOnClick");
			Engine.RunFrames(5);
			Assert.False(PlayerPrefs.HasKey("Coins"));
			Assert.Equal("0", World.Text("GUIObject/coinsCounter"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The consume toggle sends the next shop purchase to the billing's consume call: an owned pack is consumed
	// (completed again without paying), a pack no longer owned fails.
	[Fact]
	public void ConsumeToggleConsumesTheOwnedPackInsteadOfBuyingIt() {
		using (World world = new World()) {
			StorePlatformManager billing = Object.FindObjectOfType<StorePlatformManager>();
			Prime31.GoogleIAB.PayNextPurchaseForTest();
			World.Tap("StorePlatformManager.InitPurchase", "coins.pack1");
			Engine.RunFrames(2);
			Assert.Equal(1, billing.purchasesCount);
			World.Tap("GUIController.Switch");
			Assert.True(GUIController.consume);
			World.Tap("StorePlatformManager.InitPurchase", "coins.pack1");
			Engine.RunFrames(2);
			Assert.Equal(2, billing.purchasesCount);
			World.Tap("StorePlatformManager.InitPurchase", "coins.pack1");
			Engine.RunFrames(2);
			Assert.Equal(2, billing.purchasesCount);
			World.Tap("GUIController.Switch");
			Assert.False(GUIController.consume);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The game level's DebugMod shows then hides its debug objects.
	[Fact]
	public void DebugModSwitchesItsObjects() {
		using (World world = new World()) {
			List<GameObject> debug = Object.FindObjectOfType<DebugMod>().debugObject;
			GameObject a = debug[0], b = debug[1];
			World.Tap("DebugMod.DebugOnClick");
			Assert.True(a.activeSelf && b.activeSelf);
			World.Tap("DebugMod.DebugOnClick");
			Assert.False(a.activeSelf || b.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The tool level's AnimatorFeedBack: its OnGUI buttons drive the death and side-shock overlays.
	[Fact]
	public void AnimatorFeedBackButtonsShowAndHideTheOverlays() {
		ToolScene(() => {
			AnimatorFeedBack feedback = Object.FindObjectOfType<AnimatorFeedBack>();
			Engine.Step();
			Click("SideShock");
			Assert.True(feedback.deathCanvasImg.activeSelf);
			Assert.True(feedback.deathAnimator.GetBool("isSideColl"));
			Click("Death");
			Assert.False(feedback.deathAnimator.GetBool("isSideColl"));
			Click("Stop Death");
			Assert.False(feedback.deathCanvasImg.activeSelf);
			Click("Electric Left");
			Click("Electric Right Stop");
			Assert.True(feedback.electricSideLeftCanvasImg.activeSelf);
			Assert.False(feedback.electricSideRightCanvasImg.activeSelf);
			Assert.Empty(Engine.Exceptions);
		});
	}

	// The pattern tool's level (the tool ItemController with its gizmos, a portion carrying the tool) regenerates
	// each coin pattern in turn on the portion, the previous pattern's items and colliding marks gone.
	[Fact]
	public void PatternToolRegeneratesEveryCoinPattern() {
		ToolScene(() => {
			ItemEditorGizmos gizmos = GameObject.Find("ItemController").GetComponent<ItemEditorGizmos>();
			PatternGenerationTool generator = Object.FindObjectOfType<PatternGenerationTool>();
			List<int> counts = new List<int>();
			while (Engine.RunUntil(() => generator.needCollectInfo || generator.allPatternGenerated, 10) && !generator.allPatternGenerated) {
				GameObject[] items = GameObject.FindGameObjectsWithTag("item");
				counts.Add(items.Length);
				Assert.Empty(gizmos.collidedItems);
				gizmos.AddCollidingItem(items[0]);
				Engine.Send(gizmos.gameObject, "OnDrawGizmos");
				generator.InfoCollected();
			}
			Assert.Equal(new[] { 8, 8, 8, 8, 16 }, counts);
			Assert.Equal(5, generator.patternIndex);
			Assert.Empty(Engine.Exceptions);
		});
	}

	// The spline export writes the lanes the game reads back: the shipped splines re-export to the same values.
	[Fact]
	public void SplineExportWritesTheShippedSplines() {
		ToolScene(() => {
			JSONNode file = JSON.Parse(Resources.Load<TextAsset>("Prefabs/splines").text);
			foreach (string portion in file.Keys) {
				for (int lane = 0; lane < 9; lane++) {
					SameValues(file[portion][lane.ToString()], ItemController.prefabItemPoints[portion][lane].ToJSON());
				}
			}
		});
	}

	// A lane built from two guide meshes splits; its export reads back with the split point and both branches.
	[Fact]
	public void SplitLaneExportReadsBackWithItsBranches() {
		ToolScene(() => {
			GameObject portion = new GameObject("SplitPortion");
			Guide(portion, "item_main", 0, 0, -10, -20, -30, -40);
			Guide(portion, "item_left", -5, -20, -30, -40);
			ItemGeneration generation = portion.AddComponent<ItemGeneration>();
			generation.Generate(false);
			JSONNode exported = JSON.Parse(generation.GetItemLines()[4].ToJSON().ToString());
			Point read = new Point(exported.AsObject);
			Point split = read.GetNextPoint().GetNextPoint().GetNextPoint();
			Assert.IsType<SplitPoint>(split);
			Assert.Equal(0.75f, split.percent, 3);
			Assert.Equal(1f, split.GetNextPoint().percent, 3);
			Assert.Equal(-5f, ((SplitPoint)split).GetLeftPoint().position.x, 3);
			Assert.Equal(exported.ToString(), read.ToJSON().ToString());
		});
	}

	// The level chooser survives the load of the level it picks and shows the game panel there.
	[Fact]
	public void LevelChooserLoadsTheGameLevelAndShowsItsPanel() {
		using (World world = new World()) {
			Application.LoadLevel(Scenes.levelChooser);
			Engine.Step();
			LvlChanger chooser = Object.FindObjectOfType<LvlChanger>();
			Assert.Equal("1", chooser.lvlText.text);
			Assert.False(chooser.gamePanel.activeSelf);
			World.Tap("LvlChanger.LoadGameLevel", Scenes.levelGame.ToString());
			Assert.Equal(Scenes.levelGame, Application.loadedLevel);
			Assert.True(chooser.gamePanel.activeSelf);
			Assert.False(chooser.lvlChoosePanel.activeSelf);
			Engine.RunFrames(100);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Back on the chooser's level, the copy its scene brings destroys itself and the chooser panel is shown again.
	[Fact]
	public void LevelChooserStaysSingleAndShowsTheChooserOnOtherLevels() {
		using (World world = new World()) {
			Application.LoadLevel(Scenes.levelChooser);
			Engine.Step();
			LvlChanger chooser = Object.FindObjectOfType<LvlChanger>();
			World.Tap("LvlChanger.LoadGameLevel", Scenes.levelGame.ToString());
			World.Tap("LvlChanger.LoadGameLevel", Scenes.levelChooser.ToString());
			Engine.Step();
			Assert.Single(Object.FindObjectsOfType<LvlChanger>());
			Assert.True(chooser.lvlChoosePanel.activeSelf);
			Assert.False(chooser.gamePanel.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// The loading screen shows its progress up to 100% and then lets the next level in.
	[Fact]
	public void LoadingScreenCountsToFullAndLoadsTheNextLevel() {
		using (World world = new World()) {
			List<string> shown = LoadThroughLoadingScreen(null, Scenes.levelCredits);
			Assert.Equal(Scenes.levelCredits, Application.loadedLevel);
			Assert.Contains("CHARGEMENT", shown);
			List<int> percents = shown.Where(t => t.EndsWith("%")).Select(t => int.Parse(t.TrimEnd('%'))).ToList();
			Assert.Equal(0, percents.First());
			Assert.Equal(100, percents.Last());
			Assert.Equal(percents.OrderBy(p => p), percents);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A level index past the build's levels goes to the credits; a level name is loaded by name.
	[Fact]
	public void LoadingScreenFallsBackToCreditsAndLoadsByName() {
		using (World world = new World()) {
			LoadThroughLoadingScreen(null, 99);
			Assert.Equal("Credits", Application.loadedLevelName);
			LoadThroughLoadingScreen("LevelChooser", 0);
			Assert.Equal(Scenes.levelChooser, Application.loadedLevel);
			Assert.Empty(Engine.Exceptions);
		}
	}

	static List<string> LoadThroughLoadingScreen(string name, int index) {
		LoadingScript.levelToLoadString = name;
		LoadingScript.levelToLoadInt = index;
		Application.LoadLevel(Scenes.levelLoading);
		List<string> shown = new List<string>();
		Engine.RunUntil(() => { shown.AddRange(GUI.Labels); return Application.loadedLevel != Scenes.levelLoading; }, 500);
		return shown;
	}

	/// The tool level (AnimatorFeedBack, the item tools' editor scene) loaded in a fresh world.
	static void ToolScene(Action test) {
		using (World world = new World()) {
			Application.LoadLevel(Scenes.levelTools);
			test();
		}
	}

	/// A guide mesh child: pairs of vertices two apart across the lane at x, one pair at each y.
	static void Guide(GameObject portion, string name, float x, params float[] ys) {
		GameObject guide = new GameObject(name);
		guide.transform.parent = portion.transform;
		guide.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = ys.SelectMany(y => new[] { new Vector3(x - 1, y, 0), new Vector3(x + 1, y, 0) }).ToArray() };
	}

	static void SameValues(JSONNode expected, JSONNode actual) {
		Assert.Equal(expected.Keys.OrderBy(k => k), actual.Keys.OrderBy(k => k));
		foreach (string key in expected.Keys) {
			if (expected[key].Count > 0) {
				SameValues(expected[key], actual[key]);
			} else {
				Assert.Equal(expected[key].AsFloat, actual[key].AsFloat);
			}
		}
	}

	static void Click(string button) {
		GUILayout.Click = button;
		Engine.Step();
	}
}
