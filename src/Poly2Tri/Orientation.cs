/*
 * Enum naming point orientation: clockwise, counterclockwise or collinear.
 */
namespace Poly2Tri
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    };
}
