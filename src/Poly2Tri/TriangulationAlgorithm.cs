/*
 * Enum of triangulation algorithms; DTSweep is its only value.
 */
namespace Poly2Tri
{
    public enum TriangulationAlgorithm
    {
        DTSweep
    }
}
