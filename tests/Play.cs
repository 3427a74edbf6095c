using System;
using System.Collections.Generic;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

using Xunit;

/// <summary>
/// Plays the game through the host like a player: frames, keys and mouse drags in pixels, the pixels
/// computed from world points through the camera.
/// </summary>
public static class Play
{
	public static GameController gc => GameController.instance;
	public static SplitManager sm => GameController.instance.splitManager;

	public static void Frames(int n)
	{
		Host.Step(n);
	}

	public static void Until(Func<bool> done, int max = 3000)
	{
		for (int i = 0; i < max && !done(); i++)
		{
			Host.Step();
		}
		Assert.True(done(), "not reached in " + max + " frames");
	}

	/// <summary>
	/// Loads a level and runs it until the player's input is on.
	/// </summary>
	public static void Level(string name)
	{
		Start.Boot(name);
		Frames(1);
		Until(() => sm.input.enabled, 400);
		Frames(10);
	}

	/// <summary>
	/// An empty engine with one scene built by the given method.
	/// </summary>
	public static void Scene(Action build)
	{
		Start.Boot("WinGame");
		Host.RegisterScene("Test", build);
		Host.LoadScene("Test");
		Frames(1);
	}

	public static void Mouse(Vector2 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Host.SetMouse(p.x, p.y);
	}

	public static void Key(string name, int frames)
	{
		Host.SetKey(name, true);
		Frames(frames);
		Host.SetKey(name, false);
		Frames(1);
	}

	public static void Press(Vector2 world, int button = 0)
	{
		Mouse(world);
		Frames(2);
		Host.SetMouseButton(button, true);
		Frames(2);
	}

	public static void Release(int button = 0)
	{
		Host.SetMouseButton(button, false);
		Frames(2);
	}

	/// <summary>
	/// Moves the held mouse to the point in a few steps.
	/// </summary>
	public static void MoveTo(Vector2 from, Vector2 to, int steps = 6)
	{
		for (int i = 1; i <= steps; i++)
		{
			Mouse(Vector2.Lerp(from, to, i / (float)steps));
			Frames(2);
		}
	}

	public static void Drag(Vector2 from, Vector2 to)
	{
		Press(from);
		MoveTo(from, to);
		Frames(10);
		Release();
	}

	public static void Click(Vector2 world, int button = 0)
	{
		Press(world, button);
		Release(button);
	}

	/// <summary>
	/// A fold down across the whole level at x, and a shift of its right side down by dy.
	/// </summary>
	public static void Fold(float x)
	{
		Drag(new Vector2(x, 3.5f), new Vector2(x, -3.5f));
		Frames(30);
	}

	/// <summary>
	/// Level1's tutorial: fold, shift, unfold; then the critters walk.
	/// </summary>
	public static void Tutorial()
	{
		Fold(0f);
		Shift(0f, -1f);
		Frames(40);
		Click(new Vector2(0f, -3f), 1);
		Until(() => ObjectRegistry.critters.TrueForAll(c => c.state == WalkyDude.State.MoveRight), 200);
	}

	public static void Shift(float x, float dy)
	{
		var from = new Vector2(x + 0.4f, 1f);
		Mouse(from);
		Frames(5);
		Drag(from, from + new Vector2(0f, dy));
	}

	public static GameObject Named(string name)
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == name);
	}

	/// <summary>
	/// A splittable ground object from triangles in its local space, with an outline when given.
	/// </summary>
	public static SplittableMesh Ground(Vector3[] verts, int[] tris, Vector2[] outline = null)
	{
		var obj = new GameObject("Ground");
		var mesh = new Mesh();
		mesh.vertices = verts;
		mesh.uv = new Vector2[verts.Length];
		mesh.colors32 = new Color32[verts.Length];
		mesh.triangles = tris;
		obj.AddComponent<MeshFilter>().sharedMesh = mesh;
		obj.AddComponent<MeshRenderer>();
		if (outline != null)
		{
			obj.AddComponent<EdgeCollider2D>().points = outline;
		}
		var s = obj.AddComponent<SplittableMesh>();
		s.hasPhysics = s.solidPhysics = outline != null;
		return s;
	}

	public static Cutter NewCutter()
	{
		var cutter = new GameObject("Cutter").AddComponent<global::Cutter>();
		cutter.generateNewMeshes = true;
		cutter.meshPool = Levels.Pool("MeshPool", Levels.Piece(false));
		cutter.physicsMeshPool = Levels.Pool("PhysicsMeshPool", Levels.Piece(true));
		return cutter;
	}

	public static List<Vector2> Pts(params float[] xy)
	{
		var l = new List<Vector2>();
		for (int i = 0; i < xy.Length; i += 2)
		{
			l.Add(new Vector2(xy[i], xy[i + 1]));
		}
		return l;
	}
}
