// Stand-in for 2D Toolkit's text mesh, written for this project from its callers: it holds its text and looks and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, tk2dRuntime.IRenderable
{
	public string text;
	[SerializeField] Color _color = Color.white;
	[SerializeField] float alpha = 1f, alpha2 = 1f;
	[SerializeField] int sortingOrder;

	public Color color { get { return _color; } set { _color = value; } }
	public float ColorAlpha { get { return _color.a; } set { _color.a = value; } }
	public float Alpha { get { return alpha; } set { alpha = value; } }
	public float Alpha2 { get { return alpha2; } set { alpha2 = value; } }
	public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }
}
