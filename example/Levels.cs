/*
 * Builds each scene's objects directly in code. Title and both levels go through Level, which
 * makes the camera, the GameController with its pools and hints, the fold machinery, the ground
 * boxes, three walkers, a turret and the exit ship, then returns the controller so Title can add
 * its own controller on top. Small helpers each create and set up one object; Pool, Piece and
 * LineVisuals make inactive templates that are copied later. Fields are filled right after
 * AddComponent, so any Awake that runs inside AddComponent sees them still unset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The scenes, built in code with blank art. The camera shows x -5.3..5.3, y -4..4 (orthographic
	/// size 4 at 1024x768); a floor runs along y -3..-2 with a wall at the right end, the critters
	/// start on the left and walk right to the exit.
	/// </summary>
	public static class Levels
	{
		/// <summary>
		/// Unity layer numbers: Box objects stay on layer 0 by default, walkers go on 8, the camera
		/// body on 9 and the Play button on 5.
		/// </summary>
		public const int groundLayer = 0, uiLayer = 5, dudeLayer = 8, cameraLayer = 9;
		/// <summary>
		/// With groundLayer 0 this is mask 1, so raycasts and checks given groundMask see only
		/// layer-0 colliders, which here are the ground boxes, and not walkers or the camera body.
		/// </summary>
		public const int groundMask = 1 << groundLayer;
		/// <summary>
		/// floorY is the floor's top edge; dudeY -1.75 is that edge plus the 0.25 walker radius, so
		/// walkers, the spawn point and the exit start resting on the floor.
		/// </summary>
		public const float floorY = -2f, dudeY = -1.75f;

		/// <summary>
		/// Reuses the full level with isTitle true and no pan offset, then hands the new
		/// TitleController the level's fader, controller and fold input, six fixed cut points and a
		/// split tween.
		/// </summary>
		public static void Title()
		{
			var gc = Level(true, false, 0f);
			var title = Obj("TitleController").AddComponent<TitleController>();
			title.fader = gc.fader;
			title.gameController = gc;
			title.input = gc.splitManager.input;
			title.cutOne = Obj("CutOne", -1.63f, 0.7f).transform;
			title.cutTwo = Obj("CutTwo", -1.37f, -3.6f).transform;
			title.cutThree = Obj("CutThree", 1.21f, 0.9f).transform;
			title.cutFour = Obj("CutFour", 1.93f, -3.7f).transform;
			title.cutFive = Obj("CutFive", -4.77f, -1.13f).transform;
			title.cutSix = Obj("CutSix", 4.41f, -2.69f).transform;
			title.splitTween = Tween(1f, GoEaseType.SineInOut);
			title.splitAmount = 0.4f;
			// At 96 pixels a unit with the origin at screen centre, (0, 1.5) is pixel (512, 384 +
			// 144 = 528), the point the startup script clicks.
			var play = Obj("Play", 0f, 1.5f);
			play.layer = uiLayer;
			title.playButton = Text(play, "PLAY");
			// The 0.6 radius collider on the UI layer lets a click within about 58 pixels send
			// OnClickPlay to the title object.
			play.AddComponent<CircleCollider2D>().radius = 0.6f;
			var item = play.AddComponent<tk2dUIItem>();
			item.sendMessageTarget = title.gameObject;
			item.sendMessageOnClickMethodName = "OnClickPlay";
		}

		/// <summary>
		/// Tutorial level, with the camera starting 2 units left of centre.
		/// </summary>
		public static void Level1()
		{
			Level(false, true, -2f);
		}

		/// <summary>
		/// No tutorial, with the camera starting 2 units right.
		/// </summary>
		public static void Level2()
		{
			Level(false, false, 2f);
		}

		/// <summary>
		/// isTitle turns off the fade and blanks the level label; tutorial sets the fold tutorial
		/// flag and picks the LEVEL 1 label; panX is where PanStart sits.
		/// </summary>
		static GameController Level(bool isTitle, bool tutorial, float panX)
		{
			var camObj = Obj("Camera");
			// Placed at z -10, looking along +z at the scene objects at z 0.
			camObj.transform.position = new Vector3(0f, 0f, -10f);
			var cam = camObj.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 4f;
			var camBody = Obj("CameraBody", 0f, 0f, camObj.transform);
			camBody.layer = cameraLayer;
			var cameraController = camObj.AddComponent<CameraController>();
			cameraController.cam = cam;
			cameraController.childBody = camBody.AddComponent<Rigidbody2D>();
			cameraController.childBody.isKinematic = true;
			cameraController.childCollider = camBody.AddComponent<CircleCollider2D>();
			// The chained assignment keeps the collider radius and the controller's colliderRadius
			// equal at 0.5.
			cameraController.childCollider.radius = cameraController.colliderRadius = 0.5f;
			cameraController.layerMask = groundMask;
			cameraController.edgeScrollSpeed = 0.1f;
			cameraController.smoothTime = 0.2f;
			cameraController.reenableTween = Tween(0.5f, GoEaseType.SineInOut);
			camObj.AddComponent<WorldObject>();

			// Made before everything that registers with it or with the mesh lists its Awake clears.
			var gc = Obj("GameController").AddComponent<GameController>();
			// Fader and hints are parented to the camera, so they stay on screen while it pans.
			var ui = camObj.transform;
			gc.isTitle = isTitle;
			gc.doFade = !isTitle;
			// One camera serves as both the game and the UI camera.
			gc.gameCamera = gc.uiCamera = cam;
			gc.cameraController = cameraController;
			gc.fader = Obj("Fader", 0f, 0f, ui).AddComponent<Fader>();
			gc.fader.sprite = gc.fader.gameObject.AddComponent<tk2dSprite>();
			// Bullet and Explosion are built as loose objects; Pool then deactivates them and
			// moves them under the pool.
			var bullet = new GameObject("Bullet").AddComponent<Bullet>();
			bullet.raycastLayerMask = groundMask;
			bullet.gameObject.AddComponent<tk2dSprite>();
			gc.bulletPool = Pool("BulletPool", bullet.gameObject);
			var explosion = new GameObject("Explosion").AddComponent<Explosion>();
			explosion.explosionSprite = explosion.gameObject.AddComponent<tk2dSprite>();
			explosion.duration = 0.4f;
			gc.explosionPool = Pool("ExplosionPool", explosion.gameObject);
			gc.splitTutorial = Hint("DRAG ACROSS THE LEVEL TO FOLD IT", ui);
			gc.shiftTutorial = Hint("DRAG THE HANDLE ALONG THE FOLD TO SHIFT", ui);
			gc.unsplitTutorial = Hint("RIGHT CLICK TO UNFOLD", ui);
			gc.getDudesHome = Hint("GET THE CRITTERS HOME", ui);
			gc.panTutorial = Hint("PAN WITH THE ARROW KEYS OR THE SCREEN EDGES", ui);
			gc.customTutorial = Hint("", ui);
			gc.customTutorialText = gc.customTutorial.GetComponent<tk2dTextMesh>();
			// Title gets an empty label, the tutorial level LEVEL 1, any other LEVEL 2; the chosen
			// text is copied into LevelSettings below.
			gc.levelTitle = Hint(isTitle ? "" : tutorial ? "LEVEL 1" : "LEVEL 2", ui).GetComponent<tk2dTextMesh>();
			// Unlike the Tween helper this is a TweenSettings, and the same instance is handed to
			// PanStart.
			gc.panStartTween = new TweenSettings { duration = 1f, easeType = GoEaseType.SineInOut };
			gc.titleAlphaTween = Tween(0.5f, GoEaseType.ExpoOut);
			var settings = gc.levelSettings = Obj("LevelSettings").AddComponent<LevelSettings>();
			settings.splittingTutorial = tutorial;
			settings.levelTitle = gc.levelTitle.text;
			// The camera starts here and pans back to the origin as the level starts.
			Obj("PanStart", panX, 0f).AddComponent<PanStart>().tweenSettings = gc.panStartTween;

			// All fold parts share one object, since SplitAnimator finds its SplitManager with
			// GetComponent on its own object.
			var smObj = Obj("SplitManager");
			var sm = gc.splitManager = smObj.AddComponent<SplitManager>();
			var input = sm.input = smObj.AddComponent<SplitInputTest>();
			sm.previewer = smObj.AddComponent<SplitPreviewer>();
			sm.animator = smObj.AddComponent<SplitAnimator>();
			sm.splitter = smObj.AddComponent<Splitter>();
			sm.cutter = smObj.AddComponent<Cutter>();
			sm.cutter.generateNewMeshes = true;
			// Plain and physics piece templates, one pool each, for the cutter's new meshes.
			sm.cutter.meshPool = Pool("MeshPool", Piece(false));
			sm.cutter.physicsMeshPool = Pool("PhysicsMeshPool", Piece(true));
			sm.lineVisualsPrefab = LineVisuals();
			input.inputCamera = cam;
			input.splitManager = sm;
			// ClickBase starts inactive.
			var ring = Obj("ClickBase");
			ring.SetActive(false);
			input.clickBase = ring.AddComponent<tk2dSlicedSprite>();

			var grass = new Color32(90, 170, 80, 255);
			var dirt = new Color32(110, 80, 50, 255);
			// Floor covers x -5.5..5, y -3..-2; the wall stands on it at x 4.5..5 up to y -0.5;
			// the ceiling is a thin dirt slab at x -0.5..1.5, y 0.6..0.9.
			Box("Floor", -5.5f, -3f, 5f, floorY, grass, dirt);
			Box("Wall", 4.5f, floorY, 5f, -0.5f, grass, dirt);
			Box("Ceiling", -0.5f, 0.6f, 1.5f, 0.9f, dirt, dirt);
			// The area rectangle spans x -6..6 and y -4..4, a little wider than the visible x
			// -5.3..5.3.
			Obj("Area").AddComponent<BaseArea>().points = new List<Vector2> { new Vector2(-6f, -4f), new Vector2(6f, -4f), new Vector2(6f, 4f), new Vector2(-6f, 4f) };

			// The red critter leads and kills the ruffian coming the other way; the exit is ahead.
			Dude("Critter", -3.5f, false, false, true);
			// Dude arguments are name, x, isEnemy, killsEnemies, faces right; the Ruffian at x 1
			// is the enemy and starts facing left.
			Dude("RedCritter", -2f, false, true, true);
			Dude("Ruffian", 1f, true, false, false);

			// The turret at (0.5, 0.4) sits just under the ceiling's bottom at y 0.6 and aims at
			// walkers within 3 units.
			var turret = Obj("Turret", 0.5f, 0.4f).AddComponent<Turret>();
			turret.targetDudes = true;
			turret.targetRange = 3f;
			turret.raycastLayerMask = groundMask;
			turret.aimerRotateSpeed = 90f;
			turret.aimer = Obj("Aimer", 0f, 0f, turret.transform).transform;
			turret.aimer.gameObject.AddComponent<tk2dSprite>();
			Obj("SpawnPoint", -4f, dudeY).AddComponent<SpawnPoint>();

			// The exit at x 3.5 is 1 unit before the wall, with a 0.5 reach radius.
			var exit = Obj("Exit", 3.5f, dudeY).AddComponent<CritterExitArea>();
			exit.gameObject.AddComponent<WorldObject>();
			exit.radius = 0.5f;
			// The second lift of 8 units equals the full 8-unit view height.
			exit.firstLiftoffDelta = new Vector3(0f, 0.5f, 0f);
			exit.secondLiftoffDelta = new Vector3(0f, 8f, 0f);
			exit.firstLiftoffTween = Tween(1f, GoEaseType.SineInOut);
			exit.secondLiftoffTween = Tween(1f, GoEaseType.ExpoOut);
			// Ship and ShipTarget both sit 0.5 above the exit.
			var ship = Obj("Ship", 0f, 0.5f, exit.transform);
			ship.AddComponent<tk2dSprite>();
			var shakey = exit.shakeyShip = ship.AddComponent<ShakeyShip>();
			shakey.followTarget = Obj("ShipTarget", 0f, 0.5f, exit.transform).transform;
			// Wave takes amplitude, then frequency.
			shakey.angleWave = Wave(6f, 3f);
			shakey.angleWaveTwo = Wave(2f, 7f);
			shakey.angleWaveMultiplier = Wave(1f, 0.5f);
			shakey.positionWaveX = Wave(0.05f, 9f);
			shakey.positionWaveY = Wave(0.05f, 11f);
			shakey.positionWaveZ = Wave(0f, 1f);
			shakey.beginTween = new SimpleTweenSettings { duration = 0.5f, easeType = GoEaseType.SineInOut };
			// ShakeyShip and DrunkMovement both start disabled, and share one beginTween instance.
			shakey.enabled = false;
			var drunk = exit.drunkMovement = exit.gameObject.AddComponent<DrunkMovement>();
			drunk.xform = ship.transform;
			drunk.xWave = Wave(0.05f, 13f);
			drunk.yWave = Wave(0.05f, 17f);
			drunk.zWave = Wave(0f, 1f);
			drunk.beginTween = shakey.beginTween;
			drunk.enabled = false;
			return gc;
		}

		/// <summary>
		/// With a null parent the object sits at the root, so its local position equals its world
		/// position.
		/// </summary>
		public static GameObject Obj(string name, float x = 0f, float y = 0f, Transform parent = null)
		{
			var obj = new GameObject(name);
			obj.transform.SetParent(parent, false);
			obj.transform.localPosition = new Vector3(x, y, 0f);
			return obj;
		}

		static SuperSimpleTweenSettings Tween(float duration, GoEaseType ease)
		{
			return new SuperSimpleTweenSettings { duration = duration, easeType = ease };
		}

		static SineWaveSettings Wave(float amplitude, float frequency)
		{
			return new SineWaveSettings { amplitude = amplitude, frequency = frequency };
		}

		static tk2dTextMesh Text(GameObject obj, string text)
		{
			var mesh = obj.AddComponent<tk2dTextMesh>();
			mesh.text = text;
			return mesh;
		}

		/// <summary>
		/// Each hint is an inactive text 2.5 units above the camera centre.
		/// </summary>
		static GameObject Hint(string text, Transform parent)
		{
			var obj = Obj("Hint", 0f, 2.5f, parent);
			obj.SetActive(false);
			Text(obj, text);
			return obj;
		}

		/// <summary>
		/// The template is deactivated and kept under the pool, so it stays hidden and its copies
		/// come out inactive until GetObject turns them on.
		/// </summary>
		public static ObjectPool Pool(string name, GameObject prefab)
		{
			var pool = Obj(name).AddComponent<ObjectPool>();
			prefab.SetActive(false);
			prefab.transform.SetParent(pool.transform, false);
			pool.prefab = prefab;
			return pool;
		}

		public static GameObject Piece(bool physics)
		{
			var obj = new GameObject(physics ? "PhysicsPiece" : "Piece");
			obj.AddComponent<MeshFilter>();
			obj.AddComponent<MeshRenderer>();
			obj.AddComponent<SplitMesh>();
			obj.AddComponent<SplittableMesh>().hasPhysics = physics;
			return obj;
		}

		/// <summary>
		/// Made inactive; SplitManager.Split instantiates and activates a copy per fold, each with
		/// a line, a handle and two notch sprites.
		/// </summary>
		static SplitLineVisuals LineVisuals()
		{
			var obj = new GameObject("SplitLine");
			obj.SetActive(false);
			var visuals = obj.AddComponent<SplitLineVisuals>();
			visuals.sprite = Obj("Line", 0f, 0f, obj.transform).AddComponent<tk2dSprite>();
			visuals.handleSprite = Obj("Handle", 0f, 0f, obj.transform).AddComponent<tk2dSprite>();
			visuals.upperNotchSprite = Obj("UpperNotch", 0f, 0f, obj.transform).AddComponent<tk2dSprite>();
			visuals.lowerNotchSprite = Obj("LowerNotch", 0f, 0f, obj.transform).AddComponent<tk2dSprite>();
			visuals.tweenSettings = Tween(0.3f, GoEaseType.ExpoOut);
			return visuals;
		}

		/// <summary>
		/// A ground box: a quad mesh with vertex colours (top, bottom) and its closed outline.
		/// </summary>
		public static void Box(string name, float x0, float y0, float x1, float y1, Color32 top, Color32 bottom)
		{
			// Centred on the box's middle with half-sizes w and h; for the floor that is centre
			// (-0.25, -2.5), w 5.25, h 0.5.
			var obj = Obj(name, (x0 + x1) / 2f, (y0 + y1) / 2f);
			float w = (x1 - x0) / 2f, h = (y1 - y0) / 2f;
			var mesh = new Mesh();
			mesh.vertices = new[] { new Vector3(-w, -h, 0f), new Vector3(w, -h, 0f), new Vector3(w, h, 0f), new Vector3(-w, h, 0f) };
			mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) };
			// Vertices run bottom-left, bottom-right, top-right, top-left, so the two bottom ones
			// get the bottom colour.
			mesh.colors32 = new[] { bottom, bottom, top, top };
			// Both triangles wind clockwise as seen from the camera at z -10, the side Unity
			// renders.
			mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
			obj.AddComponent<MeshFilter>().sharedMesh = mesh;
			obj.AddComponent<MeshRenderer>().sharedMaterial = new Material("ground");
			// The fifth point repeats the first, closing the outline.
			obj.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-w, -h), new Vector2(w, -h), new Vector2(w, h), new Vector2(-w, h), new Vector2(-w, -h) };
			var splittable = obj.AddComponent<SplittableMesh>();
			splittable.hasPhysics = true;
			splittable.solidPhysics = true;
		}

		public static WalkyDude Dude(string name, float x, bool isEnemy, bool killsEnemies, bool right)
		{
			// Walker on layer 8, so ground masks skip it; rotation is frozen so the 0.25 circle
			// body stays upright.
			var obj = Obj(name, x, dudeY);
			obj.layer = dudeLayer;
			var config = obj.AddComponent<WalkyDudeConfig>();
			config.layerMask = groundMask;
			config.radius = 0.25f;
			config.groundDistance = 0.35f;
			config.wallDistance = 0.2f;
			config.wallCheckYInterval = 0.2f;
			config.wallCheckYOffset = -0.1f;
			config.numWallChecks = 2;
			config.edgeCheckOffset = 0.5f;
			config.edgeDistance = 0.5f;
			config.stuckThreshold = 0.00005f;
			config.jumpForceMode = ForceMode2D.Impulse;
			config.jumpForce = new Vector2(1f, 4f);
			config.enemyKillRadius = 0.3f;
			var body = obj.AddComponent<Rigidbody2D>();
			body.constraints = RigidbodyConstraints2D.FreezeRotation;
			obj.AddComponent<CircleCollider2D>().radius = 0.25f;
			obj.AddComponent<WorldObject>();
			var dude = obj.AddComponent<WalkyDude>();
			dude.config = config;
			dude.body = body;
			dude.isEnemy = isEnemy;
			dude.killsEnemies = killsEnemies;
			dude.initiallyRight = right;
			dude.speed = 10f;
			dude.maxSpeed = 1.5f;
			dude.brent = Obj("Skeleton", 0f, 0f, obj.transform).AddComponent<SkeletonAnimation>();
			return dude;
		}
	}
}
