/*
 * Contract to load an atlas page's texture by path and unload it.
 */
using System;

namespace Spine
{
    public interface TextureLoader
    {
        void Load(AtlasPage page, String path);
        void Unload(Object texture);
    }
}
