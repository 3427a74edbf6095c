using UnityEngine;
using System.Linq;

/// <summary>
/// Drives folding and shifting from mouse input. A left press either starts a new fold line or
/// drags the halves of the current split apart. Right mouse unfolds.
/// </summary>
public class SplitInputTest : MonoBehaviour 
{
	public bool enableClassifierPerfLogs = true;
	public Camera inputCamera;
	public SplitManager splitManager;
	public float minDist = 0.1f;
	public float timeSlowdown = 0.05f;
	public float unfoldTapSpeed = 0.2f;
	
	private Vector3 mouseDownScreenPos;
	private Vector3 mouseDownPos;
	private Vector3 mouseCurrentPos;
	private Vector3 lastShiftPoint = Vector3.zero;
	
	public tk2dSlicedSprite clickBase;
	public Color invalidRedColor = new Color(231f/255f, 69f/255f, 69f/255f, 1f);
	
	private float mouseDownTime;
	public WalkyDude jumpyDude;

	private bool isSplitting;
	private bool isValid;
	private bool isPressed;
	private bool atMaxSplits;

	public Vector2 lastShiftAmount;
	public bool lastShiftSide;
	
	public float dragSpeedSoundScaler = 1f;
	private SoundKit.SKSound dragSound;
	public float minDragPitch = 0.5f;
	public float maxDragPitch = 1.5f;
	public float pitchSoundScaler = 1f;
	private float currVol = 0f;
	public float volEaseSpeed = 0.2f;
	public float audioStopDuration = 0.5f;
	
	void OnDisable() 
	{
		if (isPressed)
		{
			OnReleasePress();
			splitManager.CurrentSplit.lineVisuals.handleSprite.TweenAlpha(0f, 0.2f, GoEaseType.ExpoOut);
		}
	}
	
	private void Update() 
	{
		// Printing and then clearing every frame keeps the classifier counters per frame.
		if (enableClassifierPerfLogs)
		{
			MeshClassifier.PrintPerfCounters();
			MeshClassifier.ClearPerfCounters();
		}

		// Press
		if (Input.GetMouseButtonDown(0) && !splitManager.animator.IsBusy)
		{
			isPressed = true;
			mouseDownScreenPos = Input.mousePosition;
			mouseDownPos = GetWorldInputPoint();
			mouseDownTime = Time.realtimeSinceStartup;
			if (GameController.instance) GameController.instance.cameraController.SetEnabled(false);

			// figure out whether we're shifting or splitting
			isValid = false;
			bool doSplit = false;
			if (!splitManager.HasSplit) doSplit = true;
			
			// A new fold is started when there is no split yet, when Shift is held, or when the
			// split handle isn't active. Only a press on an active handle shifts.
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) doSplit = true;
			if (splitManager.HasSplit && !splitManager.CurrentSplit.lineVisuals.handleActive) doSplit = true;
			
			if (doSplit)
			{
				// init split
				isSplitting = true;
				
				clickBase.gameObject.SetActive(true);
				clickBase.transform.position = mouseDownPos;
				// The ring tweens from scale 0 to 2 over 0.5 s.
				clickBase.dimensions = new Vector2(50f, 50f);
				clickBase.scale = Vector3.zero;
				clickBase.TweenScale(2f, .5f, GoEaseType.ExpoOut);
				// At the split limit the ring turns red and atMaxSplits blocks the preview, so
				// releasing folds nothing.
				if (splitManager.CanSplit)
				{
					atMaxSplits = false;
					clickBase.color = Color.white;
				}
				else
				{
					atMaxSplits = true;
					clickBase.color = invalidRedColor;
				}
			}
			else
			{
				// start shift
				isSplitting = false;
				// The shift is measured against the previous split's line, while the notches are
				// drawn on the current split.
				lastShiftPoint = GetShiftPoint(mouseDownPos, splitManager.splitter.PreviousSplit.splitLine);
				splitManager.CurrentSplit.lineVisuals.InitNotches(lastShiftPoint, 
                    splitManager.CurrentSplit, splitManager.CurrentSplit.splitLine.GetSide(mouseDownPos));
				OnStartShift();
			}
		}
		
