/*
 * Holds an immutable width and height as unsigned pixel counts, with VectorSpecIndex giving Width
 * index 0 and Height index 1; unlike Pos it has no interop conversion or ToString.
 */
using System;
using Melviren.SceneGraphChart.DataSpecs;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A size in pixels.
    /// </summary>
    [VectorSpec(typeof(uint))]
    public class Size
    {
        private readonly uint _width;
        private readonly uint _height;

        public Size(uint width, uint height)
        {
            _width = width;
            _height = height;
        }

        [VectorSpecIndex(0)]
        public uint Width { get { return _width; } }

        [VectorSpecIndex(1)]
        public uint Height { get { return _height; } }
    }
}
