namespace Poly2Tri
{
    /// <summary>
    /// Enum of triangulation modes: unconstrained, constrained or polygon input.
    /// </summary>
    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
}