		// Held
		if (Input.GetMouseButton(0) && isPressed)
		{
			mouseCurrentPos = GetWorldInputPoint();

			// only split if the user intended it, and we're not on max splits
			if (isSplitting)
			{		
				// No preview starts until the drag is longer than minDist. Dragging back under it
				// ends the preview, so a short release folds nothing.
				float currDist = Vector2.Distance(mouseDownPos, mouseCurrentPos);
				
				if (currDist > minDist && !atMaxSplits)
				{
					// isValid makes sure BeginPreviewing runs once per drag and that EndPreviewing
					// only follows it.
					if (!isValid)
					{
						// init line preview
						isValid = true;
						splitManager.previewer.BeginPreviewing(mouseDownPos, mouseCurrentPos);
					}
					
					// update line preview
					splitManager.PreviewFold(mouseDownPos, mouseCurrentPos);
				}
				else if (isValid)
				{
					splitManager.previewer.EndPreviewing();
					isValid = false;
				}
			}
			else
			{
				// shift the split line, clamp the amount it can go
				SplitData splitData = splitManager.splitter.PreviousSplit;
				// The side comes from the press point, so it stays fixed for the whole drag even
				// if the cursor crosses the line.
				bool shiftSide = splitData.splitLine.GetSide(mouseDownPos);
				// figure out the line's shifted point based on the original mouse down point
				Vector3 originalShiftPoint = GetShiftPoint(mouseDownPos, splitData.splitLine);
				// based on what was initially tapped which remains static, 
                // get the shift point of the current mouse drag
				Vector3 currentShiftPoint = GetShiftPoint(mouseCurrentPos, splitData.splitLine);
				// get the amount we'd like to shift
				Vector2 shiftAmount = currentShiftPoint - lastShiftPoint;

                // clamp the max length of the split. we want to allow them to shift 
                // away from the fold, but not to the point where they're ripping the two halves apart
				float totalDist = (splitData.leftShift - splitData.rightShift + shiftAmount * (shiftSide ? -1f : 1f)).magnitude;
				// For example, with maxSplitDist 2 and totalDist 2.5, the shift point is pulled
				// back 0.5 against the drag. Without this the halves could be dragged apart
				// without limit.
				if (totalDist > splitManager.maxSplitDist)
				{
					float diff = totalDist - splitManager.maxSplitDist;
					// pull the shift point back along the drag direction by the excess
					Vector2 shiftAmountDiff = currentShiftPoint - originalShiftPoint;
					currentShiftPoint += (Vector3)( shiftAmountDiff.normalized * -diff );
					shiftAmount = currentShiftPoint - lastShiftPoint;
				}
				
				// update shift point
				lastShiftPoint = currentShiftPoint;
				
				// update the shift and fire off events
				PerformShift(splitData, shiftSide, shiftAmount);
				OnUpdateShift(shiftAmount);
				// PerformShift runs before the camera is told, so the camera sees geometry that
				// has already moved.
				GameController.instance.cameraController.OnShift(shiftAmount, shiftSide, splitData);
				
				// necessary for the camera after release
				lastShiftAmount = shiftAmount;
				// The camera needs the last delta and side after release.
				lastShiftSide = shiftSide;
			}
		}
		
		// Release
		if (Input.GetMouseButtonUp(0) && isPressed)
		{
			isPressed = false;
			OnReleasePress();
		}
		
		// Right mouse to unfold
		if (Input.GetMouseButton(1) && splitManager.CanUnsplit && !isPressed)
		{
			// GetMouseButton is true on every held frame, so this unfolds each frame while the
			// button is down and CanUnsplit holds.
			DoUnfold();
		}
		
