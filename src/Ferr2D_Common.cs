using UnityEngine;

/// <summary>
/// An interface for classes that represent open/closed path data. This interface is used by several
/// classes to easily hold path data without exposing the specific format used.
/// </summary>
public interface Ferr2D_IPath {
	/// <summary>
	/// Builds the path data.
	/// </summary>
	/// <param name="aFullRebuild">If you want to fully rebuild path data</param>
	void Build(bool aFullRebuild);
}

/// <summary>
/// An enumeration that largely describes the way a Ferr2DT_PathTerrain behaves with regards to its fill. This
/// enum can be used in all of the various ways that the Ferr2DT_PathTerrain class can be used: Inspector, 
/// generated at runtime, modified manually at run-time, and so forth.
/// </summary>
public enum Ferr2DT_FillMode {
	/// <summary>
	/// This fill mode will make the path generate a closed fill with no edges going nowhere.
	/// </summary>
	Closed,
	/// <summary>
	/// This fill mode will make the path generate with just a skirt; no fill.
	/// </summary>
	Skirt,
	/// <summary>
	/// This fill mode will not have any fill whatsoever.
	/// </summary>
	None,
	/// <summary>
	/// This fill mode will create a closed fill, but will render on the inside of the path vs the outside.
	/// </summary>
	InvertedClosed,
	/// <summary>
	/// This fill mode will create a closed fill, but the fill mesh is its own seperate mesh without skirts.
	/// </summary>
	FillOnlyClosed,
	/// <summary>
	/// This fill mode will create a skirt, but the fill mesh is its own seperate mesh without fills.
	/// </summary>
	FillOnlySkirt,
}

/// <summary>
/// Which side of a path segment faces. None sits outside the four sides.
/// </summary>
public enum Ferr2DT_TerrainDirection {
	Top,
	Left,
	Right,
	Bottom,
	/// <summary>
	/// Unity stores enum fields as numbers, so changing these values changes saved data.
	/// </summary>
	None = 100,
}
