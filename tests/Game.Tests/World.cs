// Test helper: a fresh world booted as the start program boots it (Program.Boot), against the server stand-in
// on a free loopback port, with PlayerPrefs and the server's players in a temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class World : IDisposable {

	public readonly GameServer.GameServer Server;
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	/// The game's static fields as a fresh process holds them: each World is a new launch of the game.
	static Dictionary<FieldInfo, object> launchStatics;

	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void SaveLaunchStatics() {
		launchStatics = typeof(GameLoader).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
	}

	public static void RelaunchStatics() {
		foreach (KeyValuePair<FieldInfo, object> field in launchStatics) {
			field.Key.SetValue(null, field.Value);
		}
	}

	/// serverUp false: the url points at a closed loopback port (no server, no internet answer).
	public World(bool serverUp = true, Action<string> beforeBoot = null) {
		Server = new GameServer.GameServer(0, Path.Combine(AppContext.BaseDirectory, "Resources/Plugins/StreamLanguage/conf_base.json"), DataPath);
		if (serverUp) {
			Server.Start();
		}
		Directory.CreateDirectory(DataPath);
		if (beforeBoot != null) {
			beforeBoot(DataPath);
		}
		serverUrl = serverUp ? Server.BaseUrl : "http://127.0.0.1:" + GameServer.GameServer.FreePort() + "/";
		Relaunch();
	}

	readonly string serverUrl;

	/// The app (re)opened on this device: same PlayerPrefs, same server, the session's statics and SDKs start over.
	public void Relaunch() {
		RelaunchStatics();
		Prime31.GoogleIAB.ResetForTest();
		PlayGameServices.ResetForTest();
		UnityEngine.Advertisements.Advertisement.ResetForTest();
		FB.ResetForTest();
		MATSDK.MATBinding.ResetForTest();
		UTNotifications.Manager.ResetForTest();
		Program.Boot(DataPath, serverUrl);
	}

	/// A run on the normal path (tutorial played): the start tap, the start animation's event, the calibration countdown.
	public static void StartRun() {
		TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);
		Tap("GUIController.MMStartOnClick");
		Assert.True(Engine.RunUntil(() => EventGame.isCalibration, 100)); // the start animation's event
		Assert.True(Engine.RunUntil(() => EventGame.isGame, 400));
	}

	/// A wall met head on by the ship.
	public static void FrontHit() {
		GameObject ship = GameObject.Find("Controller");
		Collider wall = new GameObject("wall", typeof(BoxCollider)).GetComponent<Collider>();
		Engine.Send(ship, "OnCollisionEnter", new Collision(wall, new ContactPoint { otherCollider = wall, normal = ship.transform.forward }));
	}

	public static string Text(string path) {
		return Program.Show(path);
	}

	public static void Tap(string target, params string[] args) {
		Program.Tap(target, args);
		Engine.Step();
	}

	public void Dispose() {
		Server.Dispose();
		Engine.Reset(DataPath);
		Directory.Delete(DataPath, true);
	}
}
