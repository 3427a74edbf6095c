// Stand-in for 2D Toolkit's sprites, written for this project from its callers: they hold their looks and draw nothing.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour, tk2dRuntime.IRenderable
{
	[SerializeField] Color _color = Color.white;
	[SerializeField] float alpha = 1f, alpha2 = 1f;
	[SerializeField] int sortingOrder;
	public Vector3 scale = Vector3.one;

	public Color color { get { return _color; } set { _color = value; } }
	public float ColorAlpha { get { return _color.a; } set { _color.a = value; } }
	public float Alpha { get { return alpha; } set { alpha = value; } }
	public float Alpha2 { get { return alpha2; } set { alpha2 = value; } }
	public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}
