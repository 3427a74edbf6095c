/*
 * Contract for objects exposing color, several alpha values and a sorting order.
 */
namespace tk2dRuntime
{
	public interface IRenderable
	{
		UnityEngine.Color color { get; set; }
		float ColorAlpha { get; set; }
		float Alpha { get; set; }
		float Alpha2 { get; set; }
		int SortingOrder { get; set; }
	}
}
