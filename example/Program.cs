/*
 * Runs the game without an editor. Boot clears static state that outlives scenes, registers the
 * Levels builders and an empty WinGame, makes the Globals object and loads the first scene. Run
 * then reads script lines and turns them into mouse, key and frame steps on Host. OnSceneLoaded
 * records each loaded scene, which Done reads to cut waits short once the game is won.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the engine's part: the Globals object, the scene list, the first load, then frames fed
	/// with input from a script (see Script below for its format).
	/// </summary>
	public static class Start
	{
		/// <summary>
		/// Null until the first scene has loaded.
		/// </summary>
		public static string scene;

		// Title click on Play, the tutorial of Level1 (fold, shift, unfold), then the critters walk
		// home in Level1 and Level2 by themselves. Pixels on a 1024x768 screen, 96 pixels a unit.
		public const string Script = @"# wait N | mouse X Y | down B | up B | key NAME down|up
wait 30
mouse 512 528
wait 3
down 0
wait 3
up 0
# the title folds three times and fades to Level1
wait 580
# fold: drag down across the level at x = 2.2
mouse 723 480
wait 3
down 0
mouse 723 400
wait 3
mouse 723 300
wait 3
mouse 723 200
wait 3
mouse 723 100
wait 40
up 0
wait 60
# shift: hover on the fold's handle right of the line, press and drag down
mouse 752 288
wait 5
down 0
wait 3
mouse 752 270
wait 3
mouse 752 250
wait 3
mouse 752 240
wait 20
up 0
wait 60
# unfold
mouse 512 600
down 1
wait 5
up 1
# the critters walk home, Level2 plays through to WinGame
wait 4000
";

		public static void Boot(string first = "Title")
		{
			Host.Reset();
			GameController.startedFromTitle = false;
			GameController.isRetry = false;
			GameController.levelIndex = 0;
			GameController.lastTrack = null;
			ObjectRegistry.bullets.Clear();
			ObjectRegistry.dudes.Clear();
			ObjectRegistry.critters.Clear();
			ObjectRegistry.enemies.Clear();
			WorldObject.objectList.Clear();
			scene = null;
			// Removing before adding keeps a second Boot from calling the handler twice.
			Host.SceneLoaded -= OnSceneLoaded;
			Host.SceneLoaded += OnSceneLoaded;
			Host.RegisterScene("Title", Levels.Title);
			Host.RegisterScene("Level1", Levels.Level1);
			Host.RegisterScene("Level2", Levels.Level2);
			Host.RegisterScene("WinGame", () => { });
			MakeGlobals();
			Host.LoadScene(first);
		}

		static void OnSceneLoaded(string name)
		{
			scene = name;
			Console.WriteLine("scene: " + name);
		}

		static void MakeGlobals()
		{
			var obj = new GameObject("Globals");
			var lib = obj.AddComponent<AudioLibrary>();
			lib.titleMusic = AudioClip.Create("titleMusic", 60f);
			lib.gameMusics = new[] { AudioClip.Create("gameMusic1", 60f), AudioClip.Create("gameMusic2", 60f), AudioClip.Create("gameMusic3", 60f) };
			lib.uiClick = AudioClip.Create("uiClick", 0.2f);
			lib.critterDie = AudioClip.Create("critterDie", 0.5f);
			lib.critterGoHome = AudioClip.Create("critterGoHome", 0.5f);
			lib.split = AudioClip.Create("split", 0.5f);
			lib.unsplit = AudioClip.Create("unsplit", 0.5f);
			lib.dragSplit = AudioClip.Create("dragSplit", 1f);
			lib.takeoff = AudioClip.Create("takeoff", 2f);
			AudioLibrary.instance = lib;
			obj.AddComponent<Globals>().levelNames = new List<string> { "Level1", "Level2" };
		}

		/// <summary>
		/// Runs the script's lines; stops early once WinGame is loaded and only waits are left.
		/// </summary>
		public static void Run(IList<string> lines)
		{
			for (int i = 0; i < lines.Count; i++)
			{
				// Null separators split on any whitespace and drop empty words.
				string[] w = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#"))
				{
					continue;
				}
				switch (w[0])
				{
					case "wait":
						// Steps one frame per count, stopping early when Done says the rest of the
						// script is only waiting.
						for (int n = int.Parse(w[1]); n > 0 && !Done(lines, i); n--)
						{
							Host.Step();
						}
						break;
					case "mouse":
						Host.SetMouse(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
						break;
					case "down":
					case "up":
						// Any word but down releases the button.
						Host.SetMouseButton(int.Parse(w[1]), w[0] == "down");
						break;
					case "key":
						// Words between the first and last form the key name, so "key left shift
						// down" presses "left shift".
						Host.SetKey(string.Join(" ", w, 1, w.Length - 2), w[w.Length - 1] == "down");
						break;
					default:
						Console.WriteLine("unknown step: " + lines[i]);
						break;
				}
			}
		}

		/// <summary>
		/// True only once WinGame is loaded and every later line is blank, a comment or a wait.
		/// </summary>
		static bool Done(IList<string> lines, int from)
		{
			if (scene != "WinGame")
			{
				return false;
			}
			for (int i = from + 1; i < lines.Count; i++)
			{
				string s = lines[i].Trim();
				if (s.Length > 0 && !s.StartsWith("#") && !s.StartsWith("wait"))
				{
					return false;
				}
			}
			return true;
		}

		static void Main(string[] args)
		{
			Boot();
			// A file named on the command line replaces the built-in script.
			Run(args.Length > 0 ? File.ReadAllLines(args[0]) : Script.Split('\n'));
			Console.WriteLine("end: scene " + scene + ", frame " + Time.frameCount);
		}
	}
}
