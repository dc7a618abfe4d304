/*
 * An immutable float rectangle (x, y, width, height) that converts to and from the struct of the
 * same name in the Components namespace. Values come in through the public constructor or the
 * internal one that copies from that struct, and ToInteropType copies the four values back into a
 * fresh struct value.
 */
using Melviren.SceneGraphChart.DataSpecs;
using Melviren.SceneGraphChart.Components;
using Melmedex.Core.DataSpecs;
namespace Melviren.SceneGraphChart.Properties
{
    //AbsoluteViewport represents a viewport defined in absolute coordinates
    [Melviren.SceneGraphChart.DataSpecs.ComplexPropertySpecAttribute]
    public class AbsoluteViewport
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;
          
        /// <summary>
        /// Each of the four values has only a getter, so after construction the viewport cannot
        /// change.
        /// </summary>
        [SpecAttribute]
        public float X
        {
            get
            {
                return _x;
            }
        } 
        [SpecAttribute]
        public float Y
        {
            get
            {
                return _y;
            }
        } 
        [SpecAttribute]
        public float Width
        {
            get
            {
                return _width;
            }
        } 
        [SpecAttribute]
        public float Height
        {
            get
            {
                return _height;
            }
        }          

        /// <summary>
        /// The listed names follow the constructor's parameter order: xval maps to X, yval to Y, w
        /// to Width and h to Height. No check is made on the values, so negative or zero sizes are
        /// stored as given.
        /// </summary>
        [ImmutableTypeConstructor(new string[] { "X", "Y", "Width", "Height" })]
        public AbsoluteViewport(float xval,float yval, float w, float h)
        {

            _x = xval;
            _y = yval;
            _width = w;
            _height = h;
        }      
      
        /// <summary>
        /// Copies the four fields one by one from the interop struct, keeping no link to it.
        /// </summary>
        internal AbsoluteViewport(Melviren.SceneGraphChart.Components.AbsoluteViewport absViewport)
        {
            _x = absViewport.x;
            _y = absViewport.y;
            _width = absViewport.width;
            _height = absViewport.height;
        }

        internal Melviren.SceneGraphChart.Components.AbsoluteViewport ToInteropType
        {
            get
            {
                        
                // The local is filled field by field without new, which C# allows only because it
                // is a struct and all four fields are assigned before it is returned.
                Melviren.SceneGraphChart.Components.AbsoluteViewport absViewport;
		        absViewport.x = X;
		        absViewport.y = Y;
		        absViewport.width = Width;
		        absViewport.height = Height;
                return absViewport;
            }

        }

        //FreeInteropType
        internal void FreeInteropType(Melviren.SceneGraphChart.Components.AbsoluteViewport value)
        {
        }
    }
}
