/*
 * Runs a mesh cutter from inspector flags. Each frame it stretches the segment between two
 * transforms into a long line. While the cut flag is set, it cuts a snapshot of all registered
 * splittable meshes, deactivates the split parents and logs timing and counters. Meshes the cutter
 * creates arrive through a static event and are kept, so that clearMeshes can hand them back and
 * reactivate everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutterInput : MonoBehaviour {
	public bool discardLeft = false;
	public bool discardRight = false; 
	public bool clearMeshes = false;

	public bool drawCutLine = true;

	public int cutCount = 1;

	public bool singleCut;
	public bool cut = false;

	public Transform cutOne;
	public Transform cutTwo;

	public bool drawClassifierDebug;
	
	public Cutter cutter;
	/// <summary>
	/// Reused output buffer, cleared before each batch so results from earlier frames don't pile
	/// up.
	/// </summary>
	Cutter.Output cutterOutput = new Cutter.Output();
	
	/// <summary>
	/// Filled by OnCutMesh and emptied only by ClearGeneratedMeshes.
	/// </summary>
	List<SplitMesh> meshes = new List<SplitMesh>();

	
	void Awake() {
		Application.targetFrameRate = 60;
		// The event is static, so OnDestroy must remove this handler or the cutter would keep
		// calling a destroyed component.
		Cutter.OnCreateMesh += OnCutMesh;
	}

	void OnDestroy() {
		Cutter.OnCreateMesh -= OnCutMesh;
	}
	
	
	void Update() {
		// clearMeshes is never reset here, so while it stays true the generated meshes are
		// returned and everything is reactivated every frame.
		if (clearMeshes) {
			ClearGeneratedMeshes();
		}

		var p1 = cutOne.position;
		var p2 = cutTwo.position;
		var dir = p2-p1;
		// Extends the segment 500 times its length past each end. For example, points (0,0) and
		// (1,0) become (-500,0) and (501,0), so the cut reaches across the scene. If both
		// transforms share a position, dir is zero and the line is a single point.
		p1 = p1-dir*500f;
		p2 = p2+dir*500f;
		
		if (cut) {
			if (singleCut) {
				// With singleCut the flag clears after one frame; otherwise cutting repeats every
				// frame while cut stays true.
				cut = false;
			}
			// A copy of the static list, so the loop works on the meshes registered before any
			// cutting.
			var objects = new List<SplittableMesh>(SplittableMesh.meshList);
			Debug.Log("found "+objects.Count+" meshes to split");

			cutterOutput.Clear();
			Cutter.ResetCounters();
			
			float time = Time.realtimeSinceStartup;
			
			// Repeats the same cut cutCount times so the timing below can be averaged.
			for (int i=0; i<cutCount; i++) {
				cutter.Cut(objects, p1, p2, discardLeft, discardRight, output:cutterOutput);
			}

			MeshDeactivationManager.DeactivateList(cutterOutput.splitParentObjects);
			
			// Elapsed real seconds divided by cutCount, times 1000, gives ms per cut. For example,
			// 0.05 s over 5 cuts logs 10 ms.
			Debug.Log("Average cut took "+(Time.realtimeSinceStartup-time)/cutCount*1000 + " ms. "+cutCount+".cuts. \n"+Cutter.numMeshesCut+" Split Meshes\n"+Cutter.numObjectsCreated+" New Meshes\n"+Cutter.numIntersectedTriangles+" Intersected Triangles\n"+Cutter.numNonIntersectedTriangles+" Non-intersected Triangles\n"+Cutter.numErrorTriangles+" Error Triangles\n");
			Debug.Log("Average mesh build took "+Cutter.timeSpentBuildingMeshes/cutCount*1000f + " ms.");
		}
		
		if (drawCutLine)
			Debug.DrawLine(p1, p2, Color.red);
		
		if (drawClassifierDebug)
			DrawClassifierDebug();
	}

	void ClearGeneratedMeshes() {
		foreach (var mesh in meshes) {
			cutter.ReturnSplitMesh(mesh);
		}
		meshes.Clear();

		MeshDeactivationManager.ReactivateAll();
	}

	void OnCutMesh(SplitMesh obj) {
		meshes.Add(obj);
	}
	
	void DrawClassifierDebug() {
		var output = new MeshClassifier.Output();
		// The classifier uses the raw segment between the transforms, not the extended line used
		// for cutting.
		var line = new LineSegment(cutOne.position, cutTwo.position);
		var all = FindObjectsOfType<SplittableMesh>();
		foreach (var splittableMesh in all) {
			// Disabled SplittableMesh components are left out of the classification.
			if (splittableMesh.enabled==false) continue;
			MeshClassifier.ClassifyMesh(splittableMesh, line, output);
		}

		// Blue marks left-side meshes, red intersected ones and green right-side ones.
		foreach (var m in output.leftList) { 
			DebugUtil.DebugDrawMesh(m.meshFilter.sharedMesh, m.transform, Color.blue);
		}
		foreach (var m in output.intersectionList) {
			DebugUtil.DebugDrawMesh(m.meshFilter.sharedMesh, m.transform, Color.red);
		}
		foreach (var m in output.rightList) {
			DebugUtil.DebugDrawMesh(m.meshFilter.sharedMesh, m.transform, Color.green);
		}
	}
}
