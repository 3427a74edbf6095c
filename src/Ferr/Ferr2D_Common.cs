/*
 * Interfaces for components that respond to brush painting and for those that build and expose a
 * procedural mesh.
 */
using UnityEngine;

namespace Ferr {
	public interface IBlendPaintable {
		bool OverridePainting { get; }
		void OnPaint(Vector3 aBrushPoint, float aBrushSize, float aBrushStrength, Color aColor);
		bool OnSetPaintObject();
		void OnBeginPaint();
		void OnEndPaint();
	}

	public interface IProceduralMesh {
		Mesh MeshData { get; }
		MeshFilter MeshFilter { get; }
		void Build(bool aFullBuild);
	}
}