		// Update split handle
		if (splitManager.CurrentSplit != null && !isSplitting)
		{
			var visual = splitManager.CurrentSplit.lineVisuals;
			bool _isHold = Input.GetMouseButton(0) && !isSplitting;
			Vector3 _curPos = GetWorldInputPoint();

			splitManager.CurrentSplit.lineVisuals.UpdateHandle(
				_curPos, 
				splitManager.CurrentSplit, 
				GetShiftPoint(_curPos, splitManager.CurrentSplit.splitLine),
				!_isHold, 
                _isHold
			);

			if (Input.GetMouseButtonDown(0) && visual.handleActive)
			{
				visual.pressedHandle = true;
			}
		}
	}

	/// <summary>
	/// Also called from OnDisable, so a press interrupted by disabling still ends its preview,
	/// notches and drag sound.
	/// </summary>
	public void OnReleasePress()
	{
		if (splitManager.HasSplit) splitManager.CurrentSplit.lineVisuals.pressedHandle = false;

		if (isSplitting)
		{
			Go.killAllTweensWithTarget(clickBase);
			clickBase.TweenScale(0f, .3f, GoEaseType.ExpoOut);
			if (isValid)
			{
				splitManager.previewer.EndPreviewing();
				// The preview is ended before folding, and only if it was started.
				DoFold();
			}
		}
		else
		{
			splitManager.CurrentSplit.lineVisuals.CloseNotches();
			OnEndShift();
		}

		GameController.instance.cameraController.EndShift();
		// Clearing isSplitting lets the handle update run again next frame.
		isSplitting = false;
		if (GameController.instance) GameController.instance.cameraController.SetEnabled(true);
	}
	
	/// <summary>
	/// shiftSide true means right. This moves that side's meshes, area offsets and world objects by
	/// deltaPos. It also adds deltaPos to the side's stored shift, which the drag clamp reads.
	/// </summary>
	public void PerformShift(SplitData split, bool shiftSide, Vector2 deltaPos)
	{
		// get the list of subareas for the given side
		System.Collections.Generic.List<SplittableMesh> splittableMeshes = null;
		System.Collections.Generic.List<BaseArea.SubArea> subAreas = null;
		if (shiftSide) // right
		{
			splittableMeshes = split.rightList;
			subAreas = split.areaOutput.right;
			split.rightShift += deltaPos;
		}
		else // left
		{
			splittableMeshes = split.leftList;
			subAreas = split.areaOutput.left;
			split.leftShift += deltaPos;
		}
		
		// shift geo
        foreach (SplittableMesh splittableMesh in splittableMeshes)
            splittableMesh.transform.Translate(deltaPos, Space.World);
		
		// shift area
        foreach (BaseArea.SubArea subArea in subAreas)
            subArea.offset += new Vector3(deltaPos.x, deltaPos.y, 0f);

        // WorldObjects
        WorldObject worldObject;
        for (int i = 0; i < WorldObject.objectList.Count; i++)
        {
            worldObject = WorldObject.objectList[i];

            if (worldObject.skipOnManualShift) continue;
            // Objects are sorted by where they are now, so an object that has crossed the line
            // moves with its new side.
            if (split.splitLine.GetSide(worldObject.xform.position) == shiftSide)
                worldObject.transform.Translate(deltaPos, Space.World);
        }
	}

	#region Audio

	public void OnStartShift()
	{		
		// Ending any loop still playing keeps two drag sounds from overlapping.
		if (dragSound != null) OnEndShift();
		dragSound = AudioLibrary.sfxLoop(AudioLibrary.list.dragSplit);
		// Volume starts at zero and OnUpdateShift eases it up.
		dragSound.Volume = 0f;
	}
	
	public void OnEndShift()
	{
		dragSound.fadeOut(audioStopDuration, true);
		dragSound = null;
	}
	
	public void OnUpdateShift(Vector2 delta)
	{		
		// speed, clamped on 0-1
		float targetVol = Mathf.Clamp01(delta.magnitude / dragSpeedSoundScaler);
		
		// ease vol towards target vol
		currVol = Mathf.MoveTowards(currVol, targetVol, volEaseSpeed * Time.deltaTime);
		dragSound.Volume = currVol;
		
		// figure out pitch
		dragSound.Pitch = Mathf.Lerp(minDragPitch, maxDragPitch, delta.magnitude / pitchSoundScaler);
	}

	#endregion

	#region Helpers

	private Vector3 GetWorldInputPoint()
	{
		Vector3 _tempPos = Input.mousePosition;
		// Using the camera's distance as depth puts the point on z = 0 for a camera facing +z. For
		// example, a camera at z = -10 gives depth 10.
		_tempPos.z = -inputCamera.transform.position.z;
		return inputCamera.ScreenToWorldPoint(_tempPos);
	}
	
	private Vector3 GetShiftPoint(Vector3 input, LineSegment splitLine)
	{
		Vector2 directionToLineSegment = LineSegment.DirectionToLineSegment(splitLine.start, splitLine.end, input);
		float distToLine = splitLine.DistanceToPoint(input);
		// Abs makes the step length the same on both sides of the line. Only the direction decides
		// which way it moves.
		return (Vector2)input - (directionToLineSegment.normalized * Mathf.Abs(distToLine));
	}
	
	public void DoFold()
	{
		Vector3 flipDir = splitManager.previewer.GetEasedDir();
        // The fold line keeps the dragged length but uses the previewer's eased direction instead
        // of the raw drag.
        splitManager.Split(mouseDownPos, mouseDownPos + flipDir * (mouseCurrentPos - mouseDownPos).magnitude);
	}
	
	public void DoUnfold()
	{
        splitManager.Unsplit(1f);
	}

	#endregion	

	#region Debug

	/// <summary>
	/// Classifies every enabled SplittableMesh against the line: left in blue, crossing in red,
	/// right in green.
	/// </summary>
	private void DrawClassifierDebug(Vector2 posOne, Vector2 posTwo)
	{
		// Clip was successful, draw its debug lines
		MeshClassifier.Output output = new MeshClassifier.Output();
		LineSegment line = new LineSegment(posOne, posTwo);

		// draw line for cut
		Vector2 lineDir = (posTwo - posOne).normalized;
		// The drawn cut runs 200 units past each end so it spans the level.
		Debug.DrawLine(posOne + lineDir * 200f, posTwo - lineDir * 200f, Color.yellow);

		foreach (var splittableMesh in FindObjectsOfType<SplittableMesh>())
		{
			// skip disabled splittable meshes
			if (!splittableMesh.enabled)
				continue;

			MeshClassifier.ClassifyMesh(splittableMesh, line, output);
		}

		foreach (SplittableMesh leftMesh in output.leftList)
		{
			DebugUtil.DebugDrawMesh(leftMesh.meshFilter.sharedMesh, leftMesh.transform, Color.blue);
		}

		foreach (SplittableMesh middleMesh in output.intersectionList)
		{
			DebugUtil.DebugDrawMesh(middleMesh.meshFilter.sharedMesh, middleMesh.transform, Color.red);
		}

		foreach (SplittableMesh rightMesh in output.rightList)
		{
			DebugUtil.DebugDrawMesh(rightMesh.meshFilter.sharedMesh, rightMesh.transform, Color.green);
		}
	}

	#endregion
}
