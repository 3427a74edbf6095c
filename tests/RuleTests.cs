/*
 * Checks the cutting, area, music and bullet-target rules directly against the game's types, each
 * test building the objects it needs. Mesh cases go through Cut, which turns flat coordinate pairs
 * into a ground mesh via Play.Ground and collects IntersectMesh's pieces, and Tris, which reduces
 * those pieces to index counts. Most tests first call Host.Reset or boot a level, because engine
 * objects and static counters persist between tests, which the assembly-wide disabled test
 * parallelization keeps from mixing.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;

namespace Tests;

using Xunit;
using static Play;

/// <summary>
/// The rules that the game's parts rest on, related cases grouped.
/// </summary>
public class RuleTests
{
	// A line down through x = 0: its right side (GetSide true) is x > 0.
	static readonly Vector2 top = new Vector2(0f, 5f), bottom = new Vector2(0f, -5f);

	/// <summary>
	/// Each xy pair becomes a vertex at z 0 in the ground's local space; the pieces land in the
	/// returned output's left and right lists.
	/// </summary>
	static Cutter.Output Cut(Cutter cutter, Vector2 a, Vector2 b, int[] tris, params float[] xy)
	{
		var output = new Cutter.Output();
		var verts = Pts(xy).Select(p => (Vector3)p).ToArray();
		cutter.IntersectMesh(Ground(verts, tris), a, b, false, false, output);
		return output;
	}

	/// <summary>
	/// Index counts per piece: 3 is one triangle, 6 is two, 0 is an empty piece.
	/// </summary>
	static int[] Tris(List<SplittableMesh> pieces)
	{
		return pieces.Select(p => p.meshFilter.sharedMesh.triangles.Length).ToArray();
	}

	[Fact]
	public void CutterTriangleCases()
	{
		Host.Reset();
		Cutter cutter = NewCutter();
		// The counters are static and add up over every cut below, so each check expects 1 after
		// the one cut of its kind.
		Cutter.ResetCounters();
		int[] one = { 0, 1, 2 };
		// Triangle (1,0),(2,0),(2,1) lies wholly at x > 0, so it goes to the right untouched and
		// the left piece is left empty.
		Cutter.Output all = Cut(cutter, top, bottom, one, 1f, 0f, 2f, 0f, 2f, 1f);
		Assert.Equal(new[] { 3 }, Tris(all.right));
		Assert.Equal(new[] { 0 }, Tris(all.left));
		Assert.Equal(1, Cutter.numNonIntersectedTriangles);
		// Triangle (-1,0),(1,0),(1,2) crosses x = 0 at (0,0) and (0,1): the left keeps one
		// triangle, and the right part is a quad stored as two triangles.
		Cutter.Output crossed = Cut(cutter, top, bottom, one, -1f, 0f, 1f, 0f, 1f, 2f);
		Assert.Equal(new[] { 3 }, Tris(crossed.left));
		Assert.Equal(new[] { 6 }, Tris(crossed.right));
		Assert.All(crossed.left[0].meshFilter.sharedMesh.vertices, v => Assert.True(v.x <= 0f));
		Assert.All(crossed.right[0].meshFilter.sharedMesh.vertices, v => Assert.True(v.x >= 0f));
		Assert.Equal(1, Cutter.numIntersectedTriangles);
		// The first triangle repeats vertex 0, so it is counted as degenerate and dropped, leaving
		// only the valid one on the right.
		Cutter.Output degenerate = Cut(cutter, top, bottom, new[] { 0, 0, 1, 0, 1, 2 }, 1f, 0f, 2f, 0f, 2f, 1f);
		Assert.Equal(new[] { 3 }, Tris(degenerate.right));
		Assert.Equal(1, Cutter.numDegenerates);
		// This line stops at y 0.5, inside the triangle, so the triangle is counted as an error
		// and kept whole on the right.
		Cutter.Output fallback = Cut(cutter, top, new Vector2(0f, 0.5f), one, -1f, 0f, 1f, 0f, 1f, 2f);
		Assert.Equal(new[] { 3 }, Tris(fallback.right));
		Assert.Equal(new[] { 0 }, Tris(fallback.left));
		Assert.Equal(1, Cutter.numErrorTriangles);
		// With no output given, a cut still splits the mesh.
		SplittableMesh crossedMesh = Ground(Pts(-1f, 0f, 1f, 0f, 1f, 2f).Select(p => (Vector3)p).ToArray(), one);
		cutter.Cut(new List<SplittableMesh> { crossedMesh }, top, bottom);
		Assert.Equal(2, crossedMesh.children.Count);
	}

	[Fact]
	public void CutPolygonClosesSolidOutlines()
	{
		List<Vector2> square = Pts(-1f, 0f, 1f, 0f, 1f, 2f, -1f, 2f);
		var solid = new Cutter.PolygonOutput();
		Cutter.CutPolygon(square, top, bottom, true, solid);
		// Solid outlines are closed by repeating their first point; the cut adds (0,0) and (0,2)
		// on the line.
		Assert.Equal(Pts(0f, 0f, 1f, 0f, 1f, 2f, 0f, 2f, 0f, 0f), solid.right);
		Assert.Equal(Pts(-1f, 0f, 0f, 0f, 0f, 2f, -1f, 2f, -1f, 0f), solid.left);
		var open = new Cutter.PolygonOutput();
		Cutter.CutPolygon(square, top, bottom, false, open);
		// An open outline gets the same points without the closing repeat.
		Assert.Equal(solid.right.Take(4), open.right);
		var uncut = new Cutter.PolygonOutput();
		Cutter.CutPolygon(Pts(1f, 0f, 2f, 0f, 2f, 1f), top, bottom, true, uncut);
		Assert.Equal(Pts(1f, 0f, 2f, 0f, 2f, 1f, 1f, 0f), uncut.right);
		Assert.Empty(uncut.left);
	}

	[Fact]
	public void ConcaveOutlinesSplitIntoPiecesPerSide()
	{
		Host.Reset();
		Transform xform = new GameObject("Outline").transform;
		Vector2 a = new Vector2(-5f, 2f), b = new Vector2(5f, 2f);
		var solid = new Cutter.ConcavePolygonOutput();
		// A square with a notch cut down from its top edge, split at y 2: the two prongs above the
		// line come out as separate pieces, and the base with the notch bottom stays one piece.
		Cutter.CutConcavePolygon(Pts(0f, 0f, 3f, 0f, 3f, 3f, 2f, 3f, 2f, 1f, 1f, 1f, 1f, 3f, 0f, 3f, 0f, 0f), a, b, true, solid, xform);
		Assert.Equal(2, solid.right.Count);
		Assert.Single(solid.left);
		Assert.All(solid.right.SelectMany(p => p.points), p => Assert.True(p.y >= 2f));
		Assert.All(solid.left[0].points, p => Assert.True(p.y <= 2f));
		Assert.All(solid.left.Concat(solid.right), p => Assert.Equal(p.points[0], p.points.Last()));
		Assert.Equal(Pts(0f, 0f, 3f, 0f, 3f, 2f, 2f, 2f, 2f, 1f, 1f, 1f, 1f, 2f, 0f, 2f, 0f, 0f), solid.left[0].points);
		var open = new Cutter.ConcavePolygonOutput();
		// All three segments of the zigzag cross y 2; the right side gets the peak at (1,3)
		// between two crossings and the tail ending at (3,3).
		Cutter.CutNONSOLIDConcavePolygon(Pts(0f, 0f, 1f, 3f, 2f, 0f, 3f, 3f), a, b, false, open, xform);
		Assert.Equal(3, open.intersectionPoints.Count);
		Assert.Equal(2, open.left.Count);
		Assert.Equal(2, open.right.Count);
		Assert.Equal(new[] { open.intersectionPoints[0], new Vector2(1f, 3f), open.intersectionPoints[1] }, open.right[0].points);
		Assert.Equal(new Vector2(3f, 3f), open.right[1].points.Last());
	}

	[Fact]
	public void AreaCutterDiscardsSidesAndDisablesTheParent()
	{
		Host.Reset();
		var area = new GameObject("Area").AddComponent<BaseArea>();
		BaseArea.SubArea sub = AreaManager.CreateSubArea(Pts(-1f, 0f, 1f, 0f, 1f, 2f, -1f, 2f), area);
		sub.offset = new Vector3(0.5f, 0f, 0f);
		var output = new AreaCutter.AreaOutput();
		// The cut line x = 0 lies at local x -0.5 because of the 0.5 offset, which is why the new
		// piece reaches -0.5 and keeps the offset.
		AreaCutter.IntersectArea(sub, top, bottom, true, false, output);
		Assert.Empty(output.left);
		BaseArea.SubArea right = Assert.Single(output.right);
		Assert.Equal(output.created, output.right);
		Assert.All(right.points, p => Assert.True(p.x >= -0.5f));
		Assert.Contains(new Vector2(-0.5f, 0f), right.points);
		Assert.Equal(sub.offset, right.offset);
		Assert.Contains(right, AreaManager.subAreas);
		Assert.False(sub.enabled);
		Assert.Equal(new[] { sub }, output.split);
		BaseArea.SubArea other = AreaManager.CreateSubArea(Pts(-1f, 0f, 1f, 0f, 1f, 2f), area);
		output.Clear();
		// With both flags on, nothing is created, yet the cut subarea is still disabled and listed
		// as split.
		AreaCutter.IntersectArea(other, top, bottom, true, true, output);
		Assert.Empty(output.created);
		Assert.False(other.enabled);
		Assert.Equal(new[] { other }, output.split);
	}

	[Fact]
	public void GameMusicDoesNotRepeatTheLastTrackButARetryKeepsIt()
	{
		Start.Boot("Level2");
		Frames(1);
		AudioClip last = GameController.lastTrack;
		Assert.Same(last, SoundKit.instance.backgroundSound.clip);
		// Each reload must pick a clip other than the one just played.
		for (int i = 0; i < 12; i++)
		{
			Host.LoadScene("Level2");
			Frames(1);
			Assert.NotSame(last, SoundKit.instance.backgroundSound.clip);
			last = SoundKit.instance.backgroundSound.clip;
		}
		GameController.isRetry = true;
		Host.LoadScene("Level2");
		Frames(1);
		Assert.Same(last, SoundKit.instance.backgroundSound.clip);
	}

	[Fact]
	public void BulletTargetDiesOnceItsHealthIsGoneThroughOnDieWhenSet()
	{
		Host.Reset();
		var plain = new GameObject("Plain").AddComponent<BulletTarget>();
		plain.health = 2f;
		// A null bullet is enough here; health 2 takes two hits to deactivate the object.
		plain.HitByBullet(null);
		Assert.True(plain.gameObject.activeSelf);
		plain.HitByBullet(null);
		Assert.False(plain.gameObject.activeSelf);
		var handled = new GameObject("Handled").AddComponent<BulletTarget>();
		int died = 0;
		// With OnDie set, it runs once on death and the object stays active.
		handled.OnDie = () => died++;
		handled.health = 1f;
		handled.HitByBullet(null);
		Assert.Equal(1, died);
		Assert.True(handled.gameObject.activeSelf);
	}
}
