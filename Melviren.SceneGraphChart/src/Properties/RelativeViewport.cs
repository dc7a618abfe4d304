/*
 * Holds a viewport as four mutable parts (horizontal position, vertical position, width and
 * height), each pairing a value with how it is defined, and copies them field by field to and from
 * the Components.RelativeViewport interop value. The part objects are created with the viewport
 * and handed out by reference, so callers change the viewport through X, Y, Width and Height
 * rather than by replacing parts. ToString lists the twelve fields in a fixed order.
 */
using System;
using Melviren.SceneGraphChart.Components;

namespace Melviren.SceneGraphChart.Properties
{
    /// <summary>
    /// A viewport whose position and size are each given in points or as a fraction, and whose
    /// position is measured from a chosen edge. The four parts are changed in place.
    /// </summary>
    public class RelativeViewport
    {
        /// <summary>
        /// The horizontal part takes a VerticalEdge and the vertical part a HorizontalEdge,
        /// matching the xDefinedFrom and yDefinedFrom fields they are copied to and from.
        /// </summary>
        public class HorizontalPart
        {
            public float X;
            public SizeDefinition DefinedAs;
            public VerticalEdge DefinedFrom;
            public float AlignmentPoint;
        }

        public class VerticalPart
        {
            public float Y;
            public SizeDefinition DefinedAs;
            public HorizontalEdge DefinedFrom;
            public float AlignmentPoint;
        }

        public class WidthPart
        {
            public float Width;
            public SizeDefinition DefinedAs;
        }

        public class HeightPart
        {
            public float Height;
            public SizeDefinition DefinedAs;
        }

        /// <summary>
        /// Readonly references that are never replaced; after the parameterless constructor every
        /// float is 0 and every enum field holds the value 0.
        /// </summary>
        private readonly HorizontalPart _x = new HorizontalPart();
        private readonly VerticalPart _y = new VerticalPart();
        private readonly WidthPart _width = new WidthPart();
        private readonly HeightPart _height = new HeightPart();

        public RelativeViewport()
        {
        }

        /// <summary>
        /// Fills the existing part objects from all twelve interop fields instead of replacing the
        /// parts.
        /// </summary>
        internal RelativeViewport(Melviren.SceneGraphChart.Components.RelativeViewport value)
        {
            _x.X = value.x;
            _x.DefinedAs = value.xDefinedAs;
            _x.DefinedFrom = value.xDefinedFrom;
            _x.AlignmentPoint = value.xAlignmentPoint;
            _y.Y = value.y;
            _y.DefinedAs = value.yDefinedAs;
            _y.DefinedFrom = value.yDefinedFrom;
            _y.AlignmentPoint = value.yAlignmentPoint;
            _width.Width = value.width;
            _width.DefinedAs = value.widthDefinedAs;
            _height.Height = value.height;
            _height.DefinedAs = value.heightDefinedAs;
        }

        /// <summary>
        /// Returns the live part, so viewport.X.X = 0.5f changes this viewport directly.
        /// </summary>
        public HorizontalPart X { get { return _x; } }
        public VerticalPart Y { get { return _y; } }
        public WidthPart Width { get { return _width; } }
        public HeightPart Height { get { return _height; } }

        /// <summary>
        /// Builds a fresh interop value on each read; it holds copies of the floats and enums, so
        /// later changes to the parts do not reach a value already taken.
        /// </summary>
        internal Melviren.SceneGraphChart.Components.RelativeViewport ToInteropType
        {
            get
            {
                var value = new Melviren.SceneGraphChart.Components.RelativeViewport();
                value.x = _x.X;
                value.xDefinedAs = _x.DefinedAs;
                value.xDefinedFrom = _x.DefinedFrom;
                value.xAlignmentPoint = _x.AlignmentPoint;
                value.y = _y.Y;
                value.yDefinedAs = _y.DefinedAs;
                value.yDefinedFrom = _y.DefinedFrom;
                value.yAlignmentPoint = _y.AlignmentPoint;
                value.width = _width.Width;
                value.widthDefinedAs = _width.DefinedAs;
                value.height = _height.Height;
                value.heightDefinedAs = _height.DefinedAs;
                return value;
            }
        }

        internal void FreeInteropType(Melviren.SceneGraphChart.Components.RelativeViewport value)
        {
        }

        /// <summary>
        /// Twelve fields, in the order the developer window parses back: x, y, width, height, the
        /// four size definitions, the vertical and horizontal edge, the two alignment points.
        /// </summary>
        public override String ToString()
        {
            // String.Join calls ToString on each item, so enums appear by member name and floats
            // use the current culture, e.g. x 0.25, y 10, width 100 and height 50 begin the text
            // as "0.25,10,100,50".
            return String.Join(",", _x.X, _y.Y, _width.Width, _height.Height,
                               _x.DefinedAs, _y.DefinedAs, _width.DefinedAs, _height.DefinedAs,
                               _x.DefinedFrom, _y.DefinedFrom, _x.AlignmentPoint, _y.AlignmentPoint);
        }
    }
}
