/*
 * Enum of attachment kinds a skeleton slot can hold.
 */
namespace Spine
{
    public enum AttachmentType
    {
        region,
        boundingbox,
        mesh,
        skinnedmesh
    }
}
