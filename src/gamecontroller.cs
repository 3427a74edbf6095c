/*
 * Runs one level: it counts critters, picks music, plays an opening fade, camera pan and
 * tutorials, and only then enables player input and starts the critters. Wins come through
 * CritterWentHome once every critter is home, losses through CritterDied, and each ends in a scene
 * load. Static fields keep state between scene loads: startedFromTitle, isRetry, lastTrack and
 * levelIndex. Awake publishes the instance for other code and clears the static mesh lists;
 * OnDestroy clears both again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {
	public static bool startedFromTitle;
	public static bool isRetry;

	public static AudioClip lastTrack;

	/// <summary>
	/// numCritters is the registry count taken in Start; numCrittersHome is compared against it to
	/// detect a win.
	/// </summary>
	public int numCritters;
	public int numCrittersDead;
	public int numCrittersHome;
	public LevelSettings levelSettings;
	public tk2dTextMesh levelTitle;
	public CameraController cameraController;

	// TUTORIALS
	public bool doFade;
	public Fader fader;
	
	public bool isTitle;
	public GameObject splitTutorial;
	public GameObject shiftTutorial;
	public GameObject unsplitTutorial;
	public GameObject getDudesHome;
	public GameObject panTutorial;
	
	public GameObject customTutorial;
	public tk2dTextMesh customTutorialText;
	public PanStart panStart;
	Vector3 camOrigPos;

	public TweenSettings panStartTween;

	public SuperSimpleTweenSettings titleAlphaTween;

	// Use this for initialization
	void Start () {

		numCritters = ObjectRegistry.critters.Count;
		Debug.Log ("startin game with " + numCritters + " critters");
		// Coming from the title forces the opening sequence even if doFade is off in the
		// inspector.
		if(startedFromTitle){
			doFade = true;
		}
		if(doFade){
			StartCoroutine(StartSequence());
		}else{
			fader.gameObject.SetActive(false);
		}


		AudioClip[] musics = AudioLibrary.list.gameMusics;

		// A retry keeps the track already playing. The reroll only runs with three or more tracks,
		// e.g. with tracks A, B, C and lastTrack A, rolling A tries again; with one or two tracks
		// a repeat is accepted.
		if(musics.Length > 0 && !isRetry){

			AudioClip chosen = null;
			do{
				chosen = musics[UnityEngine.Random.Range(0, musics.Length)];
			}while(musics.Length > 2 && chosen == lastTrack);

			// Static, so the next level's controller still knows the track before.
			lastTrack = chosen;
			AudioLibrary.music (chosen);
		}

		// The camera starts at panStart, keeping its own z; StartSequence tweens it back to
		// camOrigPos. This only happens when doFade is on, since only then does StartSequence run.
		if(panStart != null && doFade){
			camOrigPos = gameCamera.transform.position;
			gameCamera.transform.position = panStart.transform.position.SetZ(camOrigPos.z);
		}
		
		// StartSequence pauses at its first wait before it reads levelSettings, so this lookup is
		// in place by the time it is needed.
		if(levelSettings == null){
			levelSettings = FindObjectOfType<LevelSettings>();
		}
	}
	
	IEnumerator StartSequence(){
	
		// Input stays off while the screen fades in over 2 s; the pan starts halfway through.
		splitManager.input.enabled = false;
		cameraController.enabled = false;

		fader.gameObject.SetActive(true);
		fader.FadeIn(2.0f);

		yield return new WaitForSeconds(1.0f);

		if (panStart != null) {
			gameCamera.transform.TweenPosition (camOrigPos, panStart.tweenSettings);
			yield return new WaitForSeconds (panStart.tweenSettings.WaitTime);
		}


		bool hasCameraLock = false;
		// Without level settings, input comes on at once and there is a 1 s wait before the
		// critters start.
		if(levelSettings != null){

			hasCameraLock = levelSettings.lockCamera;
			if(hasCameraLock){
				// A locked camera also keeps cameraController disabled when the sequence ends.
				gameCamera.GetComponent<WorldObject>().enabled = false;
			}


			if(levelSettings.splittingTutorial){
				yield return StartCoroutine(TutorialSequence());
			}

			// On a retry the orange, red and enemy messages are skipped, but the splitting and pan
			// tutorials play again.
			if (!isRetry) {
				if (levelSettings.orangeTutorial) {
					yield return StartCoroutine (OrangeTutorial ());
				}
				if (levelSettings.redTutorial) {
					yield return StartCoroutine (RedTutorial ());
				}
				if (levelSettings.enemyTutorial) {
					yield return StartCoroutine (EnemyTutorial ());
				}
			}

			if (levelSettings.panTutorial) {
				yield return StartCoroutine (PanTutorial ());
			}
		}else{
			if(!isTitle){
				splitManager.input.enabled = true;
				if(!hasCameraLock){
					cameraController.enabled = true;
				}
			}
			yield return new WaitForSeconds (1.0f);
		}

		// The title scene never enables split or camera input.
		if(!isTitle){
			splitManager.input.enabled = true;
			cameraController.enabled = !hasCameraLock;
		}
		
		// All registered critters start only after the tutorials finish.
		foreach(WalkyDude dude in ObjectRegistry.dudes){
			dude.BeginLevel();
		}
	}
	
	IEnumerator TutorialSequence(){

		// Splitting is allowed but camera scrolling is held off until the last step, so the player
		// stays on the split steps.
		splitManager.input.enabled = true;
		cameraController.enabled = true;
		cameraController.inputEnabled = false;


		splitTutorial.SetActive(true);
		// Hides the sprites instantly, then fades them in, so the prompt always starts from
		// invisible.
		splitTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		splitTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		while(true){
			yield return 0;
			if(splitManager.CurrentSplit != null){
				break;
			}
		}
		
		splitTutorial.FadeOutSprites(.5f,GoEaseType.ExpoOut, true, true);
		yield return new WaitForSeconds (.5f);
		
		shiftTutorial.SetActive(true);
		shiftTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		shiftTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		while(true){
			yield return 0;
			// Advances once either side of the current split has been shifted further than
			// shiftTutorialThreshold.
			if(splitManager.CurrentSplit != null && (splitManager.CurrentSplit.leftShift.magnitude > shiftTutorialThreshold || splitManager.CurrentSplit.rightShift.magnitude > shiftTutorialThreshold)){
				break;
			}
		}

		
		shiftTutorial.FadeOutSprites(.5f,GoEaseType.ExpoOut, true, true);
		yield return new WaitForSeconds (.5f);
		
		unsplitTutorial.SetActive(true);
		unsplitTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		unsplitTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		while(true){
			yield return 0;
			if(splitManager.CurrentSplit == null){
				break;
			}
		}

		unsplitTutorial.FadeOutSprites(.5f,GoEaseType.ExpoOut, true, true);
		yield return new WaitForSeconds (.5f);
		
		
		// This prompt stays on screen; WinSequence fades it out.
		getDudesHome.SetActive(true);
		getDudesHome.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		getDudesHome.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		cameraController.inputEnabled = true;
	}

	IEnumerator OrangeTutorial(){
		customTutorialText.text = "ORANGE CRITTERS TEND TO FALL OFF OF THINGS EASILY";
		
		customTutorial.SetActive(true);
		customTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		customTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		yield return new WaitForSeconds(1.0f);	
		// The 8 s fade-out runs on its own and is not waited on, so the next tutorial starts after
		// just the 1 s wait.
		StartCoroutine(_FadeCust(customTutorial, 8));
	}
	
	IEnumerator RedTutorial(){
		customTutorialText.text = "RED CRITTERS KNOW HOW TO DEAL WITH RUFFIANS";
		customTutorial.SetActive(true);
		customTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		customTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		yield return new WaitForSeconds(1.0f);	

		StartCoroutine(_FadeCust(customTutorial, 8));
	}
	
	IEnumerator EnemyTutorial(){

		customTutorialText.text = "CAREFUL, THERE ARE RUFFIANS ABOUT";
		
		customTutorial.SetActive(true);
		customTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		customTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
		yield return new WaitForSeconds(1.0f);	

		StartCoroutine(_FadeCust(customTutorial, 8));
	}
	
	IEnumerator _FadeCust(GameObject obj, float dur){
		yield return new WaitForSeconds(dur);
		obj.FadeOutSprites(1.0f,GoEaseType.ExpoOut, true, true);
	}
	
	IEnumerator PanTutorial(){
			// Both are switched off, then the camera is turned back on; split input stays off
			// until StartSequence ends.
			splitManager.input.enabled = false;
			cameraController.enabled = false;
		
		panTutorial.SetActive(true);
		panTutorial.FadeOutSprites(0,GoEaseType.ExpoOut, true, true);
		panTutorial.FadeInSprites(1,GoEaseType.ExpoOut, true, true);
		
			cameraController.enabled = true;
		while(true){
			yield return 0;
			// Waits for the player's first camera scroll, then keeps the prompt up for 2 more
			// seconds.
			if(cameraController.isScrolling){

				break;
			}

		}
		yield return new WaitForSeconds(2);
		
		panTutorial.FadeOutSprites(0.5f,GoEaseType.ExpoOut, true, true);
		yield return new WaitForSeconds (.5f);
	}
	
	void Awake(){
		instance = this;
		// The audio listener follows the game camera, and music volume comes from the global
		// setting.
		AudioLibrary.audioListenerTransform = gameCamera.transform;
		SoundKit.instance.musicVolume = Globals.instance.musicVolume;
		ResetStaticWorldState ();
	}

	void OnDestroy(){
		instance = null;
		ResetStaticWorldState ();
	}

	// Update is called once per frame
	void Update () {
		if(isTitle){
			return;
		}
		// R restarts the level at any time except on the title.
		if(Input.GetKeyDown(KeyCode.R)){
			RestartLevel();
		}

	}

	void ResetStaticWorldState() 
	{
		// The mesh lists are static, so they are cleared here and in OnDestroy to keep meshes from
		// one scene out of the next.
		SplittableMesh.dynamicMeshList.Clear();
		SplittableMesh.meshList.Clear();
	}

	void RestartLevel(){
		// isRetry is static, so the reloaded scene skips the music change and the colour
		// tutorials.
		isRetry = true;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}


	public void CritterWentHome(WalkyDude dude, CritterExitArea exitArea){
		
		numCrittersHome ++;
		// With 3 critters, the third arrival starts the win; the exit area and critter of that
		// last arrival drive the ending.
		if(numCrittersHome >= numCritters){
			StartCoroutine(WinSequence(exitArea, dude));
		}
	}

	IEnumerator WinSequence(CritterExitArea exitArea, WalkyDude lastCritter){
		splitManager.input.enabled = false;
		cameraController.enabled = false;

		if(getDudesHome.activeInHierarchy){
			getDudesHome.FadeOutSprites(0.5f,GoEaseType.ExpoOut, true, true);
		}


		if(customTutorial.activeInHierarchy){
			customTutorial.FadeOutSprites(.5f,GoEaseType.ExpoOut, true, true);
		}

		// The camera's WorldObject is turned back on even for a locked-camera level, and the
		// camera tweens to the last critter over 1 s.
		gameCamera.GetComponent<WorldObject>().enabled = true;
		gameCamera.GetComponent<WorldObject>().radius = 0.01f;
		cameraController.Goto(lastCritter.transform.position, 1.0f);
		yield return new WaitForSeconds(1.0f);

		// Unsplits one step at a time, waiting for the animator each time, until no split remains.
		while(splitManager.CurrentSplit != null){
			splitManager.Unsplit(0.4f);
			while(splitManager.animator.IsBusy){
				yield return 0;
			}
		}
		
		AudioLibrary.sfx(AudioLibrary.list.takeoff);
		yield return new WaitForSeconds (0.3f);

		// The camera shakes with the exit area's ship while the ship lifts off in two tweened
		// stages.
		exitArea.drunkMovement.xform = gameCamera.transform;
		exitArea.drunkMovement.enabled = true;
		exitArea.shakeyShip.enabled = true;
		exitArea.shakeyShip.begin();

		Vector3 basePos = exitArea.shakeyShip.followTarget.position;
		exitArea.shakeyShip.followTarget.TweenPosition(basePos + exitArea.firstLiftoffDelta,
		                                               exitArea.firstLiftoffTween.duration, exitArea.firstLiftoffTween.easeType);
		yield return new WaitForSeconds (exitArea.firstLiftoffTween.duration);
		
		exitArea.shakeyShip.followTarget.TweenPosition(basePos + exitArea.secondLiftoffDelta,
		                                               exitArea.secondLiftoffTween.duration, exitArea.secondLiftoffTween.easeType);
		yield return new WaitForSeconds (exitArea.secondLiftoffTween.duration);
		SoundKit.instance.backgroundSound.fadeOut (1.0f, true);
		fader.FadeOut (1.0f);
		yield return new WaitForSeconds (1.0f);
		// Cleared so the next level picks new music.
		isRetry = false;

		levelIndex ++;
		// levelIndex indexes Globals.levelNames; stepping past the last name loads the WinGame
		// scene.
		if(levelIndex >= Globals.instance.levelNames.Count){
			Debug.Log ("WINNER WINNER DO THE THINGER");
			SceneManager.LoadScene("WinGame");
		}else{
			string levelToLoad = Globals.instance.levelNames[levelIndex];
			SceneManager.LoadScene(levelToLoad);
		}
	}

	public void CritterDied(WalkyDude dude){
		// Only the first death starts the loss sequence; the reload creates a new controller whose
		// flag starts false.
		if(!losing){
			losing = true;
			StartCoroutine(LoseSequence(dude));
		}
	}

	bool losing;
	IEnumerator LoseSequence(WalkyDude dude){
		splitManager.input.enabled = false;
		cameraController.enabled = false;
		// The freeze and camera move keep their own real-time clock; this coroutine's later waits
		// use scaled time.
		cameraController.FreezeAndGoto(dude.transform.position, 0.5f);
		yield return new WaitForSeconds (2.0f);
		fader.FadeOut (0.5f);
		yield return new WaitForSeconds (0.5f);
		RestartLevel();
	}

	public void CompleteLevel(){
		// Invoke finds the method by this name string after 1 s.
		Invoke("_CompleteLevel", 1.0f);
	}

	void _CompleteLevel(){
	}

	// STATICS
	public static GameController instance;
	/// <summary>
	/// Static, so it survives scene loads and tracks progress through Globals.levelNames.
	/// </summary>
	public static int levelIndex = 0;

	/// <summary>
	/// How far a side must be shifted to clear the shift tutorial step.
	/// </summary>
	public float shiftTutorialThreshold = 0.1f;


	public Camera uiCamera;
	public Camera gameCamera;
	public tk2dCamera gameCamera2D;
	public FollowTarget gameCameraFollower;
	public SplitManager splitManager;
	public ObjectPool bulletPool;
	public ObjectPool explosionPool;
	
	void Destroy(){
		instance = null;
	}
}
