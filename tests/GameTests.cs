/*
 * Plays the game through its scenes and host loop and checks the outcomes. Most tests first boot a
 * scene, load a level, build a scene in code or reset the host. They then step frames, send mouse
 * or key input, and assert on positions, folds, states, sounds and registries. Pos gives a named
 * object's world position. Piece finds one side's cut piece of the current split by the name of
 * the object it was cut from.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;

namespace Tests;

using Xunit;
using static Play;

/// <summary>
/// The game's parts, each played from the start: the example's scenes, the host's frames and input.
/// </summary>
public class GameTests
{
	static Vector3 Pos(string name)
	{
		return Named(name).transform.position;
	}

	/// <summary>
	/// Searches the right or left list of the current split for the piece whose SplitMesh
	/// parentObject has the given name. If nothing matches, Find gives null and the .transform
	/// access throws, which fails the calling test.
	/// </summary>
	static Transform Piece(bool right, string parent)
	{
		return (right ? sm.CurrentSplit.rightList : sm.CurrentSplit.leftList).Find(m => m.GetComponent<SplitMesh>().parentObject.name == parent).transform;
	}

	[Fact]
	public void TitlePlayFoldsThreeTimesAndLoadsLevel1()
	{
		Start.Boot("Title");
		Frames(30);
		Click(Pos("Play"));
		// Clicking Play on the title makes three folds while the scene is still Title; the scene
		// then moves on to Level1.
		Until(() => sm.splitter.splits.Count == 3, 400);
		Assert.Equal("Title", Start.scene);
		float amount = Object.FindObjectOfType<TitleController>().splitAmount;
		// The first fold moves the right side by exactly the title's splitAmount (to three
		// decimals) and the left side by the opposite vector.
		Assert.Equal(amount, sm.splitter.splits[0].rightShift.magnitude, 3);
		Assert.Equal(-sm.splitter.splits[0].rightShift, sm.splitter.splits[0].leftShift);
		Until(() => Start.scene == "Level1", 400);
	}

	[Fact]
	public void LevelStartFadesPansAndGatesOnTheTutorial()
	{
		Start.Boot("Level1");
		Frames(1);
		Transform cam = Camera.main.transform;
		// On the first frame the camera sits at the PanStart marker's x, the fader is nearly
		// opaque and sm input is off until the opening pan ends.
		Assert.Equal(Pos("PanStart").x, cam.position.x, 3);
		Assert.True(gc.fader.sprite.Alpha > 0.9f);
		Assert.False(sm.input.enabled);
		Until(() => sm.input.enabled, 400);
		// After the pan the camera is back at x 0 and the fade has cleared, but the split tutorial
		// is showing and camera input is still off.
		Assert.Equal(0f, cam.position.x, 2);
		Assert.True(gc.fader.sprite.Alpha < 0.1f);
		Assert.True(gc.splitTutorial.activeSelf);
		Assert.False(gc.cameraController.inputEnabled);
		Frames(60);
		// Sixty more frames with the tutorial up leave every critter in the Wait state.
		Assert.All(ObjectRegistry.critters, c => Assert.Equal(WalkyDude.State.Wait, c.state));
		Tutorial();
		Assert.True(gc.getDudesHome.activeSelf);
		Assert.True(gc.cameraController.inputEnabled);
	}

	[Fact]
	public void DragFoldsTheLevel()
	{
		Level("Level1");
		var floor = Named("Floor").GetComponent<SplittableMesh>();
		// A drag of half of minDist, from y 1 to 1 + minDist/2, is shorter than minDist, so no
		// split is made.
		Drag(new Vector2(0f, 1f), new Vector2(0f, 1f + sm.input.minDist / 2f));
		Assert.Empty(sm.splitter.splits);
		// A fold at x 0 hides the original Floor and puts pieces of it into both the left and
		// right lists.
		Fold(0f);
		SplitData split = sm.CurrentSplit;
		Assert.False(floor.gameObject.activeSelf);
		Assert.Contains(split.leftList, m => m.GetComponent<SplitMesh>().parentObject == floor);
		Assert.Contains(split.rightList, m => m.GetComponent<SplitMesh>().parentObject == floor);
		// For every piece that uses physics, the first edge outline is closed (its first point
		// equals its last). In world space it also lies on the piece's own side of x 0, within
		// 0.001.
		foreach (SplittableMesh piece in split.leftList.Concat(split.rightList).Where(m => m.usedPhysics > 0))
		{
			float side = split.rightList.Contains(piece) ? 1f : -1f;
			Vector2[] outline = piece.edgePhysicsList[0].points;
			Assert.Equal(outline[0], outline[outline.Length - 1]);
			Assert.All(outline, p => Assert.True(piece.transform.TransformPoint(p).x * side >= -0.001f));
		}
		Fold(2.5f);
		Fold(-2.5f);
		Assert.Equal(3, sm.splitter.splits.Count);
		// A press at (-4, 3) shows the click marker in invalidRedColor; dragging from there to
		// (-4, -3) adds no fourth split.
		Press(new Vector2(-4f, 3f));
		Assert.True(sm.input.clickBase.gameObject.activeSelf);
		Assert.Equal(sm.input.invalidRedColor, sm.input.clickBase.color);
		MoveTo(new Vector2(-4f, 3f), new Vector2(-4f, -3f));
		Release();
		Frames(10);
		Assert.Equal(3, sm.splitter.splits.Count);
	}

	[Fact]
	public void ShiftSlidesOneSideUpToMaxSplitDist()
	{
		Level("Level1");
		// Clear of the camera's body, so the camera stays still while the mouse drags.
		Fold(2f);
		SplitData split = sm.CurrentSplit;
		Transform right = Piece(true, "Floor"), left = Piece(false, "Floor");
		Vector3 r = right.position, l = left.position;
		var from = new Vector2(2.4f, 1f);
		Mouse(from);
		Frames(5);
		Press(from);
		MoveTo(from, new Vector2(2.4f, 0f));
		// Dragging down by 1 moves the right floor piece down by 1 and leaves the left piece
		// exactly where it was.
		Assert.Equal(r.y - 1f, right.position.y, 2);
		Assert.Equal(l, left.position);
		var sound = SoundKit.instance.sounds.Find(s => s.clip == AudioLibrary.list.dragSplit);
		Mouse(new Vector2(2.4f, -0.5f));
		Frames(1);
		// Mid-drag, the drag-split sound loops, is audible and has a pitch above minDragPitch.
		Assert.True(sound.loop && sound.Volume > 0f && sound.Pitch > sm.input.minDragPitch);
		MoveTo(new Vector2(2.4f, -0.5f), new Vector2(2.4f, -3.5f));
		Frames(2);
		// The total drag of 4.5 units would pass the limit, so the gap between the two shifts
		// stops at maxSplitDist. The right piece sits maxSplitDist below where it started, and the
		// pitch has fallen to minDragPitch.
		Assert.Equal(sm.maxSplitDist, (split.leftShift - split.rightShift).magnitude, 3);
		Assert.Equal(r.y - sm.maxSplitDist, right.position.y, 2);
		Assert.Equal(sm.input.minDragPitch, sound.Pitch, 3);
		Release();
		Frames(40);
		// Forty frames after release, the drag sound is gone from SoundKit's list.
		Assert.DoesNotContain(sound, SoundKit.instance.sounds);
	}

	[Fact]
	public void RightButtonUnfoldsToTheUncutLevel()
	{
		Level("Level1");
		var floor = Named("Floor").GetComponent<SplittableMesh>();
		// The floor's uncut outline is kept so the unfolded floor can be compared against it.
		Vector2[] outline = floor.edgePhysicsList[0].points;
		Fold(0f);
		Transform right = Piece(true, "Floor");
		float y = right.position.y;
		Shift(0f, -1f);
		SplitData split = sm.CurrentSplit;
		var pieces = split.cutterOutput.newObjects.ToList();
		// A click with button 1 starts the unfold. After 20 frames the right piece is partway
		// back, strictly between its shifted height y - 1 and its folded height y.
		Click(new Vector2(0f, -3f), 1);
		Frames(20);
		Assert.True(right.position.y > y - 1f && right.position.y < y);
		Until(() => !sm.HasSplit, 100);
		// Once no split remains, the piece is back at height y, and the floor is active again with
		// its original outline and in meshList.
		Assert.Equal(y, right.position.y, 4);
		Assert.True(floor.gameObject.activeSelf);
		Assert.Equal(outline, floor.edgePhysicsList[0].points);
		Assert.Contains(floor, SplittableMesh.meshList);
		// The cut pieces are inactive, and the pool hands out one of them again on its next
		// GetObject. Every area from the split is enabled and exactly one sub-area is enabled.
		Assert.All(pieces, p => Assert.False(p.gameObject.activeSelf));
		Assert.Contains(sm.cutter.physicsMeshPool.GetObject<SplitMesh>(), pieces);
		Assert.All(split.areaOutput.split, a => Assert.True(a.enabled));
		Assert.Single(AreaManager.subAreas, a => a.enabled);
	}

	[Fact]
	public void KeysAndScreenEdgesPanTheCamera()
	{
		Level("Level2");
		Transform cam = Camera.main.transform;
		// A shift that carries the camera's body into ground pushes it aside, and the camera eases
		// after it instead of jumping.
		Fold(0.3f);
		Vector2 from = new Vector2(-0.1f, 1f);
		Mouse(from);
		Frames(5);
		Drag(from, from + Vector2.down * 2f);
		// The camera body ends more than 0.05 from its local origin.
		Assert.True(Named("CameraBody").transform.localPosition.magnitude > 0.05f);
		Frames(60);
		Vector3 p = cam.position;
		// Each held key moves the camera by more than 0.5 in its direction: right and a along x, w
		// and down along y.
		Key("right", 20);
		Assert.True(cam.position.x > p.x + 0.5f);
		p = cam.position;
		Key("a", 40);
		Assert.True(cam.position.x < p.x - 0.5f);
		p = cam.position;
		Key("w", 20);
		Assert.True(cam.position.y > p.y + 0.5f);
		p = cam.position;
		Key("down", 40);
		Assert.True(cam.position.y < p.y - 0.5f);
		Frames(60);
		p = cam.position;
		// With the mouse at the left screen edge at half height the camera pans left, and at the
		// right edge it pans right.
		Host.SetMouse(0f, Screen.height / 2f);
		Frames(20);
		Assert.True(cam.position.x < p.x - 0.5f);
		p = cam.position;
		Host.SetMouse(Screen.width, Screen.height / 2f);
		Frames(40);
		Assert.True(cam.position.x > p.x + 0.5f);
	}

	[Fact]
	public void CrittersTurnAtWallsAndDropOffsAndJumpSteps()
	{
		WalkyDude wall = null, drop = null, step = null, climber = null;
		Scene(() =>
		{
			var c = new Color32();
			Levels.Box("Floor", -5f, -3f, 5f, -2f, c, c);
			// A 30 degree slope, rising to the right.
			Levels.Box("Ramp", 8f, -1f, 14f, 0f, c, c);
			Named("Ramp").transform.rotation = Quaternion.Euler(0f, 0f, 30f);
			climber = Levels.Dude("Climber", 0f, false, false, true);
			// Placed on the ramp's top face, so the first frames show whether the push along the
			// slope helps it climb.
			climber.transform.position = new Vector3(10.63f, 0.16f, 0f);
			Levels.Box("Wall", 1f, -2f, 1.5f, 0f, c, c);
			Levels.Box("Ledge", -5f, 1f, 1f, 2f, c, c);
			Levels.Box("High", -5f, 5f, 5f, 6f, c, c);
			Levels.Box("Step", 1f, 6f, 5f, 6.2f, c, c);
			wall = Levels.Dude("ToWall", 0f, false, false, true);
			// 0.75 from the edge: at full speed when it gets there, and at a phase of the physics
			// steps where an edge sensor 0.3 ahead turns it too late.
			drop = Levels.Dude("ToDrop", 0f, false, false, true);
			drop.transform.position = new Vector3(0.25f, 2.25f, 0f);
			step = Levels.Dude("ToStep", 0f, false, false, true);
			// Placed on High, left of the 0.2-high Step box that starts at x 1.
			step.transform.position = new Vector3(0f, 6.25f, 0f);
			step.canJump = true;
		});
		wall.BeginLevel();
		drop.BeginLevel();
		step.BeginLevel();
		climber.BeginLevel();
		Frames(12);
		// Pushed along the slope, it climbs faster than a level push would let it.
		Assert.True(climber.body.velocity.magnitude > 0.6f);
		// Waits for ToWall to turn at the Wall face (x 1) and ToDrop to turn at the Ledge's right
		// end (x 1).
		Until(() => wall.state == WalkyDude.State.MoveLeft && drop.state == WalkyDude.State.MoveLeft, 300);
		// ToWall's centre stays at least one radius left of the wall face at x 1.
		Assert.True(wall.transform.position.x <= 1f - wall.radius);
		// ToDrop turned before falling: it is still left of x 1 and above the Ledge top at y 2.
		Assert.True(drop.transform.position.x < 1f && drop.transform.position.y > 2f);
		Frames(60);
		Assert.True(wall.body.velocity.x < 0f && drop.body.velocity.x < 0f);
		Assert.True(drop.transform.position.y > 2f);
		Assert.Equal(WalkyDude.State.MoveRight, step.state);
		// ToStep keeps moving right and ends past x 1.2 with its centre above the Step's top (6.2)
		// plus its radius, less 0.05, so it got up onto the Step.
		Assert.True(step.transform.position.x > 1.2f && step.transform.position.y > 6.2f + step.radius - 0.05f);
	}

	[Fact]
	public void EnemiesKillCrittersAndKillsEnemiesCrittersKillEnemies()
	{
		WalkyDude critter = null, enemy = null, red = null, ruffian = null;
		Scene(() =>
		{
			var c = new Color32();
			Levels.Box("Floor", -5f, -3f, 5f, -2f, c, c);
			critter = Levels.Dude("Critter", -4f, false, false, true);
			enemy = Levels.Dude("Enemy", -3f, true, false, false);
			red = Levels.Dude("Red", 2f, false, true, true);
			ruffian = Levels.Dude("Ruffian", 3f, true, false, false);
		});
		ObjectRegistry.dudes.ForEach(d => d.BeginLevel());
		// Each Dude is placed one unit from another: Critter (-4) beside Enemy (-3), and Red (2)
		// beside Ruffian (3). The test waits until Critter and Ruffian are disabled while Enemy
		// and Red stay enabled.
		Until(() => !critter.enabled && !ruffian.enabled, 200);
		Assert.True(enemy.enabled && red.enabled);
		Assert.DoesNotContain(critter, ObjectRegistry.critters);
		Assert.DoesNotContain(ruffian, ObjectRegistry.enemies);
		// Critter and Ruffian are removed from the registries, so dudes holds only Enemy and Red,
		// in that order.
		Assert.Equal(new[] { enemy, red }, ObjectRegistry.dudes);
		// The dead flash red, and stay white through the wait between flashes.
		var colors = new List<Color>();
		for (int i = 0; i < 30; i++)
		{
			Frames(1);
			colors.Add(ruffian.brent.Skeleton.color);
		}
		Assert.Contains(ruffian.config.deathColor, colors);
		// Over 30 frames the ruffian's skeleton shows deathColor at least once and is white in
		// more than 6 frames.
		Assert.True(colors.Count(c => c == Color.white) > 6);
	}

	[Fact]
	public void AllCrittersHomeUndoesFoldsAndLoadsTheNextLevelThenWinGame()
	{
		Level("Level1");
		Tutorial();
		// A horizontal drag across the level at y -2.5.
		Drag(new Vector2(-4f, -2.5f), new Vector2(4f, -2.5f));
		Until(() => gc.numCrittersHome == gc.numCritters, 1500);
		// When every critter is home the split is still in place, and it is undone before the
		// scene changes.
		Assert.True(sm.HasSplit);
		Until(() => !sm.HasSplit, 200);
		Assert.Equal("Level1", Start.scene);
		Until(() => Start.scene == "Level2", 600);
		Until(() => Start.scene == "WinGame", 2500);
	}

	[Fact]
	public void ACritterDeathFreezesTimeFocusesTheCameraAndRetries()
	{
		Level("Level2");
		Named("RedCritter").GetComponent<WalkyDude>().killsEnemies = false;
		GameController old = gc;
		Until(() => Time.timeScale == 0f, 300);
		// The first disabled WalkyDude found is taken as the dead one.
		WalkyDude dead = Object.FindObjectsOfType<WalkyDude>().First(d => !d.enabled);
		Assert.False(sm.input.enabled);
		Frames(40);
		// Time stays frozen through 40 frames while the camera closes to within 0.1 of the dead
		// dude.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Vector2.Distance(Camera.main.transform.position, dead.transform.position) < 0.1f);
		// A new gc marks the reload: the scene is still Level2, it is flagged as a retry, and the
		// time scale is back to 1.
		Until(() => gc != old, 300);
		Assert.Equal("Level2", Start.scene);
		Assert.True(GameController.isRetry);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RRestartsTheLevel()
	{
		Level("Level2");
		GameController old = gc;
		Key("r", 1);
		// One frame of R replaces gc, and the old one now compares equal to null.
		Assert.True(gc != old && old == null);
		Assert.Equal("Level2", Start.scene);
		Assert.True(GameController.isRetry);
	}

	[Fact]
	public void TurretAimsAndFiresBulletsThatHitTargetsAndExpire()
	{
		Level("Level1");
		// The level's own turret is disabled so that only MyTurret fires.
		Named("Turret").GetComponent<Turret>().enabled = false;
		Vector3 dude = Pos("Critter");
		// A target 0.3 right of the critter: a vertical edge 0.6 tall, with no gravity and 3
		// health.
		var target = Levels.Obj("Target", dude.x + 0.3f, dude.y);
		target.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(0f, -0.3f), new Vector2(0f, 0.3f) };
		var body = target.AddComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		var hit = target.AddComponent<BulletTarget>();
		hit.health = 3f;
		var turret = Levels.Obj("MyTurret", dude.x - 1.5f, dude.y).AddComponent<Turret>();
		turret.aimer = Levels.Obj("Aimer", 0f, 0f, turret.transform).transform;
		turret.targetDudes = true;
		turret.raycastLayerMask = Levels.groundMask;
		turret.aimerRotateSpeed = 90f;
		Frames(1);
		// After one frame exactly one bullet lies within 1 of MyTurret.
		Bullet first = Assert.Single(ObjectRegistry.bullets, b => Vector2.Distance(b.transform.position, turret.transform.position) < 1f);
		float fired = Time.time;
		Frames(30);
		// Thirty frames later that first bullet is more than 2 above the critter's height.
		Assert.True(first.transform.position.y > dude.y + 2f);
		// Waits for the aimer's up to face right to within a dot product of 0.999, about 2.6
		// degrees.
		Until(() => Vector2.Dot(turret.aimer.up, Vector2.right) > 0.999f, 90);
		Until(() => hit.health < 3f, 120);
		// A hit lowers the target's health, pushes it to the right and leaves a red explosion.
		Assert.True(body.velocity.x > 0f);
		Assert.Contains(Object.FindObjectsOfType<Explosion>(), e => e.explosionSprite.color == Color.red);
		Until(() => !target.activeSelf, 200);
		turret.enabled = false;
		Until(() => !first.gameObject.activeSelf, 300);
		// The first bullet lasts at least its maxLifetime, less 0.1 of slack, before it goes
		// inactive and leaves the bullet registry.
		Assert.True(Time.time - fired > first.maxLifetime - 0.1f);
		Assert.DoesNotContain(first, ObjectRegistry.bullets);
	}

	[Fact]
	public void CutterInputCutsAllAlongItsLineAndClearsBackToThePools()
	{
		CutterInput input = null;
		Scene(() =>
		{
			var c = new Color32();
			Levels.Box("Floor", -2f, -1f, 2f, 0f, c, c);
			input = Levels.Obj("Input").AddComponent<CutterInput>();
			input.cutter = NewCutter();
			input.cutOne = Levels.Obj("One", 0.5f, 2f).transform;
			// The cut line is vertical at x 0.5, from (0.5, 2) to (0.5, 3), crossing the floor
			// that runs from x -2 to 2.
			input.cutTwo = Levels.Obj("Two", 0.5f, 3f).transform;
			input.singleCut = true;
		});
		GameObject floor = Named("Floor");
		input.cut = true;
		Frames(1);
		Assert.False(input.cut || floor.activeSelf);
		SplitMesh[] pieces = Object.FindObjectsOfType<SplitMesh>();
		Assert.Equal(2, pieces.Length);
		// Each piece has one side on x 0.5. For example, the left piece spans -2 to 0.5, with
		// extents 1.25 and centre -0.75, and |-0.75 - 0.5| is 1.25.
		Assert.All(pieces, p => Assert.Equal(p.meshFilter.sharedMesh.bounds.extents.x, Mathf.Abs(p.meshFilter.sharedMesh.bounds.center.x - 0.5f), 3));
		input.clearMeshes = true;
		Frames(1);
		Assert.True(floor.activeSelf);
		Assert.Empty(Object.FindObjectsOfType<SplitMesh>());
		// clearMeshes restores the floor, removes every SplitMesh, and returns the pieces to the
		// pool.
		Assert.Contains(input.cutter.physicsMeshPool.GetObject<SplitMesh>(), pieces);
	}

	[Fact]
	public void ConvexHullKeepsOnlyTheOuterPoints()
	{
		var hull = new List<Vector2>();
		// Eight points: the corners of the square from 0 to 2, plus (1, 0) on its bottom edge and
		// three points inside it.
		ConvexHullGenerator.Compute(Pts(0f, 0f, 1f, 1f, 2f, 0f, 2f, 2f, 0.5f, 1.5f, 0f, 2f, 1f, 0f, 1.8f, 0.3f), hull);
		Assert.Equal(4, hull.Count);
		// Both sides are sorted by x*3 + y so that their order is not compared; the four corners
		// get distinct keys 0, 6, 8 and 2.
		Assert.Equal(Pts(0f, 0f, 2f, 0f, 2f, 2f, 0f, 2f).OrderBy(p => p.x * 3 + p.y), hull.OrderBy(p => p.x * 3 + p.y));
	}

	[Fact]
	public void SwitchableFiresOnlyOnChanges()
	{
		Host.Reset();
		var sw = new GameObject("S").AddComponent<Switchable>();
		string log = "";
		sw.OnSwitched += () => log += "s";
		Switchable.Initialize(sw, () => log += "+", () => log += "-");
		Frames(1);
		sw.SwitchOn();
		sw.SwitchToggle();
		sw.SwitchOff();
		// Only changes fire, and OnSwitched runs before the callback: On adds "s+", Toggle (to
		// off) adds "s-", and Off, being already off, adds nothing.
		Assert.Equal("s+s-", log);
		Assert.False(Switchable.IsSwitchedOn(sw));
		// IsSwitchedOn gives true for a freshly added Turret.
		Assert.True(Switchable.IsSwitchedOn(new GameObject().AddComponent<Turret>()));
		sw = new GameObject("S").AddComponent<Switchable>();
		sw.initiallyActive = false;
		sw.OnSwitched += () => log += "!";
		Frames(1);
		// A Switchable with initiallyActive set to false fires nothing on its first frame, so the
		// log is unchanged and has no "!".
		Assert.Equal("s+s-", log);
	}

	[Fact]
	public void StitchedIntersectionJoinsTwoPiecesAtThePoint()
	{
		Host.Reset();
		var a = new GameObject("A").AddComponent<SplitMesh>();
		var b = new GameObject("B").AddComponent<SplitMesh>();
		b.transform.position = new Vector3(3f, 0f, 0f);
		IntersectionStitcher st = Cutter.CreateStitchedIntersection(new Vector2(1f, 1f), a, b);
		Assert.Same(a.transform, st.transform.parent);
		Assert.Same(b.transform, st.target.parent);
		// The stitcher is parented to a, and its target is parented to b at the stitch point (1,
		// 1).
		Assert.Equal(new Vector3(1f, 1f, 0f), st.target.position);
		Frames(1);
		// With neither piece moved, both edge points are zero.
		Assert.Equal(new[] { Vector2.zero, Vector2.zero }, st.edgeCollider.points);
		b.transform.position += new Vector3(0f, 2f, 0f);
		a.transform.position += new Vector3(1f, 0f, 0f);
		Frames(1);
		// With b up 2 and a right 1, the target is at world (1, 3), and the far point (-1, 2)
		// matches that offset from (2, 1).
		Assert.Equal(new Vector2(-1f, 2f), st.edgeCollider.points[1]);
		GameObject target = st.target.gameObject;
		st.Destroy();
		Frames(1);
		// Destroy removes both the stitcher and its target; a frame later both compare equal to
		// null.
		Assert.True(st == null && target == null);
	}
}
